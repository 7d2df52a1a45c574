/*
 * Offers three event-logging overloads that pass through to the platform analytics model. The
 * single-parameter form wraps its name and value in a one-entry dictionary and goes through the
 * dictionary overload.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnalyticsController : thelab.mvc.Controller<App>, IAnalytics
{
    private AnalyticsModel _model { get { return app.model.Platform.Analytics; } }

    #region Game API

    public void LogEvent(string eventName)
    {
        _model.LogEvent(eventName);
    }

    public void LogEvent(string eventName, string parameterName, object parameterValue)
    {
        LogEvent(eventName, new Dictionary<string, object>() { { parameterName, parameterValue } });
    }

    public void LogEvent(string eventName, IDictionary<string, object> parameters)
    {
        _model.LogEvent(eventName, parameters);
    }

    #endregion
}
