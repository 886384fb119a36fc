// Stand-in for the Unity engine (UnityEngine): 2D colliders, rigidbody state and the trigger pass.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;
public enum RigidbodyType2D { Dynamic, Kinematic, Static }

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public RigidbodyType2D bodyType;
    public float gravityScale = 1;
}

public class Collider2D : Behaviour
{
    public bool isTrigger;
    public Vector2 offset;
    internal virtual float Radius => -1;
    internal virtual Vector2 Half => Vector2.zero;
    internal Vector2 Centre { get { var s = transform.lossyScale; return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y); } }
    internal Vector2 Extent { get { float r = Radius; return r >= 0 ? new Vector2(r, r) : Half; } }
    public Bounds bounds { get { Vector2 c = Centre, e = Extent; return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(2 * e.x, 2 * e.y, 0)); } }
    internal bool Active => on && !destroyed && !dying && go.InScene;
    internal static bool Overlap(Vector2 ca, float ra, Vector2 ha, Vector2 cb, float rb, Vector2 hb)
    {
        if (ra >= 0 && rb >= 0) return (ca - cb).sqrMagnitude < (ra + rb) * (ra + rb);
        if (ra < 0 && rb < 0) return Mathf.Abs(ca.x - cb.x) < ha.x + hb.x && Mathf.Abs(ca.y - cb.y) < ha.y + hb.y;
        if (ra >= 0) return Overlap(cb, rb, hb, ca, ra, ha);
        var p = new Vector2(Mathf.Clamp(cb.x, ca.x - ha.x, ca.x + ha.x), Mathf.Clamp(cb.y, ca.y - ha.y, ca.y + ha.y));
        return (cb - p).sqrMagnitude < rb * rb;
    }
    internal bool Overlaps(Collider2D o) => Overlap(Centre, Radius, Half, o.Centre, o.Radius, o.Half);
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = Vector2.one;
    internal override Vector2 Half { get { var s = transform.lossyScale; return new Vector2(Mathf.Abs(size.x * s.x) / 2, Mathf.Abs(size.y * s.y) / 2); } }
}

public class CircleCollider2D : Collider2D
{
    public float radius = 0.5f;
    internal override float Radius { get { var s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
}

public static class Physics2D
{
    internal static HashSet<(Collider2D, Collider2D)> touching = new();
    static List<Collider2D> Live() => Engine.comps.OfType<Collider2D>().Where(c => c.Active).ToList();

    /// <summary>
    /// Without a mask every layer is checked here (-1), while Unity's default mask leaves out the
    /// Ignore Raycast layer.
    /// </summary>
    public static Collider2D OverlapCircle(Vector2 point, float radius) => OverlapCircle(point, radius, -1);
    public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
        Live().FirstOrDefault(c => (layerMask & (1 << c.go.layer)) != 0 && Collider2D.Overlap(point, radius, Vector2.zero, c.Centre, c.Radius, c.Half));

    internal static void Pass()
    {
        var cols = Live();
        var now = new List<(Collider2D, Collider2D)>();
        for (int i = 0; i < cols.Count; i++)
            for (int j = i + 1; j < cols.Count; j++)
            {
                Collider2D a = cols[i], b = cols[j];
                // Trigger messages are sent here with no Rigidbody2D on either object, while Unity
                // sends them only when one of the pair has a Rigidbody2D.
                if (a.go != b.go && (a.isTrigger || b.isTrigger) && a.Overlaps(b)) now.Add(a.id < b.id ? (a, b) : (b, a));
            }
        var events = now.Select(p => (p, touching.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D")).ToList();
        var set = new HashSet<(Collider2D, Collider2D)>(now);
        events.AddRange(touching.Where(p => !set.Contains(p)).Select(p => (p, "OnTriggerExit2D")));
        touching = set;
        foreach (var ((a, b), msg) in events) { Send(a, msg, b); Send(b, msg, a); }
    }

    static void Send(Collider2D self, string msg, Collider2D other)
    {
        if (self.go == null || self.go.destroyed) return;
        foreach (var c in self.go.comps.ToArray())
            if (c is MonoBehaviour m && m.enabledSent && !m.destroyed) Engine.Call(m, msg, other);
    }
}
