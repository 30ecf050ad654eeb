/*
 * Carries a player object together with the zone object it involves.
 */
using UnityEngine;

public class MsgPlayerVsZone
{
    public GameObject mPlayer;
    public GameObject mZone;
}
