using UnityEngine;
using com.ootii.Messages;

//! @class ContextManager
//! @brief Holds currently available contexts (positional markers in 3d space)
public class ContextManager : MonoBehaviour
{
    //! @class CONTEXT
    //! @brief Holds contextual information - position and life time
    class CONTEXT
    {
        public GameObject   mGo;        //! The object associated with the context marker.  If destroyed, or position needs to be updated, this object will be polled
        public Vector3      mPos;       //! Position of the context marker
        public float        mLife;
    }

    /// <summary>
    /// Markers stack up; the top entry is the current target.
    /// </summary>
    private EvStack<CONTEXT> mContextStack = new EvStack<CONTEXT>();

    private void Awake()
    {
        MsgNewContext.Add( new MessageHandler( HandleNewContext ) );
        MsgGoDestroyed.Add( new MessageHandler( HandleGoDestroyed ) );
        MsgCameraPress.Add( new MessageHandler( HandleCameraPress ) );
        MsgCameraRelease.Add( new MessageHandler( HandleCameraRelease ) );
    }

    bool mCameraPressed = false;
    /// <summary>
    /// Set when the top entry should go while the camera button is held, so the target does not
    /// switch mid-press.
    /// </summary>
    bool mPendingPop = false;

    private void HandleCameraPress( IMessage msg )
    {
        mCameraPressed = true;
    }

    private void HandleCameraRelease( IMessage msg )
    {
        mCameraPressed = false;

        // Carry out the removal that was deferred during the press.
        if( mPendingPop )
        {
            mContextStack.Pop();
            mPendingPop = false;
        }

        // Clear the stack if any entries are null
        for( int i = 0; i < mContextStack.Count(); ++i )
        {
            CONTEXT c = mContextStack.GetAt( i );
            if( c.mGo == null )
            {
                mContextStack.Remove( c );
            }
        }
    }

    private void HandleGoDestroyed( IMessage msg )
    {
        MsgGoDestroyed m = (MsgGoDestroyed)msg.Data;
        RemoveContextFromStack( m.mGameObject );
    }

    public void RemoveContextFromStack( GameObject gameObject )
    {
        for( int i=0; i<mContextStack.Count(); ++i)
        {
            CONTEXT c = mContextStack.GetAt(i);
            if( c.mGo == gameObject )
            {
                // We donly clear him from teh stack if he's life time is up
                if( c.mLife > 0.0f )
                {
                    // Keep the last position before dropping the object, so GetContextTarget can
                    // still return where it was.
                    if( c.mGo != null )
                    {
                        c.mPos = c.mGo.transform.position;
                    }

                    c.mGo = null;
                }
                else
                {
                    if( c.Equals( mContextStack.Top() ) )
                    {
                        if( c.mGo != null )
                        {
                            c.mPos = c.mGo.transform.position;
                        }
                        c.mGo = null;

                        // If this is the top of the stack and the camera button is pressed, then we let him stay in the stack until the camera button is released
                        if( mCameraPressed )
                        {
                            mPendingPop = true;
                        }
                        else
                        {
                            mContextStack.Remove( c );
                        }
                    }
                    else
                    {
                        // If the entry is not on top, then we just remove it
                        mContextStack.Remove( c );
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update () 
    {
        UpdateContextLife();
	}

    //! @brief Update the time the context is alive for.  If it goes to 0, we just remove it from the stack
    void UpdateContextLife()
    {
        for(int i=0;i<mContextStack.Count();++i)
        {
            CONTEXT c = mContextStack.GetAt(i);
            // A life of 0 or less is never counted down, so such entries do not time out. New
            // entries below start at 0 until a later message for the same object sets a life.
            if( c.mLife > 0.0f )
            {
                c.mLife -= EvTime.deltaGameTime;
                if( c.mLife <= 0.0f )
                {
                    // If this is the top of the stack and the camera button is pressed, then we let him stay in the stack until the camera button is released
                    if( mCameraPressed && c.Equals( mContextStack.Top() ) )
                    {
                        mPendingPop = true;
                    }
                    else
                    {
                        mContextStack.Remove(c);
                    }
                }
            }
        }
    }

    public void HandleNewContext( IMessage msg )
    {
        MsgNewContext nc = msg.Data as MsgNewContext;

        // if feature is already in the list, just update him
        for( int i=0;i<mContextStack.Count(); ++i)
        {
            CONTEXT c = mContextStack.GetAt(i);
            // Matching is by object, so repeat messages for one object update a single entry
            // instead of stacking.
            if( c.mGo == nc.mTargetObj )
            {
                c.mPos = nc.mPos;
                c.mLife = nc.mLife;
                return;
            }
        }

        // else add new
        CONTEXT newC = new CONTEXT();
        newC.mGo = nc.mTargetObj;
        newC.mPos = nc.mPos;
        mContextStack.Push(newC);
    }

    //! @brief Get current context target (top of stack)
    public Vector3 GetContextTarget()
    {
        // An empty stack yields Vector3.zero; use GetTargetCount to tell that apart from a marker
        // at the origin.
        if( mContextStack.Count() <= 0 )
        {
            return Vector3.zero;
        }

        CONTEXT top = mContextStack.Top();
        // Follows the live object; once the object is dropped, the stored position is used.
        if( top.mGo != null )
        {
            return top.mGo.transform.position;
        }

        return top.mPos;
    }

    //! @brief Get Total number of targets
    public int GetTargetCount()
    {
        return mContextStack.Count();
    }

    //! @brief Clear all current targets
    public void ClearTargets()
    {
        while( mContextStack.Top() != null )
        {
            mContextStack.Pop();
        }
    }
}
