// Plain stand-in for the Unity engine: asset loading. An asset is a JSON file Resources/<path>.json beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>
        /// The folder's assets, in file-name order.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Directory.GetFiles(Path.Combine(folder, path), "*.json")
                .Select(Path.GetFileNameWithoutExtension)
                .OrderBy(name => name, StringComparer.Ordinal)
                .Select(name => Load<T>(path + "/" + name))
                .ToArray();
        }

        /// <summary>
        /// One instance for each path for the whole run, kept before it is filled so that cards may name each other.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset;
            if (loaded.TryGetValue(path, out asset))
                return asset;

            string file = Path.Combine(folder, path + ".json");
            if (!File.Exists(file))
                return null;

            asset = ScriptableObject.CreateInstance(systemTypeInstance);
            asset.name = Path.GetFileName(path);
            loaded[path] = asset;
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
            return asset;
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Sets the object's fields, private ones of its base classes too, from the JSON members of the same names.
        /// Enums are given by name and assets by their Resources path.
        /// </summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
                Overwrite(objectToOverwrite, document.RootElement);
        }

        private static void Overwrite(object target, JsonElement json)
        {
            foreach (JsonProperty member in json.EnumerateObject())
            {
                FieldInfo field = null;
                for (Type type = target.GetType(); field == null && type != null; type = type.BaseType)
                    field = type.GetField(member.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null)
                    field.SetValue(target, Read(field.FieldType, member.Value, field.GetValue(target)));
            }
        }

        private static object Read(Type type, JsonElement value, object current)
        {
            if (type.IsEnum)
                return Enum.Parse(type, value.GetString());
            if (typeof(ScriptableObject).IsAssignableFrom(type))
                return Resources.Load(value.GetString(), type);
            if (type.IsPrimitive || type == typeof(string))
                return value.Deserialize(type);

            object nested = current ?? Activator.CreateInstance(type);
            Overwrite(nested, value);
            return nested;
        }
    }
}
