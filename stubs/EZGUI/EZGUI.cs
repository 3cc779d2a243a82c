// Stand-in for the EZ GUI package (Above and Beyond Software): its sprites, text, controls, panels and
// managers, written from the game's calls. Nothing is drawn. A text control keeps its text, colour, size
// and visibility; a control hands a POINTER_INFO to its input delegates when the host presses it; panels
// show and hide by their transitions and call the transitions' end delegates when these end.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF, DRAG }
	public INPUT_EVENT evt;
	public IUIObject targetObj;
	public Vector3 devicePos;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);
public delegate void EZValueChangedDelegate(IUIObject obj);
public delegate void PointerInfoDelegate(POINTER_INFO ptr);
public delegate void ItemSnappedDelegate(IUIListObject item);

public interface IUIObject
{
	bool controlIsEnabled { get; set; }
	GameObject gameObject { get; }
	Transform transform { get; }
	string name { get; set; }
	void AddInputDelegate(EZInputDelegate del);
	void SetInputDelegate(EZInputDelegate del);
	void RemoveInputDelegate(EZInputDelegate del);
	void AddValueChangedDelegate(EZValueChangedDelegate del);
	void SetValueChangedDelegate(EZValueChangedDelegate del);
}

public interface IUIListObject : IUIObject
{
	int Index { get; set; }
}

// A sprite: its colour, size, frame and visibility (through its renderer).
[RequireComponent(typeof(MeshRenderer))]
public class SpriteRoot : MonoBehaviour
{
	public Color color = Color.white;
	public float width = 1f, height = 1f;
	public Texture texture;
	public UVAnimation[] animations = new UVAnimation[0];
	protected bool m_hidden;

	public Color Color { get { return color; } set { SetColor(value); } }
	public virtual void SetColor(Color c) { color = c; }
	public virtual void Hide(bool tf) { m_hidden = tf; if (renderer != null) renderer.enabled = !tf; }
	public bool IsHidden() { return m_hidden; }
	public void SetSize(float w, float h) { width = w; height = h; }
	public void SetTexture(Texture t) { texture = t; }
	public void SetUVs(Rect uvs) { }
	public void UpdateUVs() { }
	public Vector3 GetCenterPoint() { return Vector3.zero; }
	public Vector3 UnclippedBottomRight { get { return transform.position + new Vector3(width * 0.5f, -height * 0.5f, 0f); } }

	public int CurrentFrame { get; private set; }
	public string CurrentAnimName { get; private set; }
	public void SetFrame(int anim, int frame) { CurrentFrame = frame; }
	public void SetFrame(string anim, int frame) { CurrentAnimName = anim; CurrentFrame = frame; }
	public void PlayAnim(string name) { CurrentAnimName = name; }
	public void PlayAnim(int index) { CurrentAnimName = index.ToString(); }
	public void PlayAnim(string name, int frame) { PlayAnim(name); CurrentFrame = frame; }
	public UVAnimation GetAnim(string name) { return animations.FirstOrDefault(a => a != null && a.name == name); }
	public void StopAnim() { }
}

[Serializable]
public class UVAnimation
{
	public string name = "";
	public int frameCount = 1;
}

public class SpriteBase : SpriteRoot { }
public class AutoSpriteBase : SpriteBase { }
public class SimpleSprite : SpriteRoot { }
public class PackedSprite : AutoSpriteBase
{
	public void TruncateTop(float pct) { }
	// how much of the sprite a bar shows, once truncated
	public float? truncatedRight;
	public void TruncateRight(float pct) { truncatedRight = pct; }
}

// A text: its text, colour, size and visibility.
[RequireComponent(typeof(MeshRenderer))]
public class SpriteText : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public float characterSize = 1f;
	bool m_hidden;

	public string Text { get { return text; } set { text = value ?? ""; } }
	public Color Color { get { return color; } set { color = value; } }
	public void SetColor(Color c) { color = c; }
	public void SetCharacterSize(float size) { characterSize = size; }
	public void Hide(bool tf) { m_hidden = tf; if (renderer != null) renderer.enabled = !tf; }
	public bool IsHidden() { return m_hidden; }
	public float TotalWidth { get { return text.Length * characterSize * 0.5f; } }
}

// A control: a sprite that the player can press, with the collider that its touches meet. Its input
// delegates get the pointer's events; the method that the scene names is invoked on a tap.
[RequireComponent(typeof(BoxCollider))]
public class AutoSpriteControlBase : AutoSpriteBase, IUIObject
{
	public bool m_controlIsEnabled = true;
	public SpriteText spriteText;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public bool detargetOnDisable;
	protected string m_text = "";
	EZInputDelegate m_inputDelegate;
	EZValueChangedDelegate m_changeDelegate;

	public virtual bool controlIsEnabled { get { return m_controlIsEnabled; } set { m_controlIsEnabled = value; } }
	public virtual string Text
	{
		get { return spriteText != null ? spriteText.Text : m_text; }
		set { m_text = value ?? ""; if (spriteText != null) spriteText.Text = value; }
	}
	public void AddInputDelegate(EZInputDelegate del) { m_inputDelegate += del; }
	public void SetInputDelegate(EZInputDelegate del) { m_inputDelegate = del; }
	public void RemoveInputDelegate(EZInputDelegate del) { m_inputDelegate -= del; }
	public void AddValueChangedDelegate(EZValueChangedDelegate del) { m_changeDelegate += del; }
	public void SetValueChangedDelegate(EZValueChangedDelegate del) { m_changeDelegate = del; }
	protected void ValueChanged() { if (m_changeDelegate != null) m_changeDelegate(this); }
	protected virtual void OnDisable() { }

	public virtual void OnInput(ref POINTER_INFO ptr)
	{
		if (!controlIsEnabled) return;
		ptr.targetObj = this;
		if (m_inputDelegate != null) m_inputDelegate(ref ptr);
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
			PlayerLoop.Call(scriptWithMethodToInvoke, methodToInvoke, null);
	}
}

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }
	public virtual void Start() { }
}

public class UIListItem : UIButton, IUIListObject
{
	public int Index { get; set; }
}

public class UIButton3D : AutoSpriteControlBase { }

public class UIRadioBtn : AutoSpriteControlBase
{
	public bool Value { get; set; }
	public int State { get; private set; }
	public void SetState(int s) { State = s; }
}

public class UIProgressBar : AutoSpriteControlBase
{
	public float m_value;
	public float Value { get { return m_value; } set { m_value = Mathf.Clamp01(value); } }
}

public class UIScrollKnob : UIButton { }

public class UISlider : AutoSpriteControlBase
{
	public float defaultValue;
	public UIScrollKnob knob;
	float? m_value;
	public float Value
	{
		get { return m_value ?? defaultValue; }
		set { m_value = Mathf.Clamp01(value); ValueChanged(); }
	}
	public UIScrollKnob GetKnob() { return knob; }

	// A tap on the bar moves the knob there: the host taps a control at its centre.
	public override void OnInput(ref POINTER_INFO ptr)
	{
		base.OnInput(ref ptr);
		if (controlIsEnabled && ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			Value = 0.5f;
	}
}

// A list of items: kept and cleared; an item made from a prefab is a copy of it.
public class UIScrollList : MonoBehaviour
{
	public GameObject[] sceneItems = new GameObject[0];
	public Vector2 viewableArea = new Vector2(1, 1);
	protected readonly List<IUIListObject> items = new List<IUIListObject>();
	ItemSnappedDelegate m_snapped;
	public int Count { get { return items.Count; } }
	public IUIListObject SnappedItem { get { return items.Count > 0 ? items[0] : null; } }
	protected virtual void Start()
	{
		foreach (GameObject go in sceneItems) if (go != null) AddItem(go);
	}
	public void AddItem(GameObject go)
	{
		IUIListObject item = go.GetComponent(typeof(IUIListObject)) as IUIListObject ?? go.AddComponent<UIListItem>();
		AddItem(item);
	}
	public void AddItem(IUIListObject item)
	{
		item.Index = items.Count;
		item.transform.parent = transform;
		items.Add(item);
	}
	public IUIListObject CreateItem(GameObject prefab)
	{
		GameObject go = (GameObject)Instantiate(prefab);
		AddItem(go);
		return items[items.Count - 1];
	}
	public void ClearList(bool destroy)
	{
		if (destroy) foreach (IUIListObject i in items) Destroy(i.gameObject);
		items.Clear();
	}
	public void AddItemSnappedDelegate(ItemSnappedDelegate del) { m_snapped += del; }
	public void CalcClippingRect() { }
}

// A transition of a panel: it runs for its duration in real time, then calls its end delegates.
public class EZTransition
{
	public delegate void OnTransitionEndDelegate(EZTransition transition);
	public string name;
	public float duration = 0.25f;
	OnTransitionEndDelegate m_end;
	public void AddTransitionEndDelegate(OnTransitionEndDelegate del) { m_end += del; }
	internal void End()
	{
		OnTransitionEndDelegate end = m_end;
		m_end = null;
		if (end != null) end(this);
	}
}

// A panel shows or hides its controls; a hidden panel's controls are not seen nor pressed.
public class UIPanel : MonoBehaviour
{
	public bool startHidden;
	public UIPanelManager.SHOW_MODE bringInMode = UIPanelManager.SHOW_MODE.BringInForward;
	public UIPanelManager.SHOW_MODE dismissMode = UIPanelManager.SHOW_MODE.DismissForward;
	readonly Dictionary<UIPanelManager.SHOW_MODE, EZTransition> m_transitions = new Dictionary<UIPanelManager.SHOW_MODE, EZTransition>();
	EZTransition m_running;
	bool m_runningShows;
	float m_endTime;
	bool? m_shown;

	public bool IsShown { get { return m_shown ?? !startHidden; } }
	public bool IsTransitioning { get { return m_running != null; } }

	public EZTransition GetTransition(UIPanelManager.SHOW_MODE mode)
	{
		EZTransition t;
		if (!m_transitions.TryGetValue(mode, out t)) m_transitions[mode] = t = new EZTransition { name = mode.ToString() };
		return t;
	}

	// The transitions that the panel's Inspector names for bringing it in and dismissing it.
	public void BringIn() { StartTransition(bringInMode); }
	public void Dismiss() { StartTransition(dismissMode); }

	public void StartTransition(UIPanelManager.SHOW_MODE mode)
	{
		if (m_running != null) Finish();
		bool shows = mode != UIPanelManager.SHOW_MODE.DismissForward && mode != UIPanelManager.SHOW_MODE.DismissBack
			&& mode != UIPanelManager.SHOW_MODE.DISSMISS && mode != UIPanelManager.SHOW_MODE.OFF;
		if (shows) { gameObject.SetActive(true); m_shown = true; }
		m_running = GetTransition(mode);
		m_runningShows = shows;
		m_endTime = Time.realtimeSinceStartup + m_running.duration;
	}
	public void StartTransition(string name) { StartTransition((UIPanelManager.SHOW_MODE)Enum.Parse(typeof(UIPanelManager.SHOW_MODE), name)); }

	void Update()
	{
		if (m_running != null && Time.realtimeSinceStartup >= m_endTime) Finish();
	}

	void Finish()
	{
		EZTransition t = m_running;
		m_running = null;
		if (!m_runningShows) m_shown = false;
		t.End();
	}

	// Whether a control under this object is seen: every panel above it is shown.
	public static bool Visible(Component c)
	{
		if (!c.gameObject.activeInHierarchy) return false;
		for (Transform t = c.transform; t != null; t = t.parent)
		{
			UIPanel p = t.GetComponent<UIPanel>();
			if (p != null && !p.IsShown) return false;
		}
		return true;
	}
}

public class UIPanelManager : MonoBehaviour
{
	public enum SHOW_MODE { BringInForward, BringInBack, DismissForward, DismissBack, BRING_IN, BRING_IN_FROM_RIGHT, SMALL_MOVE, DISSMISS, OFF }
	public UIPanel[] panels = new UIPanel[0];
	public UIPanel CurrentPanel { get; private set; }

	public void BringIn(UIPanel panel)
	{
		if (CurrentPanel != null && CurrentPanel != panel) CurrentPanel.Dismiss();
		CurrentPanel = panel;
		panel.BringIn();
	}
	public void BringIn(string name) { UIPanel p = panels.FirstOrDefault(x => x != null && x.name == name); if (p != null) BringIn(p); }
	public void Dismiss() { if (CurrentPanel != null) CurrentPanel.Dismiss(); CurrentPanel = null; }
}

// The input manager: hands every touch of the screen to its pointer listeners; blockInput stops controls.
public class UIManager : MonoBehaviour
{
	public static UIManager instance;
	public bool blockInput;
	PointerInfoDelegate m_listeners;

	void Awake() { instance = this; }
	void OnDestroy() { if (instance == this) instance = null; }

	public void AddMouseTouchPtrListener(PointerInfoDelegate del) { m_listeners += del; }
	public void RemoveMouseTouchPtrListener(PointerInfoDelegate del) { m_listeners -= del; }

	public void Dispatch(POINTER_INFO.INPUT_EVENT evt, Vector2 position)
	{
		if (m_listeners != null) m_listeners(new POINTER_INFO { evt = evt, devicePos = position });
	}

	void Update()
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch t = Input.GetTouch(i);
			if (t.phase == TouchPhase.Began) Dispatch(POINTER_INFO.INPUT_EVENT.PRESS, t.position);
			else if (t.phase == TouchPhase.Ended) Dispatch(POINTER_INFO.INPUT_EVENT.TAP, t.position);
			else if (t.phase == TouchPhase.Moved) Dispatch(POINTER_INFO.INPUT_EVENT.DRAG, t.position);
		}
	}
}

// Animated sprites: a SuperSprite plays one of its animations, each showing a PackedSprite.
public class SuperSpriteAnim
{
	public string name = "";
	public SpriteBase CurrentSprite { get; set; }
}

public class SuperSprite : MonoBehaviour
{
	public SuperSpriteAnim[] animations = new SuperSpriteAnim[0];
	SuperSpriteAnim m_current;
	float m_end;
	public bool IsAnimating() { return m_current != null && Time.time < m_end; }
	public void PlayAnim(string name, float time = 1f)
	{
		m_current = animations.FirstOrDefault(a => a.name == name);
		m_end = Time.time + time;
	}
	public void StopAnim() { m_current = null; }
	public SuperSpriteAnim GetAnim(string name) { return animations.FirstOrDefault(a => a.name == name); }
}
