// Stand-in for the iTween tweening library (and iTweenPath), written from the game's calls: a tween is a
// component on its target that moves, rotates, scales, fades or counts a value to its end over its time
// through the player loop, calls the onupdate and oncomplete that the code names, and loops as asked.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInSine, easeOutSine, easeInOutSine, spring, punch }
	public enum LoopType { none, loop, pingPong }

	enum Kind { Move, MoveBy, Rotate, RotateFrom, Scale, Punch, Shake, Value, Color, Audio }

	Kind m_kind;
	Hashtable m_args;
	public string id = "", tweenName = "";
	float m_time = 1f, m_delay, m_elapsed;
	bool m_realtime, m_local, m_forward = true;
	LoopType m_loop;
	EaseType m_ease = EaseType.easeOutCubic;
	object m_from, m_to;
	Vector3 m_start;
	Vector3[] m_path;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		return h;
	}

	static Hashtable Lower(Hashtable args)
	{
		Hashtable h = new Hashtable();
		foreach (DictionaryEntry e in args) h[e.Key.ToString().ToLowerInvariant()] = e.Value;
		return h;
	}

	static iTween Launch(GameObject target, Hashtable args, Kind kind)
	{
		args = Lower(args);
		// A new tween is added beside any running one here, unlike iTween, which first stops
		// tweens of the same kind already on the target.
		iTween t = target.AddComponent<iTween>();
		t.m_kind = kind;
		t.m_args = args;
		t.id = args.ContainsKey("id") ? args["id"].ToString() : "";
		t.tweenName = args.ContainsKey("name") ? args["name"].ToString() : t.id;
		// A "speed" argument is ignored in this stub, and the tween still takes one second, unlike
		// iTween, which works out the time from the distance and the speed.
		t.m_time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : args.ContainsKey("speed") ? 1f : 1f;
		t.m_delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		t.m_realtime = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
		t.m_local = args.ContainsKey("islocal") && (bool)args["islocal"];
		t.m_loop = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
		// Without an "easetype" this stub eases out cubic, unlike iTween, whose default ease is
		// easeOutExpo.
		t.m_ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutCubic;
		t.Begin();
		return t;
	}

	Vector3 Position { get { return m_local ? transform.localPosition : transform.position; } set { if (m_local) transform.localPosition = value; else transform.position = value; } }
	Vector3 Euler { get { return m_local ? transform.localEulerAngles : transform.eulerAngles; } set { if (m_local) transform.localEulerAngles = value; else transform.eulerAngles = value; } }

	void Begin()
	{
		switch (m_kind)
		{
			case Kind.Move:
				m_from = Position; m_to = Arg("position", Position);
				// along a path's nodes, from where the object stands unless "movetopath" is false
				Vector3[] path = Arg("path", null) as Vector3[];
				if (path != null && path.Length > 0)
				{
					m_path = (bool)Arg("movetopath", true) ? new[] { Position }.Concat(path).ToArray() : path;
					m_to = m_path[m_path.Length - 1];
				}
				break;
			case Kind.MoveBy: m_from = Position; m_to = Position + (Vector3)Arg("amount", Vector3.zero); break;
			case Kind.Rotate: m_from = Euler; m_to = Arg("rotation", Euler); break;
			case Kind.RotateFrom: m_to = Euler; m_from = Arg("rotation", Euler); Euler = (Vector3)m_from; break;
			case Kind.Scale: m_from = transform.localScale; m_to = Arg("scale", transform.localScale); break;
			case Kind.Punch: case Kind.Shake: m_start = m_kind == Kind.Punch ? transform.localScale : Position; m_to = Arg("amount", Vector3.zero); break;
			case Kind.Color: m_from = CurrentColor(); m_to = Arg("color", CurrentColor()); break;
			case Kind.Audio:
				AudioSource a = GetComponent<AudioSource>();
				m_from = a != null ? a.volume : 0f; m_to = Arg("volume", m_from); break;
			default: m_from = Arg("from", 0f); m_to = Arg("to", 0f); break;
		}
		if (m_args.ContainsKey("x") || m_args.ContainsKey("y") || m_args.ContainsKey("z"))
		{
			Vector3 to = m_to is Vector3 ? (Vector3)m_to : Position;
			if (m_args.ContainsKey("x")) to.x = Convert.ToSingle(m_args["x"]);
			if (m_args.ContainsKey("y")) to.y = Convert.ToSingle(m_args["y"]);
			if (m_args.ContainsKey("z")) to.z = Convert.ToSingle(m_args["z"]);
			m_to = to;
		}
	}

	object Arg(string key, object fallback)
	{
		object v = m_args.ContainsKey(key) ? m_args[key] : null;
		if (v is Transform) return key == "rotation" ? ((Transform)v).eulerAngles : ((Transform)v).position;
		return v ?? fallback;
	}

	Color CurrentColor()
	{
		Renderer r = GetComponent<Renderer>();
		return r != null ? r.material.color : Color.white;
	}

	void Update()
	{
		float dt = m_realtime ? Time.unscaledDeltaTime : Time.deltaTime;
		// Here "onstart" is called only when a delay runs out, unlike iTween, which calls it when
		// any tween starts, delayed or not.
		if (m_delay > 0f) { m_delay -= dt; if (m_delay > 0f) return; Callback("onstart", null); }
		m_elapsed += dt;
		float p = m_time > 0f ? Mathf.Clamp01(m_elapsed / m_time) : 1f;
		Apply(m_forward ? p : 1f - p);
		if (p < 1f) return;
		switch (m_loop)
		{
			case LoopType.loop: m_elapsed = 0f; break;
			case LoopType.pingPong: m_elapsed = 0f; m_forward = !m_forward; break;
			default:
				Destroy(this);
				enabled = false;
				Callback("oncomplete", m_args.ContainsKey("oncompleteparams") ? m_args["oncompleteparams"] : null);
				break;
		}
	}

	void Apply(float p)
	{
		float e = Ease(p);
		switch (m_kind)
		{
			case Kind.Move: case Kind.MoveBy: Position = m_path != null ? PointOnPath(e) : Vector3.Lerp((Vector3)m_from, (Vector3)m_to, e); break;
			case Kind.Rotate: case Kind.RotateFrom:
				Vector3 a = (Vector3)m_from, b = (Vector3)m_to;
				Euler = new Vector3(Mathf.LerpAngle(a.x, b.x, e), Mathf.LerpAngle(a.y, b.y, e), Mathf.LerpAngle(a.z, b.z, e));
				break;
			case Kind.Scale: transform.localScale = Vector3.Lerp((Vector3)m_from, (Vector3)m_to, e); break;
			case Kind.Punch: transform.localScale = m_start + (Vector3)m_to * (Mathf.Sin(p * Mathf.PI * 4f) * (1f - p)); break;
			case Kind.Shake: Position = p < 1f ? m_start + Vector3.Scale((Vector3)m_to, UnityEngine.Random.insideUnitSphere) : m_start; break;
			case Kind.Color:
				Renderer r = GetComponent<Renderer>();
				if (r != null) r.material.color = Color.Lerp((Color)m_from, (Color)m_to, e);
				break;
			case Kind.Audio:
				AudioSource s = GetComponent<AudioSource>();
				if (s != null) s.volume = Mathf.Lerp(Convert.ToSingle(m_from), Convert.ToSingle(m_to), e);
				break;
			// Only value tweens call "onupdate" in this stub, unlike iTween, which calls it on
			// every update of any kind of tween.
			default: Callback("onupdate", Interpolate(m_from, m_to, e)); break;
		}
	}

	// The point a share of the way along the path's length.
	Vector3 PointOnPath(float e)
	{
		float length = 0f;
		for (int i = 1; i < m_path.Length; i++) length += Vector3.Distance(m_path[i - 1], m_path[i]);
		float left = e * length;
		for (int i = 1; i < m_path.Length; i++)
		{
			float segment = Vector3.Distance(m_path[i - 1], m_path[i]);
			if (left <= segment && segment > 0f) return Vector3.Lerp(m_path[i - 1], m_path[i], left / segment);
			left -= segment;
		}
		return m_path[m_path.Length - 1];
	}

	static object Interpolate(object from, object to, float e)
	{
		if (from is Vector3) return Vector3.Lerp((Vector3)from, (Vector3)to, e);
		if (from is Vector2) return (Vector2)Vector3.Lerp((Vector2)from, (Vector2)to, e);
		if (from is Color) return Color.Lerp((Color)from, (Color)to, e);
		if (from is Rect)
		{
			Rect a = (Rect)from, b = (Rect)to;
			return new Rect(Mathf.Lerp(a.x, b.x, e), Mathf.Lerp(a.y, b.y, e), Mathf.Lerp(a.width, b.width, e), Mathf.Lerp(a.height, b.height, e));
		}
		float f = Convert.ToSingle(from), t = Convert.ToSingle(to);
		return f + (t - f) * e;
	}

	float Ease(float p)
	{
		switch (m_ease)
		{
			case EaseType.linear: return p;
			case EaseType.easeInQuad: return p * p;
			case EaseType.easeOutQuad: return 1f - (1f - p) * (1f - p);
			case EaseType.easeInOutQuad: return p < 0.5f ? 2f * p * p : 1f - 2f * (1f - p) * (1f - p);
			case EaseType.easeInCubic: return p * p * p;
			case EaseType.easeInOutCubic: return p < 0.5f ? 4f * p * p * p : 1f - 4f * (1f - p) * (1f - p) * (1f - p);
			case EaseType.easeInSine: return 1f - Mathf.Cos(p * Mathf.PI * 0.5f);
			case EaseType.easeOutSine: return Mathf.Sin(p * Mathf.PI * 0.5f);
			case EaseType.easeInOutSine: return 0.5f - 0.5f * Mathf.Cos(p * Mathf.PI);
			// The spring and punch eases fall through to ease-out cubic here, unlike iTween, which
			// gives each of them its own curve.
			default: return 1f - (1f - p) * (1f - p) * (1f - p);
		}
	}

	// A callback is a delegate, or a method's name on its target (the tween's object when none is named).
	void Callback(string key, object value)
	{
		if (!m_args.ContainsKey(key)) return;
		object cb = m_args[key];
		Action<object> action = cb as Action<object>;
		if (action != null) { action(value); return; }
		Delegate d = cb as Delegate;
		if (d != null) { d.DynamicInvoke(d.Method.GetParameters().Length == 0 ? null : new[] { value }); return; }
		object target = m_args.ContainsKey(key + "target") ? m_args[key + "target"] : gameObject;
		GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : gameObject);
		if (go) go.SendMessage(cb.ToString(), value, SendMessageOptions.DontRequireReceiver);
	}

	#region the calls
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveBy); }
	public static void MoveBy(GameObject target, Vector3 amount, float time) { MoveBy(target, Hash("amount", amount, "time", time)); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }
	public static void RotateTo(GameObject target, Vector3 rotation, float time) { RotateTo(target, Hash("rotation", rotation, "time", time)); }
	public static void RotateFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateFrom); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
	public static void PunchScale(GameObject target, Vector3 amount, float time) { Launch(target, Hash("amount", amount, "time", time, "easetype", EaseType.linear), Kind.Punch); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, Kind.Punch); }
	public static void ShakePosition(GameObject target, Vector3 amount, float time) { Launch(target, Hash("amount", amount, "time", time), Kind.Shake); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Color); }
	public static void ColorTo(GameObject target, Color color, float time) { ColorTo(target, Hash("color", color, "time", time)); }
	public static void AudioTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Audio); }

	public static void Stop(GameObject target) { foreach (iTween t in target.GetComponents<iTween>()) Kill(t); }
	public static void Stop(GameObject target, bool includeChildren)
	{
		foreach (iTween t in includeChildren ? target.GetComponentsInChildren<iTween>() : target.GetComponents<iTween>()) Kill(t);
	}
	// iTween stops tweens of a kind by its name ("move", "value" ...).
	public static void Stop(GameObject target, string type)
	{
		foreach (iTween t in target.GetComponents<iTween>())
			if (t.m_kind.ToString().ToLowerInvariant().StartsWith(type.ToLowerInvariant().TrimStart('_'))) Kill(t);
	}
	public static void StopByName(GameObject target, string name) { StopByName(target, name, false); }
	public static void StopByName(GameObject target, string name, bool includeChildren)
	{
		foreach (iTween t in includeChildren ? target.GetComponentsInChildren<iTween>() : target.GetComponents<iTween>())
			if (t.tweenName == name || t.id == name) Kill(t);
	}
	public static void StopByName(string name)
	{
		foreach (iTween t in FindObjectsOfType(typeof(iTween)).Cast<iTween>()) if (t.tweenName == name || t.id == name) Kill(t);
	}
	static void Kill(iTween t) { t.enabled = false; Destroy(t); }
	public static int Count(GameObject target) { return target.GetComponents<iTween>().Length; }
	#endregion
}

// A path drawn in the editor: its nodes, found by name.
public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();
	static readonly Dictionary<string, iTweenPath> s_paths = new Dictionary<string, iTweenPath>();
	void OnEnable() { s_paths[pathName] = this; }
	void OnDisable() { if (s_paths.ContainsKey(pathName) && s_paths[pathName] == this) s_paths.Remove(pathName); }
	public static Vector3[] GetPath(string name) { iTweenPath p; return s_paths.TryGetValue(name, out p) ? p.nodes.ToArray() : null; }
}
