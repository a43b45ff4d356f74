namespace DalviRix
{
	/// <summary>
	/// Burada Alan Matematik İşlemleri Konsolide Edilmiştir...
	/// </summary>
	public interface FieldMath
	{
		/// <returns>Model(THIS*B)</returns>
		FieldMath Mult(FieldMath B);
		/// <returns>Model(1/THIS)</returns>
		FieldMath Invert();
		/// <returns>Model(1)</returns>
		object Identity_Mult{get;}

	}
	/// <summary>
	/// Burada Grup Matematik İşlemleri Konsolide Edilmiştir...
	/// </summary>
	public interface GroupMath
	{
		/// <returns>Model+B</returns>
		GroupMath Add(GroupMath B);
		/// <returns>Model(-THIS)</returns>
		GroupMath Negate();
		/// <returns>(0*THIS)</returns>
		object Identity_Add{get;}

	}
}
