// Stands in for Firebase Remote Config (Firebase.RemoteConfig, legacy static API): the "server" is the
// key=value file named by the environment variable FIREBASE_REMOTE_CONFIG; a fetch fails when it is unset or missing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
	public enum LastFetchStatus { Success, Failure, Pending }

	public enum FetchFailureReason { Throttled, Error }

	public struct ConfigInfo
	{
		public DateTime FetchTime { get; internal set; }
		/// <summary>
		/// ThrottledEndTime has no setter in this stub, so it always reads as default(DateTime);
		/// fetches here are never throttled.
		/// </summary>
		public DateTime ThrottledEndTime { get; }
		public FetchFailureReason LastFetchFailureReason { get; internal set; }
		public LastFetchStatus LastFetchStatus { get; internal set; }
	}

	public struct ConfigValue
	{
		public string StringValue { get; internal set; }
		public long LongValue { get { return long.Parse(StringValue ?? "", CultureInfo.InvariantCulture); } }
	}

	public static class FirebaseRemoteConfig
	{
		static readonly Dictionary<string, string> defaults = new Dictionary<string, string>();
		static Dictionary<string, string> active = new Dictionary<string, string>();
		static Dictionary<string, string> fetched;

		public static ConfigInfo Info { get; private set; } = new ConfigInfo { LastFetchStatus = LastFetchStatus.Pending };

		public static void SetDefaults(IDictionary<string, object> values)
		{
			defaults.Clear();
			foreach (var kv in values)
				defaults[kv.Key] = kv.Value is bool b ? (b ? "true" : "false") : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
		}

		public static Task FetchAsync()
		{
			string path = Environment.GetEnvironmentVariable("FIREBASE_REMOTE_CONFIG");
			if (string.IsNullOrEmpty(path) || !File.Exists(path)) {
				Console.WriteLine("RemoteConfig: fetch failed (no FIREBASE_REMOTE_CONFIG file)");
				Info = new ConfigInfo { LastFetchStatus = LastFetchStatus.Failure, LastFetchFailureReason = FetchFailureReason.Error };
				return Task.FromException(new InvalidOperationException("Remote config fetch failed"));
			}
			fetched = new Dictionary<string, string>();
			foreach (string raw in File.ReadAllLines(path)) {
				string line = raw.Trim();
				int eq = line.IndexOf('=');
				if (line.StartsWith("#") || eq <= 0)
					continue;
				fetched[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
			Console.WriteLine("RemoteConfig: fetched " + fetched.Count + " values");
			Info = new ConfigInfo { LastFetchStatus = LastFetchStatus.Success, FetchTime = DateTime.Now };
			return Task.CompletedTask;
		}

		public static bool ActivateFetched()
		{
			if (fetched == null || fetched.Count == 0)
				return false;
			active = fetched;
			fetched = null;
			return true;
		}

		/// <summary>
		/// This stub ignores configNamespace and looks every key up in one flat set, activated
		/// values first and then defaults; a key found in neither gives an empty string.
		/// </summary>
		public static ConfigValue GetValue(string key, string configNamespace)
		{
			string v;
			if (!active.TryGetValue(key, out v))
				defaults.TryGetValue(key, out v);
			return new ConfigValue { StringValue = v ?? "" };
		}
	}
}
