/*
 * A component with empty Start and Update hooks, so it has no behavior.
 */
using UnityEngine;

public class CloudLayer : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{

	}
}
