/*
 * Carries a player's checkpoint hit, with center and orientation hit flags.
 */
using UnityEngine;

public class MsgPlayerVsCheckpoint
{
    public GameObject mPlayer;
    public GameObject mCheckpoint;
    public bool mHitCenter;
    public bool mHitOrient;
}
