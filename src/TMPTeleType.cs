/*
 * Reveals a TextMeshPro text one character at a time. After mPreDelay seconds of UI time,
 * LateUpdate shows one more character for every mDelay seconds and carries leftover time between
 * frames. It stops once the count passes the text's character count. Restart begins a new reveal
 * only when none is running.
 */
using UnityEngine;
using TMPro;

public class TMPTeleType : MonoBehaviour
{	
	public float mDelay;
	public float mPreDelay;

	private TextMeshProUGUI mTmp;
	private bool mRunning;
	private int mNumVisible;
	private float mTimer;
	private float mPreDelayTimer;
	private float mRemainder;

	void Awake()
	{
		mTmp = gameObject.GetComponent<TextMeshProUGUI>();
	}

	// Use this for initialization
	void Start () 
	{	
		Restart();
	}

	void OnEnable()
	{
		Restart();
	}

	void LateUpdate()
	{
		if (!mRunning)
		{
			return;
		}

		if (mPreDelayTimer > 0)
		{
			mPreDelayTimer-=EvTime.deltaUiTime;
			return;
		}

		float totalDelta = EvTime.deltaUiTime + mRemainder;

		// A delay of zero or less shows the whole text at once.
		if (mDelay <= 0)
		{
			mNumVisible = int.MaxValue;
			totalDelta = 0;
		}
		// With mDelay 0.05 and 0.12 seconds accumulated, two characters are added and 0.02 carries
		// over; a total exactly equal to mDelay adds nothing yet.
		while (mDelay > 0 && totalDelta > mDelay)
		{
			mNumVisible++;

			totalDelta-=mDelay;
		}
		mRemainder = totalDelta;

		if (mNumVisible > mTmp.textInfo.characterCount)
		{
			mRunning = false;
		}

		mTmp.maxVisibleCharacters = mNumVisible;
	}

	public void Restart()
	{
		if (mTmp == null)
		{
			return;
		}
		mNumVisible = 0;
		mRemainder = 0;

		// While a reveal is running, Restart only rewinds the character count and keeps the
		// current pre-delay timer.
		if (!mRunning)
		{
			mRunning = true;
			mTimer = mDelay;
			mPreDelayTimer = mPreDelay;
			mTmp.maxVisibleCharacters = mNumVisible;
		}
	}
}
