// Helpers that keep the scene builders short: make objects with their components, and fill a component's
// still-empty fields as the saved scene holds them: a game component field gets the scene's component of that
// type, else a new one on its own top object; an engine or UI field gets a new blank object under the component's
// own object; arrays, lists and strings start empty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Example
{
    public static class Scene
    {
        /// <summary>The components that a script ("Type") or an object field of it ("Type.field") is asked for with
        /// GetComponent, as the scene object holds them.</summary>
        static readonly Dictionary<string, Type[]> ownParts = new Dictionary<string, Type[]>();

        /// <summary>How many blank entries an array field ("Type.field") holds in the scene.</summary>
        static readonly Dictionary<string, int> arraySizes = new Dictionary<string, int>();

        public static void Needs(string typeName, params Type[] parts) { ownParts[typeName] = parts; }
        public static void Holds(string field, int count) { arraySizes[field] = count; }

        /// <summary>Fields ("Type.field") whose object sits in a holder of its own, which the code shows and hides.</summary>
        static readonly HashSet<string> boxed = new HashSet<string>();

        public static void Boxed(params string[] fields) { boxed.UnionWith(fields); }

        /// <summary>Game types of which each field holds its own object under its owner (popups, dialogues, tips), not the
        /// scene's one; such a type's field on one of its own kind (the next tip of a chain) stays empty.</summary>
        static readonly HashSet<Type> distinct = new HashSet<Type>();

        public static void Distinct(params Type[] types) { distinct.UnionWith(types); }

        /// <summary>Fields ("Type.field") that the scene being built leaves empty; its builder sets and clears them.</summary>
        public static readonly HashSet<string> leftEmpty = new HashSet<string>();

        /// <summary>A new object under the parent (or at the root) holding a component of type T.</summary>
        public static T Add<T>(string name, Transform parent = null) where T : Component
        {
            GameObject go = Node(name, parent);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        public static GameObject Node(string name, Transform parent = null)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>The first component in the scene whose type has that name (active ones first).</summary>
        public static Component Find(string typeName)
        {
            var all = EngineHost.SceneObjects().SelectMany(g => g.GetComponents<Component>()).Where(c => c.GetType().Name == typeName).ToList();
            return all.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? all.FirstOrDefault();
        }

        public static T Find<T>() where T : Component
        {
            return EngineHost.SceneObjects().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        /// <summary>Fills the components' empty fields, then those of every game component this brought in.</summary>
        public static void Fill(params Component[] components)
        {
            var queue = new Queue<Component>(components);
            while (queue.Count > 0)
            {
                Component c = queue.Dequeue();
                for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    if (ownParts.TryGetValue(t.Name, out Type[] parts))
                        foreach (Type part in parts)
                            if (c.GetComponent(part) == null) Enqueue(queue, Part(c.gameObject, part));
                for (Type t = c.GetType(); t != null && t.Assembly != typeof(MonoBehaviour).Assembly; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute)) || leftEmpty.Contains(t.Name + "." + f.Name)) continue;
                        object value = f.GetValue(c);
                        if (f.FieldType == typeof(string)) { if (value == null) f.SetValue(c, ""); }
                        else if (f.FieldType.IsArray)
                        {
                            if (value != null && ((Array)value).Length > 0) continue;
                            arraySizes.TryGetValue(t.Name + "." + f.Name, out int size);
                            Array array = Array.CreateInstance(f.FieldType.GetElementType(), size);
                            ownParts.TryGetValue(t.Name + "." + f.Name, out Type[] each);
                            for (int i = 0; i < size; i++)
                            {
                                UnityEngine.Object item = Blank(array.GetType().GetElementType(), f.Name + i, c.transform, queue);
                                array.SetValue(item, i);
                                GameObject holder = item as GameObject ?? (item as Component)?.gameObject;
                                foreach (Type part in each ?? Type.EmptyTypes) if (holder.GetComponent(part) == null) Enqueue(queue, Part(holder, part));
                            }
                            f.SetValue(c, array);
                        }
                        else if (typeof(IList).IsAssignableFrom(f.FieldType) && f.FieldType.IsGenericType) {
                            // A list of a generic type (such as dictionaries) is not saved with the scene: it stays null.
                            if (value == null && !f.FieldType.GetGenericArguments()[0].IsGenericType) f.SetValue(c, Activator.CreateInstance(f.FieldType));
                        }
                        else if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) && (UnityEngine.Object)value == null
                            && !(distinct.Contains(f.FieldType) && f.FieldType.IsInstanceOfType(c)))
                        {
                            Transform place = boxed.Contains(t.Name + "." + f.Name) ? Node(f.Name + "Box", c.transform).transform : c.transform;
                            UnityEngine.Object made = Blank(f.FieldType, f.Name, place, queue);
                            f.SetValue(c, made);
                            GameObject go = made as GameObject ?? (made as Component)?.gameObject;
                            if (go != null && ownParts.TryGetValue(t.Name + "." + f.Name, out Type[] held))
                                foreach (Type part in held) if (go.GetComponent(part) == null) Enqueue(queue, Part(go, part));
                        }
                    }
            }
        }

        /// <summary>Adds a part; a fade (alone or with the play tween that plays it) goes from hidden to shown.</summary>
        static Component Part(GameObject go, Type part)
        {
            Component c = go.AddComponent(part);
            TweenAlpha fade = c as TweenAlpha ?? (c is UIPlayTween && go.GetComponent<TweenAlpha>() == null ? go.AddComponent<TweenAlpha>() : null);
            if (fade != null)
            {
                fade.from = 0f;
                fade.to = 1f;
                fade.duration = 0.3f;
                fade.enabled = false;
            }
            return c;
        }

        static void Enqueue(Queue<Component> queue, Component c)
        {
            if (c.GetType().Assembly != typeof(MonoBehaviour).Assembly || ownParts.ContainsKey(c.GetType().Name)) queue.Enqueue(c);
        }

        static UnityEngine.Object Blank(Type type, string name, Transform owner, Queue<Component> queue)
        {
            if (type == typeof(GameObject)) return Node(name, owner);
            if (type == typeof(Transform)) return Node(name, owner).transform;
            if (typeof(Component).IsAssignableFrom(type))
            {
                bool game = type.Assembly != typeof(MonoBehaviour).Assembly && !distinct.Contains(type);
                if (game)
                {
                    Component found = EngineHost.SceneObjects().Select(g => g.GetComponent(type)).FirstOrDefault(x => x != null);
                    if (found != null) return found;
                }
                if (type.IsAbstract || type == typeof(Component) || type == typeof(MonoBehaviour)) return null;
                Component made = (game ? Node(type.Name) : Node(name, owner)).AddComponent(type);
                Enqueue(queue, made);
                return made;
            }
            if (type == typeof(AudioClip)) return new AudioClip(name, 0f); // missing art: a blank clip
            try { return type.IsAbstract ? null : (UnityEngine.Object)Activator.CreateInstance(type); }
            catch (MissingMethodException) { return null; }
        }
    }
}
