/*
 * Drives an aircraft upgrade panel from the purchasable database loaded in Awake. RefreshInterface
 * scans that database for one plane and finds, per category, the highest sort order on offer and
 * the highest the profile owns. It hands each pair to a star group or to the radar and radio
 * icons. A category with nothing on offer stays at -1, which hides a radar or radio slot and
 * leaves a star group cleared. Reset and the Setup...Stars methods are a separate path that
 * toggles star images directly.
 */
using UnityEngine;

public class UiUpgradePanel : MonoBehaviour
{
    public GameObject mRadioSlot;
    public GameObject mRadarSlot;
    public GameObject mRadioOwned;
    public GameObject mRadarOwned;

    public UiUpgradeStars mUiUpgradeEngine;
    public UiUpgradeStars mUiUpgradeArmor;
    public UiUpgradeStars mUiUpgradeGuns;
    public UiUpgradeStars mUiUpgradeBombs;
    public UiUpgradeStars mUiUpgradeRockets;
    public UiUpgradeStars mUiUpgradeTorpedos;
    public UiUpgradeStars mUiUpgradeDepthCharges;

    private PurchasablesInfoList mPurchasableInfoList;

    void Awake()
    {
        mPurchasableInfoList = PurchasablesInfoList.CreateFromResource("Databases/Purchasable");
    }

    /// <summary>
    /// Each group's mStarsOwned and mStarsAvail must hold at least five entries, since the loop
    /// indexes 0 to 4.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < 5; i++)
        {
            mUiUpgradeEngine.mStarsOwned[i].enabled = false;
            mUiUpgradeEngine.mStarsAvail[i].enabled = false;

            mUiUpgradeArmor.mStarsAvail[i].enabled = false;
            mUiUpgradeArmor.mStarsOwned[i].enabled = false;

            mUiUpgradeGuns.mStarsAvail[i].enabled = false;
            mUiUpgradeGuns.mStarsOwned[i].enabled = false;

            mUiUpgradeBombs.mStarsAvail[i].enabled = false;
            mUiUpgradeBombs.mStarsOwned[i].enabled = false;

            mUiUpgradeRockets.mStarsAvail[i].enabled = false;
            mUiUpgradeRockets.mStarsOwned[i].enabled = false;

            mUiUpgradeTorpedos.mStarsAvail[i].enabled = false;
            mUiUpgradeTorpedos.mStarsOwned[i].enabled = false;

            mUiUpgradeDepthCharges.mStarsAvail[i].enabled = false;
            mUiUpgradeDepthCharges.mStarsOwned[i].enabled = false;
        }
    }

    public void SetupEngineStars(int numOwned, int numAvail)
    {
        TurnOnStars(mUiUpgradeEngine, numOwned, numAvail);
    }

    public void SetupArmorStars(int numOwned, int numAvail)
    {
        TurnOnStars(mUiUpgradeArmor, numOwned, numAvail);
    }

    public void SetupGunStars(int numOwned, int numAvail)
    {
        TurnOnStars(mUiUpgradeGuns, numOwned, numAvail);
    }

    public void SetupBombStars(int numOwned, int numAvail)
    {
        TurnOnStars(mUiUpgradeBombs, numOwned, numAvail);
    }

    public void SetupRocketStars(int numOwned, int numAvail)
    {
        TurnOnStars(mUiUpgradeRockets, numOwned, numAvail);
    }

    public void SetupTorpedosStars(int numOwned, int numAvail)
    {
        TurnOnStars(mUiUpgradeTorpedos, numOwned, numAvail);
    }

    public void SetupDepthChargesStars(int numOwned, int numAvail)
    {
        TurnOnStars(mUiUpgradeDepthCharges, numOwned, numAvail);
    }

    /// <summary>
    /// Enables the first numAvail available stars and, among those, owned stars up to index
    /// numOwned inclusive. For example, numOwned 1 and numAvail 3 light three available and two
    /// owned stars. Nothing is turned off here, so earlier stars stay lit unless Reset runs before.
    /// </summary>
    void TurnOnStars(UiUpgradeStars starGroup, int numOwned, int numAvail)
    {
        for (int i = 0; i < numAvail; i++)
        {
            starGroup.mStarsAvail[i].enabled = true;
            if (i <= numOwned)
            {
                starGroup.mStarsOwned[i].enabled = true;
            }
        }
    }

    public void RefreshInterface(Profile profile, uint planeUuid)
    {
        int type;

        // Both arrays are indexed by category, 0 to 28. A maxAvail of -1 marks a category with no
        // item for this plane.
        PurchasablesInfo[] bestOwned = new PurchasablesInfo[29];
        int[] maxAvail = new int[29];
        for (int i = 0; i < 29; i++)
        {
            maxAvail[i] = -1;
        }

        for (int i = 0; i < mPurchasableInfoList.GetNumItems(); i++)
        {
            PurchasablesInfo purchasable = mPurchasableInfoList.GetItem(i);
            // Categories 29 and above would fall outside the arrays, so they are skipped.
            if (purchasable.mCategory >= 29)
            {
                continue;
            }
            // maxAvail tracks the highest sort order offered for the plane, whether owned or not.
            if (purchasable.mParentUUID == planeUuid
                && purchasable.mSortOrder > maxAvail[purchasable.mCategory])
            {
                maxAvail[purchasable.mCategory] = purchasable.mSortOrder;
            }

            // bestOwned keeps the owned item with the highest sort order. On equal sort orders,
            // the first one found stays.
            if (purchasable.mParentUUID == planeUuid
                && profile.HasPurchasable(purchasable.mUUID))
            {
                if (bestOwned[purchasable.mCategory] == null)
                {
                    bestOwned[purchasable.mCategory] = purchasable;
                }
                else if (purchasable.mSortOrder > bestOwned[purchasable.mCategory].mSortOrder)
                {
                    bestOwned[purchasable.mCategory] = purchasable;
                }
            }
        }

        // Each category index goes to the group passed with it. For example, items with sort
        // orders 0, 1 and 2, of which 0 and 1 are owned, give ShowStarGroup an owned item of sort
        // order 1 and a maxAvail of 2.
        type = 17;
        ShowStarGroup(bestOwned[type], maxAvail[type], mUiUpgradeEngine);

        type = 18;
        ShowStarGroup(bestOwned[type], maxAvail[type], mUiUpgradeArmor);

        type = 14;
        ShowStarGroup(bestOwned[type], maxAvail[type], mUiUpgradeGuns);

        type = 15;
        ShowStarGroup(bestOwned[type], maxAvail[type], mUiUpgradeBombs);

        type = 22;
        ShowStarGroup(bestOwned[type], maxAvail[type], mUiUpgradeRockets);

        type = 25;
        ShowStarGroup(bestOwned[type], maxAvail[type], mUiUpgradeTorpedos);

        type = 28;
        ShowStarGroup(bestOwned[type], maxAvail[type], mUiUpgradeDepthCharges);

        type = 19;
        ShowRadarIcon(bestOwned[type], maxAvail[type]);

        type = 20;
        ShowRadioIcon(bestOwned[type], maxAvail[type]);
    }

    /// <summary>
    /// The slot shows when the plane offers any radio item, and its owned marker shows when the
    /// profile owns one. ShowRadarIcon works the same way.
    /// </summary>
    public void ShowRadioIcon(PurchasablesInfo bestOwned, int maxAvail)
    {
        if (maxAvail < 0)
        {
            mRadioSlot.SetActive(false);
        }
        else
        {
            mRadioSlot.SetActive(true);

            if (bestOwned == null)
            {
                mRadioOwned.SetActive(false);
            }
            else
            {
                mRadioOwned.SetActive(true);
            }
        }
    }

    public void ShowRadarIcon(PurchasablesInfo bestOwned, int maxAvail)
    {
        if (maxAvail < 0)
        {
            mRadarSlot.SetActive(false);
        }
        else
        {
            mRadarSlot.SetActive(true);

            if (bestOwned == null)
            {
                mRadarOwned.SetActive(false);
            }
            else
            {
                mRadarOwned.SetActive(true);
            }
        }
    }

    /// <summary>
    /// numOwned is the owned item's sort order, or -1 when none is owned. A non-null group is
    /// cleared and then set up only when maxAvail is 0 or more, so a category with nothing on offer
    /// shows no stars. A null group makes the call return early.
    /// </summary>
    public void ShowStarGroup(PurchasablesInfo bestOwned, int maxAvail, UiUpgradeStars panelStars = null)
    {
        int numOwned = -1;
        if (bestOwned != null)
        {
            numOwned = bestOwned.mSortOrder;
        }

        if (panelStars == null)
        {
            return;
        }
        panelStars.ClearStarDisplay();
        if (maxAvail >= 0)
        {
            panelStars.SetupStarDisplay(numOwned, maxAvail);
        }
    }
}
