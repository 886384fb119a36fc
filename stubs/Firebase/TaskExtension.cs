// Stand-in for the Firebase task extensions: the continuation runs on the engine's main thread, at the next frame step.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Extensions;

public static class TaskExtension
{
    public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation) =>
        task.ContinueWith(t => { lock (Engine.later) Engine.later.Add(() => continuation(t)); });
}
