// Stand-in for UnityEngine.DynamicGI (global illumination updates). Nothing is rendered here, so
// UpdateEnvironment, which would rebuild ambient light and reflections from the sky, does nothing.
namespace UnityEngine
{
    public static class DynamicGI
    {
        public static void UpdateEnvironment() { }
    }
}
