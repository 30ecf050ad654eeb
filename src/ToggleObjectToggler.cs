using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows mOnObject while the Toggle on this object is on and mOffObject while it is off, such as
/// the up and down icons of the gear button.
/// </summary>
[RequireComponent(typeof(Toggle))]
public class ToggleObjectToggler : MonoBehaviour
{
    public GameObject mOnObject;
    public GameObject mOffObject;

    private Toggle mToggle;

    void Awake()
    {
        mToggle = GetComponent<Toggle>();
        mToggle.onValueChanged.AddListener(ShowState);
        ShowState(mToggle.isOn);
    }

    /// <summary>
    /// Sets the toggle to the flag and shows the matching object. A change of state raises the
    /// toggle's onValueChanged as a tap would.
    /// </summary>
    public void Reset(bool flag)
    {
        if (mToggle == null)
        {
            mToggle = GetComponent<Toggle>();
        }
        mToggle.isOn = flag;
        ShowState(flag);
    }

    void ShowState(bool isOn)
    {
        if (mOnObject != null)
        {
            mOnObject.SetActive(isOn);
        }
        if (mOffObject != null)
        {
            mOffObject.SetActive(!isOn);
        }
    }
}
