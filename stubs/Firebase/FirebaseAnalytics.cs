// Stand-in for the Firebase Analytics SDK: events and user properties are recorded in memory and echoed to the console.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Firebase.Analytics;

/// <summary>
/// LogEvent sends nothing to Firebase: each event goes into an in-memory list, read as a snapshot
/// through Events, and is printed to the console; Events, UserProperties and Reset have no Firebase
/// SDK counterpart.
/// </summary>
public class Parameter
{
    public string Name { get; }
    public object Value { get; }
    public Parameter(string name, string value) { Name = name; Value = value; }
    public Parameter(string name, long value) { Name = name; Value = value; }
    public Parameter(string name, double value) { Name = name; Value = value; }
}

public record LoggedEvent(string Name, IReadOnlyDictionary<string, object> Parameters);

public static class FirebaseAnalytics
{
    public const string UserPropertyIsPaidUser = "is_paid_user";
    public static readonly ConcurrentDictionary<string, string> UserProperties = new();
    static readonly List<LoggedEvent> events = new();

    public static IReadOnlyList<LoggedEvent> Events { get { lock (events) return events.ToArray(); } }

    public static void LogEvent(string name) => LogEvent(name, new Parameter[0]);
    public static void LogEvent(string name, string parameterName, string value) => LogEvent(name, new Parameter(parameterName, value));
    public static void LogEvent(string name, string parameterName, long value) => LogEvent(name, new Parameter(parameterName, value));
    public static void LogEvent(string name, string parameterName, double value) => LogEvent(name, new Parameter(parameterName, value));

    public static void LogEvent(string name, params Parameter[] parameters)
    {
        var values = new Dictionary<string, object>();
        foreach (var p in parameters ?? new Parameter[0]) values[p.Name] = p.Value;
        lock (events) events.Add(new LoggedEvent(name, values));
        Console.WriteLine("[Analytics] " + name + string.Concat(values.Select(kv => " " + kv.Key + "=" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
    }

    public static void SetUserProperty(string name, string property)
    {
        if (property == null) UserProperties.TryRemove(name, out _);
        else UserProperties[name] = property;
    }

    public static void Reset()
    {
        lock (events) events.Clear();
        UserProperties.Clear();
    }
}
