/*
 * Shows a memory and uptime readout in a Text, refreshed at most every m_updateduration seconds.
 * Start records the start and last-refresh ticks. LateUpdate measures the time since the last
 * refresh and calls UpdateDebugInfo, which resets that timestamp, tracks the peak managed memory
 * and averages the last 100 samples.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class DebugSystemInfo : MonoBehaviour
{
    public Text m_debugText;
    public long m_memoryHighest = 0;
    public long m_timestamp = 0;
    public long m_starttime = 0;
    public List<long> m_memoryAverage = new List<long>();
    public float m_updateduration = 1.0f;
    public System.TimeSpan m_timespan = new TimeSpan();
    public System.TimeSpan m_elapsedTimespan = new TimeSpan();

    // Use this for initialization
    void Start()
    {
        m_starttime = DateTime.Now.Ticks;
        m_timestamp = DateTime.Now.Ticks;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // DateTime ticks are 100-nanosecond units, so the difference converts straight to a
        // TimeSpan.
        m_timespan = new TimeSpan(DateTime.Now.Ticks - m_timestamp);

        if(m_timespan.TotalSeconds >= m_updateduration)
        {
            UpdateDebugInfo();
        }
    }

    public void UpdateDebugInfo()
    {
        string debug_string = string.Empty;

        m_timestamp = System.DateTime.Now.Ticks;

        m_elapsedTimespan = new TimeSpan(DateTime.Now.Ticks - m_starttime);

        // Building a DateTime from the elapsed ticks lets the clock format print it as hours,
        // minutes, seconds and milliseconds.
        debug_string += string.Format("Elapsed Time: {0}\n", new DateTime(m_elapsedTimespan.Ticks).ToString("HH:mm:ss.fff"));

        debug_string += string.Format("systemMemorySize: {0} MB\n", SystemInfo.systemMemorySize.ToString("#,##0"));

        // Passing false asks the GC for the current count without forcing a collection first.
        long thisMemory = System.GC.GetTotalMemory(false);
        debug_string += string.Format("GetTotalMemory: {0} bytes\n", thisMemory.ToString("#,##0"));
        debug_string += string.Format("GetTotalMemory: {0} kb\n", (thisMemory / 1024).ToString("#,##0"));

        if(thisMemory > m_memoryHighest)
        {
            m_memoryHighest = thisMemory;
        }
        debug_string += string.Format("Highest Memory Usage: {0} kb\n", (m_memoryHighest / 1024).ToString("#,##0"));

        m_memoryAverage.Add(thisMemory);

        // Example: after the 101st sample, RemoveRange(0, 1) drops the oldest, keeping a rolling
        // window of 100.
        if(m_memoryAverage.Count > 100)
        {
            m_memoryAverage.RemoveRange(0, m_memoryAverage.Count - 100);
        }

        long average_memory_sum = 0;

        for(int ndx = 0; ndx < m_memoryAverage.Count; ndx++)
        {
            average_memory_sum += m_memoryAverage[ndx];
        }
        // The list is never empty here, because a sample was just added.
        double average_memory_mean = average_memory_sum / m_memoryAverage.Count;

        debug_string += string.Format("Average Memory Usage: {0} kb\n", (average_memory_mean / 1024.0).ToString("#,##0"));

        if(m_debugText != null)
        {
            m_debugText.text = debug_string;
        }
    }
}
