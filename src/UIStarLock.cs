/*
 * Shows or hides a lock overlay with a star count. The overlay's own active flag is the locked
 * state.
 */
using TMPro;
using UnityEngine;

public class UIStarLock : MonoBehaviour
{
	public GameObject mStarLock;
	public TextMeshProUGUI mStarText;

	public void Lock(int numStars)
	{
		mStarLock.SetActive(true);
		mStarText.text = numStars.ToString();
	}

	public void Unlock()
	{
		mStarLock.SetActive(false);
	}

	public bool IsLocked()
	{
		return mStarLock.activeSelf;
	}
}
