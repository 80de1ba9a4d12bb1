// Replacement for Easy Save 2 (ES2): each key is a JSON file under Application.persistentDataPath.
// Plain data classes are stored by their public fields. A list of components is stored by each
// component's data fields and the components of the game on its own child objects, and loaded
// into new GameObjects, as ES2 does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace ES2Types { public abstract class ES2Type { } }

public static class ES2
{
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    static string PathOf(string key) { return Path.Combine(Application.persistentDataPath, key); }

    public static bool Exists(string key) { return File.Exists(PathOf(key)); }

    public static void Delete(string key) { if (Exists(key)) File.Delete(PathOf(key)); }

    static void Write(string key, JsonNode node)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(PathOf(key), node == null ? "null" : node.ToJsonString());
    }

    static JsonNode Read(string key)
    {
        if (!Exists(key)) throw new FileNotFoundException("ES2: no data for " + key);
        return JsonNode.Parse(File.ReadAllText(PathOf(key)));
    }

    public static void Save<T>(T data, string key) { Write(key, ToNode(data, typeof(T))); }

    public static void Save<T>(List<T> list, string key)
    {
        var array = new JsonArray();
        foreach (T item in list) array.Add(ToNode(item, typeof(T)));
        Write(key, array);
    }

    public static T Load<T>(string key) { return (T)FromNode(Read(key), typeof(T), null); }

    public static List<T> LoadList<T>(string key)
    {
        return Read(key).AsArray().Select(n => (T)FromNode(n, typeof(T), null)).ToList();
    }

    static bool IsComponent(Type t) { return typeof(Component).IsAssignableFrom(t); }

    // The game's own types, not the engine's.
    static bool IsGameType(Type t) { return t.Assembly != typeof(ES2).Assembly && t.Assembly != typeof(object).Assembly; }

    static IEnumerable<FieldInfo> DataFields(Type t)
    {
        return t.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => Storable(f.FieldType));
    }

    static bool Storable(Type t)
    {
        if (IsComponent(t)) return IsGameType(t);
        if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(DateTime)) return true;
        if (t.IsArray) return Storable(t.GetElementType()) && !IsComponent(t.GetElementType());
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            return Storable(t.GetGenericArguments()[0]) && !IsComponent(t.GetGenericArguments()[0]);
        return IsGameType(t) && !typeof(UnityEngine.Object).IsAssignableFrom(t);
    }

    static bool IsBelow(Transform child, Transform root)
    {
        for (Transform t = child; t != null; t = t.parent) if (t == root) return true;
        return false;
    }

    static JsonNode ToNode(object data, Type t)
    {
        if (data is Component c) return ComponentNode(c);
        return JsonSerializer.SerializeToNode(data, t, options);
    }

    static JsonObject ComponentNode(Component c)
    {
        var obj = new JsonObject { ["$type"] = c.GetType().AssemblyQualifiedName };
        foreach (FieldInfo f in DataFields(c.GetType()))
        {
            object v = f.GetValue(c);
            if (v is Component child)
            {
                if (child && child.transform != c.transform && IsBelow(child.transform, c.transform))
                    obj[f.Name] = ComponentNode(child);
            }
            else if (!IsComponent(f.FieldType)) obj[f.Name] = JsonSerializer.SerializeToNode(v, f.FieldType, options);
        }
        return obj;
    }

    static object FromNode(JsonNode node, Type t, Transform parent)
    {
        if (node == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
        if (!IsComponent(t)) return node.Deserialize(t, options);
        Type type = Type.GetType((string)node["$type"]) ?? t;
        var go = new GameObject(type.Name);
        if (parent != null) go.transform.parent = parent;
        Component comp = go.AddComponent(type);
        foreach (FieldInfo f in DataFields(type))
        {
            JsonNode value = node[f.Name];
            if (value == null) continue;
            f.SetValue(comp, FromNode(value, f.FieldType, go.transform));
        }
        return comp;
    }
}
