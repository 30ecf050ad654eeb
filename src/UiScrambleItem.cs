/*
 * One selectable entry in a mission list. Setters fill its name, number, thumbnail and gold price,
 * and skip any reference left unassigned. Its Toggle, taken from the same object in Awake, can be
 * put in a group and given change listeners.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UiScrambleItem : MonoBehaviour
{
    public TextMeshProUGUI mTxtName;
    public TextMeshProUGUI mTxtMissionNumber;
    public TextMeshProUGUI mTxtAmount;
    public GameObject mGoBuyGroup;

    public Image mImgThumbnail;

    private Toggle mTgl;
    public int mId;

    private string mRegionName;

    void Awake()
    {
        mTgl = GetComponent<Toggle>();
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void SetId(int id)
    {
        mId = id;
    }

    public void SetThumbnail(Sprite sprite)
    {
        if (mImgThumbnail != null)
        {
            mImgThumbnail.sprite = sprite;
        }
    }

    public void SetName(string name)
    {
        if (mTxtName != null)
        {
            mTxtName.text = name;
        }
    }

    public void SetNumber(int region, int mission)
    {
        if (mTxtMissionNumber != null)
        {
            // Formats the number as region-mission, so region 3 and mission 7 give 3-7.
            mTxtMissionNumber.text = region + "-" + mission;
        }
    }

    public void SetNumber(int mission)
    {
        if (mTxtMissionNumber != null)
        {
            mTxtMissionNumber.text = mission.ToString();
        }
    }

    public void SetToggleGroup(ToggleGroup tg)
    {
        // Relies on Awake having run first. Without a Toggle on the object, the call does nothing.
        if (mTgl == null)
        {
            return;
        }
        mTgl.group = tg;
    }

    public void AddListener(UnityAction<bool> callback)
    {
        if (mTgl == null)
        {
            return;
        }
        mTgl.onValueChanged.AddListener(callback);
    }

    /// <summary>
    /// The region name is only stored here for callers to read back.
    /// </summary>
    public void SetRegionName(string name)
    {
        mRegionName = name;
    }

    public string GetRegionName()
    {
        return mRegionName;
    }

    public void ShowGoldReq(int goldAmt)
    {
        mGoBuyGroup.SetActive(true);
        mTxtAmount.gameObject.SetActive(true);
        mTxtAmount.text = goldAmt.ToString();
    }

    /// <summary>
    /// Hides only the group. The amount text keeps whatever active state ShowGoldReq gave it.
    /// </summary>
    public void HideGoldButton()
    {
        mGoBuyGroup.SetActive(false);
    }
}
