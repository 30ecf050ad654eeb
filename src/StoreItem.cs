using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Fills one store card from the data passed in and toggles its buy button and owned overlay.
/// </summary>
public class StoreItem : MonoBehaviour
{
    public uint mUuid;

    public TextMeshProUGUI mTitle;
    public TextMeshProUGUI mDescription;

    public Image mImage;

    public TextMeshProUGUI mPrice;
    public bool mIsGold;
    public GameObject mImgGold;

    public Button mBuyButton;

    public GameObject mPurchaseOverlay;

    public bool mConsumable;

    public void SetupItem(uint uuid, string title, string description, Sprite sprite, int gold, float cash, bool consumable)
    {
        mTitle.text = title;
        mDescription.text = description;
        mImage.sprite = sprite;
        mUuid = uuid;
        mConsumable = consumable;

        // A gold price of 0 marks a cash item. Cash uses default float formatting; gold uses comma
        // formatting and shows the gold icon.
        if (gold == 0)
        {
            mPrice.text = cash.ToString();
            mImgGold.SetActive(false);
        }
        else
        {
            mPrice.text = FloatExtension.ToStrCommas(gold);
            mImgGold.SetActive(true);
        }
    }

    // hides the buy button so we cant interact with it
    public void HideBuyButton()
    {
        // Only disables interaction and leaves the button visible.
        mBuyButton.interactable = false;
    }

    // displays the buy button so we can interact with it
    public void ShowBuyButton()
    {
        mBuyButton.interactable = true;
        // Also reactivates the GameObject, so a button deactivated elsewhere comes back.
        mBuyButton.gameObject.SetActive(true);
    }

    // shows overlay showing we already own it if we opened the store while we bought this item
    public void ShowPurchaseOverlay()
    {
        mPurchaseOverlay.SetActive(true);
    }

    public void HidePurchaseOverlay()
    {
        mPurchaseOverlay.SetActive(false);
    }
}
