// Stand-in of NGUI, written from the game's callers: the controls that answer NGUI's messages (OnClick,
// OnPress, OnDrag, OnSubmit...): UIButton, UIToggle, UIInput, UIProgressBar/UISlider/UIScrollBar,
// UIEventListener, UIDragDropItem; and the tweens (UITweener, TweenAlpha).
using System;
using System.Collections.Generic;
using UnityEngine;

/// A clickable: OnClick sets current and runs onClick while it is enabled.
public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// Enabled and its collider (when it has one) enabled; setting it switches the collider, or the script.
	public bool isEnabled
	{
		get { if (!enabled) return false; Collider c = GetComponent<Collider>(); return c == null || c.enabled; }
		set { Collider c = GetComponent<Collider>(); if (c != null) c.enabled = value; else enabled = value; }
	}

	protected virtual void OnClick()
	{
		if (!isEnabled) return;
		UIButton before = current;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = before; }
	}
}

/// A check box or, with a group number, a radio button. A click flips value; a change sets current, runs
/// onChange and fades activeSprite in or out.
public class UIToggle : MonoBehaviour
{
	public static List<UIToggle> list = new List<UIToggle>();
	public static UIToggle current;

	/// Toggles with the same non-zero group are exclusive.
	public int group;
	public UIWidget activeSprite;
	public bool startsActive;
	/// Show and hide activeSprite at once instead of fading it.
	public bool instantTween;
	/// Lets a grouped toggle be switched off directly.
	public bool optionCanBeNone;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[NonSerialized] bool mIsActive = true;
	[NonSerialized] bool mStarted;

	/// Before Start, reads and sets startsActive. A grouped toggle is only switched off by another of its
	/// group being switched on, unless optionCanBeNone.
	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value || optionCanBeNone) Set(value);
		}
	}

	protected virtual void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	protected virtual void OnDisable() { list.Remove(this); }

	/// Applies startsActive (onChange runs once here, as in NGUI).
	protected virtual void Start()
	{
		mStarted = true;
		mIsActive = !startsActive;
		bool instant = instantTween;
		instantTween = true;
		try { Set(startsActive); }
		finally { instantTween = instant; }
	}

	protected virtual void OnClick() { if (enabled) value = !value; }

	/// Sets the state, switching the rest of its group off first.
	public void Set(bool state)
	{
		if (!mStarted)
		{
			mIsActive = state;
			startsActive = state;
			if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
			return;
		}
		if (mIsActive == state) return;
		if (group != 0 && state)
			foreach (UIToggle t in list.ToArray())
				if (t != null && t != this && t.group == group) t.Set(false);
		mIsActive = state;
		if (activeSprite != null)
		{
			if (instantTween) activeSprite.alpha = state ? 1f : 0f;
			else TweenAlpha.Begin(activeSprite.gameObject, 0.15f, state ? 1f : 0f);
		}
		UIToggle before = current;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = before; }
	}
}

/// A text field: value is the text; its label shows it ('*' per character for Password), or defaultText
/// (the label's own text when the field woke) while it is empty. A change of value runs onChange with
/// current set; Submit runs onSubmit.
public class UIInput : MonoBehaviour
{
	public enum InputType { Standard, AutoCorrect, Password }

	public static UIInput current;
	public UILabel label;
	public InputType inputType = InputType.Standard;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] protected string mValue = "";
	[SerializeField] protected string mDefaultText = "";
	[NonSerialized] bool mInitDone;

	/// Takes the label's text as the default text once a label is there.
	void Init()
	{
		if (mInitDone || label == null) return;
		mInitDone = true;
		if (string.IsNullOrEmpty(mDefaultText)) mDefaultText = label.text;
	}

	protected virtual void Awake()
	{
		Init();
		if (!string.IsNullOrEmpty(mValue)) UpdateLabel();
	}

	public string value
	{
		get { return mValue ?? ""; }
		set
		{
			value = value ?? "";
			if (value == (mValue ?? "")) return;
			mValue = value;
			if (gameObject.activeInHierarchy) Init();
			if (mInitDone) UpdateLabel();
			UIInput before = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = before; }
		}
	}

	public string defaultText { get { Init(); return mDefaultText; } set { Init(); mDefaultText = value ?? ""; UpdateLabel(); } }

	/// Shows the value in the label as inputType says.
	public void UpdateLabel()
	{
		if (label == null) return;
		Init();
		string v = value;
		if (v.Length == 0) label.text = mDefaultText;
		else if (inputType == InputType.Password) label.text = new string('*', v.Length);
		else label.text = v;
	}

	/// What pressing Enter does: runs onSubmit with current set.
	public void Submit()
	{
		UIInput before = current;
		current = this;
		try { EventDelegate.Execute(onSubmit); }
		finally { current = before; }
	}
}

/// A 0..1 value with onChange; a Filled foreground sprite shows it as its fillAmount.
public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;
	public UIWidget foregroundWidget;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			ForceUpdate();
			UIProgressBar before = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = before; }
		}
	}

	public virtual void ForceUpdate()
	{
		UISprite s = foregroundWidget as UISprite;
		if (s != null && s.type == UISprite.Type.Filled) s.fillAmount = mValue;
	}
}

public class UISlider : UIProgressBar { }

/// A scroll view's bar: value is where the view is along the content, barSize the visible part of it.
public class UIScrollBar : UIProgressBar
{
	[SerializeField] protected float mSize = 1f;
	public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
}

/// Turns NGUI's messages on its object into C# delegates.
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void FloatDelegate(GameObject go, float delta);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);
	public delegate void ObjectDelegate(GameObject go, GameObject obj);
	public delegate void KeyCodeDelegate(GameObject go, KeyCode key);

	public object parameter;
	public VoidDelegate onSubmit, onClick, onDoubleClick;
	public BoolDelegate onHover, onPress, onSelect;
	public FloatDelegate onScroll;
	public VectorDelegate onDrag;
	public ObjectDelegate onDrop;
	public KeyCodeDelegate onKey;

	void OnSubmit() { if (onSubmit != null) onSubmit(gameObject); }
	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
	void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
	void OnScroll(float delta) { if (onScroll != null) onScroll(gameObject, delta); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
	void OnDrop(GameObject go) { if (onDrop != null) onDrop(gameObject, go); }
	void OnKey(KeyCode key) { if (onKey != null) onKey(gameObject, key); }

	/// The object's listener, added when it has none.
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener l = go.GetComponent<UIEventListener>();
		if (l == null) l = go.AddComponent<UIEventListener>();
		return l;
	}
}

/// Something to drag: pressed then dragged, it starts (OnDragDropStart, its collider off), follows the drag
/// (OnDragDropMove) and, on release, is dropped on UICamera.hoveredObject (OnDragDropRelease, its collider
/// on again), going back under the parent it had (a UIGrid there lays it out again).
public class UIDragDropItem : MonoBehaviour
{
	[NonSerialized] protected Transform mTrans;
	[NonSerialized] protected Transform mParent;
	[NonSerialized] protected bool mPressed;
	[NonSerialized] protected bool mDragging;

	protected virtual void Awake() { mTrans = transform; }

	protected virtual void OnPress(bool isPressed)
	{
		if (isPressed) { mPressed = true; return; }
		mPressed = false;
		StopDragging(UICamera.hoveredObject);
	}
	protected virtual void OnDragStart() { if (mPressed && !mDragging) { mDragging = true; OnDragDropStart(); } }
	protected virtual void OnDrag(Vector2 delta)
	{
		if (!mPressed) return;
		OnDragStart();
		if (mDragging) OnDragDropMove(delta);
	}
	protected virtual void OnDragEnd() { StopDragging(UICamera.hoveredObject); }

	void StopDragging(GameObject surface)
	{
		if (!mDragging) return;
		mDragging = false;
		OnDragDropRelease(surface);
	}

	protected virtual void OnDragDropStart()
	{
		if (mTrans == null) mTrans = transform;
		mParent = mTrans.parent;
		if (collider != null) collider.enabled = false;
	}
	protected virtual void OnDragDropMove(Vector3 delta)
	{
		if (mTrans == null) mTrans = transform;
		mTrans.localPosition += delta;
	}
	protected virtual void OnDragDropRelease(GameObject surface)
	{
		if (mTrans == null) mTrans = transform;
		if (collider != null) collider.enabled = true;
		if (mParent != null && mTrans.parent != mParent) mTrans.SetParent(mParent, true);
		UIGrid grid = mTrans.parent != null ? mTrans.parent.GetComponent<UIGrid>() : null;
		if (grid != null) grid.Reposition();
	}
}

/// Base of the tweens: a factor running 0..1 over duration (after delay) in Update, shaped by method,
/// played once, looped or ping-ponged, forward or in reverse; onFinished runs when a Once tween ends.
public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public static UITweener current;
	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public int tweenGroup;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	[NonSerialized] bool mStarted;
	[NonSerialized] float mWait;
	[NonSerialized] protected float mFactor;
	[NonSerialized] float mDirection = 1f;

	/// How far along it is, 0..1.
	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }
	public bool isForward { get { return mDirection > 0f; } }

	protected virtual void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted) { mStarted = true; mWait = delay; }
		if (mWait > 0f)
		{
			mWait -= dt;
			if (mWait > 0f) return;
			dt = -mWait;
		}
		mFactor += (duration > 0f ? dt / duration : 1f) * mDirection;
		bool finished = false;
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
			else if (mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -mDirection; }
			else if (mFactor < 0f) { mFactor = -mFactor; mDirection = -mDirection; }
			mFactor = Mathf.Clamp01(mFactor);
		}
		else if (mFactor >= 1f || mFactor <= 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			finished = true;
		}
		Sample(mFactor, finished);
		if (finished)
		{
			enabled = false;
			UITweener before = current;
			current = this;
			try { EventDelegate.Execute(onFinished); }
			finally { current = before; }
		}
	}

	/// Applies the tween at the factor, through its method.
	public void Sample(float factor, bool isFinished)
	{
		float f = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn: f = f * f; break;
			case Method.EaseOut: f = 1f - (1f - f) * (1f - f); break;
			case Method.EaseInOut: f = f < 0.5f ? 2f * f * f : 1f - 2f * (1f - f) * (1f - f); break;
		}
		OnUpdate(f, isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		if (!enabled) mStarted = false;
		enabled = true;
	}
	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }
	/// Back to the start of the current direction, without applying it.
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection > 0f ? 0f : 1f;
	}

	/// The object's T (added when missing), set to play once, forward, from the start over duration.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T t = go.GetComponent<T>();
		if (t == null) t = go.AddComponent<T>();
		t.mStarted = false;
		t.mFactor = 0f;
		t.mDirection = 1f;
		t.duration = duration;
		t.delay = 0f;
		t.style = Style.Once;
		t.method = Method.Linear;
		t.enabled = true;
		return t;
	}
}

/// Tweens the alpha of the widget (or else the panel) on its object from 'from' to 'to'.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	[NonSerialized] UIWidget mWidget;
	[NonSerialized] UIPanel mPanel;
	[NonSerialized] float mAlpha = 1f;

	public float value
	{
		get
		{
			if (mWidget == null) mWidget = GetComponent<UIWidget>();
			if (mWidget != null) return mWidget.alpha;
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel != null ? mPanel.alpha : mAlpha;
		}
		set
		{
			if (mWidget == null) mWidget = GetComponent<UIWidget>();
			if (mWidget != null) { mWidget.alpha = value; return; }
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			if (mPanel != null) mPanel.alpha = value; else mAlpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	/// Fades the object's widget from its current alpha to alpha over duration (at once when 0).
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha t = Begin<TweenAlpha>(go, duration);
		t.from = t.value;
		t.to = alpha;
		if (duration <= 0f) { t.Sample(1f, true); t.enabled = false; }
		return t;
	}
}
