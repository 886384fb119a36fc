// Stand-in for the Unity engine (UnityEngine): the player loop, message dispatch, cloning and the EngineHost driver.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;
/// <summary>
/// EngineHost.Step runs one frame: it advances scaled and unscaled time, runs queued callbacks and
/// pending Start calls, then FixedUpdate with Physics2D for each accumulated fixed step, Update,
/// due Invoke calls, coroutines, LateUpdate, end-of-frame coroutines and due delayed destroys, and
/// finally pending scene loads. Engine holds the global object, component, coroutine and invoke
/// lists that all of this walks, and dispatches messages by reflection. While defer is above zero,
/// as in Clone and Build, Awake is queued until Flush.
/// </summary>
internal static class Engine
{
    internal sealed class Inv { internal MonoBehaviour m; internal string name; internal double due; internal float rate; }
    internal static readonly List<GameObject> objects = new();
    internal static readonly List<Component> comps = new();
    internal static readonly List<MonoBehaviour> mbs = new();
    internal static readonly List<Coroutine> routines = new();
    internal static readonly List<Inv> invokes = new();
    internal static readonly List<(Object obj, double due)> delayed = new();
    // Callbacks that stand-ins leave for the next frame step; other threads add to it under its lock.
    internal static readonly List<Action> later = new();
    static readonly List<MonoBehaviour> pending = new();
    static readonly Dictionary<(Type, string), MethodInfo> cache = new();
    internal const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    internal static int defer;
    internal static bool inStep;

    internal static void Clear()
    {
        foreach (var o in comps.Concat<Object>(objects)) o.destroyed = true;
        routines.ForEach(r => r.done = true);
        objects.Clear(); comps.Clear(); mbs.Clear(); routines.Clear(); invokes.Clear(); delayed.Clear(); later.Clear(); pending.Clear();
        defer = 0; inStep = false;
    }

    internal static MethodInfo Method(Type type, string name)
    {
        lock (cache)
        {
            if (cache.TryGetValue((type, name), out var mi)) return mi;
            for (var t = type; t != null && mi == null; t = t.BaseType)
                mi = t.GetMethods(All).FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1);
            return cache[(type, name)] = mi;
        }
    }

    internal static object Call(object target, string name, object arg = null)
    {
        var mi = Method(target.GetType(), name);
        try { return mi?.Invoke(target, mi.GetParameters().Length == 1 ? new[] { arg } : null); }
        catch (Exception e) { Debug.LogException(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e); return null; }
    }

    internal static void Sync(MonoBehaviour m)
    {
        if (m.destroyed || m.dying) return;
        if (!m.awoken && m.go.InScene)
        {
            if (defer > 0) { if (!m.queued) pending.Add(m); m.queued = true; return; }
            m.awoken = true; Call(m, "Awake");
        }
        bool want = m.awoken && m.on && !m.destroyed && !m.dying && m.go.InScene;
        if (want != m.enabledSent) { m.enabledSent = want; Call(m, want ? "OnEnable" : "OnDisable"); }
    }

    internal static void SyncTree(GameObject g)
    {
        foreach (var x in g.Tree(true).ToArray())
        {
            foreach (var c in x.comps.ToArray()) if (c is MonoBehaviour m) Sync(m);
            if (!x.activeInHierarchy) foreach (var r in routines.Where(r => r.owner.go == x).ToArray()) EndRoutine(r);
        }
    }

    internal static void Flush()
    {
        while (defer == 0 && pending.Count > 0)
        {
            var batch = pending.ToArray(); pending.Clear();
            foreach (var m in batch) { m.queued = false; Sync(m); }
        }
    }

    internal static Object Clone(Object orig, Transform parent, Vector3? pos, Quaternion? rot)
    {
        if (Object.Dead(orig)) throw new ArgumentException("The Object you want to instantiate is null.");
        var src = orig as GameObject ?? (orig as Component)?.go;
        if (src == null) { var o = orig.Copy(); o.name = orig.name + "(Clone)"; return o; }
        var map = new Dictionary<Object, Object>();
        GameObject root;
        defer++;
        try
        {
            root = CopyTree(src, map);
            root.name = src.name + "(Clone)";
            foreach (var kv in map.ToArray()) if (kv.Key is Component a) CopyFields(a, (Component)kv.Value, map);
            Transform t = root.transform, st = src.transform;
            if (parent == null) { t.lp = st.position; t.ls = st.lossyScale; t.lr = st.rotation; }
            else t.SetParent(parent, false);
            if (pos.HasValue) { t.position = pos.Value; t.rotation = rot ?? Quaternion.identity; }
        }
        finally { defer--; }
        Flush();
        return orig is GameObject ? root : map[orig];
    }

    static GameObject CopyTree(GameObject s, Dictionary<Object, Object> map)
    {
        var g = new GameObject(s.name, s.transform is RectTransform) { tag = s.tag, layer = s.layer, active = s.active };
        Transform st = s.transform, t = g.transform;
        t.lp = st.lp; t.ls = st.ls; t.lr = st.lr;
        map[s] = g; map[st] = t;
        foreach (var c in s.comps.ToArray())
            if (!(c is Transform) && !c.destroyed) { var n = (Component)Activator.CreateInstance(c.GetType(), true); map[c] = n; g.Attach(n); }
        foreach (var k in st.kids) { var kt = CopyTree(k.go, map).transform; kt.parentT = t; t.kids.Add(kt); }
        return g;
    }

    static readonly Type[] stops = { typeof(MonoBehaviour), typeof(Behaviour), typeof(Component), typeof(Transform), typeof(Object) };
    /// <summary>
    /// Unlike Unity's Instantiate, which copies only serialized fields, every instance field of
    /// each class below MonoBehaviour is copied, private and non-serialized ones included.
    /// References into the copied tree are redirected to the copies. Only one-dimensional arrays
    /// and List&lt;T&gt; get new containers; any other reference value, such as a Dictionary or a
    /// plain class instance, stays shared by the original and the clone.
    /// </summary>
    static void CopyFields(Component a, Component b, Dictionary<Object, Object> map)
    {
        for (var t = a.GetType(); t != null && Array.IndexOf(stops, t) < 0; t = t.BaseType)
            foreach (var f in t.GetFields(All)) f.SetValue(b, Remap(f.GetValue(a), map));
        if (a is Behaviour x) ((Behaviour)b).on = x.on;
    }

    static object Remap(object v, Dictionary<Object, Object> map)
    {
        switch (v)
        {
            case Object o: return map.TryGetValue(o, out var m) ? m : v;
            case Array a when a.Rank == 1:
                var c = (Array)a.Clone();
                for (int i = 0; i < c.Length; i++) c.SetValue(Remap(c.GetValue(i), map), i);
                return c;
            case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in l) n.Add(Remap(x, map));
                return n;
            default: return v;
        }
    }

    static void Bye(MonoBehaviour m, bool disable, bool destroy)
    {
        if (disable && m.enabledSent) { m.enabledSent = false; Call(m, "OnDisable"); }
        if (destroy && m.awoken) Call(m, "OnDestroy");
    }

    internal static void DestroyNow(Object o)
    {
        if (Object.Dead(o) || o.dying) return;
        if (o is Transform) Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead.");
        else if (o is GameObject g)
        {
            var tree = g.Tree(true).ToArray();
            var cs = tree.SelectMany(x => x.comps).ToArray();
            foreach (var x in tree) x.dying = true;
            foreach (var c in cs) c.dying = true;
            foreach (var m in cs.OfType<MonoBehaviour>()) Bye(m, true, false);
            foreach (var m in cs.OfType<MonoBehaviour>()) Bye(m, false, true);
            foreach (var c in cs) Forget(c);
            foreach (var x in tree) { x.destroyed = true; objects.Remove(x); }
            g.transform.parentT?.kids.Remove(g.transform);
        }
        else if (o is Component c)
        {
            c.dying = true;
            if (c is MonoBehaviour m) Bye(m, true, true);
            c.go.comps.Remove(c); Forget(c);
        }
        else o.destroyed = true;
    }

    static void Forget(Component c)
    {
        c.destroyed = true; comps.Remove(c);
        if (!(c is MonoBehaviour m)) return;
        mbs.Remove(m);
        foreach (var r in routines.Where(r => r.owner == m).ToArray()) EndRoutine(r);
        invokes.RemoveAll(i => i.m == m);
    }

    internal static void EndRoutine(Coroutine c) { c.done = true; routines.Remove(c); }

    internal static void Advance(Coroutine c)
    {
        while (!c.done)
        {
            var top = c.stack.Peek(); bool more;
            try { more = top.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); EndRoutine(c); return; }
            if (c.done) return;
            if (!more) { c.stack.Pop(); if (c.stack.Count == 0) EndRoutine(c); continue; }
            c.frame = Time.frameCount; c.kind = 0;
            switch (top.Current)
            {
                case WaitForSeconds w: c.kind = 1; c.until = Time.t + w.seconds; break;
                case WaitForSecondsRealtime w: c.kind = 2; c.until = Time.real + w.waitTime; break;
                case WaitForEndOfFrame: c.kind = 4; break;
                case WaitForFixedUpdate: c.kind = 5; break;
                case Coroutine o: c.kind = 6; c.awaited = o; break;
                case CustomYieldInstruction y: c.stack.Push(y); break;
                case IEnumerator e: c.stack.Push(e); continue;
            }
            return;
        }
    }

    internal static bool Ready(Coroutine c) => c.kind switch
    {
        0 => c.frame < Time.frameCount,
        1 => c.frame < Time.frameCount && Time.t >= c.until - 1e-5,
        2 => c.frame < Time.frameCount && Time.real >= c.until - 1e-5,
        6 => c.awaited.done,
        _ => false
    };

    internal static void Resume(Func<Coroutine, bool> ready) { foreach (var c in routines.ToArray()) if (!c.done && ready(c)) Advance(c); }
    internal static void Each(string msg) { foreach (var m in mbs.ToArray()) if (m.enabledSent && m.started && !m.destroyed) Call(m, msg); }

    internal static void StartPass()
    {
        for (bool any = true; any;)
        {
            any = false;
            foreach (var m in mbs.ToArray())
            {
                if (!m.enabledSent || m.started || m.destroyed) continue;
                any = m.started = true;
                if (Call(m, "Start") is IEnumerator e && !m.destroyed && m.go.activeInHierarchy) m.StartCoroutine(e);
            }
        }
    }

    internal static void Invokes()
    {
        foreach (var i in invokes.ToArray())
            for (int n = 0; n < 1000 && invokes.Contains(i) && !i.m.destroyed && Time.t >= i.due - 1e-5; n++)
            {
                if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
                var mi = Method(i.m.GetType(), i.name);
                if (mi == null || mi.GetParameters().Length != 0)
                {
                    Debug.LogError($"Trying to Invoke method: {i.m.GetType().Name}.{i.name} couldn't be called.");
                    invokes.Remove(i);
                }
                else Call(i.m, i.name);
            }
    }
}

public static class EngineHost
{
    public static string PlayerPrefsPath { get; set; } = "playerprefs.prefs.json";

    public static void Reset()
    {
        Engine.Clear(); Physics2D.touching.Clear(); Resources.assets.Clear(); Time.Reset(); Application.Reset();
        SceneManager.scenes.Clear(); SceneManager.active = SceneManager.pending = -1; SceneManager.loading = false;
        // The screen size is set to a fixed 1080 by 1920 instead of being read from a display as
        // in Unity.
        Screen.width = 1080; Screen.height = 1920;
    }

    public static void RegisterScene(string name, Action build) => SceneManager.scenes.Add((name, build));
    public static void RegisterResource(string path, Object asset) => Resources.assets[path] = asset;
    public static GameObject CreatePrefab(string name) => new GameObject(name) { asset = true };

    public static void Build(Action build)
    {
        Engine.defer++;
        try { build?.Invoke(); } finally { Engine.defer--; }
        Engine.Flush();
    }

    public static void Boot(Assembly game)
    {
        Type[] types;
        try { types = game.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
        var hooks = types.Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Select(m => (m, a: m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()))
            .Where(h => h.a != null && h.m.GetParameters().Length == 0).ToList();
        void Run(RuntimeInitializeLoadType k)
        {
            foreach (var (m, a) in hooks)
                if (a.loadType == k)
                    try { m.Invoke(null, null); } catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }
        foreach (var k in new[] { 4, 2, 3, 1 }) Run((RuntimeInitializeLoadType)k);
        if (SceneManager.scenes.Count > 0) SceneManager.LoadScene(0);
        Run(RuntimeInitializeLoadType.AfterSceneLoad);
    }

    public static void Step(float deltaTime = 0.02f)
    {
        Engine.inStep = true;
        try
        {
            Time.real += Time.udt = deltaTime;
            float dt = Time.dt = deltaTime * Time.timeScale;
            Time.t += dt; Time.acc += dt; Time.frameCount++;
            Action[] due;
            lock (Engine.later) { due = Engine.later.ToArray(); Engine.later.Clear(); }
            foreach (var a in due)
                try { a(); } catch (Exception e) { Debug.LogException(e); }
            Engine.StartPass();
            // Unlike Unity, no maximum delta time caps this loop, so one long Step runs every
            // accumulated fixed step in a row.
            for (float f = Time.fixedDeltaTime; f > 0 && Time.acc >= f - 1e-6; f = Time.fixedDeltaTime)
            {
                Time.acc -= f; Time.fixedT += f; Time.dt = f;
                Engine.Each("FixedUpdate"); Physics2D.Pass(); Engine.Resume(c => c.kind == 5);
            }
            Time.dt = dt;
            Engine.Each("Update"); Engine.Invokes(); Engine.Resume(Engine.Ready); Engine.Each("LateUpdate");
            Engine.Resume(c => c.kind == 4);
            foreach (var d in Engine.delayed.ToArray())
                if (Time.t >= d.due - 1e-6) { Engine.delayed.Remove(d); Engine.DestroyNow(d.obj); }
        }
        finally { Engine.inStep = false; }
        // Pending scene loads run here, after the frame but within the same Step call; a load that
        // requests another is followed at once, up to eight per Step.
        for (int i = 0; i < 8 && SceneManager.pending >= 0; i++)
        {
            int s = SceneManager.pending; SceneManager.pending = -1; SceneManager.LoadNow(s);
        }
    }

    public static void Run(float seconds, float deltaTime = 0.02f)
    {
        for (int n = (int)Math.Ceiling(seconds / deltaTime - 1e-4); n > 0; n--) Step(deltaTime);
    }

    public static void ApplicationPause(bool paused)
    {
        foreach (var m in Engine.mbs.ToArray()) if (m.enabledSent && !m.destroyed) Engine.Call(m, "OnApplicationPause", paused);
    }

    static FieldInfo Field(object target, string name)
    {
        for (var t = target?.GetType(); t != null; t = t.BaseType)
            if ((t.GetField(name, Engine.All) ?? t.GetField($"<{name}>k__BackingField", Engine.All)) is FieldInfo f) return f;
        throw new MissingFieldException($"{target?.GetType().FullName ?? "null"} has no instance field '{name}'");
    }

    public static void SetField(object target, string name, object value)
    {
        var f = Field(target, name);
        Type ft = f.FieldType;
        if (value is IConvertible && !ft.IsInstanceOfType(value) && (ft.IsPrimitive || ft.IsEnum))
            value = ft.IsEnum ? Enum.ToObject(ft, value) : Convert.ChangeType(value, ft, CultureInfo.InvariantCulture);
        try { f.SetValue(target, value); }
        catch (ArgumentException e) { throw new ArgumentException($"cannot set field '{name}' ({ft.Name}) of {target.GetType().Name} to a {value?.GetType().Name}", e); }
    }

    public static T GetField<T>(object target, string name) => (T)Field(target, name).GetValue(target);
}
