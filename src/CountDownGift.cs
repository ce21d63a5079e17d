/*
 * Runs a 4-minute countdown gift button: Update refreshes the "m:ss" label and enables the Button
 * once the deadline passes, then wobbles it with ShakeAmin while it stays claimable. A click opens
 * a 30-coin AwardPanel and restarts the wait.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CountDownGift : MonoBehaviour
{
    public Text CountDownText;
    private DateTime CountDownTime = new DateTime();
    private const float CDMinute = 4.0f;
    private float t = 0;
    private bool CanShakeAmin;

    private void Awake()
    {
    }

    public void CountDownBtnClick()
    {
        UIManager.CreatePanel<AwardPanel>(true, "coin:30");
        // The 4 minutes are added to the previous deadline, not to now: a deadline of 10:00
        // clicked at 10:07 becomes 10:04, which has already passed, so the button is enabled again
        // on the next frame.
        CountDownTime = CountDownTime.AddMinutes(CDMinute);
        GetComponent<Button>().enabled = false;
        // Clears any tilt left by ShakeAmin, which stops updating the rotation once CanShakeAmin
        // turns false.
        transform.localEulerAngles = Vector3.zero;
    }

    void Start()
    {
        CountDownTime = System.DateTime.Now;
        CountDownTime = CountDownTime.AddMinutes(CDMinute);
    }
    void Update()
    {
        CountDownKeeping();
        ShakeAmin();
    }

    private void CountDownKeeping()
    {
        if (System.DateTime.Now >= CountDownTime)
        {
            CountDownText.text = "0:00";
            CanShakeAmin = true;
            GetComponent<Button>().enabled = true;
        }
        else
        {
            GetComponent<Button>().enabled = false;
            CanShakeAmin = false;
            System.TimeSpan remaining = CountDownTime - System.DateTime.Now;
            CountDownText.text = ((int)(remaining.TotalSeconds / 60)).ToString() + ":" + ((int)(remaining.TotalSeconds % 60)).ToString("00");
        }
    }

    private void ShakeAmin()
    {
        if (CanShakeAmin)
        {
            if (t <= 0.75f)
            {
                // Over t from 0 to 0.75 seconds the angle runs sin through 2.25 cycles, and its
                // 25-degree amplitude falls linearly to 0. After that, t resets and the wobble
                // repeats.
                transform.localEulerAngles = Vector3.forward * Mathf.Sin(t * 6 * Mathf.PI) * 25 * (1 - t / 0.75f);
                t += Time.deltaTime;
            }
            else
            {
                t = 0;
            }
        }
    }
}
