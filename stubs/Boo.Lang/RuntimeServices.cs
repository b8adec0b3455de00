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

		/// <summary>Sets a public instance (or static) property or field by name, coercing the value
		/// to the member's type. Returns the value.</summary>
		public static object SetProperty(object target, string name, object value)
		{
			if (target == null)
			{
				throw new NullReferenceException("SetProperty '" + name + "' on null");
			}
			Type type = target.GetType();
			for (Type t = type; t != null; t = t.BaseType)
			{
				const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
				PropertyInfo property = t.GetProperty(name, flags);
				if (property != null && property.CanWrite)
				{
					property.SetValue(target, Coerce(value, property.PropertyType));
					return value;
				}
				FieldInfo field = t.GetField(name, flags);
				if (field != null && !field.IsInitOnly && !field.IsLiteral)
				{
					field.SetValue(target, Coerce(value, field.FieldType));
					return value;
				}
			}
			throw new MissingMemberException(type.FullName, name);
		}

		/// <summary>Returns value unchanged when it already is of type (or is null for a reference
		/// type), otherwise Convert.ChangeType.</summary>
		public static object Coerce(object value, Type type)
		{
			if (type == null || type == typeof(object))
			{
				return value;
			}
			if (value == null)
			{
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}
			if (type.IsInstanceOfType(value))
			{
				return value;
			}
			if (type.IsEnum)
			{
				return Enum.ToObject(type, value);
			}
			return Convert.ChangeType(value, type);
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
