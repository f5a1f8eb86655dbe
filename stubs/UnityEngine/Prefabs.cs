// Stand-in for the Unity engine's prefabs and Resources: prefab files are engine scenes and are not written, so
// Resources.Load builds a blank prefab from the script that carries the path's name, and Instantiate clones a
// hierarchy with its components the way Unity's serializer copies them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static partial class Engine
    {
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        private static readonly Dictionary<Type, FieldInfo[]> cloneFields = new Dictionary<Type, FieldInfo[]>();
        private static readonly HashSet<Type> filling = new HashSet<Type>();
        private static Dictionary<string, List<Type>> scripts;
        private static int scriptAssemblies;

        private static bool IsStub(Type t)
        {
            return t.Assembly == typeof(Object).Assembly;
        }

        private static bool IsCore(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(object);
        }

        // ---- Resources ----

        internal static Object Load(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab;
                if (!prefabs.TryGetValue(path, out prefab) || prefab.destroyed)
                {
                    // Unity's Resources.Load returns null for a path with no asset. Here every
                    // path yields a blank GameObject that carries the script matched to the path.
                    // It is built once per path and reused until it is destroyed.
                    prefab = new GameObject(name, true);
                    prefab.blank = true;
                    Type script = ScriptFor(path, name);
                    if (script != null)
                    {
                        prefab.AddComponent(script);
                    }
                    prefabs[path] = prefab;
                    if (PrefabBuilt != null)
                    {
                        PrefabBuilt(path, prefab);
                    }
                }
                return type == typeof(Object) || type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
            }
            string key = type.FullName + ":" + path;
            Object asset;
            if (!assets.TryGetValue(key, out asset) || asset.destroyed)
            {
                // A missing asset of any other type is likewise a blank placeholder, cached per
                // type and path, where Unity would return null.
                asset = BlankAsset(type, name);
                assets[key] = asset;
            }
            return asset;
        }

        internal static void Unload(Object asset)
        {
            // Only the cache entries that hold this object are dropped, so a later Load of the
            // same path builds a new blank asset.
            foreach (KeyValuePair<string, Object> entry in assets.ToArray())
            {
                if (entry.Value == (object)asset)
                {
                    assets.Remove(entry.Key);
                }
            }
        }

        // A placeholder asset of the asked type and name (missing art is a blank placeholder).
        internal static Object BlankAsset(Type type, string name)
        {
            if (type == typeof(Object) || type == typeof(Texture))
            {
                type = typeof(Texture2D);
            }
            Object asset;
            if (type == typeof(Sprite))
            {
                Texture2D texture = new Texture2D(Texture2D.BlankSize, Texture2D.BlankSize);
                texture.name = name;
                asset = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
            else
            {
                asset = (Object)Activator.CreateInstance(type, true);
            }
            asset.name = name;
            return asset;
        }

        // The script a prefab at this path carries: the host's table entry, or the MonoBehaviour named like the prefab.
        private static Type ScriptFor(string path, string name)
        {
            string script;
            if (!PrefabScripts.TryGetValue(path, out script) && !PrefabScripts.TryGetValue(name, out script))
            {
                script = name;
            }
            Assembly[] loaded = AppDomain.CurrentDomain.GetAssemblies();
            if (scripts == null || scriptAssemblies != loaded.Length)
            {
                scriptAssemblies = loaded.Length;
                scripts = new Dictionary<string, List<Type>>();
                foreach (Assembly assembly in loaded)
                {
                    Type[] types;
                    try
                    {
                        types = assembly.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types.Where(t => t != null).ToArray();
                    }
                    foreach (Type t in types)
                    {
                        if (typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters)
                        {
                            foreach (string key in new[] { t.Name, t.FullName })
                            {
                                List<Type> list;
                                if (!scripts.TryGetValue(key, out list))
                                {
                                    scripts[key] = list = new List<Type>();
                                }
                                list.Add(t);
                            }
                        }
                    }
                }
            }
            List<Type> candidates;
            if (!scripts.TryGetValue(script, out candidates))
            {
                return null;
            }
            // Of several scripts with this name, the one whose namespace shares most names with the path.
            string[] segments = path.Split('/');
            return candidates
                .OrderByDescending(t => (t.Namespace ?? "").Split('.').Count(n => segments.Contains(n)))
                .ThenBy(t => t.FullName, StringComparer.Ordinal)
                .First();
        }

        // ---- blank parts ----

        // For the host: a part that the game fills at runtime (a container) holds only what it is given.
        public static void Seal(GameObject part)
        {
            part.blank = false;
        }

        internal static GameObject CreatePart(GameObject parent, string name)
        {
            GameObject part = new GameObject(name, true);
            part.blank = true;
            part.transform.parentTransform = parent.transform;
            parent.transform.children.Add(part.transform);
            part.isAsset = false;
            return part;
        }

        private static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsLiteral && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        // A script on a blank object gets what its prefab would hold: a child named after each serialized
        // GameObject / component field, empty strings, arrays and lists.
        internal static void Fill(Component c)
        {
            Type type = c.GetType();
            // Unity leaves an unassigned serialized reference null, while Fill makes parts for it.
            // This guard stops the filling when seven script types are already being filled or
            // when this type is already being filled further up. Without it, a script whose parts
            // carry the same script would recurse without end.
            if (filling.Count > 6 || !filling.Add(type))
            {
                return;
            }
            try
            {
                for (Type t = type; !IsCore(t); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Type ft = f.FieldType;
                        bool stub = IsStub(t);
                        // Of stand-in components only the parts that shape a hierarchy (GameObject / Transform fields).
                        bool part = ft == typeof(GameObject) || typeof(Transform).IsAssignableFrom(ft);
                        if ((stub ? !part || f.IsStatic || f.IsInitOnly : !IsSerialized(f) || f.IsDefined(typeof(HideInInspector), false))
                            || f.GetValue(c) != null)
                        {
                            continue;
                        }
                        string partName = f.Name.StartsWith("<") ? f.Name.Substring(1, f.Name.IndexOf('>') - 1) : f.Name;
                        if (ft == typeof(GameObject))
                        {
                            // The new child is a blank part, so its own scripts and any Find or
                            // GetChild on it keep producing parts on demand.
                            f.SetValue(c, CreatePart(c.gameObject, partName));
                        }
                        else if (typeof(Component).IsAssignableFrom(ft))
                        {
                            Type kind = Concrete(ft);
                            if (kind != null)
                            {
                                // A field of an abstract component type gets a part carrying the
                                // first concrete subtype by name. If no subtype can be added, the
                                // field stays null.
                                f.SetValue(c, CreatePart(c.gameObject, partName).GetComponent(kind));
                            }
                        }
                        else if (IsSerializable(ft))
                        {
                            // Only serializable field types get an empty value. Value types and
                            // engine objects get null here, so they keep their current value.
                            f.SetValue(c, EmptyValue(ft));
                        }
                    }
                }
            }
            finally
            {
                filling.Remove(type);
            }
        }

        // The component type a part of this field's type gets: the type itself, or for an abstract one
        // (e.g. HorizontalOrVerticalLayoutGroup) its first concrete kind by name.
        private static Type Concrete(Type t)
        {
            return CanAdd(t) ? t : t.Assembly.GetTypes()
                .Where(k => t.IsAssignableFrom(k) && CanAdd(k))
                .OrderBy(k => k.Name, StringComparer.Ordinal)
                .FirstOrDefault();
        }

        private static object EmptyValue(Type t)
        {
            if (t == typeof(string))
            {
                return string.Empty;
            }
            if (t.IsArray)
            {
                return Array.CreateInstance(t.GetElementType(), 0);
            }
            if (!t.IsClass || typeof(Object).IsAssignableFrom(t))
            {
                return null;
            }
            return NewInstance(t);
        }

        private static object NewInstance(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
        }

        // ---- serialization rules ----

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            Type element = t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;
            if (element != null)
            {
                return !element.IsArray && !IsList(element) && IsSerializable(element);
            }
            return IsSerializableClass(t);
        }

        private static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Delegate).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        // Fields an Instantiate copies: serialized ones of scripts; of stand-in components every field of a
        // serializable type (they keep their state in private fields).
        private static FieldInfo[] CloneFields(Type type, bool nested)
        {
            FieldInfo[] result;
            if (!nested && cloneFields.TryGetValue(type, out result))
            {
                return result;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && !IsCore(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool copied = !nested && IsStub(t)
                        ? !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        : IsSerialized(f);
                    if (copied && IsSerializable(f.FieldType))
                    {
                        list.Add(f);
                    }
                }
            }
            result = list.ToArray();
            if (!nested)
            {
                cloneFields[type] = result;
            }
            return result;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            Object o = value as Object;
            if (o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsValueType || value is string || depth > 7)
            {
                return value;
            }
            if (t.IsArray)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(t.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    copy.SetValue(CopyValue(source.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (IsList(t))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            if (IsSerializableClass(t))
            {
                object copy = NewInstance(t);
                foreach (FieldInfo f in CloneFields(t, true))
                {
                    f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                }
                return copy;
            }
            return value;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (source == null && original is Component)
            {
                source = ((Component)original).gameObject;
            }
            if (source == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
            {
                Component from = pair.Key as Component;
                if (from != null && !(from is Transform))
                {
                    Component to = (Component)pair.Value;
                    if (to is Behaviour)
                    {
                        ((Behaviour)to).enabledFlag = ((Behaviour)from).enabledFlag;
                    }
                    foreach (FieldInfo f in CloneFields(from.GetType(), false))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
                    }
                }
            }
            root.name = source.name + "(Clone)";
            Transform rt = root.transform;
            if (parent != null)
            {
                rt.parentTransform = parent;
                parent.children.Add(rt);
            }
            if (position.HasValue)
            {
                rt.position = position.Value;
                rt.rotation = rotation.Value;
            }
            else if (parent == null || worldSpace)
            {
                rt.position = source.transform.position;
                rt.rotation = source.transform.rotation;
            }
            root.isAsset = false;
            MoveRootToEnd(root);
            if (root.activeInHierarchy)
            {
                Activate(root);
            }
            return original is GameObject ? root : map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, parent == null);
            go.activeSelfFlag = source.activeSelfFlag;
            go.blank = source.blank;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.CopyFrom(source.transform);
            if (parent != null)
            {
                go.transform.parentTransform = parent;
                parent.children.Add(go.transform);
            }
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    map[c] = AddComponentInternal(go, c.GetType(), false);
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, go.transform, map);
            }
            return go;
        }
    }
}
