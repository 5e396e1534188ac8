// Replacement of Firebase's Realtime Database: one JSON tree kept in a file, named by the environment
// variable FIREBASE_DATABASE_FILE, else firebase-database.json in the working directory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();
        public DatabaseReference RootReference => new DatabaseReference(new string[0]);

        static string Path => Environment.GetEnvironmentVariable("FIREBASE_DATABASE_FILE") ?? "firebase-database.json";

        internal static JsonObject Load() => File.Exists(Path) ? (JsonObject)JsonNode.Parse(File.ReadAllText(Path)) : new JsonObject();

        internal static void Save(JsonObject root) => File.WriteAllText(Path, root.ToJsonString());

        // Done at once; a failure ends up in the task, as a server's would.
        internal static Task<T> Run<T>(Func<T> work)
        {
            try { return Task.FromResult(work()); }
            catch (Exception e) { return Task.FromException<T>(e); }
        }
    }

    public class Query
    {
        internal readonly string[] path;
        readonly string orderBy;
        readonly int limit;

        internal Query(string[] path, string orderBy = null, int limit = int.MaxValue) => (this.path, this.orderBy, this.limit) = (path, orderBy, limit);

        public Query OrderByChild(string path) => new Query(this.path, path, limit);
        public Query LimitToLast(int limit) => new Query(path, orderBy, limit);

        public Task<DataSnapshot> GetValueAsync() => FirebaseDatabase.Run(() =>
        {
            JsonNode node = FirebaseDatabase.Load();
            foreach (var key in path) node = (node as JsonObject)?[key];
            return new DataSnapshot(path.LastOrDefault(), node, orderBy, limit);
        });
    }

    public class DatabaseReference : Query
    {
        internal DatabaseReference(string[] path) : base(path) { }

        // "/" separates keys; keys may not hold . # $ [ ]
        public DatabaseReference Child(string pathString) => pathString.IndexOfAny(".#$[]".ToCharArray()) < 0
            ? new DatabaseReference(path.Concat(pathString.Split('/', StringSplitOptions.RemoveEmptyEntries)).ToArray())
            : throw new ArgumentException("Invalid database path: " + pathString);

        public Task SetValueAsync(object value) => FirebaseDatabase.Run(() =>
        {
            var root = FirebaseDatabase.Load();
            var parent = root;
            foreach (var key in path.SkipLast(1)) parent = (JsonObject)(parent[key] ??= new JsonObject());
            parent[path.Last()] = JsonSerializer.SerializeToNode(value);
            FirebaseDatabase.Save(root);
            return true;
        });
    }

    public class DataSnapshot
    {
        readonly JsonNode node;
        readonly string orderBy;
        readonly int limit;

        internal DataSnapshot(string key, JsonNode node, string orderBy = null, int limit = int.MaxValue) =>
            (Key, this.node, this.orderBy, this.limit) = (key, node, orderBy, limit);

        public string Key { get; }
        /// <summary>
        /// Returns the JsonNode itself, where Firebase gives plain values, lists and dictionaries.
        /// </summary>
        public object Value => node;

        /// <summary>
        /// Looks up the whole string as one key, where Firebase's Child splits a path at "/".
        /// </summary>
        public DataSnapshot Child(string path) => new DataSnapshot(path, (node as JsonObject)?[path]);

        // By key, or by the orderBy child as the database orders values: absent, false, true,
        // numbers, strings, then objects; ties by key.
        public IEnumerable<DataSnapshot> Children => node is JsonObject children
            ? children.Select(c => (c.Key, c.Value, sort: Sort(orderBy == null ? null : (c.Value as JsonObject)?[orderBy])))
                .OrderBy(c => c.sort.rank).ThenBy(c => c.sort.number).ThenBy(c => c.sort.text, StringComparer.Ordinal)
                .ThenBy(c => c.Key, StringComparer.Ordinal)
                .TakeLast(limit).Select(c => new DataSnapshot(c.Key, c.Value)).ToList()
            : Enumerable.Empty<DataSnapshot>();

        /// <summary>
        /// Keys compare ordinally here, while Firebase sorts keys that read as 32-bit integers
        /// first, in numeric order.
        /// </summary>
        static (int rank, double number, string text) Sort(JsonNode value) => value switch
        {
            null => (0, 0, null),
            JsonValue v when v.TryGetValue(out bool b) => (b ? 2 : 1, 0, null),
            JsonValue v when v.TryGetValue(out double d) => (3, d, null),
            JsonValue v when v.TryGetValue(out string s) => (4, 0, s),
            _ => (5, 0, null)
        };
    }
}
