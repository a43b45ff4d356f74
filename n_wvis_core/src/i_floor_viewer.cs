namespace n_wvis_core
{
    /// <summary>
    /// interface for a viewer that loads the ground plan for a floor
    /// </summary>
    public interface i_floor_viewer : i_viewer, i_fileable
    {
        #region properties
        /// <summary>
        /// gets the width of the ground plan image
        /// </summary>
        int Width { get; }
        /// <summary>
        /// gets the height of the ground plan image
        /// </summary>
        int Height { get; }
        /// <summary>
        /// gets and sets the filename (only, without path) of the ground plan
        /// </summary>
        string FileName { get; set; }
        #endregion properties

        /// <summary>
        /// loads the ground plan from the give directory, uses fileName (in class or given)
        /// </summary>
        /// <param name="sDirectory">directory to load the file from</param>
        void load_groundplan(string sDirectory);
    }
}
