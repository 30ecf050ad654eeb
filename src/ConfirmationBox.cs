/*
 * Fills a confirmation dialog's title, description and silver and gold price labels, and shows or
 * hides each price group.
 */
using UnityEngine;
using TMPro;

public class ConfirmationBox : MonoBehaviour
{
    public TextMeshProUGUI mTitle;
    public TextMeshProUGUI mDescription;
    public TextMeshProUGUI mPriceSilverAmt;
    public TextMeshProUGUI mPriceGoldAmt;

    public GameObject mGrpSilver;
    public GameObject mGrpGold;

    public void SetTitle( string title )
    {
        mTitle.text = title;
    }

    public void SetDescription( string desc )
    {
        mDescription.text = desc;
    }

    public void SetSilverPrice( int price )
    {
        mPriceSilverAmt.text = price.ToStrCommas();
    }

    public void SetGoldPrice( int price )
    {
        mPriceGoldAmt.text = price.ToStrCommas();
    }

    public void ShowSilver( bool flag )
    {
        // Unity's null check lets a box with no silver group skip this call, but the text setters
        // need their labels assigned.
        if( mGrpSilver )
        {
            mGrpSilver.SetActive( flag );
        }
    }

    public void ShowGold( bool flag )
    {
        if( mGrpGold )
        {
            mGrpGold.SetActive( flag );
        }
    }

    public void SetColor( Color c )
    {
    }
}
