/*
 * Drifts a UI map image by moving its anchored position toward random points at a fixed speed,
 * choosing a new point every mRetargetTime seconds of UI time. Position, timer and velocity are
 * static, so all scrollers share one drift, and a newly created scroller carries on from where the
 * previous one left off.
 */
using UnityEngine;
using UnityEngine.UI;

/* *******************************************************************************
 * MapScroller - Handle scrolling a map image around
 * 
 * *******************************************************************************/
public class MapScroller : MonoBehaviour
{

    // ================================================
    // 
    // ================================================
    private static Vector2  gCur;
    private static float    gTimer;
    private static Vector2  gTarget;
    private static Vector2  gVelocity;
    private static float    gRotTarget;

    // ================================================
    // 
    // ================================================
    public Image            mImage;
    
    // ================================================
    // 
    // ================================================
    [Header("Translation")]
    public int              mXMin;
    public int              mXMax;
    public int              mYMin;
    public int              mYMax;
    public float            mSpeed;
    public float            mRetargetTime;

    public bool             mAnimate = true;

    // =================================================
    // 
    // =================================================
    void Start()
    {
        // Only the first scroller to reach Start captures the image's starting position and picks
        // the first target; later ones take over the shared state.
        if(!gInitialized)
        {
            gCur.x = mImage.rectTransform.anchoredPosition.x;
            gCur.y = mImage.rectTransform.anchoredPosition.y;
            gInitialized = true;

            Retarget();
        }
    }


	// =================================================
	// 
	// =================================================
	void Update ()
    {
        if(!mAnimate)
        {
            return;
        }

        // Each animating instance runs these steps on the shared timer and position.
        gTimer -= EvTime.deltaUiTime;
        if(gTimer <= 0)
        {
            Retarget();
        }

        // Translate
        gCur.x += gVelocity.x * EvTime.deltaUiTime;
        gCur.y += gVelocity.y * EvTime.deltaUiTime;

        // The static gCur is written to this instance's image, so every scroller's image follows
        // the same path.
        mImage.rectTransform.anchoredPosition = gCur;
	}

    void Retarget()
    {
        // Movement does not stop at the target: the image keeps going in that direction for
        // mRetargetTime and then turns.
        gTimer = mRetargetTime;

        // Translate
        gTarget.x = Random.Range(mXMin, mXMax);
        // Integer Random.Range excludes the max, so targets lie in mXMin..mXMax-1 and
        // mYMin..mYMax-1.
        gTarget.y = Random.Range(mYMin, mYMax);

        gVelocity = gTarget - gCur;
        gVelocity.Normalize();
        // From (0,0) toward (30,40) the direction is (0.6,0.8), which with mSpeed 10 gives (6,8)
        // units per second. If the target equals the current point, Normalize yields zero and the
        // map stays still until the next retarget.
        gVelocity *= mSpeed;
    }

    /// <summary>
    /// Because this flag is static it stays set across scene loads, so later scrollers skip
    /// initialization.
    /// </summary>
    static bool gInitialized = false;
}
