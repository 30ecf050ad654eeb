/*
 * Shows one medal in a list. The item keeps an id that callers read back through GetId, and it
 * sets a medal sprite and a name only when their components are assigned. Selected and locked
 * marker objects are toggled directly by a flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class UiMedalItem : MonoBehaviour 
{
	public GameObject mSelected;
	public GameObject mLocked;

	public TextMeshProUGUI mTxtName;
	public Image mImgMedal;
	public int mId;

	//---------------------------------------------------
	// Use this for initialization
	void Start () 
	{
		
	}
	
	//---------------------------------------------------
	// Update is called once per frame
	void Update () 
	{
		
	}

	//---------------------------------------------------
	public void SetId( int id )
	{
		mId = id;
	}

	//---------------------------------------------------
	public int GetId() 
	{
		return mId;
	}

	//---------------------------------------------------
	public void SetMedal( Sprite sprite )
	{
		if ( mImgMedal != null )
		{
			mImgMedal.sprite = sprite;
		}
	}

	//---------------------------------------------------
	public void SetName( string name )
	{
		if ( mTxtName != null )
			mTxtName.text = name;
	}

	//---------------------------------------------------
	public void SetSelected( bool flag )
	{
		// mSelected and mLocked have no null check, so they must be assigned before SetSelected or
		// SetLocked is called.
		mSelected.SetActive( flag );
	}

	//---------------------------------------------------
	public void SetLocked( bool flag )
	{
		mLocked.SetActive( flag );	
	}
}
