/*
 * Rotates the object every frame by rate, ratey and ratez degrees per second about its x, y and z
 * axes.
 */
using UnityEngine;

public class RotateUIObject : MonoBehaviour
{
	public float rate = 4f;

	public float ratey = 4f;

	public float ratez = 4f;

	private void Start()
	{
	}

	private void Update()
	{
		base.transform.Rotate(Time.deltaTime * rate, Time.deltaTime * ratey, Time.deltaTime * ratez);
	}
}
