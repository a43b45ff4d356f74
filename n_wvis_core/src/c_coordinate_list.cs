using System;
using System.Collections;

namespace n_wvis_core
{
	/// <summary>
	/// A list of c_coordinates.
	/// </summary>
	public class c_coordinate_list:System.Collections.ICollection
	{

		//{{{	Variables

		private ArrayList cData = new ArrayList();
		//}}}


		//{{{	Functions
		public 
			c_coordinate_list()
		{
		}

		
		
		/// <summary>
		/// Returns the number of stored c_coordinates
		/// </summary>
		public int 
			Count
		{
			get{
				return cData.Count;
			}
		}
		
		
		/// <summary>
		/// Adds a c_coordinate to the list.
		/// </summary>
		/// <param name="c_coordinate">the c_coordinate to store</param>
		public void
			add(c_coordinate c_coordinate)
		{
			//	store the c_coordinate
			cData.Add(c_coordinate);
		}

		
		/// <summary>
		/// Removes a c_coordinate from the list.
		/// </summary>
		/// <param name="c_coordinate">the c_coordinate to remove</param>
		public void remove(c_coordinate c_coordinate) {
			// Removes only the first equal entry; a coordinate added twice stays once. Nothing
			// happens if it is absent.
			cData.Remove(c_coordinate);
		}


		
		
		/// <summary>
		/// Get a c_coordinate
		/// </summary>
		/// <param name="i">the id of the c_coordinate to get (0 to Cout-1)</param>
		public c_coordinate
			get(int i)
		{
			// Throws ArgumentOutOfRangeException when i is outside 0..Count-1.
			return (c_coordinate)cData[i];
		}


		/// <summary>
		/// Returns true if the list contains the given coordinate.
		/// </summary>
		public bool contains(c_coordinate c_coordinate) 
		{
			return cData.Contains(c_coordinate);
		}

		public int index_of(c_coordinate c_coordinate)
		{
			// Returns -1 when the coordinate is not in the list.
			return cData.IndexOf(c_coordinate);
		}

		public void clear() {
			cData.Clear();
		}

		//}}}
		#region ICollection Members

		bool System.Collections.ICollection.IsSynchronized
		{
			get
			{
				return cData.IsSynchronized;
			}
		}

		int System.Collections.ICollection.Count
		{
			get
			{
				return cData.Count;
			}
		}

		/// <summary>
		/// Throws if the array is too small to take Count items from index on.
		/// </summary>
		void System.Collections.ICollection.CopyTo(System.Array array, int index)
		{
			cData.CopyTo(array,index);
		}

		object System.Collections.ICollection.SyncRoot
		{
			get
			{
				return cData.SyncRoot;
			}
		}
		#endregion

		/// <summary>
		/// Lets the list be enumerated with foreach and bound to controls; changing the list while
		/// enumerating makes the enumerator throw.
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return cData.GetEnumerator();
		}
	}
}
