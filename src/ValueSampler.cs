/*
 * Keeps a fixed-size ring of float samples and recomputes their mean each time a sample is added.
 */
using UnityEngine;

public class ValueSampler
{
	float[] mSamples;
	int mNumSamples;
	int mSampleIndex;
	float mCur;

	public ValueSampler(int samples)
	{
		mNumSamples = samples;
		mSamples = new float[mNumSamples];

		Reset();
	}

	public float Average
	{
		get { return mCur; }
	}
	
	~ValueSampler()
	{
	}
	
	/// <summary>
	/// Zeroes the buffer only; the write index and the last average are left as they were.
	/// </summary>
	public void Reset()
	{
		for (int i=0; i < mSamples.Length; i++)
		{
			mSamples[i] = 0;
		}
	}
	
	public void AddSample(float s)
	{
		// The index advances before writing, so with 4 slots the first sample lands in slot 1, and
		// adding 8 gives an average of 8/4 = 2 because empty slots count as zero.
		mSampleIndex ++;
		if (mSampleIndex > mNumSamples-1) mSampleIndex = 0;
		mSamples[mSampleIndex] = s;
		
		mCur = mSamples[0];
		for (int i=1; i < mNumSamples; i++)
		{
			mCur += mSamples[i];
		}
		mCur /= mNumSamples;
	}
}
