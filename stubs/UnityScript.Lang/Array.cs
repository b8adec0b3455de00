// Stand-in for the UnityScript runtime's Array, which src/ calls.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	/// <summary>UnityScript's growable Array: a list of object.</summary>
	public class Array : IEnumerable
	{
		private readonly List<object> items = new List<object>();

		public Array(IEnumerable source)
		{
			foreach (object item in source)
			{
				items.Add(item);
			}
		}

		/// <summary>Copies the ints, boxed, so a built-in int[] can be assigned to an Array.</summary>
		public static implicit operator Array(int[] source)
		{
			return source == null ? null : new Array(source);
		}

		public int length
		{
			get { return items.Count; }
		}

		public object this[int index]
		{
			get { return items[index]; }
			set { items[index] = value; }
		}

		/// <summary>Removes and returns the first item; null when empty.</summary>
		public object Shift()
		{
			if (items.Count == 0)
			{
				return null;
			}
			object first = items[0];
			items.RemoveAt(0);
			return first;
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		/// <summary>The items joined with ",", e.g. "100,250,500".</summary>
		public override string ToString()
		{
			return string.Join(",", items);
		}
	}
}
