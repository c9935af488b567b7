// Stand-in of the Unity player loop: object registry, script life cycle, messages, coroutines, Invoke,
// delayed Destroy, level loading and the frame step (1/60 s a frame). The start and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> sObjects = new List<GameObject>();
		static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> sInvokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> sDestroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> sLevels = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();
		static string sPendingLevel;
		internal static bool sBuildingAsset;

		class InvokeEntry { public MonoBehaviour owner; public string method; public float time, repeat; }

		/// <summary>Application.Quit が呼ばれたか</summary>
		public static bool QuitRequested { get; internal set; }
		public static int FrameCount { get; private set; }

		// ---- host API
		public static void RegisterLevel(string name, Action build) { sLevels[name] = build; }
		public static void LoadLevelNow(string name)
		{
			sPendingLevel = null;
			foreach (GameObject go in sObjects.ToList())
				if (go.transform.parent == null && !go.mDontDestroy && !go.mIsAsset && !go.mDestroyed) DestroyNow(go);
			Debug.Log("[engine] level loaded: " + name);
			Action build;
			if (sLevels.TryGetValue(name, out build)) build();
			else Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
		}
		internal static void RequestLevel(string name) { sPendingLevel = name; }

		/// <summary>全てを消して時間を 0 に戻す (テスト用)</summary>
		public static void Reset()
		{
			foreach (GameObject go in sObjects.ToList()) if (go.transform.parent == null) DestroyNow(go);
			sObjects.Clear(); sCoroutines.Clear(); sInvokes.Clear(); sDestroyQueue.Clear(); sLevels.Clear();
			sPendingLevel = null; QuitRequested = false; FrameCount = 0;
			Time.Reset(); Input.Reset(); Resources.Reset(); Physics.Reset(); Random.Reset();
		}

		public static void Run(int frames) { for (int i = 0; i < frames && !QuitRequested; i++) Step(); }

		public static void Step()
		{
			FrameCount++;
			Time.Advance();
			if (sPendingLevel != null) LoadLevelNow(sPendingLevel);
			Input.BeginFrame();
			foreach (MonoBehaviour b in LiveBehaviours()) if (!b.mStarted && b.mLive) { b.mStarted = true; Call(b, "Start"); }
			// FixedUpdate runs exactly once per Step here, and Physics advances by one
			// fixedDeltaTime right after it. Unity instead runs FixedUpdate zero or more times per
			// frame, depending on how much time has passed.
			foreach (MonoBehaviour b in LiveBehaviours()) if (b.mStarted) Call(b, "FixedUpdate");
			Physics.Step(Time.fixedDeltaTime);
			foreach (MonoBehaviour b in LiveBehaviours()) if (b.mStarted) Call(b, "Update");
			RunInvokes();
			ResumeCoroutines(false);
			foreach (MonoBehaviour b in LiveBehaviours()) if (b.mStarted) Call(b, "LateUpdate");
			ResumeCoroutines(true);
			RunDestroyQueue();
		}

		// ---- registry
		internal static void Register(GameObject go) { sObjects.Add(go); }
		internal static IEnumerable<GameObject> SceneObjects() { return sObjects.Where(go => !go.mIsAsset && !go.mDestroyed).ToList(); }
		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in sObjects)
				if (!go.mDestroyed && !go.mIsAsset)
					foreach (Component c in go.mComponents) if (c is MonoBehaviour b && b.mLive && !b.mDestroyed) list.Add(b);
			return list;
		}

		// ---- life cycle
		internal static void ComponentAdded(Component c)
		{
			if (c.gameObject.activeInHierarchy) RefreshComponent(c);
		}
		internal static void Refresh(GameObject go)
		{
			if (go.mDestroyed) return;
			foreach (Component c in go.mComponents.ToList()) if (!c.mDestroyed) RefreshComponent(c);
			foreach (Transform child in go.transform.Children) Refresh(child.gameObject);
		}
		internal static void RefreshComponent(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.mDestroyed) return;
			bool active = c.gameObject.activeInHierarchy;
			if (active && !b.mAwoken) { b.mAwoken = true; Call(b, "Awake"); if (b.mDestroyed || b.gameObject == null) return; }
			active = c.gameObject.activeInHierarchy;
			bool live = active && b.enabled;
			if (live && !b.mLive) { b.mLive = true; Call(b, "OnEnable"); }
			else if (!live && b.mLive)
			{
				b.mLive = false;
				Call(b, "OnDisable");
				if (!active) StopCoroutines(b, co => true);
			}
		}

		// ---- destroy
		internal static void ScheduleDestroy(Object obj, float at)
		{
			sDestroyQueue.Add(new KeyValuePair<Object, float>(obj, at));
		}
		static void RunDestroyQueue()
		{
			foreach (var p in sDestroyQueue.ToList())
			{
				if (p.Value > Time.time) continue;
				sDestroyQueue.Remove(p);
				if (!p.Key.mDestroyed) DestroyNow(p.Key);
			}
		}
		internal static void DestroyNow(Object obj)
		{
			if (obj.mDestroyed) return;
			// Passing a Transform here destroys its whole GameObject. Unity refuses to destroy a
			// Transform component and logs an error instead.
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.Children) DestroyNow(child.gameObject);
				foreach (Component c in go.mComponents.ToList()) DestroyComponent(c);
				go.mDestroyed = true;
				if (go.transform.mParent != null) go.transform.mParent.mChildren.Remove(go.transform);
				sObjects.Remove(go);
			}
			else if (obj is Transform t) DestroyNow(t.gameObject);
			else if (obj is Component c) { DestroyComponent(c); c.gameObject.mComponents.Remove(c); }
			else obj.mDestroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			if (c.mDestroyed) return;
			if (c is MonoBehaviour b)
			{
				if (b.mLive) { b.mLive = false; Call(b, "OnDisable"); }
				if (b.mAwoken) Call(b, "OnDestroy");
				StopCoroutines(b, co => true);
				sInvokes.RemoveAll(i => i.owner == b);
			}
			c.mDestroyed = true;
		}
		internal static void ReplaceTransform(GameObject go, Transform t)
		{
			Transform old = go.transform;
			go.mComponents.Remove(t);
			go.mComponents[go.mComponents.IndexOf(old)] = t;
			t.mParent = old.mParent;
			if (old.mParent != null) old.mParent.mChildren[old.mParent.mChildren.IndexOf(old)] = t;
			foreach (Transform child in old.mChildren) { child.mParent = t; t.mChildren.Add(child); }
			t.localPosition = old.localPosition; t.localRotation = old.localRotation; t.localScale = old.localScale;
		}

		// ---- messages
		static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			string key = type.FullName + ":" + name + ":" + withArg;
			MethodInfo found;
			if (sMethods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				MethodInfo[] ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1).ToArray();
				found = ms.OrderBy(m => m.GetParameters().Length == (withArg ? 1 : 0) ? 0 : 1).FirstOrDefault();
			}
			return sMethods[key] = found;
		}
		/// <summary>名前でメソッドを呼ぶ。例外は記録して続ける。受け手が無ければ false</summary>
		internal static object Invoke(MonoBehaviour b, string name, object arg, bool hasArg, bool[] found = null)
		{
			MethodInfo m = FindMethod(b.GetType(), name, hasArg && arg != null);
			if (found != null) found[0] = m != null;
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			Type pt = ps.Length == 0 ? null : ps[0].ParameterType;
			// This stub converts a string argument to a primitive or enum parameter, using
			// Enum.Parse or Convert.ChangeType with the invariant culture. For example, "3"
			// becomes the int 3 for a method that takes an int. Unity's message calls do no such
			// conversion.
			if (arg is string text && pt != typeof(string) && pt != typeof(object) && pt != null && (pt.IsPrimitive || pt.IsEnum))
				arg = pt.IsEnum ? Enum.Parse(pt, text) : Convert.ChangeType(text, pt, System.Globalization.CultureInfo.InvariantCulture);
			object[] args = ps.Length == 0 ? null : new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			try { return m.Invoke(b, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}
		internal static void Call(MonoBehaviour b, string name)
		{
			object r = Invoke(b, name, null, false);
			if (r is IEnumerator e) StartCoroutine(b, e, name);
		}
		internal static bool SendTo(Component c, string name, object arg)
		{
			if (!(c is MonoBehaviour b) || b.mDestroyed) return false;
			bool[] found = new bool[1];
			object r = Invoke(b, name, arg, true, found);
			if (r is IEnumerator e) StartCoroutine(b, e, name);
			return found[0];
		}
		internal static bool Send(GameObject go, string name, object arg)
		{
			if (!go.activeInHierarchy) return false;
			bool received = false;
			foreach (Component c in go.mComponents.ToList()) received |= SendTo(c, name, arg);
			return received;
		}

		// ---- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine { mOwner = b, mRoutine = routine, mMethodName = methodName };
			co.mStack.Push(routine);
			sCoroutines.Add(co);
			StepCoroutine(co);
			return co;
		}
		internal static void StopCoroutines(MonoBehaviour b, Func<Coroutine, bool> match)
		{
			foreach (Coroutine co in sCoroutines.Where(c => c.mOwner == b && match(c)).ToList()) { co.mDone = true; sCoroutines.Remove(co); }
		}
		static void StepCoroutine(Coroutine co)
		{
			while (!co.mDone)
			{
				IEnumerator top = co.mStack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); moved = false; co.mStack.Clear(); }
				if (co.mDone) return;
				if (!moved)
				{
					if (co.mStack.Count > 0) co.mStack.Pop();
					if (co.mStack.Count == 0) { co.mDone = true; sCoroutines.Remove(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.mStack.Push(nested); continue; }
				co.mWait = y;
				co.mWaitFrame = FrameCount;
				if (y is WaitForSeconds ws) co.mWaitUntil = Time.time + ws.mSeconds;
				return;
			}
		}
		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in sCoroutines.ToList())
			{
				if (co.mDone || co.mOwner.mDestroyed) continue;
				object w = co.mWait;
				bool ready;
				if (endOfFrame) ready = w is WaitForEndOfFrame;
				else if (w is WaitForSeconds) ready = Time.time >= co.mWaitUntil;
				else if (w is Coroutine other) ready = other.mDone;
				else if (w is WaitForEndOfFrame) ready = false;
				else ready = co.mWaitFrame < FrameCount;
				if (ready) StepCoroutine(co);
			}
		}

		// ---- Invoke
		internal static void AddInvoke(MonoBehaviour b, string method, float time, float repeat)
		{
			sInvokes.Add(new InvokeEntry { owner = b, method = method, time = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour b, string method) { sInvokes.RemoveAll(i => i.owner == b && (method == null || i.method == method)); }
		internal static bool IsInvoking(MonoBehaviour b, string method) { return sInvokes.Any(i => i.owner == b && (method == null || i.method == method)); }
		static void RunInvokes()
		{
			foreach (InvokeEntry i in sInvokes.OrderBy(i => i.time).ToList())
			{
				if (i.time > Time.time || !sInvokes.Contains(i)) continue;
				if (i.repeat > 0) i.time += i.repeat; else sInvokes.Remove(i);
				if (i.owner.mDestroyed) { sInvokes.Remove(i); continue; }
				bool[] found = new bool[1];
				Invoke(i.owner, i.method, null, false, found);
				if (!found[0]) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}

		// ---- dump: 画面の代わり
		public static void Dump(System.IO.TextWriter w)
		{
			foreach (GameObject go in SceneObjects()) if (go.transform.parent == null && go.activeInHierarchy) Dump(w, go, 0);
		}
		static void Dump(System.IO.TextWriter w, GameObject go, int depth)
		{
			List<string> parts = new List<string>();
			foreach (Component c in go.mComponents)
			{
				if (c is Transform || c.mDestroyed) continue;
				string text = c.DumpText();
				parts.Add(text == null ? c.GetType().Name : c.GetType().Name + " \"" + text + "\"");
			}
			w.WriteLine(new string(' ', depth * 2) + go.name + (parts.Count > 0 ? " [" + string.Join(", ", parts) + "]" : ""));
			foreach (Transform child in go.transform.Children) if (child.gameObject.mActiveSelf) Dump(w, child.gameObject, depth + 1);
		}
	}
}
