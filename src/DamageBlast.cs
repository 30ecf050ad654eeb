using UnityEngine;
using com.ootii.Messages;

[RequireComponent( typeof( DamageDoer) )]
public class DamageBlast : MonoBehaviour
{
    // Link Properties
    public GameObject mOwner;            //! Owner of the blast

    private DamageDoer mDamageDoer;
    private int mUpdatesLeft;            //! Number of updates we allow this object to live for

    void Awake()
    {
        mDamageDoer = GetComponent<DamageDoer>();
        // Destroyed on the second FixedUpdate, so its DamageDoer receives contact callbacks from
        // the physics step in between.
        mUpdatesLeft = 2;
    }

    void FixedUpdate()
    {
        mUpdatesLeft--;
        if( mUpdatesLeft <= 0 )
        {
            Destroy( this.gameObject );
        }
    }
}
