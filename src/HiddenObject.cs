/*
 * When an object tagged "Player" enters the trigger, this object reports itself as a destroyed
 * target and then destroys itself.
 */
using UnityEngine;

public class HiddenObject : MonoBehaviour {

	void OnTriggerEnter( Collider other )
	{
		if( other.gameObject.tag == "Player" )
			HandlePlayerEnter();
	}

	void HandlePlayerEnter()
	{
		MsgTargetDestroyed.Send( gameObject );
		Destroy( gameObject );
	}
}
