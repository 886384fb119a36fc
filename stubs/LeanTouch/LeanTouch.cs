// Stand-in for Lean Touch (Lean.Touch): a tap event the host raises with SimulateTap.
using System;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        public int Index;
        public Vector2 ScreenPosition;
        public int TapCount;
        public bool Tap;
    }

    public class LeanTouch : MonoBehaviour
    {
        public static event Action<LeanFinger> OnFingerTap;
        public static bool PlaySound;

        public static void SimulateTap(LeanFinger finger = null)
            => OnFingerTap?.Invoke(finger ?? new LeanFinger { TapCount = 1, Tap = true });
    }

    public class LeanDragTranslate : MonoBehaviour { public Camera Camera; }
}
