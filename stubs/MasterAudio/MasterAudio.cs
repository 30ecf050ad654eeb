// Stand-in for DarkTonic's Master Audio (DarkTonic.MasterAudio): plain. The game's scripts name
// the namespace (DroneFlightModel.cs, EngineSim.cs) and call nothing in it.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    /// <summary>The audio manager component; no member is called.</summary>
    public class MasterAudio : MonoBehaviour { }
}
