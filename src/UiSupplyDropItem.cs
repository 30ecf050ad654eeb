/*
 * Shows one supply drop reward in one of three panels: plane, silver or upgrade. Each Show method
 * activates its own panel and deactivates the other two before filling it. The shared name text is
 * hidden for silver rewards.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UiSupplyDropItem : MonoBehaviour
{
	public TextMeshProUGUI mTxtRewardName;

	[Header("Reward Type")]
	public GameObject mRewardPlane;
	public GameObject mRewardSilver;
	public GameObject mRewardUpgrade;

	public Image mImgPlane;

	public Image mImgSilver;
	public TextMeshProUGUI mTxtSilver;

	public Image mImgUpgrade;
	public TextMeshProUGUI mTxtUpgrade;

	public List<GameObject> mStarSlots;
	public List<GameObject> mStarsOwned;

	public void ShowPlane(string name, Sprite s)
	{
		mRewardPlane.SetActive(true);
		mRewardSilver.SetActive(false);
		mRewardUpgrade.SetActive(false);

		mTxtRewardName.enabled = true;
		mTxtRewardName.text = name;

		mImgPlane.sprite = s;
	}

	public void ShowSilverWin(string name, int baseSilver, int totalSilver, Sprite s)
	{
		mRewardPlane.SetActive(false);
		mRewardSilver.SetActive(true);
		mRewardUpgrade.SetActive(false);

		mTxtRewardName.enabled = false;
		mTxtSilver.text = baseSilver.ToString();

		mImgSilver.sprite = s;
		// The text starts at the base amount, and its TickerText component is asked to roll toward
		// the total over one second. Tweens that target the text object restart only when the
		// total is positive; otherwise they are rewound.
		mTxtSilver.GetComponent<TickerText>().RollTo(totalSilver, baseSilver, 1.0f);
		if (totalSilver > 0)
		{
			DOTween.Restart(mTxtSilver.gameObject, true, -1);
		}
		else
		{
			DOTween.Rewind(mTxtSilver.gameObject, true);
		}
	}

	public void ShowSilverLose(string name, int amt, Sprite s)
	{
		mRewardPlane.SetActive(false);
		mRewardSilver.SetActive(true);
		mRewardUpgrade.SetActive(false);

		mTxtRewardName.enabled = false;
		mTxtSilver.text = amt.ToString();

		mImgSilver.sprite = s;
	}

	public void ShowUpgrade(string name, string group, int avail, int num, Sprite s)
	{
		mRewardPlane.SetActive(false);
		mRewardSilver.SetActive(false);
		mRewardUpgrade.SetActive(true);

		mTxtRewardName.enabled = true;

		mImgUpgrade.sprite = s;
		mTxtRewardName.text = name;
		mTxtUpgrade.text = group;
		for (int i = 0; i < mStarSlots.Count; i++)
		{
			if (i < avail)
			{
				mStarSlots[i].SetActive(true);
			}
			else
			{
				mStarSlots[i].SetActive(false);
			}

			// num is the zero-based index of the highest owned star, so num 2 lights three owned
			// stars and -1 lights none. mStarsOwned needs at least as many entries as mStarSlots.
			if (i <= num)
			{
				mStarsOwned[i].SetActive(true);
			}
			else
			{
				mStarsOwned[i].SetActive(false);
			}
		}
	}
}
