// Stand-in for the Unity engine: Time, coroutines and yield instructions, scenes, and the host's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static partial class Time
	{
		internal static float s_Time, s_Unscaled, s_Delta, s_UnscaledDelta, s_FixedTime;
		internal static bool s_InFixed;
		public static float time => s_InFixed ? s_FixedTime : s_Time;
		public static float deltaTime => s_InFixed ? fixedDeltaTime : s_Delta;
		public static float unscaledTime => s_Unscaled;
		public static float unscaledDeltaTime => s_UnscaledDelta;
		/// <summary>
		/// realtimeSinceStartup here is simulated. It grows by FrameTime each stepped frame, just
		/// like unscaledTime. In Unity it gives wall-clock seconds since start.
		/// </summary>
		public static float realtimeSinceStartup => s_Unscaled;
		public static float timeSinceLevelLoad => s_Time - EngineHost.s_LevelLoadTime;
		public static float fixedTime => s_FixedTime;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
	public class WaitForFixedUpdate : YieldInstruction { }
	public class WaitForEndOfFrame : YieldInstruction { }
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float m_Until;
		public WaitForSecondsRealtime(float time) { m_Until = Time.unscaledTime + time; }
		public override bool keepWaiting => Time.unscaledTime < m_Until;
	}
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}
	public class WaitUntil : CustomYieldInstruction { readonly Func<bool> m_P; public WaitUntil(Func<bool> predicate) { m_P = predicate; } public override bool keepWaiting => !m_P(); }
	public class WaitWhile : CustomYieldInstruction { readonly Func<bool> m_P; public WaitWhile(Func<bool> predicate) { m_P = predicate; } public override bool keepWaiting => m_P(); }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Root;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		object m_Wait;
		float m_Until;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Root = routine; m_Stack.Push(routine); }

		// Advances the routine when what it waits for is over in this phase of the frame.
		internal void Step(EngineHost.Phase phase)
		{
			if (m_Done) return;
			switch (m_Wait)
			{
				case WaitForSeconds _ when phase != EngineHost.Phase.Update || Time.time < m_Until: return;
				case WaitForFixedUpdate _ when phase != EngineHost.Phase.Fixed: return;
				case WaitForEndOfFrame _ when phase != EngineHost.Phase.EndOfFrame: return;
				case Coroutine c when !c.m_Done: return;
				case AsyncOperation op when !op.isDone: return;
				case null when phase != EngineHost.Phase.Update && phase != EngineHost.Phase.Now: return;
			}
			m_Wait = null;
			while (m_Stack.Count > 0)
			{
				var top = m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { m_Done = true; EngineHost.Report(e); return; }
				if (m_Done) return;
				if (!more) { m_Stack.Pop(); continue; }
				var y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { m_Stack.Push(nested); continue; }
				if (y is CustomYieldInstruction cy) { m_Stack.Push(cy); m_Wait = null; return; }
				if (y is WaitForSeconds w) m_Until = Time.time + w.m_Seconds;
				m_Wait = y;
				return;
			}
			m_Done = true;
		}
	}

	public partial class AsyncOperation : YieldInstruction
	{
		internal int m_Frames;
		internal Action m_Complete;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}

	public static partial class EngineHost
	{
		public enum Phase { Now, Fixed, Update, EndOfFrame }
		internal class Invocation { public MonoBehaviour owner; public string method; public float due, rate; }
		internal class SceneInfo { public string name; public int index; public Action build; }

		internal static readonly List<(Object obj, float due)> s_PendingDestroy = new List<(Object, float)>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
		internal static readonly List<SceneInfo> s_Scenes = new List<SceneInfo>();
		internal static readonly List<AsyncOperation> s_Loading = new List<AsyncOperation>();
		internal static SceneInfo s_Active;
		internal static bool s_Building, s_InFrame;
		internal static float s_LevelLoadTime, s_FixedAccum;
		static string s_PendingScene;

		/// <summary>Exceptions that scripts threw inside the frame loop (Unity logs them and goes on).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		/// <summary>Simulated seconds of one frame.</summary>
		public static float FrameTime = 0.02f;

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Console.WriteLine("Exception: " + e);
		}

		public static void RegisterScene(string name, Action build) => s_Scenes.Add(new SceneInfo { name = name, index = s_Scenes.Count, build = build });

		public static void Reset()
		{
			foreach (var go in GameObject.s_Scene.ToArray()) if (go.transform.parent == null) go.DestroyTree();
			GameObject.s_Scene.Clear();
			s_PendingDestroy.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); s_Scenes.Clear(); s_Loading.Clear(); Exceptions.Clear();
			s_Active = null; s_PendingScene = null; s_Building = false; s_FixedAccum = 0;
			Time.s_Time = Time.s_Unscaled = Time.s_Delta = Time.s_UnscaledDelta = Time.s_FixedTime = 0;
			Time.timeScale = 1; Time.frameCount = 0;
			Input.Clear(); Application.openedUrls.Clear(); Application.quitCalled = false; Application.platform = Application.machinePlatform;
		}

		/// <summary>Loads a registered scene at once (outside the frame loop).</summary>
		public static void LoadScene(string name) => Load(Find(name) ?? throw new ArgumentException("Scene '" + name + "' is not registered"));

		internal static SceneInfo Find(string name) => s_Scenes.FirstOrDefault(s => s.name == name || s.name.EndsWith("/" + name));

		internal static void RequestLoad(SceneInfo s)
		{
			// Called outside the frame loop, this builds the scene at once, before the call
			// returns. Unity only finishes LoadScene on a later frame.
			if (s_InFrame) s_PendingScene = s.name;
			else Load(s);
		}

		static void Load(SceneInfo s)
		{
			foreach (var go in GameObject.s_Scene.ToArray())
				if (go.transform.parent == null && !go.m_DontDestroy) go.DestroyTree();
			s_Active = s;
			s_LevelLoadTime = Time.s_Time;
			var before = new HashSet<GameObject>(GameObject.s_Scene);
			s_Building = true;
			try { s.build(); }
			finally { s_Building = false; }
			Console.WriteLine("Scene loaded: " + s.name);
			foreach (var go in GameObject.s_Scene.ToArray())
				if (!before.Contains(go) && !go.m_Destroyed && go.activeInHierarchy)
					foreach (var c in go.m_Components.ToArray()) if (c is MonoBehaviour mb) mb.Activate();
			SceneManager.RaiseLoaded(s);
		}

		public static void RunSeconds(float seconds) => Step((int)Math.Ceiling(seconds / FrameTime - 1e-4));

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		static IEnumerable<MonoBehaviour> Live() =>
			GameObject.s_Scene.ToArray().Where(g => !g.m_Destroyed && g.activeInHierarchy)
				.SelectMany(g => g.m_Components.OfType<MonoBehaviour>().ToArray()).Where(b => b.m_Enabled && !b.m_Destroyed).ToArray();

		static void Frame()
		{
			s_InFrame = true;
			try
			{
				Time.frameCount++;
				Time.s_UnscaledDelta = FrameTime;
				Time.s_Unscaled += FrameTime;
				Time.s_Delta = FrameTime * Time.timeScale;
				Time.s_Time += Time.s_Delta;

				foreach (var b in Live()) if (!b.m_Started && b.m_Awoken && b.m_GameObject.activeInHierarchy && !b.m_Destroyed) { b.m_Started = true; b.Message("Start"); }

				s_FixedAccum += Time.s_Delta;
				while (s_FixedAccum >= Time.fixedDeltaTime - 1e-6f)
				{
					s_FixedAccum -= Time.fixedDeltaTime;
					Time.s_FixedTime += Time.fixedDeltaTime;
					Time.s_InFixed = true;
					try
					{
						foreach (var b in Live()) if (b.m_Started) b.Message("FixedUpdate");
						Physics.Simulate(Time.fixedDeltaTime);
						RunCoroutines(Phase.Fixed);
					}
					finally { Time.s_InFixed = false; }
				}

				foreach (var b in Live()) if (b.m_Started && b.isActiveAndEnabled) b.Message("Update");
				foreach (var inv in s_Invokes.ToArray())
				{
					if (Time.time < inv.due || !s_Invokes.Contains(inv)) continue;
					if (inv.owner.m_Destroyed) { s_Invokes.Remove(inv); continue; }
					if (inv.rate > 0) inv.due += inv.rate; else s_Invokes.Remove(inv);
					inv.owner.Message(inv.method);   // invokes go on while the object is inactive
				}
				RunCoroutines(Phase.Update);
				foreach (var b in Live()) if (b.m_Started && b.isActiveAndEnabled) b.Message("LateUpdate");

				RunCoroutines(Phase.EndOfFrame);
				foreach (var op in s_Loading.ToArray())
				{
					if (--op.m_Frames > 0) { op.progress = Math.Min(0.9f, op.progress + 0.3f); continue; }
					op.progress = 0.9f;
					if (!op.allowSceneActivation) continue;
					s_Loading.Remove(op);
					op.m_Complete();
					op.progress = 1f;
					op.isDone = true;
				}
				foreach (var pd in s_PendingDestroy.ToArray())
				{
					if (pd.due > Time.time) continue;
					s_PendingDestroy.Remove(pd);
					Object.DestroyImmediate(pd.obj);
				}
				Input.EndFrame();
			}
			finally { s_InFrame = false; }
			if (s_PendingScene != null)
			{
				var name = s_PendingScene;
				s_PendingScene = null;
				Load(Find(name));
			}
		}

		static void RunCoroutines(Phase phase)
		{
			foreach (var co in s_Coroutines.ToArray()) co.Step(phase);
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		internal static void StopCoroutinesOf(object owner)
		{
			foreach (var co in s_Coroutines) if (ReferenceEquals(co.m_Owner, owner) || ReferenceEquals(co.m_Owner.m_GameObject, owner)) co.m_Done = true;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public partial struct Scene
	{
		internal EngineHost.SceneInfo m_Info;
		public string name => m_Info?.name;
		public int buildIndex => m_Info?.index ?? -1;
		public bool isLoaded => m_Info != null;
		public bool IsValid() => m_Info != null;
		// Objects kept with DontDestroyOnLoad are in a scene of their own, as in Unity, not among the loaded scene's roots.
		public GameObject[] GetRootGameObjects() => GameObject.s_Scene.Where(g => g.transform.parent == null && !g.m_DontDestroy).ToArray();
	}

	public static partial class SceneManager
	{
		public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
		internal static void RaiseLoaded(EngineHost.SceneInfo s) => sceneLoaded?.Invoke(new Scene { m_Info = s }, LoadSceneMode.Single);

		/// <summary>
		/// sceneCount here is only ever 0 or 1.
		/// </summary>
		public static int sceneCount => EngineHost.s_Active == null ? 0 : 1;
		public static int sceneCountInBuildSettings => EngineHost.s_Scenes.Count;
		public static Scene GetActiveScene() => new Scene { m_Info = EngineHost.s_Active };
		/// <summary>
		/// The index is ignored, and the active scene always comes back. Unity gives the scene at
		/// that index and throws when the index is out of range.
		/// </summary>
		public static Scene GetSceneAt(int index) => GetActiveScene();

		// A scene that the host did not register is not loaded: Unity logs an error and goes on.
		static EngineHost.SceneInfo Get(EngineHost.SceneInfo s, object name)
		{
			if (s == null) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
			return s;
		}
		static EngineHost.SceneInfo Get(string name) => Get(EngineHost.Find(name), name);
		static EngineHost.SceneInfo Get(int index) => Get(EngineHost.s_Scenes.FirstOrDefault(s => s.index == index), index);

		public static void LoadScene(string sceneName) => Load(Get(sceneName));
		public static void LoadScene(int sceneBuildIndex) => Load(Get(sceneBuildIndex));
		/// <summary>
		/// The mode is ignored, so Additive acts like Single. Earlier root objects are destroyed,
		/// and sceneLoaded reports Single. Unity's Additive load keeps the scenes already loaded.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadScene(sceneName);
		public static AsyncOperation LoadSceneAsync(string sceneName) => Async(Get(sceneName));
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Async(Get(sceneBuildIndex));
		/// <summary>
		/// The mode is ignored here too, so an additive async load also replaces the scene.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Async(Get(sceneName));

		static void Load(EngineHost.SceneInfo s) { if (s != null) EngineHost.RequestLoad(s); }

		// An asynchronous load takes a few frames, its progress stopping at 0.9 while activation is held back.
		static AsyncOperation Async(EngineHost.SceneInfo s)
		{
			if (s == null) return null;
			// Every load takes the same fixed number of frames, whatever the scene. Starting at 4,
			// each EndOfFrame first decrements m_Frames. Values 3, 2 and 1 raise progress to 0.3,
			// 0.6 and 0.9. At 0 the scene is requested, and the operation finishes on that fourth
			// frame unless allowSceneActivation holds it. In Unity, the time and progress steps
			// depend on the real load.
			var op = new AsyncOperation { m_Frames = 4 };
			op.m_Complete = () => EngineHost.RequestLoad(s);
			EngineHost.s_Loading.Add(op);
			return op;
		}
	}
}
