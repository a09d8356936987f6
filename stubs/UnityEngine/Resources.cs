// Stand-in for the Unity engine: Resources.Load (prefabs and assets from JSON files) and ScriptableObject.
// Files: <build output>/Resources/<path>.json, copied from src/Resources/.
// Prefab: { "name", "tag", "active", "position", "rotation" (euler), "scale" (local, all optional),
//   "rect": {"anchorMin","anchorMax","sizeDelta","anchoredPosition","pivot"} (optional: a RectTransform),
//   "components": [ { "type": "Image" }, { "type": "X", "enabled": true, "fields": { name: value } } ],
//   "children": [ ...same shape... ] }   (Transform/RectTransform is not listed)
// Asset (ScriptableObject): { "type": "NpcAsset", "fields": { name: value } }
// Values: numbers, strings, bools, enums by name, [x,y(,z)] vectors, [r,g,b(,a)] colours, rotations
//   [x,y,z] euler or [x,y,z,w], arrays/lists, {field: value} for [Serializable] classes,
//   {"ref": "Panel/Title"} an object of this prefab by child path from the root ("" = root),
//   {"resource": "path"} another resource; for a Component-typed field, that object's component.
// Load<TextAsset>(path) gives the file's whole text (a data file, not a prefab or asset).
// Component types resolve by simple name (UnityEngine first) or full name. Missing file: Load returns null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public partial class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type type) => Create(type, null);

		// Makes the object, lets fill set its serialized state, then sends Awake and OnEnable.
		internal static ScriptableObject Create(Type type, Action<ScriptableObject> fill)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			Serialization.InitFields(so);
			fill?.Invoke(so);
			foreach (var msg in new[] { "Awake", "OnEnable" })
				for (var t = type; t != typeof(ScriptableObject); t = t.BaseType)
				{
					var m = t.GetMethod(msg, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
					if (m != null) { m.Invoke(so, null); break; }
				}
			return so;
		}
	}

	// A text resource: a data file read whole.
	public partial class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	public sealed partial class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		public static Object Load(string path, Type systemTypeInstance)
		{
			path = path.Replace('\\', '/');
			if (systemTypeInstance == typeof(TextAsset))
			{
				var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
				return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
			}
			var asset = LoadAsset(path);
			if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		static Object LoadAsset(string path)
		{
			if (s_Cache.TryGetValue(path, out var cached) && cached != null) return cached;
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file)) return null;
			try
			{
				using var doc = JsonDocument.Parse(File.ReadAllText(file));
				var e = doc.RootElement;
				if (e.TryGetProperty("type", out var type))
					return ScriptableObject.Create(FindType(type.GetString(), typeof(ScriptableObject)), so =>
					{
						so.name = Path.GetFileName(path);
						s_Cache[path] = so;
						if (e.TryGetProperty("fields", out var fs)) SetFields(so, fs, null);
					});
				var pending = new List<(Component, JsonElement)>();
				var root = Build(e, null, pending);
				s_Cache[path] = root;
				foreach (var (c, fs) in pending) SetFields(c, fs, root);
				return root;
			}
			catch (Exception ex)
			{
				s_Cache.Remove(path);
				if (ex is JsonException || ex is InvalidOperationException || ex is KeyNotFoundException || ex is FormatException || ex is ArgumentException)
					throw new InvalidDataException("Resources: bad file " + file + ": " + ex.Message, ex);
				throw;
			}
		}

		static GameObject Build(JsonElement e, Transform parent, List<(Component, JsonElement)> pending)
		{
			var go = new GameObject(e.TryGetProperty("name", out var n) ? n.GetString() : "GameObject", true);
			if (parent != null) go.transform.SetParent(parent, false);
			if (e.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
			var tr = go.transform;
			if (e.TryGetProperty("position", out var p)) tr.localPosition = (Vector3)Convert(p, typeof(Vector3), null);
			if (e.TryGetProperty("rotation", out var r)) tr.localRotation = (Quaternion)Convert(r, typeof(Quaternion), null);
			if (e.TryGetProperty("scale", out var s)) tr.localScale = (Vector3)Convert(s, typeof(Vector3), null);
			if (e.TryGetProperty("rect", out var rect))
			{
				go.MakeRectTransform();
				SetFields(go.transform, rect, null);
			}
			var listed = new List<Component>();
			if (e.TryGetProperty("components", out var comps))
				foreach (var ce in comps.EnumerateArray())
				{
					var type = FindType(ce.GetProperty("type").GetString(), typeof(Component));
					// A component already added by another's [RequireComponent] is the one listed.
					var c = go.GetComponents(type).FirstOrDefault(x => x.GetType() == type && !listed.Contains(x)) ?? go.AddComponent(type);
					listed.Add(c);
					if (ce.TryGetProperty("enabled", out var en) && c is Behaviour b) b.enabled = en.GetBoolean();
					if (ce.TryGetProperty("fields", out var fs)) pending.Add((c, fs));
				}
			if (e.TryGetProperty("children", out var children))
				foreach (var ch in children.EnumerateArray()) Build(ch, go.transform, pending);
			if (e.TryGetProperty("active", out var a)) go.SetActive(a.GetBoolean());
			return go;
		}

		static void SetFields(object target, JsonElement fields, GameObject root)
		{
			var type = target.GetType();
			foreach (var f in fields.EnumerateObject())
			{
				var fi = Serialization.Fields(type).FirstOrDefault(x => x.Name == f.Name);
				if (fi != null) { fi.SetValue(target, Convert(f.Value, fi.FieldType, root)); continue; }
				var pi = type.GetProperty(f.Name, BindingFlags.Instance | BindingFlags.Public);
				if (pi == null || !pi.CanWrite) throw new InvalidOperationException("no serialized field " + type.Name + "." + f.Name);
				pi.SetValue(target, Convert(f.Value, pi.PropertyType, root));
			}
		}

		static object Convert(JsonElement v, Type t, GameObject root)
		{
			if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return v.GetString();
			if (t == typeof(bool)) return v.GetBoolean();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.Number ? Enum.ToObject(t, v.GetInt64()) : Enum.Parse(t, v.GetString());
			if (t.IsPrimitive) return System.Convert.ChangeType(v.GetDouble(), t, System.Globalization.CultureInfo.InvariantCulture);
			if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Quaternion) || t == typeof(Color))
			{
				var a = v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
				float At(int i, float d) => i < a.Length ? a[i] : d;
				if (t == typeof(Vector2)) return new Vector2(a[0], a[1]);
				if (t == typeof(Vector3)) return new Vector3(a[0], a[1], At(2, 0));
				if (t == typeof(Color)) return new Color(a[0], a[1], a[2], At(3, 1));
				return a.Length == 4 ? new Quaternion(a[0], a[1], a[2], a[3]) : Quaternion.Euler(a[0], a[1], a[2]);
			}
			if (t.IsArray)
			{
				var items = v.EnumerateArray().ToArray();
				var arr = Array.CreateInstance(t.GetElementType(), items.Length);
				for (int i = 0; i < items.Length; i++) arr.SetValue(Convert(items[i], t.GetElementType(), root), i);
				return arr;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (var x in v.EnumerateArray()) list.Add(Convert(x, t.GetGenericArguments()[0], root));
				return list;
			}
			if (typeof(Object).IsAssignableFrom(t))
			{
				if (v.TryGetProperty("resource", out var res)) return Load(res.GetString(), t);
				var path = v.GetProperty("ref").GetString();
				if (root == null) throw new InvalidOperationException("\"ref\" outside a prefab: " + path);
				var tr = path == "" ? root.transform : root.transform.Find(path) ?? throw new InvalidOperationException("no object " + path + " in prefab " + root.name);
				if (t == typeof(GameObject) || t == typeof(Object)) return tr.gameObject;
				return tr.gameObject.GetComponent(t);
			}
			var obj = Activator.CreateInstance(t, true);
			Serialization.InitFields(obj);
			SetFields(obj, v, root);
			return obj;
		}

		static Type FindType(string name, Type baseType)
		{
			if (s_Types.TryGetValue(name, out var found) && baseType.IsAssignableFrom(found)) return found;
			var asms = AppDomain.CurrentDomain.GetAssemblies().OrderBy(x => x == typeof(Object).Assembly ? 0 : 1);
			found = asms.SelectMany(x => { try { return x.GetTypes(); } catch (ReflectionTypeLoadException ex) { return ex.Types.Where(y => y != null).ToArray(); } })
				.Where(baseType.IsAssignableFrom).FirstOrDefault(x => x.Name == name || x.FullName == name)
				?? throw new InvalidDataException("Resources: unknown " + baseType.Name + " type '" + name + "'");
			return s_Types[name] = found;
		}
	}
}
