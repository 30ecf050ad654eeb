/*
 * Switches a crate between its closed and broken models in response to crate messages. A reset
 * message restores every listening crate, while an opened message affects only the crate whose
 * mCrateId matches.
 */
using UnityEngine;
using com.ootii.Messages;

public class HangarCrateListener : MonoBehaviour {

	public int mCrateId;
	public GameObject mClosedCrate;
	public GameObject mBrokenCrate;

	void Start()
	{
		MsgCrateReset.Add( HandleCrateReset );
		MsgCrateOpened.Add( HandleCrateOpened );
	}

	void OnDestroy()
	{
		MsgCrateReset.Remove( HandleCrateReset );
		MsgCrateOpened.Remove( HandleCrateOpened );
	}

	void HandleCrateReset( IMessage msg )
	{
		mClosedCrate.SetActive(true);
		mBrokenCrate.SetActive(false);
	}

	void HandleCrateOpened( IMessage msg )
	{
		MsgCrateOpened data = (MsgCrateOpened)msg.Data;
		if( data.crateId == mCrateId )
		{
			mClosedCrate.SetActive(false);
			mBrokenCrate.SetActive(true);
		}
	}
}
