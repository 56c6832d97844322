// Helpers that keep the scene builders short: make objects with their components, and fill a component's
// still-empty object fields with the scene's object of that type, else a new blank one (as the scene would hold them).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Example
{
    public static class Scene
    {
        /// <summary>A new object under the parent (or at the root) holding a component of type T.</summary>
        public static T Add<T>(string name, Transform parent = null) where T : Component
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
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

        /// <summary>Fills every still-empty field of these components that holds an engine object: the scene's
        /// component of that type if there is one, else a new blank object under the component's own object.</summary>
        public static void Fill(params Component[] components)
        {
            foreach (Component c in components)
                for (Type t = c.GetType(); t != null && t.Assembly != typeof(MonoBehaviour).Assembly; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) || (UnityEngine.Object)f.GetValue(c) != null) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                        f.SetValue(c, Blank(f.FieldType, f.Name, c.transform));
                    }
        }

        static UnityEngine.Object Blank(Type type, string name, Transform owner)
        {
            if (type == typeof(GameObject)) return Node(name, owner);
            if (type == typeof(Transform)) return Node(name, owner).transform;
            if (typeof(Component).IsAssignableFrom(type))
            {
                Component found = EngineHost.SceneObjects().Select(g => g.GetComponent(type)).FirstOrDefault(x => x != null);
                if (found != null) return found;
                if (type.IsAbstract) return null;
                var go = Node(name, owner);
                return go.GetComponent(type) ?? go.AddComponent(type);
            }
            try { return type.IsAbstract ? null : (UnityEngine.Object)Activator.CreateInstance(type); }
            catch (MissingMethodException) { return null; }
        }
    }
}
