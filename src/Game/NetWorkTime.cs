/*
 * Fetches a time value from a remote service once at startup and turns it into a whole-day count
 * since a fixed reference day. The local clock is used instead when the response is blank.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Game
{
    public class NetWorkTime : MonoBehaviour
    {
        // Use this for initialization
        private void Start()
        {
            StartCoroutine(GetTime());
        }
        private IEnumerator GetTime()
        {
            WWW www = new WWW("http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1");
            yield return www;

            DateTime time = DateTime.MinValue;

            if (www.text == "" || www.text.Trim() == "")
            {
                time = System.DateTime.Now;
            }
            else
            {
                // Drops the first two characters and reads the rest as milliseconds after the Unix
                // epoch in local time.
                string texttime = www.text.Substring(2);
                DateTime dt = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
                time = dt.AddMilliseconds(Convert.ToDouble(texttime));
            }
            long longtime = (long)Mathf.Abs((float)(time.Ticks - new DateTime(2020, 5, 17).Ticks));
            TimeSpan dateTime = new TimeSpan(longtime);
            int day = dateTime.Days;
        }
    }
}
