// Stand-in for the Yandex AppMetrica analytics plugin: nothing is sent, each report is logged and kept in Events or Errors for the host to read.
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class AppMetrica
{
    /// <summary>
    /// One line per event: its name, then its parameters as JSON when it has any.
    /// </summary>
    public static readonly List<string> Events = new List<string>();
    public static readonly List<string> Errors = new List<string>();

    /// <summary>
    /// When set, every report throws it, as the service does when it cannot report.
    /// </summary>
    public static System.Exception Failure;

    private static readonly AppMetrica instance = new AppMetrica();

    public static AppMetrica Instance
    {
        get
        {
            return instance;
        }
    }

    public void ReportEvent(string message)
    {
        Report(Events, message);
    }

    public void ReportEvent(string message, IDictionary<string, object> parameters)
    {
        Report(Events, message + " " + JsonConvert.SerializeObject(parameters));
    }

    public void ReportError(string condition, string stackTrace)
    {
        Report(Errors, condition + "\n" + stackTrace);
    }

    private static void Report(List<string> reports, string report)
    {
        if (Failure != null)
        {
            throw Failure;
        }
        reports.Add(report);
        Debug.Log("AppMetrica: " + report);
    }
}

/// <summary>
/// Named by ConfigUpdateHandler only; the game reads no setting of it.
/// </summary>
public struct YandexAppMetricaConfig
{
}

public class YandexAppMetricaUserProfileUpdate
{
    public string AttributeName { get; private set; }
    public string MethodName { get; private set; }
    public string Key { get; private set; }
    public object[] Values { get; private set; }

    public YandexAppMetricaUserProfileUpdate(string attributeName, string methodName, string key, params object[] values)
    {
        AttributeName = attributeName;
        MethodName = methodName;
        Key = key;
        Values = values;
    }
}
