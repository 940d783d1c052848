// Stand-in for Easy Save 2 (ES2, ES2Type, ES2Writer, ES2Reader): values kept by tag in one JSON file,
// es2.json under Application.persistentDataPath. A value whose type has an ES2Type in the game's scripts
// goes through it; any other is written as JSON, Unity objects by name.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;
using Object = UnityEngine.Object;

public static class ES2
{
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
    static ES2Type[] types;

    static string FilePath => Path.Combine(Application.persistentDataPath, "es2.json");

    static JsonObject ReadAll() => File.Exists(FilePath) ? JsonNode.Parse(File.ReadAllText(FilePath)).AsObject() : new JsonObject();

    static ES2Type TypeFor(Type type) =>
        (types ??= Assembly.Load("Assembly-CSharp").GetTypes().Where(t => t.IsSubclassOf(typeof(ES2Type)))
            .Select(t => (ES2Type)Activator.CreateInstance(t)).ToArray()).FirstOrDefault(t => t.type == type);

    public static bool Exists(string tag) => ReadAll().ContainsKey(tag);

    public static void Save<T>(T param, string tag)
    {
        var all = ReadAll();
        if (TypeFor(typeof(T)) is ES2Type es2Type)
        {
            var writer = new ES2Writer();
            es2Type.Write(param, writer);
            all[tag] = writer.values;
        }
        else
        {
            all[tag] = ToNode(param);
        }
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, all.ToJsonString());
    }

    public static T Load<T>(string tag)
    {
        if (!ReadAll().TryGetPropertyValue(tag, out var node))
        {
            throw new ArgumentException("No data saved with the tag " + tag);
        }
        return TypeFor(typeof(T)) is ES2Type es2Type ? (T)es2Type.Read(new ES2Reader { values = node.AsArray() }) : (T)FromNode(node, typeof(T));
    }

    internal static JsonNode ToNode(object value) => value switch
    {
        Object o => o.name,
        Object[] array => new JsonArray(array.Select(ToNode).ToArray()),
        _ => JsonSerializer.SerializeToNode(value, options),
    };

    internal static object FromNode(JsonNode node, Type type)
    {
        if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()))
        {
            var items = node.AsArray().Select(n => FromNode(n, type.GetElementType())).ToArray();
            var array = Array.CreateInstance(type.GetElementType(), items.Length);
            items.CopyTo(array, 0);
            return array;
        }
        if (typeof(Object).IsAssignableFrom(type))
        {
            if (node == null)
            {
                return null;
            }
            var obj = typeof(Component).IsAssignableFrom(type) ? new GameObject().Add(type) : (Object)Activator.CreateInstance(type);
            obj.name = (string)node;
            return obj;
        }
        return node.Deserialize(type, options);
    }
}

public abstract class ES2Type
{
    public Type type;

    protected ES2Type(Type type)
    {
        this.type = type;
    }

    public abstract void Write(object obj, ES2Writer writer);
    public abstract object Read(ES2Reader reader);
    public abstract void Read(ES2Reader reader, object c);

    /// <summary>A new object with that component.</summary>
    protected T GetOrCreate<T>() where T : Component => new GameObject().AddComponent<T>();
}

public class ES2Writer
{
    internal readonly JsonArray values = new JsonArray();

    public void Write<T>(T param) => values.Add(ES2.ToNode(param));
}

public class ES2Reader
{
    internal JsonArray values;
    int next;

    public T Read<T>() => (T)ES2.FromNode(values[next++], typeof(T));

    public T[] ReadArray<T>() => Read<T[]>();
}
