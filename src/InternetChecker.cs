/*
 * Polls connectivity by pinging mPingAddress on a timer and broadcasts INTERNET_ON or INTERNET_OFF
 * through MessageDispatcher only when the state changes. Update counts the timer down and starts
 * one check coroutine when it reaches zero. The coroutine then re-arms the timer with mIntervalOn
 * after a reply or mIntervalOff after none.
 */
using System.Collections;
using UnityEngine;
using com.ootii.Messages;

public class InternetChecker : MonoBehaviour
{
    public float mIntervalOn = 10f;
    public float mIntervalOff = 5f;
    public string mPingAddress = "8.8.8.8";

    float mTimer;
    bool mHasInternet;

    // Start is called before the first frame update
    private void Start()
    {
        mTimer = mIntervalOn;
    }

    // Update is called once per frame
    private void Update()
    {
        // While a ping is in flight the timer stays at or below zero, so no second check can
        // start.
        if (mTimer > 0)
        {
            mTimer -= Time.deltaTime;
            if (mTimer <= 0)
            {
                StartCoroutine(CheckForInternet());
            }
        }
    }

    public bool HasInternet()
    {
        return mHasInternet;
    }

    public IEnumerator CheckForInternet()
    {
        Ping ping = new Ping(mPingAddress);
        while (!ping.isDone)
        {
            yield return null;
        }

        // A time above zero counts as a reply. Because mHasInternet starts false, the first
        // successful ping always sends INTERNET_ON, while a first failure sends nothing.
        if (ping.time > 0)
        {
            if (mHasInternet == false)
            {
                MessageDispatcher.SendMessage("INTERNET_ON", 0f);
            }

            mHasInternet = true;
            mTimer = mIntervalOn;
        }
        else
        {
            if (mHasInternet == true)
            {
                MessageDispatcher.SendMessage("INTERNET_OFF", 0f);
            }

            mHasInternet = false;
            mTimer = mIntervalOff;
        }
    }
}
