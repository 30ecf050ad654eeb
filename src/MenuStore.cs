/*
 * Builds the store's package list once from the purchasables database and keeps each button's
 * state in step with the profile. Packages are placed by their sort order, and each gets a
 * thumbnail from a cached sprite sheet. Non-consumable packages already owned show an overlay
 * instead of a buy button. Buying goes through GameServices; the result arrives later as
 * MsgPurchaseResult, which refreshes every button and fires mOnPurchaseSuccess.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using com.ootii.Messages;
using UnityEngine.Networking;
using UnityEngine.Events;

public class MenuStore : MenuBaseGame
{
    public StoreItem mStoreItemPrefab;
    public Transform mContentRoot;
    public eVScrollRect2 mScrollRect2;

    public UnityEvent mOnPurchaseSuccess;

    GameServices mGameServices;
    StoreItem mLastBoughtItem;
    PurchasablesInfoList mPurchaseList;

    List<StoreItem> mStoreItems = new List<StoreItem>();

    /// <summary>
    /// Cache entry holding all sprites loaded from one resource sheet, looked up by the sheet's
    /// name.
    /// </summary>
    class SPRITESHEET
    {
        public string name;
        public Sprite[] sprites;
    }

    List<SPRITESHEET> mThumbSheets = new List<SPRITESHEET>();

    // Use this for initialization
    public override void Start()
    {
        base.Start();
        mGameServices = GameServices.Instance;
        // Start runs once, so the buttons are built once, and later opens only refresh their state
        // in OpenComplete.
        MsgPurchaseResult.Add(OnPurchaseResult);

        SetupButtons();
    }

    public override void OpenComplete()
    {
        base.OpenComplete();
        game.EnableBackgroundScene(false);
        mScrollRect2.SetUiScale(1);
        RefreshButtonState();
    }

    void RefreshButtonState()
    {   // Refeshes buttons based on what has been purchased
        foreach (StoreItem item in mStoreItems)
        {
            // Consumable packages always keep a buy button; a non-consumable one shows the overlay
            // once the profile owns it.
            if(item.mConsumable == false && game.Profile.HasPurchasable(item.mUuid))
            {
                item.HideBuyButton();
                item.ShowPurchaseOverlay();
            }
            else
            {
                item.ShowBuyButton();
                item.HidePurchaseOverlay();
            }
        }
    }


    public override void CloseInitiate()
    {
        base.CloseInitiate();
        game.EnableBackgroundScene(true);
    }

    void OnPurchaseResult(IMessage msg)
    {
        // Results that arrive while the store is inactive are ignored, not kept for later.
        if (!gameObject.activeSelf)
        {
            return;
        }

        MsgPurchaseResult result = msg.Data as MsgPurchaseResult;
        if (result.mResult)
        {
            MsgStorePackPurchased.Send();
            Debug.Log("store: purchase success");
        }
        else
        {
            Debug.Log("purchase failed");
        }

        // Runs after failures too, so mOnPurchaseSuccess fires whether or not the purchase went
        // through.
        RefreshButtonState();
        if (mOnPurchaseSuccess != null)
        {
            mOnPurchaseSuccess.Invoke();
        }
    }

    void SetupButtons()
    {
        if(mPurchaseList == null)
        {
            mPurchaseList = PurchasablesInfoList.CreateFromResource("Databases/Purchasable");
        }

        PurchasablesInfo[] sortedPackages = SortStorePackages();
        if(sortedPackages == null)
        {
            return;
        }

        for (int i = 0; i < sortedPackages.Length; ++i)
        {
            PurchasablesInfo item = sortedPackages[i];
            // Skips slots left empty by SortStorePackages.
            if (item == null)
                continue;

            if (item.mCategory == (int)eCategoryType.STORE_PACKAGE)
            {
                StoreItem storeItem = Instantiate(mStoreItemPrefab);

                storeItem.transform.SetParent(mContentRoot, false);
                Sprite sprite = LoadStoreThumbnail(item.mDropSpriteSheet, item.mDropSprite);

                storeItem.SetupItem(item.mUUID, item.mName, item.mDescription, sprite, item.mGold, item.mUSD, item.mConsumable);
                if (item.mConsumable == false && game.Profile.HasPurchasable(item.mUUID))
                {
                    storeItem.HideBuyButton();
                    storeItem.ShowPurchaseOverlay();
                }
                else
                {
                    storeItem.ShowBuyButton();
                    storeItem.HidePurchaseOverlay();

                    // The uuid is copied to a local so each listener keeps its own package id.
                    // Only buyable items get a listener.
                    uint prodId = item.mUUID;
                    storeItem.mBuyButton.onClick.AddListener(() => { BuyProduct(prodId, storeItem); });
                }

                // Looks under the item's first child for an object named by mResource and shows it
                // when present.
                Transform iconTransform = storeItem.transform.GetChild(0).Find(item.mResource);
                if(iconTransform != null)
                {
                    iconTransform.gameObject.SetActive(true);
                }
 
                mStoreItems.Add(storeItem);
            }
        }

        mScrollRect2.CacheChildObjects();

        // The page count is the package count minus five, floored at zero: 8 packages give 3
        // pages, and 5 or fewer give 0.
        int numPages = mStoreItems.Count - 5;
        if (numPages < 0)
            numPages = 0;
        mScrollRect2.mNumPages = numPages;

    }

    public void BuyProduct(uint itemUuid, StoreItem item)
    {
        // Taps that end a scroll drag are not treated as purchases.
        if(mScrollRect2.IsDragging())
        {
            return;
        }
        Debug.Log("Buy Product " + itemUuid);

        mLastBoughtItem = item;
        // The buy button is hidden as soon as GameServices accepts the request; RefreshButtonState
        // shows it again for consumables once the result arrives.
        if (mGameServices.PurchaseItem(itemUuid))
        {
            item.HideBuyButton();
        }
        else
        {
            Debug.Log("GameServices not ready");
        }
    }

    public void OnBack()
    {
        MenuManager.Instance.Pop();
    }

    /// <summary>
    /// Returns null for an empty sheet or sprite name, or when no sprite matches. Each sheet is
    /// loaded with Resources.LoadAll the first time it is requested and reused after that; a sprite
    /// missing from a cached sheet is not searched for again on disk.
    /// </summary>
    Sprite LoadStoreThumbnail(string sheet, string sprite)
    {
        bool bFound = false;
        if (string.IsNullOrEmpty(sheet) || string.IsNullOrEmpty(sprite))
        {
            return null;
        }

        if (mThumbSheets.Count > 0)
        {
            foreach (SPRITESHEET thumbSheet in mThumbSheets)
            {
                if (thumbSheet.name != sheet)
                {
                    continue;
                }

                bFound = true;
                foreach (Sprite spr in thumbSheet.sprites)
                {
                    if (spr.name == sprite)
                    {
                        return spr;
                    }
                }
            }

        }

        if (!bFound)
        {
            SPRITESHEET newThumbSheet = new SPRITESHEET();
            newThumbSheet.name = sheet;
            newThumbSheet.sprites = Resources.LoadAll<Sprite>(sheet);

            mThumbSheets.Add(newThumbSheet);

            foreach (Sprite spr in newThumbSheet.sprites)
            {
                if (spr.name == sprite)
                {
                    return spr;
                }
            }
        }
        
        return null;
    }

    /// <summary>
    /// Returns null when there are no packages; otherwise an array with one slot per package, each
    /// placed at its mSortOrder index. Sort orders must lie from 0 to count minus one. A larger
    /// value throws IndexOutOfRangeException, and two packages with the same order leave the later
    /// one in that slot and another slot null.
    /// </summary>
    PurchasablesInfo[] SortStorePackages()
    {
        int arraySize = 0;

        for(int i=0; i<mPurchaseList.mItems.Length; ++i)
        {
            PurchasablesInfo info = mPurchaseList.mItems[i];
            if (info.mCategory == (int)eCategoryType.STORE_PACKAGE)
            {
                arraySize++;
            }
        }

        if (arraySize == 0)
        {
            return null;
        }

        PurchasablesInfo[] output = new PurchasablesInfo[arraySize];
        for (int i = 0; i < mPurchaseList.mItems.Length; ++i)
        {
            PurchasablesInfo info = mPurchaseList.mItems[i];
            if (info.mCategory == (int)eCategoryType.STORE_PACKAGE)
            {
                output[info.mSortOrder] = info;
            }
        }

        return output;
    }

}
