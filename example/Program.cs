// The host: loads scene 0 and plays typed commands, one a line, from standard input (see STANDIN.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

static class Program
{
	const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	static void Main()
	{
		Scenes.Register();
		Host.LoadLevel(0);
		string line;
		while (!Host.quitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			if (words[0] == "quit") break;
			try { Run(words[0], words[1..]); }
			catch (Exception e) { Console.WriteLine("error: " + (e is TargetInvocationException t ? t.InnerException : e).Message); }
		}
	}

	static void Run(string command, string[] args)
	{
		string rest = string.Join(" ", args);
		switch (command)
		{
			case "press": Input.Press(rest); Host.Frame(); break;
			case "hold": Input.Hold(rest); break;
			case "release": Input.Release(rest); break;
			case "axis": Input.SetAxis(args[0], Number(args[1])); break;
			case "mouse": Input.SetMouse(Number(args[0]), Number(args[1])); break;
			// Down, up, and one more frame for what the click changed to show.
			case "click": Input.Click(args.Length > 0 ? int.Parse(args[0]) : 0); Host.Frame(); Host.Frame(); Host.Frame(); break;
			case "wait": Host.Wait(Number(rest)); break;
			case "show": Show(); break;
			case "get": case "set": case "send": Inspect(command, args); break;
			default: Console.WriteLine("error: unknown command " + command); break;
		}
	}

	/// <summary>The screen: the enabled GUI texts and textures, then the active bodies.</summary>
	static void Show()
	{
		Console.WriteLine("-- " + Application.loadedLevelName + " t=" + Time.time.ToString("0.00", Inv));
		foreach (GUIText text in Object.FindObjectsOfType(typeof(GUIText)))
		{
			if (!text.enabled || string.IsNullOrEmpty(text.text)) continue;
			float alpha = text.material ? text.material.color.a : 1;
			Console.WriteLine("text: " + text.text.Replace("\n", " / ") + (alpha < 1 ? " (alpha " + alpha.ToString("0.00", Inv) + ")" : ""));
		}
		foreach (GUITexture texture in Object.FindObjectsOfType(typeof(GUITexture)))
			if (texture.enabled) Console.WriteLine("texture: " + texture.gameObject.name);
		foreach (Rigidbody body in Object.FindObjectsOfType(typeof(Rigidbody)))
			Console.WriteLine("body: " + body.gameObject.name + " " + body.transform.position.x.ToString("0.0", Inv) + " " + body.transform.position.z.ToString("0.0", Inv));
	}

	/// <summary>get OBJECT Component.member | set OBJECT Component.member VALUE | send OBJECT Message [VALUE].
	/// OBJECT is the longest run of words that names a scene object, inactive ones too.</summary>
	static void Inspect(string command, string[] args)
	{
		GameObject go = null;
		int n = args.Length;
		while (n > 0 && (go = Find(string.Join(" ", args[..n]))) == null) n--;
		if (go == null) throw new Exception("no object named " + string.Join(" ", args));
		string name = go.name, what = n < args.Length ? args[n] : throw new Exception("missing member"), value = string.Join(" ", args[(n + 1)..]);
		if (command == "send")
		{
			// A GameObject method (SetActiveRecursively) is called directly; anything else is a message.
			MethodInfo own = typeof(GameObject).GetMethod(what, new[] { typeof(bool) });
			if (own != null) own.Invoke(go, new object[] { bool.Parse(value) });
			else if (value == "") go.SendMessage(what);
			else go.SendMessage(what, Guess(value));
			return;
		}
		// Component.member, or a path through members: CameraScript.pauseLowPass.cutoffFrequency.
		string[] path = what.Split('.');
		object target = path[0] == "GameObject" ? go : path[0] == "Transform" ? go.transform : FindComponent(go, path[0]);
		if (target == null) throw new Exception(name + " has no " + path[0]);
		for (int i = 1; i < path.Length - 1; i++) target = Member(target, path[i], out _).GetValue(target);
		Accessor member = Member(target, path[^1], out System.Type type);
		if (command == "set") member.SetValue(target, Convert(value, type));
		Console.WriteLine(name + " " + what + " = " + Format(member.GetValue(target)));
	}

	/// <summary>A field or property, public or not, declared on the object's class or a base.</summary>
	class Accessor
	{
		public FieldInfo field;
		public PropertyInfo property;
		public object GetValue(object o) { return field != null ? field.GetValue(o) : property.GetValue(o); }
		public void SetValue(object o, object v) { if (field != null) field.SetValue(o, v); else property.SetValue(o, v); }
	}

	static Accessor Member(object target, string name, out System.Type type)
	{
		for (System.Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo field = t.GetField(name, Members | BindingFlags.DeclaredOnly);
			PropertyInfo property = field == null ? t.GetProperty(name, Members | BindingFlags.DeclaredOnly) : null;
			if (field == null && property == null) continue;
			type = field != null ? field.FieldType : property.PropertyType;
			return new Accessor { field = field, property = property };
		}
		throw new Exception(target.GetType().Name + " has no member " + name);
	}

	/// <summary>A scene object by name, inactive ones too; NAME#k is the k-th active one of that name.</summary>
	static GameObject Find(string name)
	{
		int hash = name.LastIndexOf('#');
		if (hash < 1 || !int.TryParse(name[(hash + 1)..], out int k)) return Host.FindAny(name);
		foreach (Transform t in Object.FindObjectsOfType(typeof(Transform)))
			if (t.name == name[..hash] && --k == 0) return t.gameObject;
		return null;
	}

	static Component FindComponent(GameObject go, string typeName)
	{
		foreach (Component c in go.GetComponents(typeof(Component)))
			for (System.Type t = c.GetType(); t != null; t = t.BaseType)
				if (t.Name == typeName) return c;
		return null;
	}

	static object Convert(string value, System.Type type)
	{
		if (type == typeof(string)) return value;
		if (type == typeof(bool)) return bool.Parse(value);
		if (type.IsEnum) return Enum.Parse(type, value, true);
		if (type == typeof(Vector3) && !value.Contains(',')) return Find(value).transform.position;   // where an object is
		if (type == typeof(Vector3) || type == typeof(Vector2))
		{
			string[] p = value.Split(',');
			return type == typeof(Vector3) ? new Vector3(Number(p[0]), Number(p[1]), Number(p[2])) : (object)new Vector2(Number(p[0]), Number(p[1]));
		}
		if (typeof(Object).IsAssignableFrom(type))
		{
			GameObject other = Find(value);
			return other == null || type == typeof(GameObject) ? other : (object)other.GetComponent(type);
		}
		return System.Convert.ChangeType(value, type, Inv);
	}

	/// <summary>A message value: an int, a float, a bool, a scene object by name or else the text itself.</summary>
	static object Guess(string value)
	{
		if (int.TryParse(value, NumberStyles.Integer, Inv, out int i)) return i;
		if (float.TryParse(value, NumberStyles.Float, Inv, out float f)) return f;
		if (bool.TryParse(value, out bool b)) return b;
		return (object)Find(value) ?? value;
	}

	static string Format(object value)
	{
		if (value == null) return "null";
		if (value is Object o) return o ? o.name : "null";
		if (value is string s) return s.Replace("\n", " / ");
		if (value is float f) return f.ToString("0.###", Inv);
		if (value is IEnumerable list)
		{
			var parts = new List<string>();
			foreach (object item in list) parts.Add(Format(item));
			return "[" + string.Join(", ", parts) + "]";
		}
		System.Type t = value.GetType();
		if (t.GetMethod("ToString", System.Type.EmptyTypes).DeclaringType == typeof(object))
		{
			// A plain data class (an animation state, a wave's counts): its public fields.
			var fields = new List<string>();
			foreach (FieldInfo field in t.GetFields()) fields.Add(field.Name + "=" + Format(field.GetValue(value)));
			return "{" + string.Join(", ", fields) + "}";
		}
		return System.Convert.ToString(value, Inv);
	}

	static float Number(string s) { return float.Parse(s, Inv); }
}
