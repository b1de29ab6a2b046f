/*
 * Wraps the AppMetrica singleton's event and error reporting so that any exception raised while
 * reporting is caught and written with Debug.Log instead of reaching the caller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AppMetricaProxy
{
    public static void ReportEvent(string message, Dictionary<string, object> parameters = null)
    {
        try
        {
            // A null dictionary selects the one-argument overload, so an event with no parameters
            // never passes null to the SDK.
            if(parameters == null)
            {
                AppMetrica.Instance.ReportEvent(message);
            }
            else
            {
                AppMetrica.Instance.ReportEvent(message, parameters);
            }
        }
        catch(Exception ex)
        {
            Debug.Log("App metrica report event ops: " + ex.Message);
        }
    }

    public static void ReportError(string condition, string stackTrace)
    {
        try
        {
            AppMetrica.Instance.ReportError(condition, stackTrace);
        }
        catch (Exception ex)
        {
            Debug.Log("App metrica report error ops: " + ex.Message);
        }
    }
}
