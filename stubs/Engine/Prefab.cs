// Stand-in for the game engine's prefab assets: a plain text format read by Resources.Load.
//
//   # a comment
//   RootName
//     :ComponentType field=value field="a value with spaces"
//     ChildName !inactive
//       :OtherComponent target=@ChildName other=@ChildName/Grandchild sprite=res:Path/In/Resources
//
// Two spaces of indent a level; a line starting with ':' adds a component to the object above it
// (':Transform' sets the pose of that object's own transform).
// Values: numbers (layer masks too), true/false, enum names, "x,y[,z[,w]]" for vectors and colours,
// @path for an object of the prefab (@ alone is the root, @./path starts at the component's own
// object; a component field takes that object's component), res:path for another resource, and
// ';' between the items of an array or list.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    static class Prefab
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Parse(string[] lines, string assetName)
        {
            var stack = new List<GameObject>();
            var fields = new List<(Component, string, string)>();
            GameObject root = null;
            Host.buildingAsset = true;
            try
            {
                foreach (string line in lines)
                {
                    string text = line.Trim();
                    if (text.Length == 0 || text.StartsWith("#")) continue;
                    int depth = (line.Length - line.TrimStart().Length) / 2;
                    if (text.StartsWith(":"))
                    {
                        GameObject owner = stack[depth - 1];
                        string typeName = text.Substring(1).Split(' ')[0];
                        Type type = FindType(typeName) ?? throw new Exception(assetName + ": no component type " + typeName);
                        Component c = type == typeof(Transform) ? owner.transform : owner.AddComponent(type);
                        foreach (Match m in Regex.Matches(text.Substring(typeName.Length + 1), "(\\w+)=(\"([^\"]*)\"|\\S+)"))
                            fields.Add((c, m.Groups[1].Value, m.Groups[3].Success ? m.Groups[3].Value : m.Groups[2].Value));
                        continue;
                    }
                    bool inactive = text.EndsWith(" !inactive");
                    var go = new GameObject(inactive ? text.Substring(0, text.Length - 10) : text);
                    go.activeSelfValue = !inactive;
                    if (depth == 0) root = go;
                    else go.transform.SetParent(stack[depth - 1].transform, false);
                    stack.RemoveRange(depth, stack.Count - depth);
                    stack.Add(go);
                }
                foreach (var (c, member, raw) in fields) Set(c, member, raw, root);
            }
            finally { Host.buildingAsset = false; }
            return root;
        }

        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
                .FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
            return types[name] = t;
        }

        static void Set(Component c, string member, string raw, GameObject root)
        {
            if (raw.StartsWith("@./")) { root = c.gameObject; raw = "@" + raw.Substring(3); }
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(member, flags);
                if (f != null) { f.SetValue(c, Convert(raw, f.FieldType, root)); return; }
                PropertyInfo p = t.GetProperty(member, flags);
                if (p != null && p.CanWrite) { p.SetValue(c, Convert(raw, p.PropertyType, root)); return; }
            }
            throw new Exception(c.GetType().Name + " has no member " + member);
        }

        static object Convert(string raw, Type type, GameObject root)
        {
            if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                string[] items = raw.Length == 0 ? new string[0] : raw.Split(';');
                if (type.IsArray)
                {
                    Array a = Array.CreateInstance(element, items.Length);
                    for (int i = 0; i < items.Length; i++) a.SetValue(Convert(items[i], element, root), i);
                    return a;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (string item in items) list.Add(Convert(item, element, root));
                return list;
            }
            if (type == typeof(string)) return raw;
            if (type.IsEnum) return Enum.Parse(type, raw);
            if (type == typeof(bool)) return bool.Parse(raw);
            if (type.IsPrimitive) return System.Convert.ChangeType(raw, type, CultureInfo.InvariantCulture);
            float[] n = type.IsValueType ? raw.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray() : null;
            if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
            if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
            if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
            if (type == typeof(Quaternion)) return Quaternion.Euler(n[0], n[1], n[2]);
            if (type == typeof(LayerMask)) return (LayerMask)(int)n[0];
            if (raw.StartsWith("res:")) return Resources.Load(raw.Substring(4), type);
            if (raw.StartsWith("@"))
            {
                Transform t = raw.Length == 1 ? root.transform : root.transform.Find(raw.Substring(1));
                if (t == null) throw new Exception(root.name + ": no object " + raw);
                if (type == typeof(GameObject)) return t.gameObject;
                return type.IsAssignableFrom(t.GetType()) ? t : t.gameObject.GetComponent(type);
            }
            if (raw == "null") return null;
            throw new Exception("cannot read " + raw + " as " + type.Name);
        }
    }
}
