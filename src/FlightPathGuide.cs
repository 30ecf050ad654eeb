using UnityEngine;

/// <summary>
/// One light of a GuideSlope's chain. DimLight and BrightenLight set the colour of its renderer's
/// material.
/// </summary>
public class FlightPathGuide : MonoBehaviour
{
	public Renderer mRenderer;
	public Color mDimColor = Color.gray;
	public Color mBrightColor = Color.white;

	void Awake()
	{
		if (mRenderer == null)
		{
			mRenderer = GetComponentInChildren<Renderer>();
		}
	}

	public void DimLight()
	{
		mRenderer.material.color = mDimColor;
	}

	public void BrightenLight()
	{
		mRenderer.material.color = mBrightColor;
	}
}
