/*
 * Shows a configured text through the running-game menu when a collider enters or leaves this
 * trigger, filtered by tag. The message type picks a flash message, flash warning or HUD message.
 */
using UnityEngine;

public class MissionMessageTrigger : MonoBehaviour {

	public enum TYPE { FLASH_WARNING, FLASH_MESSAGE, MISSION_MESSAGE };
	public TYPE mType;
	public string mMessage;
	public string mTag;
	public bool mOnEnter;
	public bool mOnExit;
	public bool mOnlyOnce;
	
	MenuGameRunning mMGR;
	//------------------------------------
	private void Start()
	{
	}
	
	//------------------------------------
	public void OnTriggerEnter(Collider other)
	{
		if (!mOnEnter || !enabled) return;
		
		// An empty mTag accepts any collider; otherwise the tag must match exactly.
		if (!string.IsNullOrEmpty(mTag) && other.tag != mTag) return;
		
		ShowMessage();
	}
	
	//------------------------------------
	public void OnTriggerExit(Collider other)
	{
		if (!mOnExit || !enabled) return;
		
		if (!string.IsNullOrEmpty(mTag) && other.tag != mTag) return;
		
		ShowMessage();
	}
	
	//------------------------------------
	public void ShowMessage()
	{
		// The menu is looked up on every call; if none is found the message is skipped and the
		// trigger stays enabled.
		mMGR = FindObjectOfType<MenuGameRunning>();
		if (mMGR == null) return;

		switch (mType)
		{
		case TYPE.FLASH_MESSAGE:
			mMGR.FlashMessage(mMessage);
			break;
			
		case TYPE.FLASH_WARNING:
			mMGR.FlashWarning(mMessage);
			break;
			
		case TYPE.MISSION_MESSAGE:
			mMGR.SetHudMessage(mMessage);
			break;
		}
		
		// Disabling the component makes both trigger handlers return early from then on.
		if (mOnlyOnce) enabled = false;
	}
	
	//------------------------------------
}
