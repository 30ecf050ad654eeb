/*
 * Base class for a UI menu that moves through CLOSED, OPENING, READY and CLOSING states. Open and
 * Close set the state and a countdown, and HandleTransition, run from Update every frame, advances
 * the countdown according to the chosen TRANSITION and finishes with OpenImmediate or CloseStep2.
 * Input is switched through the CanvasGroup in ActivateInput and DeactivateInput. Subclasses plug
 * in through the virtual OpenInitiate, OpenComplete, CloseInitiate and CloseComplete hooks.
 * Closing also reports to MenuManager.Instance, and a static counter stacks each newly opened menu
 * above earlier ones.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class MenuBase : MonoBehaviour
{
    /// <summary>
    /// IMMEDIATE finishes on the call that starts it, FADE ramps the CanvasGroup alpha over the set
    /// time, and DELAY waits the set time with alpha unchanged.
    /// </summary>
    [UnityEngine.SerializeField]
    public  enum TRANSITION
    {
        IMMEDIATE = 0,
        FADE = 1,
        DELAY = 2,
    };
    
    private enum State
    {
        CLOSED = 0,
        OPENING = 1,
        READY = 2,
        CLOSING = 3,
    }

    [Header("Common")]
    public bool debugMode = false;
    public bool alwaysActive = false;
    public bool topmost = false;
    public AnimationClip openAni = null;
    public AnimationClip closeAni = null;
    public GameObject firstSelected = null;
    
    public Canvas mCanvasOverride;

    [Header("Transition Effect")]
    public bool simpleFade = false;
    public float fadeTime;

    public TRANSITION mOpenTransition;
    public float mOpenTime;
    public TRANSITION mCloseTransition;
    public float mCloseTime;
    
    [Header("Events")]
    public UnityEvent mOpenCompleteEvent;

    protected Animator animator;
    protected CanvasGroup mCanvasGroup = null;
    protected Canvas mCanvas = null;
    protected bool active = false;
    /// <summary>
    /// Counts frames in Update since input was last activated; both ActivateInput and
    /// DeactivateInput reset it to zero.
    /// </summary>
    protected int activeFrame = 0;
    protected EventSystem eventSystem = null;
    protected GameObject lastSelected = null;
    private float fadeTimer;
    private float mTransitionTimer;
    private State state;
    /// <summary>
    /// Shared by every menu. It grows by one on each non-topmost Open so that later menus draw
    /// above earlier ones, and nothing here resets it.
    /// </summary>
    private static int gSortOrder = 0;
    
    public virtual void Awake()
    {
        state = State.CLOSED;
        animator = transform.GetComponent<Animator>();

        // Usually we won't bother with this unless UI scales something with the canvas key object
        if ( mCanvasOverride != null )
        {
            mCanvas = mCanvasOverride;
            mCanvasGroup = mCanvas.gameObject.GetComponent<CanvasGroup> ();
        }
        else
        {
            mCanvas = GetComponent<Canvas> ();
            mCanvasGroup = GetComponent<CanvasGroup> ();
        }

        // A CanvasGroup is required because input gating and alpha fades both go through it; when
        // none is found, one is added to this object.
        if (mCanvasGroup == null)
        {
            mCanvasGroup = this.gameObject.AddComponent<CanvasGroup> ();
        }

        activeFrame = 0;
        if (debugMode)
        {
            ActivateInput();
        }
        else
        {
            DeactivateInput();
        }

        // Center UI Element in display
        RectTransform rt = GetComponent<RectTransform>();
        // Zero offsets make the rect fill its anchors exactly.
        rt.offsetMin = new Vector2(0,0);
        rt.offsetMax = new Vector2(0,0);
    }

    public virtual void Start()
    {
        SetLastSelected(firstSelected);
        // Looked up once here; GotoLastSelected and UnselectControl both call into it, so an
        // EventSystem has to exist by this point.
        eventSystem = (EventSystem)FindObjectOfType(typeof(EventSystem));
        if (eventSystem == null)
        {
            LoadTestHarness();
        }
    }

    public virtual void Update()
    {
        HandleTransition();
        if (active)
        {
            activeFrame++;
        }
    }

    // To Handle Disabling in editor for complex menus
    public void DeactivateSubscene()
    {
        this.gameObject.transform.parent.gameObject.SetActive(false);
    }

    public void ActivateSubscene()
    {
        this.gameObject.transform.parent.gameObject.SetActive(true);
    }

    void OnEnable()
    {
        if (eventSystem != null)
        {
        }
    }

    public bool CheckForOpenAnimation()
    {
        if (openAni != null)
        {
            return true;
        }

        return false;
    }

    public bool CheckForCloseAnimation()
    {
        if (closeAni != null)
        {
            return true;
        }

        return false;
    }

    public bool CheckForOpenEvent()
    {
        return true;
    }

    public bool CheckForCloseEvent()
    {
        return true;
    }

    // Highlighting stuff
    // If not null, we can set our last highlight to the first one, then the Navigation works.
    // Otherwise we must execute a selection.
    public void SetLastSelected(GameObject butt)
    {
        lastSelected = butt;
    }

    public void GotoLastSelected()
    {
        eventSystem.SetSelectedGameObject(lastSelected);
    }

    public void UnselectControl()
    {
        eventSystem.SetSelectedGameObject(null);
    }

    // Here we are assuming most likely UI is sub-scene and we do not have an event system.
    private void LoadTestHarness()
    {
    }

    public void OnUpdateSelected(BaseEventData eventData)
    {
        Debug.Log("Beep\n");
    }

    public void OnControlHighlighted(GameObject ctl)
    {
        lastSelected = ctl;
    }

    public void SimulateButtonClick(Button butt)
    {
        Debug.Log("PLEASE DO IT");
        butt.onClick.Invoke();
        Debug.Log("Hey Did I do it?");
    }

    public void EnableMenuHotkeys()
    {
    }

    public void DisableMenuHotkeys()
    {
    }

    public virtual void ActivateInput()
    {
        active = true;
        activeFrame = 0;
        mCanvasGroup.blocksRaycasts = true;
        mCanvasGroup.interactable = true;
    }

    public virtual void DeactivateInput()
    {
        active = false;
        activeFrame = 0;
        mCanvasGroup.blocksRaycasts = false;
        // Raycasts are switched off while inactive, but alwaysActive keeps the controls
        // interactable.
        mCanvasGroup.interactable = alwaysActive; // Updating these might be an issue if already inactive.
    }

    public bool IsInputActive()
    {
        return active;
    }

    public void Open()
    {
        // Repeated Open calls while opening or once open are ignored, so the sort order and the
        // fade are not restarted.
        if ( state == State.OPENING )
        {
            return;
        }
        if ( state == State.READY )
        {
            return;
        }
        
        this.gameObject.SetActive(true);
        OpenInitiate();
        if ( topmost == true )
        {
            // Topmost menus use a fixed order of 1000, which stays above the shared counter until
            // a thousand other opens have happened.
            mCanvas.sortingOrder = 1000;            
        }
        else
        {
            gSortOrder+= 1;
            mCanvas.sortingOrder = gSortOrder;   
        }
        state = State.OPENING;
        mTransitionTimer = mOpenTime;
        mCanvasGroup.alpha = 0.0f;
        // This runs once straight away so that an IMMEDIATE transition completes inside this call
        // rather than on the next Update.
        HandleTransition();
    }

    public void Close()
    {
        if ( state == State.CLOSED )
        {
            return;
        }
        if ( state == State.CLOSING )
        {
            return;
        }
        // Input is cut and MenuManager is told before the close transition plays, so the menu
        // cannot be used while it fades out.
        CloseStep1();
        state = State.CLOSING;
        mTransitionTimer = mCloseTime;
        mCanvasGroup.alpha = 1.0f;
        HandleTransition();
    }


    public void OpenImmediate()
    {
        // This is also the end point of every opening transition. It does not check the state, so
        // a direct call forces the menu open from any state.
        this.gameObject.SetActive(true);
        ActivateInput();
        mCanvasGroup.alpha = 1.0f;
        state = State.READY;    
        OpenComplete();
    }

    public void CloseImmediate()
    {
        // Skips the transition and ignores the current state, so it also runs on a menu that is
        // already closed.
        CloseStep1();
        CloseStep2();
    }

    public void CloseStep1()
    {    
        CloseInitiate();
        DeactivateInput();
        // Hmmm MenuManager directly... oops. 
        MenuManager.Instance.MenuClosing(this);
    }
    
    private void CloseStep2()
    {
        mCanvasGroup.alpha = 0.0f;
        state = State.CLOSED;
        CloseComplete();
        // Deactivating the object stops Update, so HandleTransition does not run again until Open
        // reactivates it.
        this.gameObject.SetActive(false);
    }

    private void HandleFadeSequence()
    {

        if (state == State.OPENING)
        {
            fadeTimer -= Time.deltaTime;
            mCanvasGroup.alpha = 1.0f - fadeTimer / fadeTime;
            if (fadeTimer <= 0.0f)
            {
                OpenImmediate();
            }

            return;

        }
        else if (state == State.CLOSING)
        {
            fadeTimer -= Time.deltaTime;
            mCanvasGroup.alpha = fadeTimer / fadeTime;
            if (fadeTimer <= 0.0f)
            {
                CloseStep2();
            }
            return;
        }
    }

    // Overrides sent by the Manager
    public virtual void MenuClosing(MenuBase m)
    {
    }

    public virtual void OpenInitiate()
    {
    }

    public virtual void OpenComplete()
    {
            // Fires each time the menu reaches READY, after input has been activated.
            if ( mOpenCompleteEvent != null )
            {
                mOpenCompleteEvent.Invoke();
            }
    }

    public virtual void CloseInitiate()
    {
    }

    // We will clean up in here
    public virtual void CloseComplete()
    {
    }

    public virtual void HandleTransition()
    {
        if (state == State.READY)
        {
            return;
        }
        if (state == State.CLOSED)
        {
            return;
        }
        
        if (state == State.OPENING)
        {
            // With FADE and an mOpenTime of 0.5, after 0.3 seconds the timer is 0.2 and alpha is
            // 0.6. Once the timer reaches zero or below, OpenImmediate sets alpha to exactly 1.
            mTransitionTimer -= Time.deltaTime;
            switch ( mOpenTransition )
            {
                case TRANSITION.DELAY:
                // Alpha stays at the 0 set by Open until the time runs out, then snaps to 1.
                break;
                
                case TRANSITION.FADE:
                mCanvasGroup.alpha = 1.0f - mTransitionTimer / mOpenTime;
                break;
                
                case TRANSITION.IMMEDIATE:
                mTransitionTimer = 0.0f;
                break;
            }
            
            if (mTransitionTimer <= 0.0f)
            {
                OpenImmediate();
            }
            return;
        }
        else if (state == State.CLOSING)
        {
            mTransitionTimer -= Time.deltaTime;
            switch ( mCloseTransition )
            {
                case TRANSITION.DELAY:
                break;
                
                case TRANSITION.FADE:
                // Closing mirrors opening: alpha falls from 1 to 0 over mCloseTime, and CloseStep2
                // then hides the object.
                mCanvasGroup.alpha = mTransitionTimer / mCloseTime;
                break;
                
                case TRANSITION.IMMEDIATE:
                mTransitionTimer = 0.0f;
                break;
            }
                
            if (mTransitionTimer <= 0.0f)
            {
                 CloseStep2();
            }
            return;
        }
    }
}
