// Stand-in for the Unity engine (UnityEngine): Transform, RectTransform, Camera and Screen.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;
public class Transform : Component, IEnumerable
{
    internal Transform parentT;
    internal readonly List<Transform> kids = new();
    internal Vector3 lp, ls = Vector3.one;
    internal Quaternion lr;
    public Vector3 localPosition { get => lp; set => lp = value; }
    public Vector3 localScale { get => ls; set => ls = value; }
    public Quaternion localRotation { get => lr; set => lr = value; }
    public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
    public Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);
    static Vector3 Div(Vector3 a, Vector3 s) => new(s.x == 0 ? 0 : a.x / s.x, s.y == 0 ? 0 : a.y / s.y, s.z == 0 ? 0 : a.z / s.z);
    public Vector3 position
    {
        // The parent's rotation is ignored for position, unlike Unity, where a child's offset
        // turns with its parent.
        get => parentT == null ? lp : parentT.position + Vector3.Scale(parentT.lossyScale, lp);
        set => lp = parentT == null ? value : Div(value - parentT.position, parentT.lossyScale);
    }
    public Quaternion rotation
    {
        // Rotations combine by adding Euler angles, while Unity multiplies quaternions; the two
        // agree only for turns about one axis.
        get => parentT == null ? lr : Quaternion.Euler(parentT.rotation.eulerAngles + lr.eulerAngles);
        set => lr = parentT == null ? value : Quaternion.Euler(value.eulerAngles - parentT.rotation.eulerAngles);
    }
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    public Transform parent { get => parentT; set => SetParent(value, true); }
    public void SetParent(Transform p, bool worldPositionStays = true)
    {
        if (ReferenceEquals(p, parentT)) return;
        for (var q = p; q != null; q = q.parentT)
            if (q == this) { Debug.LogError("SetParent: a transform cannot be parented under itself"); return; }
        Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
        parentT?.kids.Remove(this);
        parentT = p;
        p?.kids.Add(this);
        if (worldPositionStays) { position = wp; ls = p == null ? ws : Div(ws, p.lossyScale); rotation = wr; }
        Engine.SyncTree(go);
    }
    public void Translate(Vector3 translation) => position += translation;
    public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
    public int childCount => kids.Count;
    public Transform GetChild(int index) => kids[index];
    public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
    public Transform Find(string n)
    {
        var t = this;
        foreach (var part in n.Split('/')) if ((t = t.kids.Find(k => k.name == part)) == null) return null;
        return t;
    }
    public int GetSiblingIndex() => parentT?.kids.IndexOf(this) ?? Engine.objects.Where(g => g.transform.parentT == null).ToList().IndexOf(go);
    public void SetAsLastSibling()
    {
        var list = parentT?.kids;
        if (list != null) { list.Remove(this); list.Add(this); } else if (Engine.objects.Remove(go)) Engine.objects.Add(go);
    }
    public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
}

public class RectTransform : Transform
{
    public Vector2 sizeDelta = new Vector2(100, 100), anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
    public Vector2 anchoredPosition { get => new(lp.x, lp.y); set => lp = new Vector3(value.x, value.y, lp.z); }
    public Rect rect => new(0, 0, sizeDelta.x, sizeDelta.y);
}

public class Camera : Behaviour
{
    public bool orthographic = true;
    public float orthographicSize = 5;
    public float aspect => (float)Screen.width / Screen.height;
    public static Camera main
    {
        get
        {
            foreach (var c in Engine.comps)
                if (c is Camera cam && cam.on && !cam.destroyed && cam.go.InScene && cam.go.tag == "MainCamera") return cam;
            return null;
        }
    }
    /// <summary>
    /// The point is always mapped as for an orthographic camera, whatever orthographic says.
    /// </summary>
    public Vector3 ScreenToWorldPoint(Vector3 p)
    {
        Vector3 c = transform.position; float h = Screen.height, k = 2 * orthographicSize / h;
        return new Vector3(c.x + (p.x - Screen.width / 2f) * k, c.y + (p.y - h / 2) * k, p.z);
    }
}

public static class Screen
{
    public static int width { get; set; } = 1080;
    public static int height { get; set; } = 1920;
}
