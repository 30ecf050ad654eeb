using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one medal as a name and a thumbnail.
/// </summary>
public class MedalUiItem : MonoBehaviour
{
    // ================================================================================
    // 
    // ================================================================================
    private Text            mTxtName;
    private Image           mImgThumbnail;

    // ================================================================================
    // 
    // ================================================================================
	void Start ()
    {
	}
	
    // ================================================================================
    // 
    // ================================================================================
	void Update ()
    {
	
	}

    // ================================================================================
    // 
    // ================================================================================
    public void SetThumbnail(Sprite sprite)
    {
        // Both setters silently skip when their field is null. The fields are private and not
        // serialized, so only this class can assign them.
        if(mImgThumbnail != null)
        {
            mImgThumbnail.sprite = sprite;
        }
    }

    // ================================================================================
    // 
    // ================================================================================
    public void SetName(string name)
    {
        if(mTxtName != null)
        {
            mTxtName.text = name;
        }
    }
}
