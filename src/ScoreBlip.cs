using UnityEngine;
using DG.Tweening;
using TMPro;
using PathologicalGames;
using UnityEngine.UI;

/// <summary>
/// Score UI Text for giving the player score in 3D world position.
/// </summary>
public class ScoreBlip : MonoBehaviour
{
    /// <summary>
    /// Text mesh that will show the score
    /// </summary>
    public TextMeshProUGUI mText ;

    /// <summary>
    /// The duration of the blip animation - skidding across the screen and slowly fading
    /// </summary>
    public float mDuration ;

    /// <summary>
    /// The UI object for this score
    /// </summary>
    private RectTransform mRt ;

    /// <summary>
    /// The initial point that the score will start moving from.
    /// We will use this as y point and "snap" the x3d position to this.
    /// </summary>
    private Vector2 mStartPoint = new Vector2() ;

    /// <summary>
    /// Duration timer - count duration down to 0 then despawn
    /// </summary>
    private float mTimer ;

    /// <summary>
    /// Text colour of the prefab before any fade
    /// </summary>
    private Color mStartColor ;

    /// <summary>
    /// Score multiplier for when you get a streak of points
    /// </summary>
    public static float gMultiplier = 1.0f ;

    /// <summary>
    /// Spawns the indicator from the scorece
    /// </summary>
    static public ScoreBlip Spawn(ScoreBlip prefab)
    {
        // Returns the pooled instance with no position, value or timer set up; the caller has to
        // do that itself.
        Transform t = PoolManager.Pools["TargetIndicators"].Spawn( prefab.transform ) ;
        if (t == null)
            return null ;
        return t.GetComponent<ScoreBlip>() ;
    }

    /// <summary>
    /// Spawns a version of the prefab that sets everything up for you.
    /// </summary>
    static public ScoreBlip Spawn(ScoreBlip prefab, Vector3 position, int points)
    {
        Transform t = PoolManager.Pools["TargetIndicators"].Spawn( prefab.transform ) ;
        if (t == null)
            return null ;

        ScoreBlip score = t.GetComponent<ScoreBlip>() ;
        if (score != null)
        {
            // Position comes before Reset because the DOTween moves start from wherever the
            // transform is when Reset runs.
            score.Set3dPos( position ) ;
            score.SetValue( points ) ;
            score.Reset() ;
            return score ;
        }
        return null ;
    }

    /// <summary>
    /// Shortcut to despawn the health bar.
    /// </summary>
    static public void Despawn(HealthBar h)
    {
        if (h == null)
            return ;

        h.Despawn();
    }

    /// <summary>
    /// Despawn this score blip
    /// </summary>
    public void Despawn()
    {
        // Goes back to the same "TargetIndicators" pool that both Spawn overloads take from.
        PoolManager.Pools["TargetIndicators"].Despawn( transform ) ;
    }

    /// <summary>
    /// Cache the rect transform
    /// </summary>
    public void Awake()
    {
        // Cached here because Reset moves the blip through mRt.
        mRt = GetComponent<RectTransform>() ;
        mStartColor = mText.color ;
    }

    /// <summary>
    /// Start the timer for this score blip.  When done, despawn.
    /// </summary>
    public void Update()
    {
        // The timer and the three tweens all use mDuration, so the blip is despawned just as its
        // fade reaches clear.
        mTimer -= EvTime.deltaUiTime ;
        if (mTimer <= 0) Despawn() ;
    }

    /// <summary>
    /// OnEnable is called when it is spawned.
    /// </summary>
    public void OnEnable()
    {
    }

    /// <summary>
    /// Reset it to prepare for play
    /// </summary>
    public void Reset()
    {
        // Move the score up and move it off screen, then fade it out.
        mRt.DOMoveY(Screen.height + 128, mDuration);
        // Over mDuration the blip rises to 128 px past the top edge while sliding to screen x = 0.
        mRt.DOMoveX(0, mDuration);
        mText.color = mStartColor ;
        mText.DOColor(Color.clear, mDuration);

        // Start the timer...
        mTimer = mDuration ;
    }

    /// <summary>
    /// Sets the value of the score.
    /// </summary>
    /// <param name="v">V.</param>
    public void SetValue(float v)
    {
        // The suffix only appears above 1. For example, 150 points at 1.5 shows "150 x 1.5". The
        // shown value itself is not multiplied.
        if (gMultiplier > 1.0f)
        {
           mText.text = v.ToString() + " x " + gMultiplier.ToString("0.0") ;
        }
        else
        {
            mText.text = v.ToString() ;
        }
    }

    /// <summary>
    /// Sets the 3d Position of this score.
    /// </summary>
    /// <param name="worldPosition">World position.</param>
    public void Set3dPos(Vector3 worldPosition)
    {
        // Convert the world location to a screen location.
        Vector3 screenpos = Camera.main.WorldToScreenPoint(worldPosition);
        // WorldToScreenPoint puts the distance from the camera into z; zeroing it keeps the
        // element on the canvas plane.
        screenpos.z = 0;

        // Update the position of the score.
        transform.position = screenpos;
    }

    /// <summary>
    /// Despawns the damage number.
    /// </summary>
    public void OnDone()
    {
        // Hand it off to the spawner.
        Despawn();
    }
}
