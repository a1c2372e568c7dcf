/*
 * Tracks visits on later dates in PlayerPrefs. The first call stores today's month and day with a
 * counter of 1. A later call on a later date stores the new date and raises the counter; reaching
 * three sets visitedThreeTimes to true instead of saving the counter, so the stored counter stays
 * at 2.
 */
using UnityEngine;
using System;

public class ConsecutiveVisits : MonoBehaviour {

    private int month;
    private int day;

    public void checkVisits()
    {
         month = System.DateTime.Now.Month;
         day = System.DateTime.Now.Day;

        // The first-visit setup runs only when both date keys are missing.
        if (!PlayerPrefs.HasKey("month") && !PlayerPrefs.HasKey("day"))
        {
            
            PlayerPrefs.SetInt("month", month);
            PlayerPrefs.SetInt("day", day);
            PlayerPrefs.SetInt("consecutiveVisitsCounter", 1);
            PlayerPrefs.SetString("visitedThreeTimes","false");
        }
        else
        {
            Debug.Log("counter  "+PlayerPrefs.GetInt("consecutiveVisitsCounter"));
             // Any later day or month counts, e.g. a saved 3/10 with today 3/12 counts, while the
             // same day does not; a saved 12/20 with today 1/5 fails every test.
             if(day > PlayerPrefs.GetInt("day") || (day <= PlayerPrefs.GetInt("day") && month > PlayerPrefs.GetInt("month"))
                 || month > PlayerPrefs.GetInt("month"))
             {
                 PlayerPrefs.SetInt("month", month);
                 PlayerPrefs.SetInt("day", day);
                 int counter = PlayerPrefs.GetInt("consecutiveVisitsCounter");
                 counter++;

                 if(counter >= 3)
                 {
                     PlayerPrefs.SetString("visitedThreeTimes","true");
                 }
                 else
                 {
                     PlayerPrefs.SetInt("consecutiveVisitsCounter", counter);
                 }
             }
        }
    }

}
