// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): Resources and scenes.
// Resources.Root          the folder of the game's resources, by default Resources/ beside the binaries.
// Resources.RegisterPrefab(path, build)  a prefab, built once (as an Engine.Asset) when it is first loaded;
//                         Resources.Load(path, typeof(GameObject)) returns it, a component type its component.
// A ScriptableObject is read from <Root>/<path>.json, a JSON object of its fields; a field of an asset type
// (another ScriptableObject, a prefab's component, or an array or list of them) holds that asset's path.
// A TextAsset is any file <Root>/<path>.*.
// SceneManager.Register(name, build)  the scene table: LoadScene destroys the scene objects that are not
//                         DontDestroyOnLoad and runs the builder, at the start of the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();
		static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();
		static readonly JsonSerializerOptions valueOptions = new JsonSerializerOptions { Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() } };

		public static void RegisterPrefab(string path, Func<GameObject> build)
		{
			prefabs[path] = build;
			built.Remove(path);
		}

		internal static void Reset() { loaded.Clear(); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == typeof(GameObject) || typeof(Component).IsAssignableFrom(systemTypeInstance))
			{
				if (!built.TryGetValue(path, out GameObject prefab) && prefabs.TryGetValue(path, out Func<GameObject> build))
					built[path] = prefab = Engine.Asset(build);
				return systemTypeInstance == typeof(GameObject) ? prefab : prefab?.GetComponent(systemTypeInstance);
			}
			if (loaded.TryGetValue((path, systemTypeInstance), out Object asset)) return asset;
			string file = Path.Combine(Root, path + ".json");
			if (systemTypeInstance == typeof(TextAsset))
			{
				file = Directory.Exists(Path.GetDirectoryName(file)) ? Directory.GetFiles(Path.GetDirectoryName(file), Path.GetFileName(path) + ".*").FirstOrDefault() : null;
				if (file != null) asset = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
			}
			else if (File.Exists(file))
			{
				asset = (Object)FromJson(JsonDocument.Parse(File.ReadAllText(file)).RootElement, systemTypeInstance);
				asset.name = Path.GetFileName(path);
			}
			return loaded[(path, systemTypeInstance)] = asset;
		}

		// A JSON value as the given type; an asset is named by its path and loaded.
		static object FromJson(JsonElement json, Type type)
		{
			if (json.ValueKind == JsonValueKind.Null) return null;
			if (typeof(Object).IsAssignableFrom(type) && json.ValueKind == JsonValueKind.String) return Load(json.GetString(), type);
			if (type.IsArray || typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
			{
				Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				var list = json.EnumerateArray().Select(e => FromJson(e, item)).ToList();
				if (type.IsArray)
				{
					Array array = Array.CreateInstance(item, list.Count);
					for (int i = 0; i < list.Count; i++) array.SetValue(list[i], i);
					return array;
				}
				var result = (IList)Activator.CreateInstance(type);
				foreach (object o in list) result.Add(o);
				return result;
			}
			if (json.ValueKind != JsonValueKind.Object) return json.Deserialize(type, valueOptions);
			object obj = Activator.CreateInstance(type, true);
			foreach (FieldInfo f in Engine.Fields(type))
				if (json.TryGetProperty(f.Name, out JsonElement value)) f.SetValue(obj, FromJson(value, f.FieldType));
			return obj;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string pending;

		public static void Register(string name, Action build) { scenes[name] = build; }
		public static void LoadScene(string sceneName) { pending = sceneName; }

		internal static void LoadPending()
		{
			if (pending == null) return;
			string name = pending;
			pending = null;
			foreach (GameObject g in Engine.objects.Where(g => g.transform.parent == null && !g.keep).ToList()) Engine.Kill(g);
			Engine.SceneName = name;
			if (scenes.TryGetValue(name, out Action build)) build();
			else Debug.LogError("Scene '" + name + "' is not in the scene table");
		}
	}
}
