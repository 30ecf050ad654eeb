/*
 * Names the event kinds, numbered from zero in declaration order.
 */
namespace alnoDor.Scripts
{
    public enum EventIdentifier
    {
        EV_FIRED,
        EV_BEGINWALKING,
        EV_ENDWALKING,
        EV_COLLIDER,
        EV_BULLETCAMSTART,
        EV_BULLETCAMSTOP,
        EV_BULLETATTARGET,
        /// <summary>
        /// Equals seven, the number of entries declared above it.
        /// </summary>
        EV_MAX
    }
}
