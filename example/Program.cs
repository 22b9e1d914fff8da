// The start: does the Unity player's part. It loads the first scene, runs frames on simulated
// time and reads the player's touches as commands from standard input, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static int Main()
	{
		Player.Run(Console.In);
		return 0;
	}
}

/// <summary>
/// The player: the commands, and the frames run between them.
/// </summary>
public static class Player
{
	// frames run after a command, so that its result shows
	const int FramesAfterCommand = 5;

	public const string Help =
		"commands: click <path> <Method> [arg] | set <path> <value> | wait <seconds> | back | focus <true|false> | screen [path] | quit";

	/// <summary>
	/// Registers the scenes and loads the first one.
	/// </summary>
	public static void Start()
	{
		Scenes.RegisterAll();
		SceneManager.LoadScene("LogoScene");
		PlayerLoop.Step();
	}

	/// <summary>
	/// Starts, then plays the commands of the input until it ends, "quit" or Application.Quit.
	/// </summary>
	public static void Run(TextReader input)
	{
		Start();
		string line;
		while (!PlayerLoop.QuitRequested && (line = input.ReadLine()) != null)
		{
			if (!Execute(line))
			{
				break;
			}
		}
	}

	/// <summary>
	/// One command line; false when the game is to end.
	/// </summary>
	public static bool Execute(string line)
	{
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#"))
		{
			return true;
		}
		Console.WriteLine("> " + line);

		string[] words = line.Split(new char[] { ' ' }, 2);
		string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
		try
		{
			switch (words[0])
			{
				case "click":
					Click(rest);
					break;
				case "set":
					Set(rest);
					break;
				case "wait":
					PlayerLoop.Run(float.Parse(rest, CultureInfo.InvariantCulture));
					return !PlayerLoop.QuitRequested;
				case "back":
					PlayerLoop.PressBack();
					break;
				case "focus":
					PlayerLoop.Focus(bool.Parse(rest));
					break;
				case "screen":
					Screen(rest);
					return true;
				case "quit":
					return false;
				default:
					Console.WriteLine(Help);
					return true;
			}
			for (int i = 0; i < FramesAfterCommand && !PlayerLoop.QuitRequested; i++)
			{
				PlayerLoop.Step();
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e));
		}
		return !PlayerLoop.QuitRequested;
	}

	// a touch: the object must be active and touchable; the message goes to the first of it and
	// its parents that has the method, as a button calls its target
	static void Click(string rest)
	{
		string[] words = rest.Split(new char[] { ' ' }, 3);
		if (words.Length < 2)
		{
			Console.WriteLine("usage: click <path> <Method> [arg]");
			return;
		}
		GameObject go = Touchable(words[0]);
		if (go == null)
		{
			return;
		}
		Collider collider = go.GetComponent<Collider>();
		UIButton button = go.GetComponent<UIButton>();
		if (collider != null && !collider.enabled || button != null && !button.enabled)
		{
			Console.WriteLine(words[0] + " is disabled: it can't be touched");
			return;
		}

		string method = words[1];
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			MethodInfo m = FindMethod(t.gameObject, method);
			if (m == null)
			{
				continue;
			}
			ParameterInfo[] ps = m.GetParameters();
			object arg = null;
			if (words.Length > 2)
			{
				arg = Argument(words[2].Trim(), ps.Length == 1 ? ps[0].ParameterType : typeof(string));
			}
			t.gameObject.SendMessage(method, arg);
			return;
		}
		Console.WriteLine("no " + method + " on " + words[0]);
	}

	// the object at a path, when it is there and active (an inactive object can't be touched)
	static GameObject Touchable(string path)
	{
		GameObject go = Find(path);
		if (go == null)
		{
			Console.WriteLine("no object at " + path);
		}
		else if (!go.activeInHierarchy)
		{
			Console.WriteLine(path + " is not active: it can't be touched");
			return null;
		}
		return go;
	}

	static MethodInfo FindMethod(GameObject go, string name)
	{
		foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
		{
			if (mb.gameObject != go)
			{
				continue;
			}
			for (Type type = mb.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
			{
				foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1)
					{
						return m;
					}
				}
			}
		}
		return null;
	}

	// "@path" is the object there (or its component of the parameter's type); others as the parameter takes them
	static object Argument(string text, Type type)
	{
		if (text.StartsWith("@"))
		{
			GameObject go = Find(text.Substring(1));
			if (go != null && typeof(Component).IsAssignableFrom(type))
			{
				return go.GetComponent(type);
			}
			return go;
		}
		if (type == typeof(int))
		{
			return int.Parse(text, CultureInfo.InvariantCulture);
		}
		if (type == typeof(float))
		{
			return float.Parse(text, CultureInfo.InvariantCulture);
		}
		if (type == typeof(bool))
		{
			return bool.Parse(text);
		}
		return text;
	}

	// the value of an input field, a toggle or a slider
	static void Set(string rest)
	{
		string[] words = rest.Split(new char[] { ' ' }, 2);
		GameObject go = Touchable(words[0]);
		string value = words.Length > 1 ? words[1] : string.Empty;
		if (go == null)
		{
			return;
		}
		UIInput input = go.GetComponent<UIInput>();
		UIToggle toggle = go.GetComponent<UIToggle>();
		UIProgressBar bar = go.GetComponent<UIProgressBar>();
		if (input != null)
		{
			input.value = value;
		}
		else if (toggle != null)
		{
			toggle.value = bool.Parse(value);
		}
		else if (bar != null)
		{
			bar.value = float.Parse(value, CultureInfo.InvariantCulture);
		}
		else
		{
			Console.WriteLine("no input, toggle or slider at " + words[0]);
		}
	}

	// every active label with a text, as "path: text" (those under a path only, when one is given)
	static void Screen(string under)
	{
		foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
		{
			foreach (UILabel label in root.GetComponentsInChildren<UILabel>())
			{
				string path = PathOf(label.transform);
				if (!string.IsNullOrEmpty(label.text) && Shown(label.transform) && path.StartsWith(under))
				{
					Console.WriteLine(path + ": " + label.text.Replace("\n", " | "));
				}
			}
		}
	}

	// a panel with alpha 0 hides what it holds
	static bool Shown(Transform t)
	{
		for (; t != null; t = t.parent)
		{
			UIPanel panel = t.GetComponent<UIPanel>();
			if (panel != null && panel.alpha <= 0f)
			{
				return false;
			}
		}
		return true;
	}

	static readonly Regex Indexed = new Regex(@"^(.*)\[(\d+)\]$");

	/// <summary>
	/// The object at a path of names from a scene root; "name[n]" is the n-th (from 0) of that name.
	/// </summary>
	public static GameObject Find(string path)
	{
		List<Transform> level = new List<Transform>();
		foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
		{
			level.Add(root.transform);
		}

		Transform found = null;
		foreach (string part in path.Split('/'))
		{
			string name = part;
			int index = 0;
			Match match = Indexed.Match(part);
			if (match.Success)
			{
				name = match.Groups[1].Value;
				index = int.Parse(match.Groups[2].Value);
			}
			found = null;
			foreach (Transform t in level)
			{
				if (t.name == name && index-- == 0)
				{
					found = t;
					break;
				}
			}
			if (found == null)
			{
				return null;
			}
			level.Clear();
			for (int i = 0; i < found.childCount; i++)
			{
				level.Add(found.GetChild(i));
			}
		}
		return found == null ? null : found.gameObject;
	}

	/// <summary>
	/// The path Find takes back to the object.
	/// </summary>
	public static string PathOf(Transform t)
	{
		string path = null;
		for (; t != null; t = t.parent)
		{
			string name = t.name;
			if (t.parent != null)
			{
				int same = 0, index = 0;
				for (int i = 0; i < t.parent.childCount; i++)
				{
					Transform sibling = t.parent.GetChild(i);
					if (sibling == t)
					{
						index = same;
					}
					if (sibling.name == name)
					{
						same++;
					}
				}
				if (same > 1)
				{
					name += "[" + index + "]";
				}
			}
			path = path == null ? name : name + "/" + path;
		}
		return path;
	}
}
