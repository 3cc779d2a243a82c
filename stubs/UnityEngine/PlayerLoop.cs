// Stand-in for the Unity engine's player loop: Awake/OnEnable/Start/FixedUpdate/Update/LateUpdate/
// OnDisable/OnDestroy found by reflection, coroutines, Invoke, Destroy at the end of the frame, Instantiate,
// and the scene change that Application.LoadLevel asks of the host. The host calls Frame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<Object> s_destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> s_delayedDestroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		static readonly List<MonoBehaviour> s_deferred = new List<MonoBehaviour>();
		static int s_deferDepth;
		static float s_fixedAccumulator;
		static int? s_pendingLevel;

		class Invocation { public MonoBehaviour owner; public string method; public float due, repeat; }
		static readonly List<Invocation> s_invokes = new List<Invocation>();

		public static IEnumerable<GameObject> Objects { get { return s_objects.Where(g => !g.m_destroyed).ToArray(); } }

		#region scene
		// Application.LoadLevel asks; the host takes the request after the frame and builds the scene.
		internal static void RequestLevel(int index) { s_pendingLevel = index; }
		public static int? TakePendingLevel() { int? l = s_pendingLevel; s_pendingLevel = null; return l; }

		// Objects made between these two calls get Awake/OnEnable only at the end, after the host has set
		// their Inspector values, as a loading scene or an Instantiate does.
		public static void BeginLoad() { s_deferDepth++; }
		public static void EndLoad()
		{
			if (--s_deferDepth > 0) return;
			MonoBehaviour[] deferred = s_deferred.ToArray();
			s_deferred.Clear();
			foreach (MonoBehaviour mb in deferred)
				if (!mb.m_destroyed && mb.gameObject.activeInHierarchy) Awaken(mb);
		}

		// A prefab or other asset: kept out of the loop, for Instantiate to copy.
		public static void MakeAsset(GameObject go)
		{
			s_objects.Remove(go);
			s_deferred.RemoveAll(mb => mb.gameObject == go);
			foreach (Transform child in go.transform.m_children) MakeAsset(child.gameObject);
		}
		public static bool IsInScene(GameObject go) { return s_objects.Contains(go.transform.root.gameObject); }
		public static bool IsLasting(GameObject go) { return go.transform.root.gameObject.m_dontDestroyOnLoad; }

		public static void UnloadScene()
		{
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && go.transform.parent == null && !go.m_dontDestroyOnLoad) DestroyNow(go);
			s_coroutines.RemoveAll(c => c.m_done || c.m_owner.m_destroyed);
		}

		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			s_objects.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_destroyQueue.Clear(); s_delayedDestroys.Clear();
			s_fixedAccumulator = 0; s_pendingLevel = null;
			Time.Reset();
		}
		#endregion

		#region lifecycle
		internal static void Register(GameObject go) { s_objects.Add(go); }

		internal static void ComponentAdded(Component c)
		{
			foreach (RequireComponent r in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in r.m_types)
					if (c.gameObject.GetComponent(t) == null) c.gameObject.AddComponent(t);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			if (s_deferDepth > 0) s_deferred.Add(mb);
			else if (mb.gameObject.activeInHierarchy) Awaken(mb);
		}

		static void Awaken(MonoBehaviour mb)
		{
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				Call(mb, "Awake", null);
			}
			if (mb.m_enabled && !mb.m_onEnableCalled && !mb.m_destroyed && mb.gameObject.activeInHierarchy)
			{
				mb.m_onEnableCalled = true;
				Call(mb, "OnEnable", null);
			}
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb.m_onEnableCalled) return;
			mb.m_onEnableCalled = false;
			Call(mb, "OnDisable", null);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_destroyed) continue;
				if (nowActive)
				{
					if (s_deferDepth > 0 && !mb.m_awoken) { if (!s_deferred.Contains(mb)) s_deferred.Add(mb); }
					else Awaken(mb);
				}
				else
				{
					Disable(mb);
					StopCoroutines(mb, x => true);
				}
			}
			foreach (Transform child in go.transform.m_children.ToArray())
				if (child.gameObject.m_activeSelf) ActiveChanged(child.gameObject, nowActive);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.m_awoken || !mb.gameObject.activeInHierarchy) return;
			if (mb.m_enabled) Awaken(mb);
			else Disable(mb);
		}

		internal static void MarkForDestroy(Object obj) { if (!s_destroyQueue.Contains(obj)) s_destroyQueue.Add(obj); }
		internal static void DestroyLater(Object obj, float t) { s_delayedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.m_children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.m_components.ToArray()) DestroyComponent(c);
				go.m_destroyed = true;
				if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
				s_objects.Remove(go);
				return;
			}
			Component comp = obj as Component;
			// Destroying a Transform here destroys its whole GameObject, unlike Unity, which
			// refuses and logs an error.
			if (comp is Transform) { DestroyNow(comp.gameObject); return; }
			if (comp != null) { DestroyComponent(comp); comp.gameObject.m_components.Remove(comp); return; }
			obj.m_destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Disable(mb);
				if (mb.m_awoken) Call(mb, "OnDestroy", null);
				StopCoroutines(mb, x => true);
				s_invokes.RemoveAll(i => i.owner == mb);
			}
			Physics.Forget(c);
			c.m_destroyed = true;
		}
		#endregion

		#region frame
		public static void Frame(float realDelta)
		{
			Time.BeginFrame(realDelta);
			RunStarts();
			s_fixedAccumulator += Time.deltaTime;
			while (s_fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				s_fixedAccumulator -= Time.fixedDeltaTime;
				Time.s_inFixedStep = true;
				Broadcast("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.s_inFixedStep = false;
			}
			RunStarts();
			Input.BeginFrame();
			Broadcast("Update");
			RunInvokes();
			RunCoroutines();
			Broadcast("LateUpdate");
			foreach (KeyValuePair<Object, float> d in s_delayedDestroys.ToArray())
				if (Time.time >= d.Value) { s_delayedDestroys.Remove(d); MarkForDestroy(d.Key); }
			while (s_destroyQueue.Count > 0)
			{
				Object o = s_destroyQueue[0];
				s_destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.m_destroyed && mb.m_awoken) yield return mb;
				}
			}
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in Behaviours().ToArray())
			{
				if (mb.m_started || !mb.m_enabled || mb.m_destroyed || !mb.gameObject.activeInHierarchy) continue;
				mb.m_started = true;
				Call(mb, "Start", null);
			}
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in Behaviours().ToArray())
				if (mb.m_started && mb.m_enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy && FindMethod(mb.GetType(), message, 0) != null)
					Call(mb, message, null);
		}
		#endregion

		#region messages
		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null) return t;
			}
			return null;
		}

		public static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			string key = type.FullName + ":" + name + ":" + argCount;
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
			s_methods[key] = found;
			return found;
		}

		// Calls a message on a component as Unity does: with the argument if the method takes one, else
		// without; an IEnumerator result is started as a coroutine; an exception is logged, not thrown.
		public static bool Call(Component target, string name, object arg)
		{
			MethodInfo m = null;
			object[] args = null;
			if (arg != null) { m = FindMethod(target.GetType(), name, 1); args = new object[] { arg }; }
			if (m == null) { m = FindMethod(target.GetType(), name, 0); args = null; }
			if (m == null) return false;
			try
			{
				object result = m.Invoke(target, args);
				IEnumerator routine = result as IEnumerator;
				MonoBehaviour mb = target as MonoBehaviour;
				if (routine != null && mb != null) StartCoroutine(mb, routine, name);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}
		#endregion

		#region coroutines and invokes
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { m_owner = owner, m_root = routine, m_methodName = name };
			c.m_stack.Push(routine);
			s_coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			while (!c.m_done)
			{
				if (c.m_stack.Count == 0) { c.m_done = true; return; }
				IEnumerator top = c.m_stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.m_done = true; return; }
				if (c.m_done) return;
				if (!moved) { c.m_stack.Pop(); continue; }
				object y = top.Current;
				c.m_waitFor = null;
				c.m_waitUntil = -1f;
				if (y is IEnumerator) { c.m_stack.Push((IEnumerator)y); continue; }
				WaitForSeconds w = y as WaitForSeconds;
				if (w != null) c.m_waitUntil = Time.time + w.m_seconds;
				else if (y is Coroutine || y is WWW || y is AsyncOperation) c.m_waitFor = y;
				// Any other yielded value, including WaitForEndOfFrame and WaitForFixedUpdate,
				// resumes in the next frame's coroutine pass after Update, unlike Unity, which
				// resumes those at the end of the same frame or after the next fixed step.
				c.m_resumeFrame = Time.frameCount + 1;
				return;
			}
		}

		static bool Ready(Coroutine c)
		{
			if (Time.frameCount < c.m_resumeFrame) return false;
			if (c.m_waitUntil >= 0f) return Time.time >= c.m_waitUntil;
			Coroutine other = c.m_waitFor as Coroutine;
			if (other != null) return other.m_done;
			WWW www = c.m_waitFor as WWW;
			if (www != null) return www.isDone;
			AsyncOperation op = c.m_waitFor as AsyncOperation;
			if (op != null) return op.isDone;
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.m_done) continue;
				if (c.m_owner.m_destroyed || !c.m_owner.gameObject.activeInHierarchy) { c.m_done = true; continue; }
				if (Ready(c)) Advance(c);
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in s_coroutines)
				if (c.m_owner == owner && which(c)) c.m_done = true;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			s_invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			s_invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method) { return s_invokes.Any(i => i.owner == owner && i.method == method); }

		static void RunInvokes()
		{
			foreach (Invocation i in s_invokes.ToArray())
			{
				if (!s_invokes.Contains(i) || Time.time < i.due) continue;
				if (i.owner.m_destroyed) { s_invokes.Remove(i); continue; }
				if (i.repeat > 0f) i.due += i.repeat; else s_invokes.Remove(i);
				if (i.owner.gameObject.activeInHierarchy) Call(i.owner, i.method, null);
			}
		}
		#endregion

		#region instantiate
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null) return original.ShallowCopy();
			GameObject source = go ?? comp.gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			BeginLoad();
			GameObject copy;
			try
			{
				copy = CopyHierarchy(source, map);
				copy.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map.ToArray())
					if (pair.Key is MonoBehaviour) CopyFields(pair.Key, pair.Value, map);
				if (position.HasValue) copy.transform.position = position.Value;
				if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			}
			finally { EndLoad(); }
			return go != null ? copy : (Object)map[comp];
		}

		static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.m_activeSelf = source.m_activeSelf;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component n = c is MonoBehaviour ? (Component)Activator.CreateInstance(c.GetType(), true) : (Component)c.ShallowCopy();
				n.m_gameObject = copy;
				if (n is Behaviour) ((Behaviour)n).m_enabled = ((Behaviour)c).m_enabled;
				if (n is MonoBehaviour) { MonoBehaviour m = (MonoBehaviour)n; m.m_awoken = m.m_started = m.m_onEnableCalled = false; }
				copy.m_components.Add(n);
				map[c] = n;
				MonoBehaviour mbn = n as MonoBehaviour;
				if (mbn != null) s_deferred.Add(mbn);
			}
			foreach (Transform child in source.transform.m_children)
			{
				GameObject cc = CopyHierarchy(child.gameObject, map);
				cc.transform.m_parent = copy.transform;
				copy.transform.m_children.Add(cc.transform);
			}
			return copy;
		}

		// Unity's serialization rules: public or [SerializeField] instance fields of serializable types.
		public static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly && IsSerializable(f.FieldType))
						yield return f;
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			return (t.IsValueType && t.Namespace == "UnityEngine") || t.IsSerializable;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			Object uo = v as Object;
			if (uo != null) { Object m; return map.TryGetValue(uo, out m) ? m : v; }
			Array arr = v as Array;
			if (arr != null)
			{
				Array na = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map, depth), i);
				return na;
			}
			IList list = v as IList;
			if (list != null)
			{
				IList nl = (IList)Activator.CreateInstance(v.GetType());
				foreach (object o in list) nl.Add(CopyValue(o, map, depth));
				return nl;
			}
			// Past seven levels of nesting, the original object is shared with the copy instead of
			// cloned, while Unity's serializer copies plain classes down to ten levels.
			if (v.GetType().IsValueType || depth > 7) return v;
			object copy = v.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(v.GetType(), true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
			foreach (FieldInfo f in SerializedFields(v.GetType())) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
			return copy;
		}
		#endregion
	}
}
