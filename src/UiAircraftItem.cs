/*
 * Drives one aircraft entry in a selectable list through the Toggle on the same object, which
 * Awake finds. A caller sets its id, name, description, thumbnail, flag background and star count,
 * joins it to a ToggleGroup and adds listeners. The selected effects follow the toggle's isOn each
 * time UpdateSelected runs, and both SetSelected and OnValueChanged run it. Owned and not-owned
 * effect objects are switched as opposite sets, and the thumbnail is tinted with mColorNotOwned
 * while the aircraft is not owned.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class UiAircraftItem : MonoBehaviour 
{
	public GameObject mGoSeen;
	public TextMeshProUGUI mTxtName;
	public TextMeshProUGUI mTxtDesc;
	public TextMeshProUGUI mTxtStars;


	public Image mImgThumbnail;

	/// <summary>
	/// SetOwned(false) applies this tint to the thumbnail, and SetOwned(true) resets it to white.
	/// </summary>
	public Color mColorNotOwned;

	public GameObject[] mOwnedFx;
	public GameObject[] mNotOwnedFx;
	public GameObject[] mJustPurchasedFx;
	public GameObject[] mSelectedFx;

	/// <summary>
	/// Cached in Awake. SetToggleGroup, AddListener and SetSelected return early when it is null.
	/// </summary>
	private Toggle mTgl;
	public int mId;

	public uint mUUID;

	public Image mFlag;
	public Sprite[] mSpriteFlags;
	public Image mHandle;
	public Image mSpeed;
	public Image mArmor;
	public Image mA2A;
	public Image mA2G;


	//---------------------------------------------------
	private void Awake() 
	{
		mTgl = GetComponent<Toggle>();
	}

	//---------------------------------------------------
	public void SetId( int id )
	{
		mId = id;
	}

	//---------------------------------------------------
	public void SetThumbnail( Sprite sprite )
	{
		if ( mImgThumbnail != null )
		{
			mImgThumbnail.sprite = sprite;
		}
	}

	//---------------------------------------------------
	public void SetName( string name )
	{
		if ( mTxtName != null )
			mTxtName.text = name;
	}

	//---------------------------------------------------
	public void SetDesc( string desc )
	{

		if ( mTxtDesc != null )
			mTxtDesc.text = desc;
	}

	//---------------------------------------------------
	public void SetStats( int Speed, int Armor, int Handle, int A2A, int A2G)
	{
	}

	//---------------------------------------------------
	public void SetToggleGroup( ToggleGroup tg )
	{
		if ( mTgl == null )
			return;

		mTgl.group = tg;
	}
	//---------------------------------------------------
	public void AddListener( UnityAction<bool> callback )
	{
		if ( mTgl == null )
			return;

		mTgl.onValueChanged.AddListener( callback );
	}

	//---------------------------------------------------
	public void OnValueChanged( bool f )
	{
		// Ignores the passed value; UpdateSelected reads mTgl.isOn instead.
		UpdateSelected();
	}

	//---------------------------------------------------
	public bool GetIsOn()
	{
		return mTgl.isOn;
	}
	//---------------------------------------------------
	public void SetSelected( bool flag )
	{
		if ( mTgl == null )
			return;

		// When the value changes, setting isOn raises onValueChanged for any listeners added
		// through AddListener. UpdateSelected then refreshes the selected effects directly.
		mTgl.isOn = flag;
		UpdateSelected();
	}

	//---------------------------------------------------
	public void Refresh()
	{
		// Disabling and then re-enabling the Toggle runs its OnDisable and OnEnable handling again
		// without changing isOn.
		mTgl.enabled = false;
		mTgl.enabled = true;
	}

	//---------------------------------------------------
	public void SetOwned( bool owned )
	{
		foreach ( GameObject f in mOwnedFx )
		{
			f.SetActive( owned );
		}

		foreach ( GameObject f in mNotOwnedFx )
		{
			f.SetActive( !owned );
		}

		if ( owned == true )
		{
			mImgThumbnail.color = Color.white;
		}
		else
		{
			mImgThumbnail.color = mColorNotOwned;
		}
	}

	//---------------------------------------------------
	public void UpdateSelected()
	{
		foreach ( GameObject f in mSelectedFx )
		{
			f.SetActive( mTgl.isOn );
		}
	}

	//---------------------------------------------------
	public void SetEnable( bool flag )
	{
		mTgl.interactable = flag;
	}

	//---------------------------------------------------
	public void SetStars( int numStarsOwned, int numStarsAvail ) 
	{
		// Shows owned over available, e.g. 2 and 5 give "2 / 5".
		mTxtStars.text = numStarsOwned + " / " + numStarsAvail;
	}

	//---------------------------------------------------
	public void Purchased()
	{
		// A null array skips all effects. A non-null array activates each of its objects, and
		// nothing in this class turns them off again.
		if ( mJustPurchasedFx == null )
			return;

		foreach ( GameObject f in mJustPurchasedFx )
		{
			f.SetActive( true );
		}
	}

	//---------------------------------------------------
	public void SetSeen( bool flag )
	{
		// The flag is inverted: mGoSeen shows while the item is not yet seen and hides once
		// SetSeen(true) is called.
		mGoSeen.SetActive( !flag );
	}

	public void SetAircraftBackground(int type)
	{
		// type indexes mSpriteFlags directly, so it must lie between 0 and the array length minus
		// one.
		mFlag.sprite = mSpriteFlags[ type ];
	}
  //---------------------------------------------------
}
