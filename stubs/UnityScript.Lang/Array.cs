// Stand-in for the UnityScript runtime's Array and helpers that src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityScript.Lang
{
	/// <summary>UnityScript's growable Array: a list of object.</summary>
	public class Array : IEnumerable
	{
		private readonly List<object> items = new List<object>();

		public Array(IEnumerable source)
		{
			if (source != null)
			{
				foreach (object item in source)
				{
					items.Add(item);
				}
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
			string[] parts = new string[items.Count];
			for (int i = 0; i < parts.Length; i++)
			{
				parts[i] = items[i] == null ? string.Empty : items[i].ToString();
			}
			return string.Join(",", parts);
		}
	}

	public static class Extensions
	{
		public static int get_length(System.Array a)
		{
			return a.Length;
		}
	}

	public static class UnityRuntimeServices
	{
		/// <summary>The enumerator of an IEnumerable; null gives an empty one.</summary>
		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj == null)
			{
				return System.Array.Empty<object>().GetEnumerator();
			}
			if (obj is IEnumerable enumerable)
			{
				return enumerable.GetEnumerator();
			}
			if (obj is IEnumerator enumerator)
			{
				return enumerator;
			}
			throw new ArgumentException("Cannot enumerate " + obj.GetType().FullName);
		}

		/// <summary>Would write the loop variable back into a value-type collection; the callers
		/// iterate reference types only, so nothing to do.</summary>
		public static void Update(IEnumerator e, object newValue)
		{
		}

		/// <summary>Reads a public instance (or static) property or field by name.</summary>
		public static object GetProperty(object target, string name)
		{
			if (target == null)
			{
				throw new NullReferenceException("GetProperty '" + name + "' on null");
			}
			Type type = target.GetType();
			for (Type t = type; t != null; t = t.BaseType)
			{
				const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
				PropertyInfo property = t.GetProperty(name, flags);
				if (property != null && property.CanRead && property.GetIndexParameters().Length == 0)
				{
					return property.GetValue(target);
				}
				FieldInfo field = t.GetField(name, flags);
				if (field != null)
				{
					return field.GetValue(target);
				}
			}
			throw new MissingMemberException(type.FullName, name);
		}
	}
}
