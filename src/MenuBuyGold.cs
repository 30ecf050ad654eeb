using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using eV;
using com.ootii.Messages;
#if UNITY_ANDROID || UNITY_IOS || UNITY_TVOS || UNITY_EDITOR
using UnityEngine.Purchasing;
#endif

public class MenuBuyGold : MenuBaseGame
{
    public Text mTxtMessage;

    public Button mExitButton;

    GameServices mGameServices;

    UIPurchaseItem[] mPItems;
    public UIPurchaseItem mPIPrefab;
    public Transform mContentRoot;
    public eVScrollRect2 mScrollRect2;

    public UnityEvent mOnPurchaseSuccess;

    PurchasablesInfoList mPurchaseList;

    int mPurchaseableId;

    bool mIsWaitingForResp = false;

    public override void Start()
    {
        mGameServices = GameServices.Instance;
        mPurchaseList = PurchasablesInfoList.CreateFromResource("Databases/Purchasable");
        SetupButtons();

        // ensure ui scale is equal
        mScrollRect2.SetUiScale(transform.localScale.x);
        mScrollRect2.SnapToPage(1);

        mIsWaitingForResp = false;

        MsgPurchaseResult.Add(OnPurchaseResult);

        base.Start();
    }
    public override void CloseInitiate()
    {
        base.CloseInitiate();
        game.EnableBackgroundScene(true);
    }
    public override void OpenComplete()
    {
        base.OpenComplete();
        game.EnableBackgroundScene(false);
    }

    void OnPurchaseResult(IMessage msg)
    {
        if (!gameObject.activeSelf) {
            return;
        }
        MsgPurchaseResult m = msg.Data as MsgPurchaseResult;
        if (m.mResult) {
            Debug.Log("buy gold: purchase success");
            mExitButton.enabled = true;
            mIsWaitingForResp = false;
            if (mOnPurchaseSuccess != null) {
                mOnPurchaseSuccess.Invoke();
            }
        } else {
            Debug.Log( "purchase failed");
            mExitButton.enabled = true;
            mIsWaitingForResp = false;
        }
    }


    public void SetText(string txt)
    {
        mTxtMessage.text = txt;
    }

    public void BuyProduct(uint itemUuid)
    {
        if (mIsWaitingForResp) {
            return;
        }
        if (mScrollRect2.IsDragging()) {
            return;
        }
        Debug.Log("Buy Product " + itemUuid);
        mExitButton.enabled = false;
        mIsWaitingForResp = true;
        if (!mGameServices.PurchaseItem(itemUuid)) { 
            Debug.Log("GameServices not ready");
            mExitButton.enabled = true;
            mIsWaitingForResp = false;
        }
    }

    public void OnOK()
    {
        if (!mExitButton.enabled) {
            return;
        }
        MenuManager.Instance.Pop();
    }

    void SetupButtons()
    {
        mPItems = new UIPurchaseItem[(int)mPurchaseList.mItems.Length];
        for (int i = 0; i < mPurchaseList.mItems.Length; i++) {
            var pi = mPurchaseList.mItems[i];
            // parent is gold
            if (pi.mCategory == 1) {
                var p = Instantiate(mPIPrefab);
                p.transform.SetParent(mContentRoot);
                p.transform.localScale = new Vector3(1f,1f,1f);
                p.SetName(pi.mName);
                p.SetPrice(pi.mUSD);
                p.SetThumbnail(pi.mThumbnail);
                uint pi_uuid = pi.mUUID;
                p.mButt.onClick.AddListener( () => BuyProduct(pi_uuid) );
                var resource = p.transform.GetChild(0).Find(pi.mResource);
                if (resource != null) {
                    resource.gameObject.SetActive(true);
                }
                mPItems[i] = p;
            }
        }
        mScrollRect2.CacheChildObjects();
    }
}
