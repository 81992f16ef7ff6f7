// Stand-in for the Unity engine's object model (not Unity): objects, components, behaviours, the
// hierarchy of transforms, Instantiate and Destroy; only the members that src/ and example/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        public string name;
        internal bool destroyed;

        // A destroyed object, like a missing one, tests false.
        public static implicit operator bool(Object obj) {
            return obj is not null && !obj.destroyed;
        }

        // Copies the object's whole GameObject with its components and children under parent;
        // a copied button's listeners that pointed into the original point into the copy.
        public static T Instantiate<T>(T original, Transform parent) where T : Object {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = GameObject.Of(original).Copy(copies);
            copy.transform.SetParent(parent);
            foreach (Component component in copy.AllComponents()) {
                component.Remap(copies);
            }
            Engine.Awake(copy);
            return (T)copies[original];
        }

        /// <summary>
        /// Takes effect at once and, given a component, destroys its whole GameObject and children;
        /// Unity waits until the end of the frame and destroys only the component it is given.
        /// </summary>
        public static void Destroy(Object obj) {
            GameObject go = GameObject.Of(obj);
            go.transform.SetParent(null);
            foreach (Component component in go.AllComponents()) {
                component.destroyed = true;
                component.gameObject.destroyed = true;
            }
        }
    }

    public class GameObject : Object {
        private bool active = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name) {
            this.name = name;
            // Every object gets a RectTransform in this stub; in Unity a plain new GameObject gets
            // a Transform.
            transform = AddComponent<RectTransform>();
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            active = value;
        }

        /// <summary>
        /// No Awake runs here when a component is added; Unity runs it at once on an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        internal static GameObject Of(Object obj) {
            return obj as GameObject ?? ((Component)obj).gameObject;
        }

        internal IEnumerable<Component> AllComponents() {
            return components.Concat(transform.children.SelectMany(child => child.gameObject.AllComponents()));
        }

        internal GameObject Copy(Dictionary<Object, Object> copies) {
            GameObject copy = (GameObject)MemberwiseClone();
            copies[this] = copy;
            copy.components = components.Select(component => component.CopyTo(copy, copies)).ToList();
            copy.transform = (Transform)copies[transform];
            copy.transform.parent = null;
            copy.transform.children = new List<Transform>();
            foreach (Transform child in transform.children) {
                child.gameObject.Copy(copies).transform.SetParent(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        internal Component CopyTo(GameObject owner, Dictionary<Object, Object> copies) {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copies[this] = copy;
            return copy;
        }

        internal virtual void Remap(Dictionary<Object, Object> copies) {
        }
    }

    // Awake, Start, Update and LateUpdate are found by name and run by Engine.
    public class MonoBehaviour : Component {
        internal bool started;
    }

    public class Transform : Component, IEnumerable {
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// Only a direct child's exact name matches here; Unity's Find also takes slash-separated
        /// paths.
        /// </summary>
        public Transform Find(string childName) {
            return children.FirstOrDefault(child => child.gameObject.name == childName);
        }

        public void SetParent(Transform newParent) {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public IEnumerator GetEnumerator() {
            return children.ToList().GetEnumerator();
        }
    }

    public class RectTransform : Transform {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }

    public class Canvas : Component {
    }

    // A renderer is not rebuilt: the line's points are taken and not drawn.
    public class LineRenderer : Component {
        public int positionCount;

        public void SetPosition(int index, Vector3 position) {
        }
    }

    public class Sprite : Object {
    }

    public class TextAsset : Object {
        public string text;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute {
    }
}
