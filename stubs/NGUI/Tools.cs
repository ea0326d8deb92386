// Stands in for NGUI 3.5: BetterList, NGUIMath, NGUITools and RealTime, as the game calls them.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// BetterList keeps its items in the first size slots of buffer, NGUIMath works out spring motion,
/// pivot fractions, rect offsets and widget bounds, and NGUITools finds cameras, parents and depths
/// and sets layers or active state by walking transforms.
/// </summary>
public class BetterList<T> : IEnumerable<T>
{
	public delegate int CompareFunc(T left, T right);

	public T[] buffer;
	public int size;

	public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }

	public IEnumerator<T> GetEnumerator() { for (int i = 0; i < size; ++i) yield return buffer[i]; }
	IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

	void Grow(int n)
	{
		if (buffer == null || size + n > buffer.Length) System.Array.Resize(ref buffer, Mathf.Max(32, (size + n) * 2));
	}

	public void Clear() { size = 0; }
	public void Add(T item) { Grow(1); buffer[size++] = item; }

	public void Insert(int index, T item)
	{
		Grow(1);
		if (index < 0 || index >= size) { Add(item); return; }
		System.Array.Copy(buffer, index, buffer, index + 1, size - index);
		buffer[index] = item;
		++size;
	}

	public int IndexOf(T item) { return buffer == null ? -1 : System.Array.IndexOf(buffer, item, 0, size); }
	public bool Contains(T item) { return IndexOf(item) >= 0; }

	public bool Remove(T item)
	{
		int i = IndexOf(item);
		if (i < 0) return false;
		RemoveAt(i);
		return true;
	}

	public void RemoveAt(int index)
	{
		if (index < 0 || index >= size) return;
		--size;
		System.Array.Copy(buffer, index + 1, buffer, index, size - index);
		buffer[size] = default(T);
	}

	/// <summary>
	/// Gives a new array holding only the first size items, so later changes to it leave the list
	/// alone, and an empty list yields an empty array. NGUI's BetterList instead trims its buffer
	/// and returns that same array, which is null when the list is empty.
	/// </summary>
	public T[] ToArray()
	{
		T[] a = new T[size];
		if (size > 0) System.Array.Copy(buffer, a, size);
		return a;
	}

	/// <summary>Stable sort, as an insertion sort keeps equal items in their order.</summary>
	public void Sort(CompareFunc comparer)
	{
		for (int i = 1; i < size; ++i)
		{
			T t = buffer[i];
			int j = i - 1;
			for (; j >= 0 && comparer(buffer[j], t) > 0; --j) buffer[j + 1] = buffer[j];
			buffer[j + 1] = t;
		}
	}
}

public static class RealTime
{
	public static float time { get { return Time.realtimeSinceStartup; } }
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

public static class NGUIMath
{
	public static string DecimalToHex(int num) { return (num & 0xFFFFFF).ToString("X6"); }

	public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		Vector2 v = Vector2.zero;
		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
		return v;
	}

	/// <summary>Fraction of the way a spring of this strength moves in deltaTime (per-millisecond steps).</summary>
	public static float SpringLerp(float strength, float deltaTime)
	{
		int ms = Mathf.RoundToInt(Mathf.Min(deltaTime, 1f) * 1000f);
		return 1f - Mathf.Pow(1f - Mathf.Min(0.001f * strength, 1f), ms);
	}

	/// <summary>Damps the velocity over deltaTime and returns the distance it covered meanwhile.</summary>
	public static Vector2 SpringDampen(ref Vector2 velocity, float strength, float deltaTime)
	{
		Vector3 v = velocity;
		Vector3 r = SpringDampen(ref v, strength, deltaTime);
		velocity = v;
		return r;
	}

	public static Vector3 SpringDampen(ref Vector3 velocity, float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		float d = 1f - strength * 0.001f;
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		float total = Mathf.Pow(d, ms);
		Vector3 moved = velocity * ((total - 1f) / Mathf.Log(d));
		velocity = velocity * total;
		return moved * 0.06f;
	}

	/// <summary>Offset that brings the rect min..max inside the area (or the area inside a larger rect).</summary>
	public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		Vector2 offset = Vector2.zero;
		float cx = maxRect.x - minRect.x, cy = maxRect.y - minRect.y;
		float ax = maxArea.x - minArea.x, ay = maxArea.y - minArea.y;
		if (cx > ax) { minArea.x -= cx - ax; maxArea.x += cx - ax; }
		if (cy > ay) { minArea.y -= cy - ay; maxArea.y += cy - ay; }
		if (minRect.x < minArea.x) offset.x += minArea.x - minRect.x;
		if (maxRect.x > maxArea.x) offset.x -= maxRect.x - maxArea.x;
		if (minRect.y < minArea.y) offset.y += minArea.y - minRect.y;
		if (maxRect.y > maxArea.y) offset.y -= maxRect.y - maxArea.y;
		return offset;
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans); }

	/// <summary>Bounds of the active widgets under content, in relativeTo's local space.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		if (content == null || relativeTo == null) return new Bounds(Vector3.zero, Vector3.zero);
		bool found = false;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			foreach (Vector3 c in w.worldCorners)
			{
				Vector3 p = relativeTo.InverseTransformPoint(c);
				if (!found) { b = new Bounds(p, Vector3.zero); found = true; }
				else b.Encapsulate(p);
			}
		}
		return b;
	}
}

public static class NGUITools
{
	/// <summary>Box collider sized to the widgets of the object.</summary>
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go == null) return null;
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null) box = go.AddComponent<BoxCollider>();
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform, go.transform);
		box.center = b.center;
		box.size = new Vector3(b.size.x, b.size.y, 0f);
		return box;
	}

	public static int CalculateNextDepth(GameObject go)
	{
		int depth = -1;
		if (go != null) foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>()) depth = Mathf.Max(depth, w.depth);
		return depth + 1;
	}

	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (UICamera uc in UICamera.list)
		{
			Camera c = uc.cachedCamera;
			if (c != null && (c.cullingMask & mask) != 0) return c;
		}
		Camera cam = Camera.main;
		if (cam != null && (cam.cullingMask & mask) != 0) return cam;
		foreach (Camera c in Camera.allCameras) if (c != null && c.enabled && (c.cullingMask & mask) != 0) return c;
		return null;
	}

	public static T FindInParents<T>(GameObject go) where T : Component { return go == null ? null : FindInParents<T>(go.transform); }

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (; trans != null; trans = trans.parent)
		{
			T comp = trans.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }
	public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }

	public static void SetActiveChildren(GameObject go, bool state)
	{
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) t.GetChild(i).gameObject.SetActive(state);
	}

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) SetLayer(t.GetChild(i).gameObject, layer);
	}

	public static void SetChildLayer(Transform t, int layer)
	{
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			child.gameObject.layer = layer;
			SetChildLayer(child, layer);
		}
	}
}
