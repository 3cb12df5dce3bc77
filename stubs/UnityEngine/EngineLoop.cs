// Stand-in for the Unity engine (UnityEngine): the player loop the host drives, and Time. Not Unity's code; only what Super Grav calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class EngineLoop
	{
		// ---- host entry points ----
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static Func<string, Action> sceneResolver;
		public static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		public static bool creatingAssets;
		public static List<string> openedURLs = new List<string>();
		public static string currentSceneName { get; private set; }
		public static bool quitRequested { get; internal set; }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void LoadFirstScene(string name) { Build(name, Resolve(name)); }

		public static void SetExecutionOrder(Type scriptType, int order) { executionOrder[scriptType] = order; sorted = null; }

		public static List<T> FindAll<T>() where T : Object
		{
			var list = new List<T>();
			foreach (Object o in LiveObjects())
				if (o is T) list.Add((T)o);
			return list;
		}

		// One frame: Awake, Start, FixedUpdate, Update, (Invoke), LateUpdate, OnGUI,
		// deferred Destroy, pending scene load, per-frame input cleared, frame and time advanced.
		public static void Step()
		{
			AwakePending();
			StartPending();
			RunPhase(Phase.FixedUpdate);
			StartPending();
			RunPhase(Phase.Update);
			RunInvokes();
			StartPending();
			RunPhase(Phase.LateUpdate);
			GUI.BeginFrame();
			RunPhase(Phase.OnGUI);
			FlushDestroy();
			if (pendingSceneBuilder != null) LoadPendingScene();
			Input.EndFrame();
			Time.frames++;
			Time.now = Time.frames / 60.0;
		}

		public static void Reset()
		{
			pendingDestroy.Clear();
			pendingSceneBuilder = null;
			pendingSceneName = null;
			foreach (Object o in LiveObjects())
			{
				GameObject go = o as GameObject;
				if (go != null && go.transform.parent == null) go.DestroyNow();
			}
			registry.Clear();
			behaviours.Clear();
			invokers.Clear();
			sorted = null;
			registryDirty = false;
			building = false;
			currentSceneName = null;
			quitRequested = false;
			openedURLs.Clear();
			Time.frames = 0;
			Time.now = 0;
			Input.ResetAll();
			GUI.ResetAll();
			Cursor.visible = true;
			Application.targetFrameRate = -1;
			AudioSource.oneShots.Clear();
			Random.InitState(0);
			PlayerPrefs.Reload();
			Screen.ResetAll();
		}

		// ---- bookkeeping ----
		enum Phase { Awake, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnEnable, Count }
		static readonly string[] phaseNames = { "Awake", "Start", "FixedUpdate", "Update", "LateUpdate", "OnGUI", "OnEnable" };
		static readonly Dictionary<Type, MethodInfo[]> eventCache = new Dictionary<Type, MethodInfo[]>();
		static readonly Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();
		static readonly List<Object> registry = new List<Object>();          // scene GameObjects and components, creation order
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> invokers = new List<MonoBehaviour>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static MonoBehaviour[] sorted;
		static bool registryDirty;
		static bool building;
		static Action pendingSceneBuilder;
		static string pendingSceneName;

		internal static void Register(Object o)
		{
			registry.Add(o);
			MonoBehaviour mb = o as MonoBehaviour;
			if (mb != null) { behaviours.Add(mb); sorted = null; }
		}

		internal static void MarkDestroyed() { registryDirty = true; }

		static void Compact()
		{
			if (!registryDirty) return;
			registry.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(o => o.destroyed);
			invokers.RemoveAll(o => o.destroyed);
			sorted = null;
			registryDirty = false;
		}

		// Live scene objects in creation order; callers must not create objects while iterating.
		internal static List<Object> LiveObjects()
		{
			Compact();
			return registry;
		}

		static MonoBehaviour[] Sorted()
		{
			Compact();
			if (sorted == null)
			{
				var list = new List<MonoBehaviour>(behaviours);
				list.Sort((a, b) =>
				{
					int c = Order(a).CompareTo(Order(b));
					return c != 0 ? c : a.id.CompareTo(b.id);
				});
				sorted = list.ToArray();
			}
			return sorted;
		}

		static int Order(MonoBehaviour mb)
		{
			int order;
			return executionOrder.TryGetValue(mb.GetType(), out order) ? order : 0;
		}

		static MethodInfo[] Events(Type type)
		{
			MethodInfo[] events;
			if (eventCache.TryGetValue(type, out events)) return events;
			events = new MethodInfo[(int)Phase.Count];
			for (int i = 0; i < events.Length; i++)
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					MethodInfo m = t.GetMethod(phaseNames[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
					if (m != null) { events[i] = m; break; }
				}
			eventCache[type] = events;
			return events;
		}

		static void Call(MonoBehaviour mb, MethodInfo method)
		{
			try { method.Invoke(mb, null); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}

		static void Call(MonoBehaviour mb, Phase phase)
		{
			MethodInfo m = Events(mb.GetType())[(int)phase];
			if (m != null) Call(mb, m);
		}

		static bool Live(Component c) { return !c.destroyed && !c.owner.isAsset && c.owner.activeInHierarchy; }

		static bool CanUpdate(MonoBehaviour mb) { return mb.awoken && mb.enabled && Live(mb); }

		// ---- lifecycle ----
		static void Awake(Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) Call(mb, Phase.Awake);
			Behaviour b = c as Behaviour;
			if (b != null && b.enabled && Live(b)) Enable(b);
		}

		static void Enable(Behaviour b)
		{
			if (b.enabledState) return;
			b.enabledState = true;
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb != null) Call(mb, Phase.OnEnable);
		}

		// A component was just added: Awake at once if its object is active in the scene (after the build
		// while a scene builder runs).
		internal static void OnAdded(Component c)
		{
			if (!building && Live(c)) Awake(c);
		}

		// A GameObject became active in the hierarchy (SetActive, new parent, Instantiate).
		internal static void OnActivated(GameObject go)
		{
			if (building || go.isAsset || go.destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed || !go.activeInHierarchy) continue;
				if (!c.awoken) Awake(c);
				else if (c is Behaviour && ((Behaviour)c).enabled) Enable((Behaviour)c);
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) OnActivated(child.gameObject);
		}

		internal static void OnDeactivated(GameObject go)
		{
			foreach (Component c in go.components) c.enabledState = false;
			foreach (Transform child in go.transform.children) OnDeactivated(child.gameObject);
		}

		internal static void OnEnabledChanged(Behaviour b)
		{
			if (!b.enabled) b.enabledState = false;
			else if (!building && b.awoken && Live(b)) Enable(b);
		}

		// Awake (execution order, then creation order, as Unity's Script Execution Order) for active components that have not had it.
		static void AwakePending()
		{
			Compact();
			foreach (MonoBehaviour mb in Sorted())
				if (!mb.awoken && Live(mb)) Awake(mb);
		}

		static void StartPending()
		{
			foreach (MonoBehaviour mb in Sorted())
				if (!mb.started && CanUpdate(mb)) Start(mb);
		}

		static void Start(MonoBehaviour mb)
		{
			mb.started = true;
			Call(mb, Phase.Start);
		}

		static void RunPhase(Phase phase)
		{
			foreach (MonoBehaviour mb in Sorted())
			{
				MethodInfo m = Events(mb.GetType())[(int)phase];
				if (m == null || !CanUpdate(mb)) continue;
				if (!mb.started)
				{
					Start(mb);
					if (!CanUpdate(mb)) continue;
				}
				Call(mb, m);
			}
		}

		internal static void AddInvoker(MonoBehaviour mb)
		{
			if (!invokers.Contains(mb)) invokers.Add(mb);
		}

		static void RunInvokes()
		{
			foreach (MonoBehaviour mb in invokers.ToArray())
			{
				while (!mb.destroyed && mb.invokes != null)
				{
					int due = -1;
					for (int i = 0; i < mb.invokes.Count; i++)
						if (mb.invokes[i].Value <= Time.now + 1e-9 && (due < 0 || mb.invokes[i].Value < mb.invokes[due].Value)) due = i;
					if (due < 0) break;
					string methodName = mb.invokes[due].Key;
					mb.invokes.RemoveAt(due);
					MethodInfo m = FindMethod(mb.GetType(), methodName);
					if (m == null) Console.Error.WriteLine("Trying to Invoke method: " + mb.GetType().Name + "." + methodName + " couldn't be called.");
					else Call(mb, m);
				}
				if (mb.destroyed || mb.invokes == null || mb.invokes.Count == 0) invokers.Remove(mb);
			}
		}

		static MethodInfo FindMethod(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) return m;
			}
			return null;
		}

		// ---- destroy and scenes ----
		internal static void DestroyLater(Object obj)
		{
			if (!Object.IsNull(obj) && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
		}

		static void FlushDestroy()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in batch) if (!o.destroyed) o.DestroyNow();
			}
		}

		static Action Resolve(string name)
		{
			Action build;
			if (name != null && scenes.TryGetValue(name, out build)) return build;
			build = sceneResolver != null && name != null ? sceneResolver(name) : null;
			if (build == null)
				throw new InvalidOperationException("Scene '" + name + "' couldn't be loaded: no scene of that name has a builder.");
			return build;
		}

		internal static void RequestScene(string name)
		{
			pendingSceneBuilder = Resolve(name);
			pendingSceneName = name;
		}

		static void LoadPendingScene()
		{
			Action build = pendingSceneBuilder;
			string name = pendingSceneName;
			pendingSceneBuilder = null;
			pendingSceneName = null;
			foreach (Object o in LiveObjects())
			{
				GameObject go = o as GameObject;
				if (go != null && !go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad) go.DestroyNow();
			}
			Build(name, build);
		}

		// Runs a scene builder. As when Unity loads a scene, Awake (and OnEnable) wait until the whole scene
		// exists, then run in execution order for every active component.
		static void Build(string name, Action build)
		{
			currentSceneName = name;
			building = true;
			try { build(); }
			finally { building = false; }
			AwakePending();
		}
	}

	public static class Time
	{
		internal static double now;
		internal static int frames;
		public static float deltaTime { get { return 1f / 60f; } }
		public static float fixedTime { get { return (float)now; } }
		public static int frameCount { get { return frames; } }
	}
}
