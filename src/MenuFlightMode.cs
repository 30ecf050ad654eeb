/*
 * Menu for choosing a difficulty. Each choice writes the difficulty, auto-aim and auto-gear
 * settings into the profile. Done then broadcasts the change, saves the profile, pops this menu
 * and pushes the control-style menu.
 */
using UnityEngine;

public class MenuFlightMode : MenuBaseGame
{

	public override void OpenComplete()
	{
		base.OpenComplete ();

		game.Profile.mAppNavigation.mDialogControlStyleVisits ++;
	}


	public void OnCasual()
	{
		game.Profile.mDiffMode = Profile.DIFF_MODE.CASUAL;
		game.Profile.mAutoAim = true;
		game.Profile.mAutoGearUp = true;
		Done ();
	}

	public void OnAdvanced()
	{
		game.Profile.mDiffMode = Profile.DIFF_MODE.REAL;
		game.Profile.mAutoAim = false;
		game.Profile.mAutoGearUp = false;
		Done ();
	}

	void Done()
	{
		MsgProfileChanged.Send ();
		game.SaveProfile (true); 
		MenuManager.Instance.Pop();
		MenuManager.Instance.Push ("MenuControlStyle");
	}

}
