/*
 * Offers one randomly picked supply-drop product from the Purchasable database each time the menu
 * opens, and requests its purchase. Start loads the list and subscribes to purchase results.
 * OpenInitiate calls SetupButtons, which fills the image, name, description, discount badge and
 * price, and remembers the product id that OnBuyProduct sends to GameServices. A successful result
 * hides the buy button and shows the purchased overlay. Thumbnails come from Resources sprite
 * sheets cached in mThumbSheets. A separate path loads a special image from a saved file, or
 * downloads and saves it first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using com.ootii.Messages;
using UnityEngine.SceneManagement;
using TMPro;


public class MenuUpSell : MenuBaseGame
{
    public Image mImage;
    public TextMeshProUGUI mName;
    public TextMeshProUGUI mDesc;
    public TextMeshProUGUI mPrice;
    public TextMeshProUGUI mDiscount;
    public GameObject mGrpDiscount;
    public GameObject mPurchOverlay;
    public GameObject mImgGold;
    public GameObject mBuyButton;
    /// <summary>
    /// Invoked after a successful purchase result while this menu is active.
    /// </summary>
    public UnityEvent mOnPurchaseSuccess;

    private GameServices mGameServices;
    private PurchasablesInfoList mPurchaseList;
    private GSDownloadable mUpsellImageDL;
    /// <summary>
    /// UUID of the product on show. SetupButtons sets it and OnBuyProduct reads it.
    /// </summary>
    private uint mProdId;

    public override void Start()
    {
        base.Start();
        mGameServices = GameServices.Instance;
        mPurchaseList = PurchasablesInfoList.CreateFromResource("Databases/Purchasable");
        MsgPurchaseResult.Add(OnPurchaseResult);
    }

    public override void OpenInitiate()
    {
        base.OpenInitiate();
        SetupButtons();
    }

    void SetupSpecialImage(string imgCode)
    {
        // Tries the local copy first. On a miss, it hides the image and requests a download.
        // OnImageReceived then writes the bytes to the save path under the short code, so a later
        // call finds them locally.
        byte[] imgBytes = game.LoadFileToBytes(imgCode);
        if(imgBytes != null) {
            ShowImageFromBytes(imgBytes);
        }
        else {
            mImage.sprite = null;
            mImage.gameObject.SetActive(false);
            mUpsellImageDL = new GSDownloadable(imgCode);
            mUpsellImageDL.SetCallback(OnImageReceived);
            GameServices.Instance.GetDownloadable(mUpsellImageDL, null);
        }

    }

    void OnImageReceived(bool success)
    {
        // A failed download leaves the image hidden.
        if(!success)
            return;
        mUpsellImageDL.SaveToFile(GameLogic.GetSavePath(), mUpsellImageDL.GetShortCode());
        ShowImageFromBytes(mUpsellImageDL.GetBytes());
    }

    void ShowImageFromBytes(byte[] imgData)
    {
        // The 1x1 size is only a starting point: LoadImage resizes the texture to the decoded
        // image. The sprite rect therefore reads width and height afterwards, with the pivot at
        // the center.
        Texture2D texture = new Texture2D(1, 1);
        texture.LoadImage(imgData);
        Sprite image = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        mImage.sprite = image;
        mImage.gameObject.SetActive(true);
    }

    private void OnPurchaseResult(IMessage msg)
    {
        // Purchase results reach every subscriber, so only an active menu object reacts.
        if (!this.gameObject.activeSelf)
            return;

        MsgPurchaseResult resultMessage = (msg.Data as MsgPurchaseResult);
        if (resultMessage.mResult == true)
        {
            Debug.Log("upsell: purchase success");
            mBuyButton.SetActive(false);
            mPurchOverlay.SetActive(true);
            if (mOnPurchaseSuccess != null)
                mOnPurchaseSuccess.Invoke();
        }
        else
        {
            Debug.Log("purchase failed");
        }
    }

    void SetupButtons()
    {
        // Loads the list here if it has not been loaded yet.
        if (mPurchaseList == null)
            mPurchaseList = PurchasablesInfoList.CreateFromResource("Databases/Purchasable");

        PurchasablesInfo state;
        List<PurchasablesInfo> dropList = new List<PurchasablesInfo>();
        for (int i = 0; i < mPurchaseList.mItems.Length; i++)
        {
            state = mPurchaseList.mItems[i];
            if (state.mCategory != (int)PurchasablesInfo.CATEGORIES.DROPS)
                continue;

            // Consumable drops are always eligible. Non-consumable ones are eligible only while
            // the profile does not own them, so a one-time item leaves the rotation once bought.
            if (state.mConsumable == true)
            {
                dropList.Add(state);
                continue;
            }
            if (state.mConsumable == false && game.Profile.HasPurchasable(state.mUUID) == false)
            {
                dropList.Add(state);
                continue;
            }
        }

        int randIdx = UnityEngine.Random.Range(0, dropList.Count);
        state = dropList[randIdx];

        Sprite sprite = LoadStoreThumbnail(state.mDropSpriteSheet, state.mDropSprite);
        mImage.sprite = sprite;
        mName.text = state.mName;
        mDesc.text = state.mDescription;

        // mFloat1 is shown as a percent. A value of 0 hides the badge, and 20 shows "20% \nOff".
        if(state.mFloat1 == 0.0f) {
            mGrpDiscount.SetActive(false);
        }
        else {
            mDiscount.text = state.mFloat1.ToString() + "% \nOff";
            mGrpDiscount.SetActive(true);
        }

        // A gold price is used whenever it is above zero; otherwise the USD price is shown with a
        // dollar sign.
        if(state.mGold > 0) {
            mImgGold.SetActive(true);
            mPrice.text = state.mGold + " Gold";
        }
        else {
            mImgGold.SetActive(false);
            mPrice.text = "$" + state.mUSD;
        }
        mProdId = state.mUUID;
        mBuyButton.SetActive(true);
        mPurchOverlay.SetActive(false);
    }

    public void OnBack()
    {
        MenuManager.Instance.Pop();
        MenuManager.Instance.Push("MenuMissionCleanup");
    }

    public void OnBuyProduct()
    {
        Debug.Log("Buy Product " + mProdId);
        // A false return is only logged. Success is reported separately through OnPurchaseResult.
        if (!mGameServices.PurchaseItem(mProdId))
        {
            Debug.Log("GameServices not ready");
        }
    }

    /// <summary>
    /// One loaded sheet: its resource path and all the sprites in it.
    /// </summary>
    class SPRITESHEET
    {
        public string name;
        public Sprite[] sprites;
    };
    List<SPRITESHEET> mThumbSheets = new List<SPRITESHEET>();

    /// <summary>
    /// Returns null for an empty sheet or sprite name, or when no sprite matches. Each sheet is
    /// loaded from Resources at most once per menu instance. If a cached sheet lacks the sprite,
    /// the method returns null without reloading it.
    /// </summary>
    Sprite LoadStoreThumbnail(string sheet, string sprite)
    {
        bool sheetFound = false;
        if (string.IsNullOrEmpty(sheet) || string.IsNullOrEmpty(sprite))
            return null;

        if (mThumbSheets.Count > 0)
        {
            foreach (SPRITESHEET s in mThumbSheets)
            {
                if (s.name != sheet) continue;

                sheetFound = true;
                foreach (Sprite spr in s.sprites)
                {
                    if (spr.name == sprite)
                        return spr;
                }
            }
        }
        if (!sheetFound)
        {
            SPRITESHEET newSheet = new SPRITESHEET();
            newSheet.name = sheet;
            newSheet.sprites = Resources.LoadAll<Sprite>(sheet);
            mThumbSheets.Add(newSheet);
            foreach (Sprite spr in newSheet.sprites)
            {
                if (spr.name == sprite)
                    return spr;
            }
        }
        return null;
    }

}
