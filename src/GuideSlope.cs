/*
 * Moves a single bright light along the child guides. Start dims every child, and then every
 * mTickTop seconds ChangeLight dims the current child and brightens the next one.
 */
using UnityEngine;

public class GuideSlope : MonoBehaviour {

	public GameObject[] mChildren;
	private int mKids;
	private int mIndex = 0;

	private float mTick;
	public float mTickTop = 1.0f;

	// Use this for initialization
	void Start () {
	
		mKids = transform.childCount;
		mChildren = new GameObject[mKids];
		for( int i=0; i<mKids; i++ )
		{
			mChildren[i] = transform.GetChild(i).gameObject;
			mChildren[i].GetComponent<FlightPathGuide>().DimLight();
		}

		mTick = Time.time + mTickTop;
	}
	
	// Update is called once per frame
	void Update () {
	
		if( Time.time >= mTick )
		{
			ChangeLight();
			mTick = Time.time + mTickTop;
		}
	}

	/// <summary>
	/// The lit index advances first and wraps at the child count, so with three children the lights
	/// run 1, 2, 0, 1 and so on.
	/// </summary>
	void ChangeLight()
	{
		mChildren[mIndex].GetComponent<FlightPathGuide>().DimLight();
		mIndex++;
		if( mIndex >= mKids )
		{
			mIndex = 0;
		}
		mChildren[mIndex].GetComponent<FlightPathGuide>().BrightenLight();
	}
}
