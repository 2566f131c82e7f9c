/*
 * Holds a DateTime, a time string and a time interval, defaulting to minutes.
 */
using UnityEngine;
using System;

public class DateTimeTests : MonoBehaviour 
{
    public DateTime m_time;
    public string m_timeString = string.Empty;
    public DateTime_Extensions.TimeInterval m_interval = DateTime_Extensions.TimeInterval.Minute;
}
