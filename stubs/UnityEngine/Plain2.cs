// Stand-in for more of Unity's plain engine types (UnityEngine, UnityEngine.Assertions): fields
// and calls that hold values and do nothing else.

namespace UnityEngine
{
    /// <summary>The camera's lens-flare layer (CameraHelper switches it on and off).</summary>
    public class FlareLayer : Behaviour { }

    /// <summary>Editor drawing for OnDrawGizmos; nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}

namespace UnityEngine.Assertions
{
    /// <summary>Unity's assertions. HudRewardMessage.cs and HudStallWarning.cs name the
    /// namespace and call no check.</summary>
    public static class Assert { }
}
