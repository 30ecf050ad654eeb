/*
 * Display element for a single medal, with a name label and a thumbnail image that callers fill
 * through SetName and SetThumbnail. Start and Update are empty, so the item does nothing beyond
 * these two setters.
 */
using UnityEngine;
using UnityEngine.UI;

public class MedalUiItem : MonoBehaviour
{
    // ================================================================================
    // 
    // ================================================================================
    [SerializeField] private Text            mTxtName;
    [SerializeField] private Image           mImgThumbnail;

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
        // Both setters silently skip when their field is null. The fields are private and
        // serialized, so they are assigned in the inspector.
        if(mImgThumbnail != null)
        {
            // The sprite is assigned as given, so passing null removes the current sprite from the
            // image.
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
            // Each call replaces the whole label text with the string passed in.
            mTxtName.text = name;
        }
    }
}
