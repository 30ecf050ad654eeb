/*
 * Fills in one purchasable entry from outside calls: name text, a dollar-prefixed price and an
 * optional thumbnail sprite, each pushed through its own setter. mButt is not touched here.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIPurchaseItem : MonoBehaviour 
{
	public TextMeshProUGUI mName;
	public TextMeshProUGUI mPrice;
	public Image mImgThumbnail;
	public Button mButt;

	//---------------------------------------------------
	void Start () 
	{
	}

	//---------------------------------------------------
	void Update () 
	{
		
	}
	//---------------------------------------------------
	public void SetName( string name ) 
	{
		mName.text = name;
	}

	//---------------------------------------------------
	public void SetPrice( float price ) 
	{
		// The char and the string concatenate to text such as "$4.99". float.ToString uses the
		// current culture, so the decimal separator can differ.
		mPrice.text = '$' + price.ToString();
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
}
