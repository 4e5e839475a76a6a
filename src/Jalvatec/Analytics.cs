/*
 * Sends a custom Unity Analytics event under the given name, adding the operating system family,
 * the active scene name and the seconds elapsed since startup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using System.Collections.Generic;
namespace Jalvatec
{
    public static class Analytics
    {
        public static void ReportAnalytics(string reportName)
        {
            // Time.realtimeSinceStartup counts real seconds and ignores Time.timeScale.
            AnalyticsEvent.Custom(reportName, new Dictionary<string, object>
            {
                {"Platform", SystemInfo.operatingSystemFamily },
                 {"Course", SceneManager.GetActiveScene().name},
                {"Time", Time.realtimeSinceStartup},
            });
        }
    }
}
