/*
 * Counts down whole seconds on a UI text as minutes and zero-padded seconds, then calls TimeEnd.
 * StartTimer shows the parent object and runs one coroutine at a time. Finishing or force-stopping
 * hides the parent and clears the handle, so the timer can start again.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    //====================================================================
    // Public Variables
    //======================
    public int startTime = 180;
    public Text timerText;
    public Action TimeEnd;
    public GameObject TimerGO;

    //====================================================================
    // Private Variables
    //======================
    private Coroutine timerCoroutine;

    string m = String.Empty;
    string s = String.Empty;
    int mI;

    void Awake()
    {
        // An empty handler lets TimeEnd() run with no subscribers without throwing.
        TimeEnd += () => { return; };
    }

    // Use this for initialization
    void Start()
    {

    }

    //====================================================================
    // Start timer
    //======================
    public void StartTimer(int duration, bool isNeedStartWait)
    {
        // While a countdown runs, this call does nothing and its duration is ignored.
        if(timerCoroutine == null)
        {
            startTime = duration;
            TimerGO = transform.parent.gameObject;
            TimerGO.SetActive(true);

            timerCoroutine = StartCoroutine(TimerTick(isNeedStartWait));
        }
        
    }

    //====================================================================
    // Complex pre-game interval to count time for timer
    //======================
    IEnumerator TimerTick(bool isNeedStartWait)
    {
        SetTimeText();

        if (isNeedStartWait)
        {
            yield return new WaitForSeconds(3.0f);
        }

        WaitForSeconds time = new WaitForSeconds(1.0f);

        // The text updates before each wait, so 3 shows 0:03, 0:02, 0:01 and never 0:00. A
        // duration of 0 or less skips the loop and ends at once.
        while (startTime > 0)
        {
            SetTimeText();
            yield return time;
            startTime--;
        }

        TimerGO.SetActive(false);
        // The handle is cleared before TimeEnd so a handler can restart the timer.
        timerCoroutine = null;
        TimeEnd();
    }

    void SetTimeText()
    {
        mI = startTime/60;
        m = mI.ToString();
        // For 125 seconds, s is "05" and m is "2", shown as 2:05.
        s = (startTime % 60).ToString("00");
        timerText.text = m + ":" + s;
    }

    //====================================================================
    // Timer Deactivation for UI
    //======================
    public void DeactivateTimer()
    {
        // Only the text is hidden; the countdown keeps running.
        timerText.gameObject.SetActive(false);
    }

    //====================================================================
    // Stop timer forced
    //======================
    public void StopTimerForced()
    {
        if(timerCoroutine != null)
        {
            TimerGO.SetActive(false);
            // A forced stop never calls TimeEnd, and startTime keeps the remaining seconds.
            StopCoroutine(timerCoroutine);
            timerCoroutine = null;
        }
    }
}
