// The start: builds the level scene and plays it from typed commands, one a line (see README).
// It does the engine's part: the player's taps, the triggers and the collisions come in as commands.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Non-public and static members are included, so commands can call private methods and set
	/// static fields such as GameConstants.currentLevel.
	/// </summary>
	const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	public static void Main ()
	{
		// Invariant culture makes "0.5" parse as a half whatever the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		LevelScene.Build();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank and # lines are neither echoed nor run.
			if (line == "" || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			try
			{
				Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
			}
			catch (Exception e)
			{
				// Reflection wraps a thrown exception in TargetInvocationException, so the inner
				// message is printed, and the loop reads on.
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}
	}

	static void Run (string[] words)
	{
		// "wait 0.5" runs 25 frames of 0.02 seconds each.
		if (words[0] == "wait") { Engine.Run(float.Parse(words[1])); return; }
		if (words[0] == "show") { Show(words[1]); return; }
		int dot = words[0].IndexOf('.');
		if (dot < 0) throw new Exception("unknown command " + words[0]);
		string name = words[0].Substring(0, dot), member = words[0].Substring(dot + 1);
		var args = words.Skip(1).ToArray();
		var go = LevelScene.Find(name);
		// A scene object wins over a class of the same name; its members are tried on the
		// GameObject first, then on each component in order.
		var targets = go != null ? new object[] { go }.Concat(go.GetComponents<Component>()) : new object[] { Class(name) };
		foreach (var target in targets)
		{
			var type = target as Type ?? target.GetType();
			var instance = target is Type ? null : target;
			// Matched by name and argument count only: among overloads with equal counts the first
			// found is taken, and a method beats a field or property.
			var method = type.GetMethods(Members).FirstOrDefault(m => m.Name == member && m.GetParameters().Length == args.Length);
			if (method != null)
			{
				var values = method.GetParameters().Select((p, i) => Arg(args[i], p.ParameterType)).ToArray();
				var result = method.Invoke(instance, values);
				if (method.ReturnType != typeof(void)) Console.WriteLine(Format(result));
				return;
			}
			var field = type.GetField(member, Members);
			// A field or writable property is set only when exactly one argument is given.
			if (field != null && args.Length == 1) { field.SetValue(instance, Arg(args[0], field.FieldType)); return; }
			var property = type.GetProperty(member, Members);
			if (property != null && property.CanWrite && args.Length == 1) { property.SetValue(instance, Arg(args[0], property.PropertyType)); return; }
		}
		throw new Exception("no member " + member + " with " + args.Length + " arguments on " + name);
	}

	static Type Class (string name)
	{
		// The class is looked up by simple name in the assembly that holds HUD.
		return typeof(HUD).Assembly.GetTypes().FirstOrDefault(t => t.Name == name) ?? throw new Exception("no object or class " + name);
	}

	static GameObject Object (string name)
	{
		return LevelScene.Find(name) ?? throw new Exception("no object " + name);
	}

	static object Arg (string text, Type type)
	{
		if (type.IsEnum) return Enum.Parse(type, text);
		if (type == typeof(GameObject)) return Object(text);
		if (type == typeof(Collision)) return new Collision { gameObject = Object(text) };
		// The named object must carry the component, e.g. the text Enemy1 for a HealthManager
		// parameter gives Enemy1's HealthManager.
		if (typeof(Component).IsAssignableFrom(type)) return Object(text).GetComponent(type) ?? throw new Exception(text + " has no " + type.Name);
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	static void Show (string name)
	{
		var go = LevelScene.Find(name);
		if (go == null)
		{
			Console.WriteLine(name);
			foreach (var field in Class(name).GetFields(BindingFlags.Public | BindingFlags.Static))
				Console.WriteLine("  " + field.Name + "=" + Format(field.GetValue(null)));
			return;
		}
		Console.WriteLine(go.name + " active=" + go.activeInHierarchy + " position=" + go.transform.position + " rotation=" + go.transform.eulerAngles);
		foreach (var c in go.GetComponents<Component>())
		{
			var line = c.GetType().Name;
			// Walks each type up to but not including Component, so inherited members such as
			// name, tag and transform are left out.
			for (var type = c.GetType(); type != typeof(Component); type = type.BaseType)
			{
				var declared = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
				foreach (var field in type.GetFields(declared)) line += " " + field.Name + "=" + Format(field.GetValue(c));
				foreach (var property in type.GetProperties(declared).Where(p => p.GetIndexParameters().Length == 0))
					line += " " + property.Name + "=" + Format(property.GetValue(c));
			}
			Console.WriteLine("  " + line);
		}
	}

	static string Format (object value)
	{
		switch (value)
		{
			case null: return "null";
			case string text: return "\"" + text + "\"";
			// Component is matched before Object because it derives from it; a destroyed one
			// prints null through the overloaded ==.
			case Component c: return c == null ? "null" : c.gameObject.name;
			case UnityEngine.Object o: return o == null ? "null" : o.name;
			case float f: return f.ToString("0.##", CultureInfo.InvariantCulture);
			// String is matched first because it is also IEnumerable.
			case IEnumerable items: return "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]";
			default: return Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
