// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform, with parents and world values.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        internal List<Transform> children = new List<Transform>();
        Transform par;

        public Transform parent { get { return par; } set { SetParent(value, true); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            if (par is not null) par.children.Remove(this);
            par = p;
            if (p is not null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                ls = divide(ws, p is not null ? p.lossyScale : Vector3.one);
            }
        }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return par is null ? lp : par.TransformPoint(lp); }
            set { lp = par is null ? value : par.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return par is null ? lr : par.rotation * lr; }
            set { lr = par is null ? value : Quaternion.Inverse(par.rotation) * value; }
        }

        public Vector3 lossyScale { get { return par is null ? ls : Vector3.Scale(par.lossyScale, ls); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = lp + lr * Vector3.Scale(ls, p);
            return par is null ? v : par.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = par is null ? p : par.InverseTransformPoint(p);
            return divide(Quaternion.Inverse(lr) * (v - lp), ls);
        }

        public void Rotate(Vector3 eulers) { lr = lr * Quaternion.Euler(eulers); }

        public Transform Find(string n)
        {
            // Only direct children whose name matches exactly are checked in this stub, so a path
            // such as "a/b" gives null, unlike Unity, which follows slash-separated paths through
            // descendants.
            foreach (Transform child in children)
                if (child.name == n) return child;
            return null;
        }

        internal void copyFrom(Transform t) { lp = t.lp; lr = t.lr; ls = t.ls; }

        static Vector3 divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }
    }

    // anchoredPosition3D is the local position: the stand-in has no anchors
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector3 anchoredPosition3D { get { return lp; } set { lp = value; } }
    }
}
