/*
 * A reusable message dialog. The caller sets its title, text, button label and an optional
 * follow-up menu before the player presses a button. OK either just closes the dialog, or closes
 * it together with the menu beneath it and opens mNextMenu.
 */
using UnityEngine;
using TMPro;
using Sirenix.OdinInspector;

public class MenuDialogNotification : MenuBaseGame
{

	public TextMeshProUGUI mTxtTitle;
	public TextMeshProUGUI mTxtButton;
	public TextMeshProUGUI mTxtMessage;
	public string          mNextMenu;

	public void SetTitle(string text)
	{
		mTxtTitle.text = text;
	}

	public void SetText(string text)
	{
		mTxtMessage.text = text;
	}

	public void SetButtonText(string text)
	{
		mTxtButton.text = text;
	}

	public void SetNextMenu( string menu)
	{
		mNextMenu = menu;
	}

	public void OnCancel()
	{
		MenuManager.Instance.Pop();
	}

	public void OnOK()
	{
		//if no menu then just close dialog, otherwise next menu takes over dialog
		if( string.IsNullOrEmpty( mNextMenu ) )
		{
			MenuManager.Instance.Pop();
			return;		
		}
		// The two pops remove the dialog and the menu under it, and the push then opens the next
		// menu.
		MenuManager.Instance.Pop();
		MenuManager.Instance.Pop();
		MenuManager.Instance.Push( mNextMenu );
	}


}
