// Stand-in for VText (Virtence's 3D text for Unity): setting the text or the font builds one child object per
// non-space character, each with a MeshRenderer whose mesh box is a fixed advance times layout.Size. It renders nothing.
using UnityEngine;
using VTextEffect;

namespace VTextEffect
{
    public class VTextLayout
    {
        public enum align { Base, Start, Center, End }
        public float Size = 1;
        public align Major = align.Base;
    }
}

public class VTextParameter
{
    internal VTextInterface owner;
    string fontname;
    public float Depth = 0.1f;
    public float Bevel;
    public string Fontname { get { return fontname; } set { fontname = value; owner.build(); } }
}

public class VTextInterface : MonoBehaviour
{
    const float advance = 0.6f;
    string text = string.Empty;
    public VTextLayout layout = new VTextLayout();
    public VTextParameter parameter;
    public Material[] materials = new Material[3];

    public VTextInterface() { parameter = new VTextParameter { owner = this }; }

    public string RenderText { get { return text; } set { text = value; build(); } }

    internal void build()
    {
        for (int i = transform.childCount - 1; i >= 0; i--) DestroyImmediate(transform.GetChild(i).gameObject);
        float width = advance * layout.Size, start = layout.Major == VTextLayout.align.Center ? -width * text.Length / 2 : 0;
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] == ' ') continue;
            GameObject c = new GameObject(text[i].ToString());
            c.transform.SetParent(transform, false);
            c.transform.localPosition = new Vector3(start + width * (i + 0.5f), 0, 0);
            MeshRenderer r = c.AddComponent<MeshRenderer>();
            r.localBounds = new Bounds(new Vector3(0, layout.Size / 2, 0), new Vector3(width, layout.Size, parameter.Depth * layout.Size));
            r.sharedMaterials = materials;
        }
    }
}
