namespace DalviRix
{
	/// <summary>
	/// Spezialisiertere Gruppe.
	/// </summary>
	public interface GroupMath
	{
		// Addition, Operator+ (additiv neutrales Element: 0)
		new bool Equals(object B);
		/// <summary>
		/// Implementations return null when B is a different concrete type.
		/// </summary>
		GroupMath Add(GroupMath B);
		GroupMath Negate();
		/// <summary>
		/// Returns a new zero object of the implementing type.
		/// </summary>
		object Identity_Add { get;} // 0 for all algebra!
	}
}
