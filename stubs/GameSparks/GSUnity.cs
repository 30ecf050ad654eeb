// Stand-in for the GameSparks SDK's scene component (GameSparks.Core.GameSparksUnity): put in a
// scene, it pumps the SDK once a frame, so the in-process server stand-in (GSServer) answers the
// requests sent and their callbacks run (see GS.Pump in GSCore.cs).
using UnityEngine;

namespace GameSparks.Core
{
    public class GameSparksUnity : MonoBehaviour
    {
        private void Update()
        {
            GS.Pump();
        }
    }
}
