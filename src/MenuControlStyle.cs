/*
 * Stores the tilt or stick choice in the profile and counts visits to this dialog, then broadcasts
 * the change, saves and moves on to mission loading.
 */
using UnityEngine;

public class MenuControlStyle : MenuBaseGame
{
    public override void OpenComplete()
    {
        base.OpenComplete();
        game.Profile.mAppNavigation.mDialogControlStyleVisits += 1;
    }
    public void OnTilt()
    {
        game.Profile.mIsUsingJoystick = false;
        Done();
    }
    public void OnStick()
    {
        game.Profile.mIsUsingJoystick = true;
        Done();
    }


    void Done()
    {
        MsgProfileChanged.Send();
        game.SaveProfile(true);
        MenuManager.Instance.Pop();
        MenuManager.Instance.Push("MenuLoadMission");
    }
}
