// Stand-in for Firebase Realtime Database (Firebase, Firebase.Database, Firebase.Unity.Editor): no server,
// a small working database kept in one JSON file, FirebaseDatabase.DatabaseFile (the environment variable
// FIREBASE_DATABASE_FILE, else database.json under Application.persistentDataPath). The URL set is not called.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string databaseUrl) { }
    }
}

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        public static string DatabaseFile = Environment.GetEnvironmentVariable("FIREBASE_DATABASE_FILE");
        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();
        public DatabaseReference RootReference => new DatabaseReference(new string[0]);

        static string FilePath => DatabaseFile ?? Path.Combine(Application.persistentDataPath, "database.json");

        internal static JsonObject Read() => File.Exists(FilePath) ? JsonNode.Parse(File.ReadAllText(FilePath)).AsObject() : new JsonObject();

        internal static void Write(JsonObject root)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, root.ToJsonString());
        }
    }

    /// <summary>Children ordered by a child's number (those without one first), then by key.</summary>
    public class Query
    {
        internal string[] path;
        string orderBy;
        double? startAt;
        int? limitToLast;

        public Query OrderByChild(string path) => With(q => q.orderBy = path);
        public Query StartAt(double value) => With(q => q.startAt = value);
        public Query LimitToLast(int limit) => With(q => q.limitToLast = limit);

        Query With(Action<Query> set)
        {
            var query = (Query)MemberwiseClone();
            set(query);
            return query;
        }

        /// <summary>
        /// Reads the file and returns a task that is already complete, where Firebase fetches from
        /// the server and completes later.
        /// </summary>
        public Task<DataSnapshot> GetValueAsync()
        {
            JsonNode node = FirebaseDatabase.Read();
            foreach (var name in path)
            {
                node = node?[name];
            }
            var children = new DataSnapshot(null, node).Children;
            // A boolean child value sorts like a string here, after every number, where Firebase
            // orders false and true before numbers.
            children = children.OrderBy(c => orderBy == null ? 0 : Number(c.node?[orderBy])).ThenBy(c => c.Key, StringComparer.Ordinal);
            if (startAt != null)
            {
                children = children.Where(c => Number(c.node?[orderBy]) >= startAt);
            }
            if (limitToLast != null)
            {
                children = children.TakeLast(limitToLast.Value);
            }
            return Task.FromResult(new DataSnapshot(path.LastOrDefault(), node, children.ToList()));
        }

        static double Number(JsonNode node) =>
            node is JsonValue v && v.TryGetValue(out double d) ? d : node == null ? double.NegativeInfinity : double.PositiveInfinity;
    }

    public class DatabaseReference : Query
    {
        internal DatabaseReference(string[] path)
        {
            this.path = path;
        }

        public string Key => path.LastOrDefault();

        public DatabaseReference Child(string pathString) => new DatabaseReference(path.Concat(pathString.Split('/')).ToArray());

        /// <summary>A child under a new unique key.</summary>
        public DatabaseReference Push() => Child(DateTime.UtcNow.Ticks.ToString("x16") + Guid.NewGuid().ToString("N").Substring(0, 8));

        public Task SetRawJsonValueAsync(string jsonValue)
        {
            var root = FirebaseDatabase.Read();
            Set(root, JsonNode.Parse(jsonValue));
            FirebaseDatabase.Write(root);
            return Task.CompletedTask;
        }

        public Task UpdateChildrenAsync(IDictionary<string, object> update)
        {
            var root = FirebaseDatabase.Read();
            foreach (var pair in update)
            {
                Child(pair.Key).Set(root, JsonSerializer.SerializeToNode(pair.Value));
            }
            FirebaseDatabase.Write(root);
            return Task.CompletedTask;
        }

        void Set(JsonObject root, JsonNode value)
        {
            var parent = root;
            foreach (var name in path.SkipLast(1))
            {
                parent = (parent[name] ??= new JsonObject()).AsObject();
            }
            parent[path.Last()] = value;
        }
    }

    public class DataSnapshot
    {
        internal readonly JsonNode node;
        readonly IEnumerable<DataSnapshot> children;

        internal DataSnapshot(string key, JsonNode node, IEnumerable<DataSnapshot> children = null)
        {
            Key = key;
            this.node = node;
            this.children = children;
        }

        public string Key { get; }
        public IEnumerable<DataSnapshot> Children =>
            children ?? (node as JsonObject)?.Select(p => new DataSnapshot(p.Key, p.Value)) ?? Enumerable.Empty<DataSnapshot>();
        public long ChildrenCount => Children.Count();

        /// <summary>
        /// Takes the argument as one key, where Firebase's Child also walks a slash-separated path.
        /// </summary>
        public DataSnapshot Child(string path) => new DataSnapshot(path, node?[path]);

        /// <summary>
        /// For a branch this gives its JSON text, where Firebase gives a dictionary or a list;
        /// useExportFormat is ignored.
        /// </summary>
        public object GetValue(bool useExportFormat) => node is JsonValue v
            ? (v.TryGetValue(out long l) ? l : v.TryGetValue(out double d) ? d : v.TryGetValue(out bool b) ? b : (object)v.ToString())
            : node?.ToJsonString();
    }
}
