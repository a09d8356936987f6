// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and their lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public partial class Object
	{
		static int s_NextId;
		readonly int m_Id = ++s_NextId;
		string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name { get => m_Name; set => m_Name = value; }
		public int GetInstanceID() => m_Id;
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => o is Object obj ? this == obj : o == null && IsNull(this);
		public override int GetHashCode() => m_Id;

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (obj is GameObject g && g.m_Asset || obj is Component c && c.gameObject.m_Asset) return;
			EngineHost.s_PendingDestroy.Add((obj, Time.time + t));
		}
		public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj)) return;
			// A Transform passed here is left in place without a word, since RemoveComponent
			// returns early for it, whereas Unity logs an error that a Transform component can't
			// be destroyed.
			if (obj is GameObject g) g.DestroyTree();
			else if (obj is Component c) c.gameObject.RemoveComponent(c);
			else obj.m_Destroyed = true;
		}
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, false, (position, rotation));
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, false, (position, rotation));
		public static Object Instantiate(Object original) => Clone(original, null, false, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, false, (position, rotation));

		static Object Clone(Object original, Transform parent, bool worldStays, (Vector3, Quaternion)? place)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is ScriptableObject so)
			{
				// The copy is built by reflection and receives no Awake or OnEnable message, while
				// Unity sends both to a newly instantiated ScriptableObject.
				var copy = (Object)Activator.CreateInstance(so.GetType(), true);
				var map = new Dictionary<object, object>();
				foreach (var f in Serialization.Fields(so.GetType())) f.SetValue(copy, Serialization.Copy(f.GetValue(so), map));
				copy.name = so.name + "(Clone)";
				return copy;
			}
			var srcGo = original as GameObject ?? ((Component)original).gameObject;
			var mapping = new Dictionary<object, object>();
			var root = CloneTree(srcGo, mapping);
			root.name = srcGo.name + "(Clone)";
			foreach (var pair in mapping.ToList())
				if (pair.Key is Component sc && !(sc is Transform)) Serialization.CopyComponent(sc, (Component)pair.Value, mapping);
			if (parent != null) root.transform.SetParent(parent, worldStays);
			if (place.HasValue) { root.transform.position = place.Value.Item1; root.transform.rotation = place.Value.Item2; }
			root.SetLive();
			return original is GameObject ? root : (Object)mapping[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, true) { tag = src.tag, layer = src.layer, m_ActiveSelf = src.m_ActiveSelf };
			map[src] = go;
			if (src.transform is RectTransform) go.MakeRectTransform();
			src.transform.CopyLocalTo(go.transform);
			map[src.transform] = go.transform;
			foreach (var c in src.m_Components)
			{
				if (c is Transform) continue;
				var copy = go.AttachNew(c.GetType());
				map[c] = copy;
			}
			foreach (var child in src.transform.m_Children)
			{
				var cg = CloneTree(child.gameObject, map);
				cg.transform.SetParent(go.transform, false);
			}
			return go;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (var go in GameObject.s_Scene.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (var c in go.m_Components) if (type.IsInstanceOfType(c)) list.Add(c);
			}
			return list.ToArray();
		}
	}

	public sealed partial class GameObject : Object
	{
		internal static readonly List<GameObject> s_Scene = new List<GameObject>();
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_Asset, m_ActiveSelf = true, m_DontDestroy;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (var t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_Asset = asset;
			AttachNew(typeof(Transform));
			if (!asset) s_Scene.Add(this);
		}

		public Transform transform => (Transform)m_Components[0];
		public GameObject gameObject => this;
		/// <summary>
		/// Any string is accepted as a tag, and CompareTag only compares strings, whereas Unity
		/// reports an error for a tag that is not defined in its tag list.
		/// </summary>
		public string tag { get => m_Tag; set => m_Tag = value; }
		/// <summary>
		/// Any int is accepted here, while Unity reports an error for a layer outside 0 to 31;
		/// Physics tests masks by shifting 1 left by this value.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf => m_ActiveSelf;
		public bool activeInHierarchy => !m_Destroyed && m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// This always gives the active scene, whatever the object is, whereas Unity returns the
		/// scene the object belongs to, which for an object kept by DontDestroyOnLoad is a separate
		/// scene.
		/// </summary>
		public SceneManagement.Scene scene => SceneManagement.SceneManager.GetActiveScene();
		public bool CompareTag(string t) => m_Tag == t;

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			var was = activeInHierarchy;
			m_ActiveSelf = value;
			if (!m_Asset) ActivityChanged(was);
		}

		// Fires Awake/OnEnable or OnDisable down the tree when activeInHierarchy has changed.
		internal void ActivityChanged(bool was)
		{
			var now = activeInHierarchy;
			if (was == now || EngineHost.s_Building) return;
			foreach (var t in transform.SelfAndDescendants())
			{
				if (t != transform && !t.gameObject.m_ActiveSelf) continue;
				foreach (var c in t.gameObject.m_Components.ToArray())
					if (c is MonoBehaviour mb)
					{
						if (now) mb.Activate();
						else mb.Deactivate();
					}
				if (!now) EngineHost.StopCoroutinesOf(t.gameObject);
			}
		}

		// Makes an asset (a clone under construction) part of the scene and runs Awake/OnEnable.
		internal void SetLive()
		{
			foreach (var t in transform.SelfAndDescendants())
				if (t.gameObject.m_Asset) { t.gameObject.m_Asset = false; s_Scene.Add(t.gameObject); }
			if (activeInHierarchy && !EngineHost.s_Building) ActivityChanged(false);
		}

		internal Component AttachNew(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			Serialization.InitFields(c);
			m_Components.Add(c);
			return c;
		}

		internal void MakeRectTransform()
		{
			if (transform is RectTransform) return;
			var old = transform;
			var rt = new RectTransform { m_GameObject = this };
			old.CopyLocalTo(rt);
			rt.m_Parent = old.m_Parent;
			if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
			rt.m_Children.AddRange(old.m_Children);
			foreach (var ch in rt.m_Children) ch.m_Parent = rt;
			m_Components[0] = rt;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		/// <summary>
		/// DisallowMultipleComponent is never checked, so a second component of such a type is
		/// added like any other, where Unity refuses it.
		/// </summary>
		public Component AddComponent(Type type)
		{
			for (var t = type; t != null; t = t.BaseType)
				foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), false))
					foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
						if (req != null && GetComponent(req) == null)
						{
							if (req == typeof(RectTransform)) MakeRectTransform();
							else AddComponent(req);
						}
			if (type == typeof(RectTransform)) { MakeRectTransform(); return transform; }
			if (type == typeof(Transform)) return transform;
			var c = AttachNew(type);
			if (!m_Asset && activeInHierarchy && !EngineHost.s_Building && c is MonoBehaviour mb) mb.Activate();
			return c;
		}

		internal void RemoveComponent(Component c)
		{
			if (c.m_Destroyed || c is Transform) return;
			if (c is MonoBehaviour mb) mb.Kill();
			m_Components.Remove(c);
			c.m_Destroyed = true;
		}

		internal void DestroyTree()
		{
			if (m_Destroyed) return;
			foreach (var t in transform.SelfAndDescendants().Reverse())
			{
				var g = t.gameObject;
				foreach (var c in g.m_Components.ToArray()) if (c is MonoBehaviour mb) mb.Kill();
				EngineHost.StopCoroutinesOf(g);
			}
			foreach (var t in transform.SelfAndDescendants())
			{
				t.gameObject.m_Destroyed = true;
				foreach (var c in t.gameObject.m_Components) c.m_Destroyed = true;
				s_Scene.Remove(t.gameObject);
			}
			if (transform.m_Parent != null) transform.m_Parent.m_Children.Remove(transform);
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => m_Components.FirstOrDefault(type.IsInstanceOfType);
		public Component GetComponent(string type) => m_Components.FirstOrDefault(c => c.GetType().Name == type);
		public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
		public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();
		public Component[] GetComponents(Type type) => m_Components.Where(type.IsInstanceOfType).ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public Component GetComponentInChildren(Type type, bool includeInactive = false) => GetComponentsInChildren(type, includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) =>
			transform.SelfAndDescendants().Where(t => includeInactive || t.gameObject.activeInHierarchy)
				.SelectMany(t => t.gameObject.m_Components.Where(type.IsInstanceOfType)).ToArray();
		public T GetComponentInParent<T>(bool includeInactive = false) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
		public Component GetComponentInParent(Type type, bool includeInactive = false) => GetComponentsInParent(type, includeInactive).FirstOrDefault();
		public T[] GetComponentsInParent<T>(bool includeInactive = false) => GetComponentsInParent(typeof(T), includeInactive).Cast<T>().ToArray();
		public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
		{
			var list = new List<Component>();
			for (var t = transform; t != null; t = t.m_Parent)
				if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.m_Components.Where(type.IsInstanceOfType));
			return list.ToArray();
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool any = false;
			foreach (var c in m_Components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_Destroyed) any |= mb.Message(methodName, value, true);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		/// <summary>
		/// The options argument is ignored, and each object is sent DontRequireReceiver, so no
		/// error is logged when nothing receives the message; Unity logs one under RequireReceiver.
		/// </summary>
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			foreach (var t in transform.SelfAndDescendants().ToArray()) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}
		/// <summary>
		/// As with BroadcastMessage, options is ignored, and a message that no object on the way to
		/// the root receives logs no error, unlike Unity under RequireReceiver.
		/// </summary>
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			for (var t = transform; t != null; t = t.m_Parent) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		public static GameObject Find(string name)
		{
			foreach (var go in s_Scene.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (name.Contains('/'))
				{
					var path = name.TrimStart('/');
					var first = path.Split('/')[0];
					if (go.name == first && go.transform.m_Parent == null)
					{
						var t = path == first ? go.transform : go.transform.Find(path.Substring(first.Length + 1));
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				}
				else if (go.name == name) return go;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) => s_Scene.Where(g => g.activeInHierarchy && g.m_Tag == tag).ToArray();
	}

	public partial class Component : Object
	{
		internal GameObject m_GameObject;
		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject.transform;
		public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }
		public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
		public bool CompareTag(string t) => m_GameObject.CompareTag(t);
		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
		public Component GetComponent(string type) => m_GameObject.GetComponent(type);
		public bool TryGetComponent<T>(out T component) => m_GameObject.TryGetComponent(out component);
		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
		public Component[] GetComponents(Type type) => m_GameObject.GetComponents(type);
		public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
		public Component GetComponentInChildren(Type type, bool includeInactive = false) => m_GameObject.GetComponentInChildren(type, includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => m_GameObject.GetComponentsInChildren(type, includeInactive);
		public T GetComponentInParent<T>(bool includeInactive = false) => m_GameObject.GetComponentInParent<T>(includeInactive);
		public Component GetComponentInParent(Type type, bool includeInactive = false) => m_GameObject.GetComponentInParent(type, includeInactive);
		public T[] GetComponentsInParent<T>(bool includeInactive = false) => m_GameObject.GetComponentsInParent<T>(includeInactive);
		public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessage(methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => m_GameObject.SendMessage(methodName, options);
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_GameObject.BroadcastMessage(methodName, value, options);
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_GameObject.SendMessageUpwards(methodName, value, options);
	}

	public partial class Behaviour : Component
	{
		internal bool m_Enabled = true;
		public bool enabled
		{
			get => m_Enabled;
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour mb && !m_GameObject.m_Asset && m_GameObject.activeInHierarchy && !EngineHost.s_Building)
				{
					if (value) mb.Activate();
					else mb.Deactivate();
				}
			}
		}
		public bool isActiveAndEnabled => m_Enabled && m_GameObject.activeInHierarchy;
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_OnEnabled, m_Started;
		static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (s_Methods.TryGetValue((type, name), out var m)) return m;
			for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return s_Methods[(type, name)] = m;
		}

		// Calls a message by name; an IEnumerator result runs as a coroutine. False when there is no such method.
		internal bool Message(string name, object arg = null, bool withArg = false)
		{
			var m = FindMethod(GetType(), name);
			if (m == null) return false;
			var ps = m.GetParameters();
			if (withArg && ps.Length == 1 && arg == null && ps[0].ParameterType.IsValueType) arg = Activator.CreateInstance(ps[0].ParameterType);
			try
			{
				var r = m.Invoke(this, ps.Length == 1 ? new[] { arg } : null);
				if (r is IEnumerator e) StartCoroutine(e);
			}
			catch (TargetInvocationException ex) { EngineHost.Report(ex.InnerException); }
			return true;
		}

		internal void Activate()
		{
			if (m_Destroyed) return;
			if (!m_Awoken) { m_Awoken = true; Message("Awake"); }
			if (m_Enabled && !m_OnEnabled && !m_Destroyed && m_GameObject.activeInHierarchy) { m_OnEnabled = true; Message("OnEnable"); }
		}
		internal void Deactivate()
		{
			if (!m_OnEnabled) return;
			m_OnEnabled = false;
			Message("OnDisable");
		}
		internal void Kill()
		{
			if (m_Destroyed) return;
			Deactivate();
			if (m_Awoken) Message("OnDestroy");
			EngineHost.StopCoroutinesOf(this);
			EngineHost.s_Invokes.RemoveAll(i => i.owner == this);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine(this, routine);
			if (!m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return co;
			}
			EngineHost.s_Coroutines.Add(co);
			co.Step(EngineHost.Phase.Now);
			return co;
		}
		/// <summary>
		/// A name with no matching method leaves FindMethod returning null, and the Invoke call
		/// then throws a NullReferenceException, whereas Unity logs an error and starts nothing.
		/// </summary>
		public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)FindMethod(GetType(), methodName).Invoke(this, null));
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_Done = true; }
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var co in EngineHost.s_Coroutines) if (co.m_Owner == this && co.m_Stack.Count > 0 && co.m_Stack.Peek() == routine || co.m_Root == routine) co.m_Done = true;
		}
		public void StopCoroutine(string methodName)
		{
			foreach (var co in EngineHost.s_Coroutines) if (co.m_Owner == this && co.m_Root.GetType().Name.Contains("<" + methodName + ">")) co.m_Done = true;
		}
		public void StopAllCoroutines() => EngineHost.StopCoroutinesOf(this);

		public void Invoke(string methodName, float time) => EngineHost.s_Invokes.Add(new EngineHost.Invocation { owner = this, method = methodName, due = Time.time + time, rate = -1 });
		public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineHost.s_Invokes.Add(new EngineHost.Invocation { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
		public void CancelInvoke() => EngineHost.s_Invokes.RemoveAll(i => i.owner == this);
		public void CancelInvoke(string methodName) => EngineHost.s_Invokes.RemoveAll(i => i.owner == this && i.method == methodName);
		public bool IsInvoking() => EngineHost.s_Invokes.Any(i => i.owner == this);
		public bool IsInvoking(string methodName) => EngineHost.s_Invokes.Any(i => i.owner == this && i.method == methodName);
		public static void print(object message) => Debug.Log(message);
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	/// <summary>
	/// This is kept only as a marker: AddComponent here does not look for it, while Unity will not
	/// add a second component of a type that carries it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}

	// What Unity's serializer keeps of a script: used to start fields non-null, to copy clones and to read resources.
	internal static class Serialization
	{
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		public static IEnumerable<FieldInfo> Fields(Type type)
		{
			if (s_Fields.TryGetValue(type, out var fs)) return fs;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && IsSerializable(f.FieldType))
						list.Add(f);
			return s_Fields[type] = list.ToArray();
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericTypeDefinition && !(t.IsGenericType && !t.IsValueType && t.Namespace?.StartsWith("System") == true);
		}

		// Null serialized strings, arrays, lists and [Serializable] classes start empty, as Unity's serializer leaves them.
		public static void InitFields(object obj, int depth = 0)
		{
			if (depth > 7) return;
			foreach (var f in Fields(obj.GetType()))
			{
				if (f.GetValue(obj) != null) continue;
				var t = f.FieldType;
				object v = null;
				if (t == typeof(string)) v = "";
				else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
				else if (t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				{
					v = Activator.CreateInstance(t, true);
					InitFields(v, depth + 1);
				}
				if (v != null) f.SetValue(obj, v);
			}
		}

		// Copies a component's state into its clone: a script's serialized fields, an engine component's whole state.
		public static void CopyComponent(Component from, Component to, Dictionary<object, object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).m_Enabled = b.m_Enabled;
			for (var t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				var engine = t.Assembly == typeof(Object).Assembly;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (engine ? !typeof(Delegate).IsAssignableFrom(f.FieldType) : Fields(from.GetType()).Contains(f))
						f.SetValue(to, Copy(f.GetValue(from), map));
			}
		}

		public static object Copy(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			if (t.IsValueType && t.Namespace == "UnityEngine") return v;
			if (v is Array a)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map), i);
				return na;
			}
			if (v is IList list && t.IsGenericType)
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var e in list) nl.Add(Copy(e, map));
				return nl;
			}
			if (v is IDictionary d) return Activator.CreateInstance(t, d);
			if (typeof(Delegate).IsAssignableFrom(t) || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return t.IsValueType ? v : null;
			var copy = Activator.CreateInstance(t, true);
			foreach (var f in Fields(t)) f.SetValue(copy, Copy(f.GetValue(v), map));
			return copy;
		}
	}
}
