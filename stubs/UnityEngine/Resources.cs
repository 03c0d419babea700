// Stand-in for the Unity engine (UnityEngine): Resources.Load over the Resources folder beside the program,
// with text assets (.xml), audio clips (.wav, named only) and prefabs (.prefab, a plain-text hierarchy).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset(string text) => this.text = text;

		public string text { get; }
	}

	public sealed class AudioClip : Object
	{
		internal AudioClip(string name) => this.name = name;
	}

	public static class Resources
	{
		static readonly (string extension, Type type)[] s_Kinds =
		{
			(".xml", typeof(TextAsset)), (".wav", typeof(AudioClip)), (".prefab", typeof(GameObject))
		};
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

		// path has no extension and is relative to the Resources folder; null when nothing is there.
		public static Object Load(string path) => Load(path, typeof(Object));

		// The asset at path of that type (or a subtype), else null. The same path gives the same object.
		public static Object Load(string path, Type type)
		{
			foreach ((string extension, Type kind) in s_Kinds)
			{
				if (type is null || type.IsAssignableFrom(kind))
				{
					Object asset = LoadFile(path, extension);
					if (asset)
					{
						return asset;
					}
				}
			}
			return null;
		}

		static Object LoadFile(string path, string extension)
		{
			Object asset;
			if (s_Cache.TryGetValue(path + extension, out asset) && asset)
			{
				return asset;
			}
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
			if (!File.Exists(file))
			{
				return null;
			}
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (extension == ".xml")
			{
				asset = new TextAsset(File.ReadAllText(file)) { name = name };
			}
			else if (extension == ".wav")
			{
				asset = new AudioClip(name);
			}
			else
			{
				asset = LoadPrefab(file);
			}
			s_Cache[path + extension] = asset;
			return asset;
		}

		// One object a line, two spaces of indent a level: "Name: Component Component" or "Name:".
		// The result is a template outside the scene; Instantiate copies it in.
		static GameObject LoadPrefab(string file)
		{
			List<GameObject> open = new List<GameObject>();
			GameObject root = null;
			string[] lines = File.ReadAllLines(file);
			for (int n = 0; n < lines.Length; n++)
			{
				string line = lines[n].TrimEnd();
				string body = line.TrimStart(' ');
				if (body.Length == 0 || body.StartsWith("#"))
				{
					continue;
				}
				int depth = (line.Length - body.Length) / 2;
				if (depth > open.Count || (depth == 0 && !(root is null)))
				{
					Debug.LogError(file + ":" + (n + 1) + ": an object with no parent");
					return null;
				}
				int colon = body.LastIndexOf(':');
				string name = colon < 0 ? body : body.Substring(0, colon).Trim();
				GameObject go = new GameObject(name, false, false);
				if (depth == 0)
				{
					root = go;
				}
				else
				{
					go.transform.parent = open[depth - 1].transform;
				}
				open.RemoveRange(depth, open.Count - depth);
				open.Add(go);
				string components = colon < 0 ? "" : body.Substring(colon + 1);
				foreach (string typeName in components.Split(' ', StringSplitOptions.RemoveEmptyEntries))
				{
					Type type = FindComponentType(typeName);
					if (type is null)
					{
						Debug.LogError(file + ":" + (n + 1) + ": no component type named " + typeName);
					}
					else if (type != typeof(Transform))
					{
						go.AddComponent(type);
					}
				}
			}
			return root;
		}

		// A component type by its simple name, from this assembly or any loaded one built against it.
		static Type FindComponentType(string name)
		{
			Type found;
			if (s_Types.TryGetValue(name, out found))
			{
				return found;
			}
			Assembly engine = typeof(Component).Assembly;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (assembly != engine && !Array.Exists(assembly.GetReferencedAssemblies(), a => a.Name == engine.GetName().Name))
				{
					continue;
				}
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type t in types)
				{
					if (!(t is null) && t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
					{
						s_Types[name] = t;
						return t;
					}
				}
			}
			return null;
		}
	}
}
