/*
 * On Start, unless disabled, announces this object and its position as a new context with zero
 * life.
 */
using UnityEngine;

public class ContextSender : MonoBehaviour
{
    public bool mSendOnStart = true;

    // Use this for initialization
    void Start () 
    {
        if( mSendOnStart )
        {
            MsgNewContext.Send( this.gameObject , this.transform.position, 0.0f );
        }
    }
}
