// Stand-in for the Unity engine (UnityEngine): object model (Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UnityEngine;
/// <summary>
/// Imitates Unity's object model. GameObject, Component, Behaviour, MonoBehaviour and
/// ScriptableObject hold their state in plain fields and register with the shared Engine lists
/// (objects, comps, mbs, routines, invokes), which drive lifetime, lookup, coroutines and Invoke. A
/// destroyed object compares equal to null and converts to false, as in Unity.
/// </summary>
public class Object
{
    static int ids;
    internal int id = Interlocked.Increment(ref ids);
    internal bool destroyed, dying;
    string _name;
    public virtual string name { get => _name; set => _name = value; }
    public int GetInstanceID() => id;
    /// <summary>
    /// Unlike Unity, where Equals uses the same null-aware comparison as ==, a destroyed object's
    /// Equals(null) here returns false.
    /// </summary>
    public override bool Equals(object o) => ReferenceEquals(this, o);
    public override int GetHashCode() => id;
    public override string ToString() => $"{name} ({GetType().FullName})";
    internal Object Copy() { var o = (Object)MemberwiseClone(); o.id = Interlocked.Increment(ref ids); o.dying = false; return o; }
    internal static bool Dead(Object o) => (object)o == null || o.destroyed;
    public static bool operator ==(Object a, Object b)
    {
        if ((object)a == null) return Dead(b);
        if ((object)b == null) return a.destroyed;
        return ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !Dead(o);

    public static Object Instantiate(Object original) => Engine.Clone(original, null, null, null);
    public static Object Instantiate(Object original, Transform parent) => Engine.Clone(original, parent, null, null);
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, null, position, rotation);
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Engine.Clone(original, parent, position, rotation);
    public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null, null);
    public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, null, null);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, null, position, rotation);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Engine.Clone(original, parent, position, rotation);

    public static void Destroy(Object obj, float t = 0)
    {
        if (Dead(obj)) return;
        if (t > 0) Engine.delayed.Add((obj, Time.t + t)); else Engine.DestroyNow(obj);
    }
    public static void DontDestroyOnLoad(Object target)
    {
        var g = target as GameObject ?? (target as Component)?.go;
        // Unity applies DontDestroyOnLoad only to root objects and warns for children. This stub
        // instead marks the root of whatever hierarchy the target is in.
        if (!Dead(g)) g.transform.root.go.ddol = true;
    }
    public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object =>
        Engine.objects.Where(g => g.Live && (includeInactive || g.activeInHierarchy)).SelectMany(g => g.comps.Prepend<Object>(g)).OfType<T>().ToArray();
    public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object => FindObjectsOfType<T>(includeInactive).FirstOrDefault();
}

public sealed class GameObject : Object
{
    internal readonly List<Component> comps = new();
    internal bool asset, ddol, active = true;
    public Transform transform { get; private set; }
    /// <summary>
    /// Any string is accepted as a tag here, whereas Unity throws when a tag is not defined in the
    /// project.
    /// </summary>
    public string tag = "Untagged";
    /// <summary>
    /// A plain field with no range check, whereas Unity reports an error for layers outside 0 to
    /// 31.
    /// </summary>
    public int layer;
    public GameObject() : this("New Game Object") { }
    public GameObject(string name) : this(name, false) { }
    public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)))
    {
        foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
    }
    internal GameObject(string name, bool rect)
    {
        this.name = name;
        Attach(rect ? new RectTransform() : new Transform());
        Engine.objects.Add(this);
    }
    public GameObject gameObject => this;
    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parentT == null || transform.parentT.go.activeInHierarchy);
    internal bool Live => !destroyed && !transform.root.go.asset;
    internal bool InScene => Live && activeInHierarchy;
    public void SetActive(bool value)
    {
        if (active == value || destroyed) return;
        active = value;
        Engine.SyncTree(this);
    }
    public bool CompareTag(string t) => tag == t;

    internal void Attach(Component c)
    {
        c.go = this;
        if (c is Transform t) { transform = t; comps.Insert(0, t); } else comps.Add(c);
        Engine.comps.Add(c);
        if (c is MonoBehaviour m) { Engine.mbs.Add(m); Engine.Sync(m); }
    }
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type type)
    {
        if (type == typeof(RectTransform)) return ToRect();
        if (typeof(Transform).IsAssignableFrom(type)) return transform;
        if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract) throw new ArgumentException($"AddComponent: {type} is not a concrete Component type");
        var c = (Component)Activator.CreateInstance(type, true);
        Attach(c);
        return c;
    }
    RectTransform ToRect()
    {
        if (transform is RectTransform rt) return rt;
        var old = transform;
        var r = new RectTransform { lp = old.lp, ls = old.ls, lr = old.lr, parentT = old.parentT, go = this };
        if (old.parentT != null) old.parentT.kids[old.parentT.kids.IndexOf(old)] = r;
        foreach (var k in old.kids) { k.parentT = r; r.kids.Add(k); }
        old.destroyed = true;
        comps[0] = r;
        Engine.comps[Engine.comps.IndexOf(old)] = r;
        transform = r;
        return r;
    }

    public T GetComponent<T>() { foreach (var c in comps) if (c is T t && !c.destroyed) return t; return default; }
    public Component GetComponent(Type type) => comps.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
    public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
    public T[] GetComponents<T>() => comps.Where(c => !c.destroyed).OfType<T>().ToArray();
    internal IEnumerable<GameObject> Tree(bool includeInactive)
    {
        if (!includeInactive && !activeInHierarchy) yield break;
        yield return this;
        foreach (var k in transform.kids.ToArray()) foreach (var g in k.go.Tree(includeInactive)) yield return g;
    }
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
    public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

    public static GameObject Find(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        var parts = name.Trim('/').Split('/');
        foreach (var g in Engine.objects.ToArray())
        {
            if (!g.InScene || g.name != parts[0] || (name[0] == '/' && g.transform.parentT != null)) continue;
            var t = g.transform;
            for (int i = 1; i < parts.Length && t != null; i++) t = t.kids.Find(k => k.name == parts[i] && k.go.active);
            if (t != null) return t.go;
        }
        return null;
    }
    public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.InScene && g.tag == tag);
    public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);

    public void SendMessage(string methodName, object value = null)
    {
        bool any = false;
        foreach (var c in comps.ToArray())
            if (!c.destroyed && Engine.Method(c.GetType(), methodName) != null) { any = true; Engine.Call(c, methodName, value); }
        if (!any) Debug.LogError($"SendMessage {methodName} has no receiver!");
    }
}

public class Component : Object
{
    internal GameObject go;
    public GameObject gameObject => go;
    public Transform transform => go?.transform;
    public override string name { get => go?.name; set { if (go != null) go.name = value; } }
    public string tag { get => go.tag; set => go.tag = value; }
    public bool CompareTag(string t) => go.tag == t;
    public T GetComponent<T>() => go.GetComponent<T>();
    public Component GetComponent(Type type) => go.GetComponent(type);
    public bool TryGetComponent<T>(out T component) => go.TryGetComponent(out component);
    public T[] GetComponents<T>() => go.GetComponents<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
}

public class Behaviour : Component
{
    internal bool on = true;
    public bool enabled
    {
        get => on;
        set { if (on == value) return; on = value; if (this is MonoBehaviour m && !destroyed) Engine.Sync(m); }
    }
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started, enabledSent, queued;
    public static void print(object message) => Debug.Log(message);
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
        if (destroyed || !go.activeInHierarchy)
        {
            Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
            return null;
        }
        var c = new Coroutine { owner = this, root = routine };
        c.stack.Push(routine);
        Engine.routines.Add(c);
        Engine.Advance(c);
        return c;
    }
    public void StopCoroutine(Coroutine routine) { if (routine != null) Engine.EndRoutine(routine); }
    public void StopCoroutine(IEnumerator routine)
    {
        foreach (var c in Engine.routines.Where(c => c.owner == this && c.root == routine).ToArray()) Engine.EndRoutine(c);
    }
    public void StopAllCoroutines() { foreach (var c in Engine.routines.Where(c => c.owner == this).ToArray()) Engine.EndRoutine(c); }
    void AddInvoke(string name, float time, float rate) { if (!destroyed) Engine.invokes.Add(new Engine.Inv { m = this, name = name, due = Time.t + time, rate = rate }); }
    public void Invoke(string methodName, float time) => AddInvoke(methodName, time, 0);
    public void InvokeRepeating(string methodName, float time, float repeatRate)
    {
        if (repeatRate <= 0) Debug.LogError("InvokeRepeating: repeat rate must be greater than 0"); else AddInvoke(methodName, time, repeatRate);
    }
    public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.m == this);
    public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.m == this && i.name == methodName);
    public bool IsInvoking(string methodName) => Engine.invokes.Any(i => i.m == this && i.name == methodName);
}

public class ScriptableObject : Object
{
    /// <summary>
    /// Sets the name to an empty string, matching a fresh Unity instance. The cast throws if the
    /// type does not derive from ScriptableObject.
    /// </summary>
    public static ScriptableObject CreateInstance(Type type) { var o = (ScriptableObject)Activator.CreateInstance(type, true); o.name = ""; return o; }
    public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
}
