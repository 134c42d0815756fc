// Stand-in of NGUI, written from the game's callers: BetterList, EventDelegate, NGUITools and NGUIMath.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// A list whose buffer is open: buffer[0..size) are the items.
public class BetterList<T> : IEnumerable<T>
{
	public T[] buffer;
	public int size;

	public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length) Array.Resize(ref buffer, buffer == null ? 32 : buffer.Length * 2);
		buffer[size++] = item;
	}
	public void Clear() { size = 0; }
	public void Release() { size = 0; buffer = null; }
	public bool Contains(T item) { return IndexOf(item) >= 0; }
	public int IndexOf(T item)
	{
		for (int i = 0; i < size; i++) if (EqualityComparer<T>.Default.Equals(buffer[i], item)) return i;
		return -1;
	}
	public void RemoveAt(int index)
	{
		if (index < 0 || index >= size) return;
		size--;
		Array.Copy(buffer, index + 1, buffer, index, size - index);
		buffer[size] = default(T);
	}
	public bool Remove(T item) { int i = IndexOf(item); if (i < 0) return false; RemoveAt(i); return true; }
	public T[] ToArray() { var a = new T[size]; if (size > 0) Array.Copy(buffer, a, size); return a; }
	public IEnumerator<T> GetEnumerator() { for (int i = 0; i < size; i++) yield return buffer[i]; }
	IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}

/// A call to make when an NGUI event happens: a C# callback, or a method named on a target script (the
/// form that survives Instantiate and prefabs: a callback on a MonoBehaviour keeps its target and name).
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	public bool oneShot;
	[NonSerialized] Callback mCachedCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { Set(call); }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	public MonoBehaviour target { get { return mTarget; } set { mTarget = value; mCachedCallback = null; } }
	public string methodName { get { return mMethodName; } set { mMethodName = value; mCachedCallback = null; } }
	public bool isValid { get { return mCachedCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); } }

	void Set(Callback call)
	{
		mCachedCallback = call;
		mTarget = call != null ? call.Target as MonoBehaviour : null;
		mMethodName = mTarget != null ? call.Method.Name : null;
	}
	public void Set(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; mCachedCallback = null; }

	/// Calls it; false when there is nothing to call. A named method is looked up on the target, then on
	/// the other scripts of the target's object.
	public bool Execute()
	{
		if (mCachedCallback == null && !ReferenceEquals(mTarget, null) && mTarget != null && !string.IsNullOrEmpty(mMethodName))
		{
			foreach (Component c in mTarget.GetComponents<MonoBehaviour>().OrderBy(c => c == mTarget ? 0 : 1))
			{
				MethodInfo m = FindMethod(c.GetType(), mMethodName);
				if (m != null) { mCachedCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), c, m); break; }
			}
			if (mCachedCallback == null) Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName + "()");
		}
		if (mCachedCallback == null) return false;
		if (!ReferenceEquals(mTarget, null) && mTarget == null) return false;   // the target script was destroyed
		mCachedCallback();
		return true;
	}
	static MethodInfo FindMethod(Type type, string name)
	{
		for (Type t = type; t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m != null && m.ReturnType == typeof(void)) return m;
		}
		return null;
	}

	bool Matches(Callback call)
	{
		if (call == null) return false;
		if (mCachedCallback != null) return mCachedCallback == call;
		return mTarget == (call.Target as MonoBehaviour) && mMethodName == call.Method.Name;
	}

	/// Runs every delegate of the list in order; oneShot ones are removed after their call.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
		{
			if (d == null) continue;
			d.Execute();
			if (d.oneShot) list.Remove(d);
		}
	}
	/// Adds the callback unless the list already holds it.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list) if (d != null && d.Matches(callback)) return d;
		var ed = new EventDelegate(callback) { oneShot = oneShot };
		list.Add(ed);
		return ed;
	}
	/// Replaces the list's delegates with the callback.
	public static void Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return;
		list.Clear();
		list.Add(new EventDelegate(callback));
	}
	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		return list.RemoveAll(d => d != null && d.Matches(callback)) > 0;
	}

	public override string ToString() { return mTarget != null ? mTarget.GetType().Name + "." + mMethodName : (mCachedCallback != null ? mCachedCallback.Method.Name : "[delegate]"); }
}

/// Helpers for building NGUI hierarchies.
public static class NGUITools
{
	/// A new empty child of parent, on the parent's layer, at the parent's origin.
	public static GameObject AddChild(GameObject parent)
	{
		var go = new GameObject("GameObject");
		if (parent != null) Attach(go, parent);
		return go;
	}
	/// A copy of prefab as a child of parent, on the parent's layer, with its local transform reset.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		if (go != null && parent != null) Attach(go, parent);
		return go;
	}
	static void Attach(GameObject go, GameObject parent)
	{
		Transform t = go.transform;
		t.SetParent(parent.transform, false);
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}
	/// A new child holding a T, named after the type.
	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = AddChild(parent);
		go.name = typeof(T).Name;
		return go.AddComponent<T>();
	}

	/// One more than the highest depth of the widgets under go (0 when there are none).
	public static int CalculateNextDepth(GameObject go)
	{
		int depth = -1;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) depth = Mathf.Max(depth, w.depth);
		return depth + 1;
	}
	/// A new child widget of go, drawn above the widgets already there.
	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = CalculateNextDepth(go);
		T w = AddChild<T>(go);
		w.depth = depth;
		return w;
	}
	/// A new child sprite of go showing the atlas' sprite.
	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
	{
		UISprite sprite = AddWidget<UISprite>(go);
		sprite.type = UISprite.Type.Simple;
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// The T on go or on the nearest of its parents.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		return FindInParents<T>(go.transform);
	}
	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}

	/// The colour premultiplied by its alpha.
	public static Color ApplyPMA(Color c)
	{
		if (c.a != 1f) { c.r *= c.a; c.g *= c.a; c.b *= c.a; }
		return c;
	}

	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
}

public static class NGUIMath
{
	/// The bounds of the active, enabled widgets under trans, in trans' local space.
	public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans); }
	/// The bounds of the active, enabled widgets under content, in relativeTo's local space; empty at the
	/// origin when there are none.
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		if (content != null && relativeTo != null)
			foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
			{
				if (!w.enabled || !w.gameObject.activeInHierarchy) continue;
				foreach (Vector3 wc in w.worldCorners)
				{
					Vector3 p = relativeTo.InverseTransformPoint(wc);
					if (!any) { min = max = p; any = true; continue; }
					min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
					max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
				}
			}
		var b = new Bounds(min, Vector3.zero);
		if (any) b.SetMinMax(min, max);
		return b;
	}
}
