// Stand-in's player loop (not part of Unity): typed commands in place of the touch screen and the scene's buttons.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Player
	{
		public static void Run(TextReader input, TextWriter output)
		{
			string line;
			while ((line = input.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0)
				{
					continue;
				}
				output.WriteLine("> " + line);
				int space = line.IndexOf(' ');
				string command = space < 0 ? line : line.Substring(0, space);
				string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
				if (command == "quit")
				{
					Engine.Quit();
					return;
				}
				try
				{
					string error = Execute(command, rest, output);
					if (error != null)
					{
						output.WriteLine("error: " + error);
					}
				}
				catch (Exception e)
				{
					if (e is TargetInvocationException && e.InnerException != null)
					{
						e = e.InnerException;
					}
					output.WriteLine("exception: " + e.GetType().Name + ": " + e.Message);
					IEnumerable<string> frames = (e.StackTrace ?? "").Split('\n').Where(f => !f.Contains("System.Reflection.")).Take(4);
					foreach (string frame in frames)
					{
						output.WriteLine("  " + frame.Trim());
					}
				}
				output.Flush();
				if (Application.quitRequested)
				{
					return;
				}
			}
		}

		// Runs one command; returns an error line, or null when it ran.
		private static string Execute(string command, string rest, TextWriter output)
		{
			switch (command)
			{
				case "tap":
				{
					string[] xy = rest.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
					float x, y;
					if (xy.Length != 2 || !TryFloat(xy[0], out x) || !TryFloat(xy[1], out y))
					{
						return "usage: tap X Y";
					}
					// The touch lasts one frame with phase Began only; a touch on a real device
					// would also report Ended in a later frame, which this command never produces.
					Input.Tap(new Vector2(x, y));
					Engine.Step();
					return null;
				}
				case "press":
					return Press(rest);
				case "click":
				{
					// click NAME / click NAME#N: the first interactable, or the N-th active, button of that name
					int hash = rest.LastIndexOf('#');
					int index;
					if (hash < 0 || !int.TryParse(rest.Substring(hash + 1), out index))
					{
						index = -1;
						hash = rest.Length;
					}
					string name = rest.Substring(0, hash);
					List<Button> buttons = Active<Button>().Where(b => b.gameObject.name == name).ToList();
					Button button = index < 0 ? buttons.FirstOrDefault(b => b.interactable) : buttons.ElementAtOrDefault(index);
					if (button == null || !button.interactable)
					{
						return button == null && (index >= 0 || buttons.Count == 0) ? "no active button " + rest : "button " + rest + " is not interactable";
					}
					button.onClick.Invoke();
					Engine.Step();
					return null;
				}
				case "type":
				{
					int space = rest.IndexOf(' ');
					string name = space < 0 ? rest : rest.Substring(0, space);
					InputField field = Active<InputField>().FirstOrDefault(f => f.gameObject.name == name);
					if (field == null)
					{
						return "no active input field " + name;
					}
					field.text = space < 0 ? "" : rest.Substring(space + 1);
					Engine.Step();
					return null;
				}
				case "key":
					if (rest != "escape")
					{
						return "unknown key " + rest;
					}
					Input.PressKey(KeyCode.Escape);
					Engine.Step();
					return null;
				case "wait":
				{
					float seconds;
					if (!TryFloat(rest, out seconds))
					{
						return "usage: wait SECONDS";
					}
					Engine.Run(seconds);
					return null;
				}
				case "show":
					foreach (Text text in Active<Text>().Where(t => !string.IsNullOrEmpty(t.text)))
					{
						output.WriteLine(PathOf(text.transform) + ": " + text.text.Replace("\n", "\\n"));
					}
					Engine.Show(output);
					return null;
				case "pause":
				case "resume":
					Engine.SendToAll("OnApplicationPause", command == "pause");
					Engine.SendToAll("OnApplicationFocus", command == "resume");
					if (command == "pause")
					{
						// The phone's player writes the preferences when the app goes to the background.
						PlayerPrefs.Save();
					}
					Engine.Step();
					return null;
				default:
					return "unknown command " + command;
			}
		}

		// press Type.Method [arg] / press Type#N.Method [arg]
		private static string Press(string rest)
		{
			int space = rest.IndexOf(' ');
			string target = space < 0 ? rest : rest.Substring(0, space);
			string arg = space < 0 ? null : rest.Substring(space + 1).Trim();
			int dot = target.IndexOf('.');
			if (dot < 0)
			{
				return "usage: press Type.Method [arg]";
			}
			string typeName = target.Substring(0, dot);
			string methodName = target.Substring(dot + 1);
			int index = 0;
			int hash = typeName.IndexOf('#');
			if (hash >= 0)
			{
				if (!int.TryParse(typeName.Substring(hash + 1), out index))
				{
					return "bad index in " + typeName;
				}
				typeName = typeName.Substring(0, hash);
			}
			Type type = FindType(typeName);
			if (type == null)
			{
				return "unknown type " + typeName;
			}
			int argCount = arg == null ? 0 : 1;
			MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
				.Where(m => m.Name == methodName)
				.FirstOrDefault(m => m.GetParameters().Length >= argCount
					&& m.GetParameters().Skip(argCount).All(p => p.HasDefaultValue));
			if (method == null)
			{
				return "no public method " + typeName + "." + methodName + (argCount == 0 ? "()" : "(arg)");
			}
			List<Component> found = Object.FindObjectsOfType(type).OfType<Component>().Where(IsActive).ToList();
			if (found.Count == 0)
			{
				// A wired button reaches its target even on a hidden object (a popup's own open method).
				found = Engine.Live(type, true).OfType<Component>().ToList();
			}
			if (index >= found.Count)
			{
				return "no active " + typeName + "#" + index + " (" + found.Count + " found)";
			}
			ParameterInfo[] parameters = method.GetParameters();
			object[] args = new object[parameters.Length];
			for (int i = 0; i < parameters.Length; i++)
			{
				args[i] = i < argCount ? ConvertArg(arg, parameters[i].ParameterType) : parameters[i].DefaultValue;
			}
			method.Invoke(method.IsStatic ? null : found[index], args);
			Engine.Step();
			return null;
		}

		private static object ConvertArg(string text, Type type)
		{
			if (type.IsEnum)
			{
				return Enum.Parse(type, text, true);
			}
			if (type == typeof(string))
			{
				return text;
			}
			return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		private static Type FindType(string name)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types.Where(t => t != null).ToArray();
				}
				Type type = types.FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
				if (type != null)
				{
					return type;
				}
			}
			return null;
		}

		// The components of type T on active objects, enabled, in creation order.
		private static IEnumerable<T> Active<T>() where T : Component
		{
			return Object.FindObjectsOfType(typeof(T)).OfType<T>().Where(IsActive);
		}

		private static bool IsActive(Component c)
		{
			Behaviour behaviour = c as Behaviour;
			return c.gameObject.activeInHierarchy && (behaviour == null || behaviour.enabled);
		}

		private static string PathOf(Transform t)
		{
			string path = t.gameObject.name;
			for (Transform p = t.parent; p != null; p = p.parent)
			{
				path = p.gameObject.name + "/" + path;
			}
			return path;
		}

		private static bool TryFloat(string s, out float value)
		{
			return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		}
	}
}
