// Stand-in for the Firebase SDK: app, analytics (kept in memory and logged), messaging (raised only
// when the host or a test delivers), and a realtime database kept in memory as a JSON-like tree,
// optionally loaded from the JSON file that FIREBASE_DATABASE_JSON names, which each write then updates.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available }

    public sealed class AppOptions
    {
        public Uri DatabaseUrl { get; set; }
    }

    public sealed class FirebaseApp
    {
        /// <summary>
        /// In this stub the options start empty, so DatabaseUrl is null until SetEditorDatabaseUrl
        /// runs; the real FirebaseApp takes its options from the project's config file.
        /// </summary>
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();
        public AppOptions Options { get; } = new AppOptions();
        /// <summary>
        /// The check always reports Available here, while the real one can report missing or
        /// outdated Google Play services on Android.
        /// </summary>
        public static DependencyStatus CheckDependencies() => DependencyStatus.Available;
        public static Task<DependencyStatus> FixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(FirebaseApp app, string url) => app.Options.DatabaseUrl = new Uri(url);
        public static void SetEditorDatabaseUrl(FirebaseApp app, Uri url) => app.Options.DatabaseUrl = url;
    }
}

namespace Firebase.Analytics
{
    public sealed class Parameter
    {
        public Parameter(string name, string value) { Name = name; Value = value; }
        public Parameter(string name, long value) { Name = name; Value = value; }
        public string Name { get; }
        public object Value { get; }
        public override string ToString() => Name + "=" + Value;
    }

    public static class FirebaseAnalytics
    {
        public const string EventEarnVirtualCurrency = "earn_virtual_currency";
        public const string EventSpendVirtualCurrency = "spend_virtual_currency";
        public const string EventPostScore = "post_score";
        public const string EventShare = "share";
        public const string EventTutorialBegin = "tutorial_begin";
        public const string EventTutorialComplete = "tutorial_complete";
        public const string EventViewItem = "view_item";
        public const string ParameterContentType = "content_type";
        public const string ParameterItemCategory = "item_category";
        public const string ParameterItemId = "item_id";
        public const string ParameterItemName = "item_name";
        public const string ParameterScore = "score";
        public const string ParameterValue = "value";
        public const string ParameterVirtualCurrencyName = "virtual_currency_name";

        static bool collecting = true;

        /// <summary>Every event logged while collection is on, with its parameters.</summary>
        public static readonly List<(string name, Parameter[] parameters)> LoggedEvents = new List<(string, Parameter[])>();

        public static void SetAnalyticsCollectionEnabled(bool enabled) => collecting = enabled;

        public static void LogEvent(string name) => LogEvent(name, new Parameter[0]);

        public static void LogEvent(string name, string parameterName, int parameterValue) => LogEvent(name, new Parameter(parameterName, parameterValue));

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            if (!collecting) return;
            LoggedEvents.Add((name, parameters));
            UnityEngine.Debug.Log("Firebase event " + name + " " + string.Join(", ", parameters.Select(p => p.ToString())));
        }
    }
}

namespace Firebase.Messaging
{
    public sealed class FirebaseNotification
    {
        public string Title { get; set; }
        public string Body { get; set; }
    }

    public sealed class FirebaseMessage
    {
        public FirebaseNotification Notification { get; set; }
        public string From { get; set; } = "";
        public IDictionary<string, string> Data { get; set; } = new Dictionary<string, string>();
    }

    public sealed class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(FirebaseMessage message) { Message = message; }
        public FirebaseMessage Message { get; }
    }

    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public TokenReceivedEventArgs(string token) { Token = token; }
        public string Token { get; }
    }

    public static class FirebaseMessaging
    {
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;

        /// <summary>The host or a test delivers a push message.</summary>
        public static void Deliver(FirebaseMessage message) => MessageReceived?.Invoke(null, new MessageReceivedEventArgs(message));

        /// <summary>The host or a test delivers a registration token.</summary>
        public static void DeliverToken(string token) => TokenReceived?.Invoke(null, new TokenReceivedEventArgs(token));
    }
}

namespace Firebase.Database
{
    public static class ServerValue
    {
        /// <summary>Becomes the current time in milliseconds when written.</summary>
        public static object Timestamp { get; } = new object();
    }

    public sealed class FirebaseDatabase
    {
        static FirebaseDatabase instance;
        internal readonly Dictionary<string, object> root = new Dictionary<string, object>();
        readonly List<object> outstanding = new List<object>();
        readonly string file = Environment.GetEnvironmentVariable("FIREBASE_DATABASE_JSON");
        bool offline;

        public static FirebaseDatabase DefaultInstance => instance ??= new FirebaseDatabase();

        FirebaseDatabase()
        {
            if (!string.IsNullOrEmpty(file) && File.Exists(file))
                root = (Dictionary<string, object>)Convert(JsonDocument.Parse(File.ReadAllText(file)).RootElement);
        }

        /// <summary>
        /// JSON arrays, like nulls, load as null here, so an array in the file reads as a missing
        /// node, whereas Firebase returns list-like data as a List.
        /// </summary>
        static object Convert(JsonElement e) => e.ValueKind switch
        {
            JsonValueKind.Object => e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value)),
            JsonValueKind.Number => e.TryGetInt64(out long l) ? l : (object)e.GetDouble(),
            JsonValueKind.String => e.GetString(),
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            _ => null
        };

        public void GoOffline() => offline = true;
        public void GoOnline() => offline = false;
        public void PurgeOutstandingWrites() => outstanding.Clear();
        public DatabaseReference GetReference(string path) => new DatabaseReference(this, path);
        public DatabaseReference RootReference => new DatabaseReference(this, "");

        /// <summary>
        /// Runs a request on the caller's scheduler (the engine loop); it fails while offline, and a purged write never lands.
        /// A write that lands goes back to the file FIREBASE_DATABASE_JSON names.
        /// </summary>
        internal Task<T> Request<T>(Func<T> work, bool write)
        {
            var token = new object();
            if (write) outstanding.Add(token);
            return Task.Factory.StartNew(() =>
            {
                if (write && !outstanding.Remove(token)) throw new InvalidOperationException("write purged");
                // While offline, every request here fails at once; the real database keeps writes
                // queued locally and completes them after it reconnects.
                if (offline) throw new InvalidOperationException("database is offline");
                T result = work();
                if (write && !string.IsNullOrEmpty(file)) File.WriteAllText(file, JsonSerializer.Serialize(root));
                return result;
            }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Current);
        }

        internal static string[] Split(string path) => path.Split('/', StringSplitOptions.RemoveEmptyEntries);

        internal object Get(string path)
        {
            object node = root;
            foreach (string key in Split(path))
                node = node is Dictionary<string, object> d && d.TryGetValue(key, out object next) ? next : null;
            return node;
        }

        internal void Set(string path, object value)
        {
            string[] keys = Split(path);
            Dictionary<string, object> node = root;
            foreach (string key in keys.Take(keys.Length - 1))
            {
                if (!(node.TryGetValue(key, out object next) && next is Dictionary<string, object> child))
                    node[key] = child = new Dictionary<string, object>();
                node = child;
            }
            // The timestamp comes from this machine's clock when the write runs, not from the
            // server as it does in Firebase.
            if (value == ServerValue.Timestamp) value = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            if (value == null) node.Remove(keys.Last());
            else node[keys.Last()] = value;
        }
    }

    public sealed class DatabaseReference
    {
        readonly FirebaseDatabase database;
        readonly string path;

        internal DatabaseReference(FirebaseDatabase database, string path) { this.database = database; this.path = path; }

        public string Key => FirebaseDatabase.Split(path).LastOrDefault();

        public Task<DataSnapshot> GetValueAsync() => database.Request(() => new DataSnapshot(Key, database.Get(path)), false);

        public Task UpdateChildrenAsync(IDictionary<string, object> update) =>
            database.Request(() => { foreach (var pair in update) database.Set(path + "/" + pair.Key, pair.Value); return true; }, true);
    }

    public sealed class DataSnapshot
    {
        internal DataSnapshot(string key, object value) { Key = key; Value = value; }
        public string Key { get; }
        public object Value { get; }
        public bool Exists => Value != null;

        public DataSnapshot Child(string path)
        {
            object node = Value;
            foreach (string key in FirebaseDatabase.Split(path))
                node = node is Dictionary<string, object> d && d.TryGetValue(key, out object next) ? next : null;
            return new DataSnapshot(FirebaseDatabase.Split(path).Last(), node);
        }
    }
}
