// Stand-in for the Boo runtime's RuntimeServices: only the helpers that src/ calls.
using System;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// Concatenation as C# string + does it: null becomes "", anything else its ToString().
		public static string op_Addition(string lhs, string rhs)
		{
			return string.Concat(lhs, rhs);
		}

		public static string op_Addition(string lhs, object rhs)
		{
			return string.Concat(lhs, rhs);
		}

		/// <summary>Truthiness as Boo sees it: null is false, a UnityEngine.Object goes through
		/// its implicit bool (false once destroyed), a bool is itself, anything else is true.</summary>
		public static bool ToBool(object o)
		{
			if (o is UnityEngine.Object uo)
			{
				return (bool)uo;
			}
			if (o is bool b)
			{
				return b;
			}
			return o != null;
		}

		/// <summary>Sets a public property or field by name, coercing the value to its type.</summary>
		public static object SetProperty(object target, string name, object value)
		{
			PropertyInfo property = target.GetType().GetProperty(name);
			if (property != null)
			{
				property.SetValue(target, Coerce(value, property.PropertyType));
			}
			else
			{
				FieldInfo field = target.GetType().GetField(name);
				field.SetValue(target, Coerce(value, field.FieldType));
			}
			return value;
		}

		/// <summary>Returns value unchanged when it is null or already of type, otherwise
		/// Convert.ChangeType.</summary>
		public static object Coerce(object value, Type type)
		{
			return value == null || type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type);
		}

		/// <summary>Boo equality: both null is true, one null is false, otherwise Equals.</summary>
		public static bool op_Equality(object lhs, object rhs)
		{
			if (lhs == null)
			{
				return rhs == null;
			}
			if (rhs == null)
			{
				return false;
			}
			return lhs.Equals(rhs);
		}
	}
}
