/*
 * Holds constant string identifiers in one static class, currently a single event identifier.
 */
using UnityEngine;

namespace aircombatpilot
{
    public static class GPGSIds
    {
        //test用
        public const string event_test = "YOUR_EVENT_ID";
    }
}
