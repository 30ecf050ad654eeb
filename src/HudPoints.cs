/*
 * A thin front for a rolling points counter: SetPoints hands the value to the TickerText to
 * animate toward, and the other methods show or hide the whole object.
 */
using UnityEngine;
using TMPro;

public class HudPoints : MonoBehaviour {

	public TickerText mRollup;
	public TextMeshProUGUI mPoints;
	
	///////////////////////////////////////////////////////////
	// Interface
	///////////////////////////////////////////////////////////	
	public void SetPoints( int points )
	{
		mRollup.RollTo(points);
	}
	
	/// <summary>
	/// Reads mRollup.mTarget truncated to an int, not the number shown in mPoints.
	/// </summary>
	public int GetPoints()
	{
		return (int)mRollup.mTarget;
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}

    public void SetActive(bool flag)
    {
        gameObject.SetActive(flag);
    }
}
