/*
 * On Awake, replaces itself with a copy of mPrefab at the same position, rotation and parent.
 */
using UnityEngine;

public class PrefabSpawner : MonoBehaviour 
{
	public GameObject mPrefab = null;

	void Awake ()
	{
		GameObject prefabGO = 
			GameObject.Instantiate (mPrefab, transform.position, transform.rotation, transform.parent);

		GameObject.Destroy (gameObject);
	}
}
