// Stand-in for Unity's Time, Debug, coroutine yield types and script attributes (UnityEngine), on the simulated clock.
using System;
using System.Collections;

namespace UnityEngine
{
    public static class Time
    {
        internal static double t, rt;
        internal static int frames;
        public static float timeScale = 1f;
        public static float time => (float)t;
        /// <summary>
        /// Each frame here lasts exactly 1/60 s before timeScale; Unity measures the real frame
        /// time and caps it at maximumDeltaTime.
        /// </summary>
        public static float deltaTime => Engine.FrameTime * timeScale;
        public static float unscaledDeltaTime => Engine.FrameTime;
        public static float unscaledTime => (float)rt;
        public static float realtimeSinceStartup => (float)rt;
        public static int frameCount => frames;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message ?? "Null");
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + (message ?? "Null"));
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + (message ?? "Null"));
        public static void LogError(object message, Object context) => LogError(message);
        /// <summary>
        /// Unity logs the full stack trace; this stub unwraps TargetInvocationException wrappers
        /// from reflection and prints just the top frame.
        /// </summary>
        public static void LogException(Exception e)
        {
            while (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
            string st = e.StackTrace ?? "";
            int nl = st.IndexOf('\n');
            Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message);
            if (st.Length > 0) Console.WriteLine("  " + (nl < 0 ? st : st.Substring(0, nl)).Trim());
        }
        public static void LogException(Exception e, Object context) => LogException(e);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int kind;          // 0 next frame, 1 scaled seconds, 2 realtime seconds, 3 end of frame, 4 another coroutine
        internal double until;      // frame number (kind 3) or time (kind 1, 2)
        internal int from;          // frame of the yield; kinds 0-2 resume in a later frame
        internal Coroutine waitOn, child;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Unity's WaitForSecondsRealtime is a CustomYieldInstruction with a settable waitTime; here it
    /// is a plain YieldInstruction the engine loop recognises by type.
    /// </summary>
    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
    }
}
