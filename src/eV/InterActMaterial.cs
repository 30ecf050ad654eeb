/*
 * Marks an object with a material id and reports its contacts with other such objects to the
 * shared InterActManager. A collision is reported only when both sides allow collision detection
 * and the speed along the contact normal reaches mVelTreshold. A trigger is reported when both
 * sides allow trigger detection, with no speed test and a zero relative velocity. An optional
 * per-object budget caps collision reports, and mDestroyOnContact removes the object once a
 * contact passes these checks.
 */
using UnityEngine;

namespace eV
{
    // SERIALIZED JUST SO I CAN BE ASSIGNED IN OBJECT
        
    [System.Serializable]
	public class InterActMaterial : MonoBehaviour
	{
		/// <summary>
		/// The integer values match the materiala and materialb ids in the manager's JSON table;
		/// NULL never produces an effect.
		/// </summary>
		public enum InterActId
		{
			NULL =0,
			GENERIC_BULLET 		= 1,
			GENERIC_BOMB 		= 2,
			GENERIC_TERRAIN 	= 3,
			GENERIC_CONCRETE 	= 4,
			GENERIC_WOOD 		= 5,
			GENERIC_METAL 		= 6,
			GENERIC_WATER 		= 7,
			GENERIC_AIRFILLED 	= 8,
			BOMB_SMALL 			= 9,
			BOMB_MEDIUM 		= 10,
			BOMB_LARGE 			= 11,
			GENERIC_WHEEL 		= 12,
			METAL_AIRCRAFT 		= 13,
			FLAK 				= 14,
			LIGHTNING 			= 15,
			ROCKET_SMALL        = 16,
			ROCKET_MEDIUM       = 17,
			TORPEDO             = 18
		};

        /// <summary>
        /// Shared by all instances and looked up by the first Start that finds it unset.
        /// </summary>
        private static InterActManager gIAM = null;

        
        public InterActId mMaterial;
        public bool mDestroyOnContact = false;
        public bool mDetectTrigger = true;
        public bool mDetectCollision = true;
        public bool mLimitEffects = false;
        public float mVelTreshold = 20f;
        public int mEffectCount;

        private int mCount = 0;

        private Rigidbody mRB = null;

        void Awake() {
            // The budget is copied once here, so changing mEffectCount later does not refill it.
            mCount = mEffectCount;
            mRB = GetComponent<Rigidbody>();

        }

        
        // Use this for initialization
		void Start ()
		{
			// Doesn't need to be subscene.
            if ( gIAM == null )
            {
                gIAM = GameObject.FindObjectOfType<InterActManager>();
            }

		}
		
        void OnCollisionEnter(Collision clsn)
		{
            if ( gIAM.FullThisFrame() == true )
            {
                return;
            }
            if (this.gameObject == clsn.gameObject)
            {
                return;
            }

            InterActMaterial iam = clsn.gameObject.GetComponent<InterActMaterial>();

            if ( iam == null )
            {
                return;
            }
            
            if ( !(this.mDetectCollision && iam.mDetectCollision ) )       // Only if both are set...
            {
                return;
            }

            // Only the speed along the contact normal counts. A relative velocity of (10,25,0)
            // with a normal of (0,1,0) gives 25, which passes the default threshold of 20, while
            // glancing hits with a small normal part are ignored.
            float n = Vector3.Dot(clsn.relativeVelocity, clsn.contacts[0].normal);
            if ( n < mVelTreshold )
            {
                return;
            }

            if ( mLimitEffects == false || ( mCount > 0 ))
            {
                gIAM.AddInterAction(this, this.transform.position, 
                iam, clsn.transform.position, 
                clsn.contacts[0].point, 
				clsn.relativeVelocity   );
                // The budget drops on every call to AddInterAction, even when the manager then
                // discards the contact.
                if ( mLimitEffects == true ) mCount--;
            }
            
            // Destruction does not depend on the budget, only on passing the checks above.
            if ( mDestroyOnContact == true )
            {
                Destroy(gameObject);
            }
        }

        void OnCollisionExit(Collision clsn)
		{
		}

        void OnTriggerEnter(Collider other)
		{
            if ( gIAM.FullThisFrame() == true )
            {
                return;
            }
               
            if ( this.gameObject == other.gameObject )
            {
                return;
            }

            InterActMaterial iam = other.gameObject.GetComponent<InterActMaterial>();

            if ( iam == null )
            {
                return;
            }
            
            if ( !(this.mDetectTrigger && iam.mDetectTrigger ) )
            {
                return;
            }

            // Have to get closest contact point
            Vector3 contactPoint = other.bounds.ClosestPoint(this.transform.position);

            // Trigger contacts carry no collision data. The point used is the spot on the other
            // collider's bounding box nearest this object's position, and the relative velocity is
            // passed as zero.
            gIAM.AddInterAction(this, this.transform.position, 
                iam, other.transform.position, contactPoint,
                Vector3.zero   );

		    Collider myCollider = this.gameObject.GetComponent<Collider>();
		    
            if ( mDestroyOnContact == true )
            {
                Destroy(gameObject);
            }
		}

		/// <summary>
		/// Compares the relative speed of the two rigidbodies against mVelTreshold, counting a
		/// missing one as still. For example, (3,4,0) against a static object gives 5, which is
		/// above a threshold of 4. Returns true when neither object has a rigidbody.
		/// </summary>
		bool CheckTriggerCollisionMagnitude(Collider other)
		{
		    Rigidbody otherRB = other.GetComponent<Rigidbody>();
		    
		    if ( mRB == null && otherRB == null )
		    {
		        return true;
		    }
		    
		    Vector3 myVel;
		    if ( mRB != null )
		    {
		        myVel = mRB.velocity;
		    }
		    else
		    {
		        myVel = Vector3.zero;
		    }
		    
		    Vector3 otherVel;
		    if ( otherRB != null )
		    {
		        otherVel = otherRB.velocity;
		    }
		    else
		    {
		        otherVel = Vector3.zero;
            }
            
            Vector3 rv = myVel - otherVel;
            // Yes, magnitude is square root
            float m = rv.magnitude;
            
            if ( m > mVelTreshold )
            {
                return true;
            }
            else
            {
                return false;
            }
        }

	}

}
