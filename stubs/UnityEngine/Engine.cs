// Part of the stand-in for the Unity engine: Engine, the frame driver (messages, coroutines, destroys, scene table).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		static int pendingLevel = -1;
		static bool inStep;
		static bool loading;
		static double fixedAccumulator;
		internal static bool playing;
		internal static bool inFixed;

		public static bool QuitRequested { get; internal set; }
		public static List<string> OpenedUrls { get; } = new List<string>();

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		static void Frame()
		{
			playing = true;
			inStep = true;
			try
			{
				Input.BeginFrame();

				foreach (MonoBehaviour mb in Behaviours())
					if (!mb.started && Runs(mb, false))
					{
						mb.started = true;
						SendTo(mb, "Start", null);
					}

				fixedAccumulator += Time.deltaTime;
				// As many fixed steps run as the accumulated time holds, with no cap; Unity limits
				// the time one frame may add to Time.maximumDeltaTime.
				while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6 && Time.fixedDeltaTime > 0f)
				{
					fixedAccumulator -= Time.fixedDeltaTime;
					inFixed = true;
					try
					{
						foreach (MonoBehaviour mb in Behaviours())
							if (Runs(mb, true)) SendTo(mb, "FixedUpdate", null);
						Physics.Simulate(Time.fixedDeltaTime);
					}
					finally { inFixed = false; }
				}

				// Coroutines resume here, before Update; Unity resumes coroutines waiting on null
				// or WaitForSeconds after Update and before LateUpdate.
				foreach (Coroutine co in coroutines.ToArray())
					if (!co.finished && Ready(co)) Advance(co);
				coroutines.RemoveAll(c => c.finished);

				foreach (MonoBehaviour mb in Behaviours())
					if (Runs(mb, true)) SendTo(mb, "Update", null);
				foreach (MonoBehaviour mb in Behaviours())
					if (Runs(mb, true)) SendTo(mb, "LateUpdate", null);

				GUI.BeginFrame();
				// OnGUI runs once per frame here; Unity calls it at least twice per frame, for
				// layout and repaint, and again for each input event.
				foreach (MonoBehaviour mb in Behaviours())
					if (Runs(mb, true)) SendTo(mb, "OnGUI", null);
				GUI.EndFrame();

				foreach (KeyValuePair<Object, double> d in pendingDestroys.ToArray())
					if (d.Value <= Time.timeValue + 1e-6)
					{
						pendingDestroys.Remove(d);
						if (!Object.IsNull(d.Key)) DestroyNow(d.Key, true);
					}
				if (pendingLevel >= 0)
				{
					int level = pendingLevel;
					pendingLevel = -1;
					PerformLoad(level);
				}
			}
			finally { inStep = false; }

			Time.frameCount++;
			Time.timeValue += Time.deltaTime;
			// Real time grows by a fixed 0.02 seconds per frame here instead of following the
			// clock as in Unity.
			Time.realtimeValue += 0.02;
		}

		static bool Runs(MonoBehaviour mb, bool needStarted)
		{
			return !mb.destroyed && mb.enabledValue && mb.awoken && (mb.started || !needStarted) && mb.go.activeInHierarchy;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (c is MonoBehaviour mb && !mb.destroyed) list.Add(mb);
			}
			return list;
		}

		// ---- scenes ----

		public static void AddScene(int index, string name, Action build)
		{
			scenes[index] = new KeyValuePair<string, Action>(name, build);
		}

		internal static void LoadLevel(int index)
		{
			if (!scenes.ContainsKey(index))
			{
				Debug.LogError("Level '" + index + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (inStep || loading) pendingLevel = index;
			else PerformLoad(index);
		}

		internal static void LoadLevel(string name)
		{
			foreach (KeyValuePair<int, KeyValuePair<string, Action>> s in scenes)
				if (s.Value.Key == name) { LoadLevel(s.Key); return; }
			Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
		}

		static void PerformLoad(int index)
		{
			playing = true;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parentValue == null && !go.keepOnLoad) DestroyNow(go, true);
			Application.loadedLevelValue = index;
			Application.loadedLevelNameValue = scenes[index].Key;
			loading = true;
			try { if (scenes[index].Value != null) scenes[index].Value(); }
			finally { loading = false; }
			foreach (GameObject go in objects.ToArray())
				Deliver(go, "OnLevelWasLoaded", index);
		}

		// ---- reset ----

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			pendingDestroys.Clear();
			coroutines.Clear();
			scenes.Clear();
			pendingLevel = -1;
			loading = false;
			fixedAccumulator = 0;
			playing = false;
			inFixed = false;
			QuitRequested = false;
			OpenedUrls.Clear();
			Time.ResetState();
			Application.loadedLevelValue = 0;
			Application.loadedLevelNameValue = "";
			Resources.ResetState();
			PlayerPrefs.ResetState();
			Input.ResetState();
			UnityEngine.Screen.ResetState();
			QualitySettings.ResetState();
			GUI.ResetState();
			Physics.ResetState();
		}

		// ---- messages ----

		internal static void Send(GameObject go, string method, object arg) { Deliver(go, method, arg); }

		// Calls the method on every MonoBehaviour (enabled or not) of an active object; true when one had it.
		internal static bool Deliver(GameObject go, string method, object arg)
		{
			if (Object.IsNull(go) || !go.activeInHierarchy) return false;
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed && SendTo(mb, method, arg)) received = true;
			return received;
		}

		internal static bool SendTo(Component c, string method, object arg)
		{
			MethodInfo[] candidates = FindMethods(c.GetType(), method);
			if (candidates.Length == 0) return false;
			MethodInfo chosen = null;
			foreach (MethodInfo m in candidates)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && (arg == null || ps[0].ParameterType.IsInstanceOfType(arg)) && (arg != null || chosen == null)) chosen = m;
				else if (ps.Length == 0 && (chosen == null || arg == null)) chosen = m;
			}
			if (chosen == null) return false;
			object[] args = null;
			ParameterInfo[] cps = chosen.GetParameters();
			if (cps.Length == 1)
				args = new object[] { arg ?? (cps[0].ParameterType.IsValueType ? Activator.CreateInstance(cps[0].ParameterType) : null) };
			object result;
			try { result = chosen.Invoke(c, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); return true; }
			if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
			return true;
		}

		// Methods of that name with 0 or 1 parameter, on the most derived class of the script that declares one.
		static MethodInfo[] FindMethods(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + "|" + name;
			if (methodCache.TryGetValue(key, out MethodInfo[] found)) return found;
			found = new MethodInfo[0];
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
			{
				List<MethodInfo> list = new List<MethodInfo>();
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) list.Add(m);
				if (list.Count > 0) { found = list.ToArray(); break; }
			}
			methodCache[key] = found;
			return found;
		}

		internal static void LogException(Exception e)
		{
			Console.Out.WriteLine(e.GetType().FullName + ": " + e.Message + Environment.NewLine + e.StackTrace);
		}

		internal static Type FindType(string name)
		{
			if (typeCache.TryGetValue(name, out Type found)) return found;
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly a in assemblies)
			{
				found = a.GetType(name);
				if (found != null) break;
			}
			if (found == null)
				foreach (Assembly a in assemblies)
				{
					Type[] types;
					try { types = a.GetTypes(); }
					catch (ReflectionTypeLoadException e) { types = e.Types; }
					foreach (Type t in types)
						if (t != null && t.Name == name) { found = t; break; }
					if (found != null) break;
				}
			if (found != null) typeCache[name] = found;
			return found;
		}

		// ---- activation ----

		// Awake (once) then OnEnable, for a component on an active object.
		internal static void Wake(Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			if (!(c is MonoBehaviour mb)) return;
			SendTo(mb, "Awake", null);
			if (!mb.destroyed && mb.enabledValue && mb.go.activeInHierarchy) SendTo(mb, "OnEnable", null);
		}

		internal static void ActivationChanged(List<GameObject> before, List<GameObject> after)
		{
			HashSet<GameObject> was = new HashSet<GameObject>(before), now = new HashSet<GameObject>(after);
			foreach (GameObject go in before)
			{
				if (now.Contains(go)) continue;
				Physics.Forget(c => ReferenceEquals(c.go, go));
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken)
					{
						if (mb.enabledValue) SendTo(mb, "OnDisable", null);
						StopCoroutines(mb);
					}
			}
			foreach (GameObject go in after)
			{
				if (was.Contains(go) || go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					if (c.destroyed) continue;
					if (!c.awoken) Wake(c);
					else if (c is MonoBehaviour mb && mb.enabledValue) SendTo(mb, "OnEnable", null);
				}
			}
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object obj, float t)
		{
			pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.timeValue + t));
		}

		internal static void DestroyNow(Object obj, bool messages)
		{
			if (obj is GameObject g)
			{
				List<GameObject> tree = g.Tree();
				if (messages)
				{
					foreach (GameObject go in tree)
						if (go.activeInHierarchy)
							foreach (Component c in go.components.ToArray())
								if (c is MonoBehaviour mb && mb.awoken && mb.enabledValue && !mb.destroyed) SendTo(mb, "OnDisable", null);
					foreach (GameObject go in tree)
						foreach (Component c in go.components.ToArray())
							if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) SendTo(mb, "OnDestroy", null);
				}
				foreach (GameObject go in tree)
				{
					go.destroyed = true;
					foreach (Component c in go.components)
					{
						c.destroyed = true;
						if (c is MonoBehaviour mb) StopCoroutines(mb);
					}
					objects.Remove(go);
				}
				if (g.transform.parentValue != null) g.transform.parentValue.children.Remove(g.transform);
			}
			else if (obj is Component comp)
			{
				// A Transform is left alone without a message here; Unity logs an error when asked
				// to destroy a Transform.
				if (comp is Transform) return;
				if (messages && comp is MonoBehaviour mb && mb.awoken)
				{
					if (mb.enabledValue && mb.go.activeInHierarchy) SendTo(mb, "OnDisable", null);
					SendTo(mb, "OnDestroy", null);
				}
				comp.destroyed = true;
				if (comp is MonoBehaviour m2) StopCoroutines(m2);
				comp.go.components.Remove(comp);
			}
			else obj.destroyed = true;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (owner.destroyed || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static bool Ready(Coroutine co)
		{
			return Time.frameCount >= co.resumeFrame && Time.timeValue + 1e-6 >= co.resumeAt
				&& (co.waitFor == null || co.waitFor.finished);
		}

		// Runs the routine to its next yield and records what it waits for: null or any other value the
		// next frame, WaitForSeconds scaled time, a Coroutine or nested IEnumerator its end (the next frame
		// if it has already ended).
		static void Advance(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			if (!more || co.finished)
			{
				Finish(co);
				return;
			}
			object y = co.routine.Current;
			co.resumeFrame = inStep ? Time.frameCount + 1 : Time.frameCount;
			co.resumeAt = double.NegativeInfinity;
			co.waitFor = null;
			if (y is WaitForSeconds w) co.resumeAt = Time.timeValue + w.seconds;
			else if (y is Coroutine c) co.waitFor = c;
			else if (y is IEnumerator e) co.waitFor = StartCoroutine(co.owner, e);
		}

		static void Finish(Coroutine co)
		{
			co.finished = true;
			foreach (Coroutine waiter in coroutines.ToArray())
				if (waiter.waitFor == co && !waiter.finished && Time.timeValue + 1e-6 >= waiter.resumeAt)
				{
					waiter.waitFor = null;
					Advance(waiter);
				}
		}

		static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)mb) co.finished = true;
		}
	}
}
