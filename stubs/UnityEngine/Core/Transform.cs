// Stand-in for UnityEngine.Transform and RectTransform: a parent chain of local position/rotation/scale plus UI rect values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public int childCount => children.Count;
		/// <summary>
		/// An index out of range throws List's ArgumentOutOfRangeException here, whereas Unity
		/// throws its own out-of-bounds exception.
		/// </summary>
		public Transform GetChild(int index) => children[index];
		/// <summary>
		/// Enumerates a snapshot of the children, so reparenting children inside a foreach skips
		/// none of them, unlike Unity, whose enumerator walks the live child list.
		/// </summary>
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
		public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentT) if (t == p) return true; return false; }

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p is null || p.destroyed)
				p = null;
			if (p == parentT || (p != null && p.IsChildOf(this)))
				return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			bool was = go.activeInHierarchy;
			Unlink();
			parentT = p;
			if (p != null)
				p.children.Add(this);
			else if (!go.destroyed)
				Engine.roots.Add(go);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			Engine.ActivationChanged(go, was);
		}
		internal void Unlink()
		{
			if (parentT != null)
				parentT.children.Remove(this);
			else
				Engine.roots.Remove(go);
			parentT = null;
		}
		static float Div(float a, float b) => b == 0f ? a : a / b;

		List<Transform> Siblings => parentT != null ? parentT.children : Engine.roots.Select(g => g.rt).Cast<Transform>().ToList();
		public int GetSiblingIndex() => Siblings.IndexOf(this);
		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
		public void SetSiblingIndex(int index)
		{
			if (parentT == null)
			{
				Engine.roots.Remove(go);
				Engine.roots.Insert(Mathf.Clamp(index, 0, Engine.roots.Count), go);
				return;
			}
			var list = parentT.children;
			list.Remove(this);
			list.Insert(Mathf.Clamp(index, 0, list.Count), this);
		}
		public void DetachChildren() { foreach (var c in children.ToList()) c.SetParent(null, true); }

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (var part in n.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.go.name == part);
				if (t == null)
					return null;
			}
			return t;
		}

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
		public Vector3 position
		{
			get { return parentT != null ? parentT.TransformPoint(lp) : lp; }
			set { lp = parentT != null ? parentT.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return parentT != null ? parentT.rotation * lr : lr; }
			set { lr = parentT != null ? Quaternion.Inverse(parentT.rotation) * value : value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale => parentT != null ? Vector3.Scale(parentT.lossyScale, ls) : ls;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = lr * Vector3.Scale(ls, p) + lp;
			return parentT != null ? parentT.TransformPoint(v) : v;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var v = Quaternion.Inverse(lr) * ((parentT != null ? parentT.InverseTransformPoint(p) : p) - lp);
			return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
		}

		public void Translate(Vector3 t) => Translate(t, Space.Self);
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);
		public void Translate(Vector3 t, Space space) => position += space == Space.Self ? rotation * t : t;
		public void Rotate(Vector3 euler) => Rotate(euler, Space.Self);
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
		public void Rotate(Vector3 euler, Space space)
		{
			var q = Quaternion.Euler(euler);
			if (space == Space.Self)
				lr = lr * q;
			else
				rotation = q * rotation;
		}
		public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);
		public void Rotate(Vector3 axis, float angle, Space space)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			if (space == Space.Self)
				lr = lr * q;
			else
				rotation = q * rotation;
		}
		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			var d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f)
				rotation = Quaternion.LookRotation(d, worldUp);
		}

		internal virtual void CopyFrom(Transform o)
		{
			lp = o.lp;
			lr = o.lr;
			ls = o.ls;
		}
	}

	public class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }
		public enum Edge { Left, Right, Top, Bottom }

		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta = new Vector2(100f, 100f);

		Vector2 ParentSize
		{
			get
			{
				var p = parentT as RectTransform;
				return p != null ? p.rect.size : new Vector2(Screen.width, Screen.height);
			}
		}
		Vector2 AnchorRef
		{
			get
			{
				var p = parentT as RectTransform;
				Vector2 s = ParentSize, min = p != null ? p.rect.min : -0.5f * s;
				Vector2 a = min + Vector2.Scale(anchorMin, s), b = min + Vector2.Scale(anchorMax, s);
				return new Vector2(Mathf.Lerp(a.x, b.x, pivot.x), Mathf.Lerp(a.y, b.y, pivot.y));
			}
		}
		public Vector2 anchoredPosition
		{
			get { return (Vector2)localPosition - AnchorRef; }
			set { var r = AnchorRef; localPosition = new Vector3(value.x + r.x, value.y + r.y, localPosition.z); }
		}
		public Vector3 anchoredPosition3D
		{
			get { var a = anchoredPosition; return new Vector3(a.x, a.y, localPosition.z); }
			set { var r = AnchorRef; localPosition = new Vector3(value.x + r.x, value.y + r.y, value.z); }
		}
		public Rect rect
		{
			get
			{
				var s = Vector2.Scale(ParentSize, anchorMax - anchorMin) + sizeDelta;
				return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y);
			}
		}
		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
			set
			{
				var d = value - offsetMin;
				sizeDelta -= d;
				anchoredPosition += Vector2.Scale(d, Vector2.one - pivot);
			}
		}
		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
			set
			{
				var d = value - offsetMax;
				sizeDelta += d;
				anchoredPosition += Vector2.Scale(d, pivot);
			}
		}
		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			int i = (int)axis;
			var s = sizeDelta;
			s[i] = size - ParentSize[i] * (anchorMax[i] - anchorMin[i]);
			sizeDelta = s;
		}
		public void GetLocalCorners(Vector3[] corners)
		{
			var r = rect;
			corners[0] = new Vector3(r.xMin, r.yMin, 0f);
			corners[1] = new Vector3(r.xMin, r.yMax, 0f);
			corners[2] = new Vector3(r.xMax, r.yMax, 0f);
			corners[3] = new Vector3(r.xMax, r.yMin, 0f);
		}
		public void GetWorldCorners(Vector3[] corners)
		{
			GetLocalCorners(corners);
			for (int i = 0; i < 4; i++)
				corners[i] = TransformPoint(corners[i]);
		}

		internal override void CopyFrom(Transform o)
		{
			base.CopyFrom(o);
			if (o is RectTransform r)
			{
				anchorMin = r.anchorMin;
				anchorMax = r.anchorMax;
				pivot = r.pivot;
				sizeDelta = r.sizeDelta;
			}
		}
	}
}
