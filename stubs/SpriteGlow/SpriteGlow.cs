// Stand-in for the SpriteGlow package: plain. The mission scripts (Mission0303-0305, 0401) name
// the namespace and call nothing in it.
using UnityEngine;

namespace SpriteGlow
{
    /// <summary>The glow component for sprites; no member is called.</summary>
    public class SpriteGlowEffect : MonoBehaviour { }
}
