using UnityEngine;

namespace eV
{
	/// <summary>
	/// Marker on spawned effect prefabs. It holds the matched table entry and the impact velocity.
	/// </summary>
	public class InterActEffect : MonoBehaviour
	{
		// This is the estimate BEB of the relative velocity of the objects that collided
		
		public InterActEffectInfo mEffectInfo = null;
		public Vector3 mRelativeVelocity = new Vector3();

        public Transform mParent = null;
        private Vector3 mPosOffset = new Vector3();
        public string mMaterialA;
        public string mMaterialB;

		/// <summary>
		/// The offset is captured once here. Update then adds it to the parent's position every
		/// frame, so rotation is not followed.
		/// </summary>
		public void SetParent(Transform parent) {
            mParent = parent;
            mPosOffset = this.transform.position - parent.transform.position;
        }

		void Update ()
		{
			
			if ( mParent != null )
			{
				this.transform.position = mParent.transform.position + mPosOffset;
			}
		}

	}
}
