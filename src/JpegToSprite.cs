/*
 * In Awake, loads encoded image bytes stored as a TextAsset in Resources, decodes them into a
 * texture and sets a centred sprite from it on mImage. Nothing changes if mImage or the resource
 * is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class JpegToSprite : MonoBehaviour
{
    public TextAsset mTextAsset;
    public string mResourceName;
    public Image mImage;

    private void Awake()
    {
        if (mImage != null)
        {
            Texture2D tex = Texture2dFromResource(mResourceName);
            if (tex != null)
            {
                mImage.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f),
                    100.0f);
            }
        }
    }

    public Texture2D Texture2dFromResource(string resourceName)
    {
        Texture2D texture;
        TextAsset t = Resources.Load(resourceName, typeof(TextAsset)) as TextAsset;
        if (t == null)
        {
            return null;
        }

        // LoadImage resizes the texture to the decoded image, so these starting dimensions do not
        // limit the result.
        texture = new Texture2D(732, 549);

        texture.LoadImage(t.bytes);
        return texture;
    }
}
