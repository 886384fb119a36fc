// Stand-in for the Firebase Remote Config SDK: values come from a local stand-in server.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig;

/// <summary>
/// FetchAsync copies values from the in-process RemoteConfigServer dictionary instead of calling
/// the Firebase backend, and treats an empty dictionary as a failed fetch whose Task faults with
/// InvalidOperationException. A fetch started before Reset finishes without changing anything,
/// because Reset replaces the ConfigInfo it compares against. Reset and RemoteConfigServer have no
/// counterpart in the Firebase SDK.
/// </summary>
public enum LastFetchStatus { Success, Failure, Pending }
public enum FetchFailureReason { Invalid, Throttled, Error }
public enum ValueSource { StaticValue, DefaultValue, RemoteValue }

public static class RemoteConfigServer
{
    public static readonly ConcurrentDictionary<string, string> Values = new();

    public static void Load(string jsonPath)
    {
        using var doc = JsonDocument.Parse(File.ReadAllText(jsonPath));
        foreach (var p in doc.RootElement.EnumerateObject())
            Values[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.ValueKind == JsonValueKind.Null ? "" : p.Value.GetRawText();
    }

    public static void Clear() => Values.Clear();
}

public class ConfigInfo
{
    public LastFetchStatus LastFetchStatus { get; internal set; } = LastFetchStatus.Pending;
    public FetchFailureReason LastFetchFailureReason { get; internal set; } = FetchFailureReason.Invalid;
    public DateTime ThrottledEndTime { get; internal set; }
    public DateTime FetchTime { get; internal set; }
    internal ConfigInfo Copy() => (ConfigInfo)MemberwiseClone();
}

public struct ConfigValue
{
    readonly string text;
    public ValueSource Source { get; }
    internal ConfigValue(string text, ValueSource source) { this.text = text; Source = source; }
    public string StringValue => text ?? "";
    public bool BooleanValue => StringValue.Trim().ToLowerInvariant() is "true" or "1";
    public double DoubleValue => double.TryParse(StringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;
    public long LongValue => long.TryParse(StringValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out var l) ? l : (long)DoubleValue;
}

public sealed class FirebaseRemoteConfig
{
    public static FirebaseRemoteConfig DefaultInstance { get; } = new();
    readonly object gate = new();
    Dictionary<string, string> defaults = new(), active = new(), fetched;
    ConfigInfo info = new();
    FirebaseRemoteConfig() { }

    public ConfigInfo Info { get { lock (gate) return info.Copy(); } }

    public Task SetDefaultsAsync(IDictionary<string, object> values) => Task.Run(() =>
    {
        var d = values.ToDictionary(kv => kv.Key, kv => kv.Value is bool b ? (b ? "true" : "false") : Convert.ToString(kv.Value, CultureInfo.InvariantCulture) ?? "");
        lock (gate) defaults = d;
    });

    public Task FetchAsync(TimeSpan cacheExpiration)
    {
        ConfigInfo mine;
        lock (gate)
        {
            if (info.LastFetchStatus == LastFetchStatus.Success && DateTime.UtcNow - info.FetchTime < cacheExpiration) return Task.CompletedTask;
            info.LastFetchStatus = LastFetchStatus.Pending;
            mine = info;
        }
        return Task.Run(() =>
        {
            var served = new Dictionary<string, string>(RemoteConfigServer.Values);
            lock (gate)
            {
                if (info != mine) return;
                if (served.Count == 0)
                {
                    info.LastFetchStatus = LastFetchStatus.Failure;
                    info.LastFetchFailureReason = FetchFailureReason.Error;
                    throw new InvalidOperationException("Fetch failed: the stand-in server has no values.");
                }
                fetched = served;
                info.LastFetchStatus = LastFetchStatus.Success;
                info.FetchTime = DateTime.UtcNow;
            }
        });
    }

    public Task<bool> ActivateAsync() => Task.Run(() =>
    {
        lock (gate)
        {
            if (fetched == null) return false;
            bool changed = fetched.Count != active.Count || fetched.Any(kv => !active.TryGetValue(kv.Key, out var v) || v != kv.Value);
            active = fetched;
            fetched = null;
            return changed;
        }
    });

    public ConfigValue GetValue(string key)
    {
        lock (gate)
        {
            if (active.TryGetValue(key, out var v)) return new ConfigValue(v, ValueSource.RemoteValue);
            if (defaults.TryGetValue(key, out v)) return new ConfigValue(v, ValueSource.DefaultValue);
            return new ConfigValue("", ValueSource.StaticValue);
        }
    }

    public static void Reset()
    {
        var rc = DefaultInstance;
        lock (rc.gate)
        {
            rc.defaults = new();
            rc.active = new();
            rc.fetched = null;
            rc.info = new();
        }
    }
}
