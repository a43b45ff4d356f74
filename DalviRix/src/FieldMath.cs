namespace DalviRix
{
	/// <summary>
	/// Summary description for FieldMath.
	/// </summary>
	public interface FieldMath
	{
		new bool Equals(object B);
		/// <summary>
		/// Implementations return null when the operands cannot be multiplied.
		/// </summary>
		FieldMath Mult(FieldMath B);
		FieldMath Invert();
		/// <summary>
		/// Returns a new one-element of the implementing type.
		/// </summary>
		object Identity_Mult { get;} // 1 for all algebra!
	}
}
