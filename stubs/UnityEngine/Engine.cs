// Stand-in for the Unity player's scene loading and frame loop (not Unity): Awake once when the
// scene is loaded or an object is instantiated, Start before a behaviour's first Update, then each
// frame Update and LateUpdate of every behaviour whose object is active in the hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Engine {
        private static List<GameObject> roots = new List<GameObject>();

        // Call after the scene's fields are set.
        public static void LoadScene(params GameObject[] sceneRoots) {
            roots = sceneRoots.ToList();
            Awake(sceneRoots);
        }

        public static void RunFrame() {
            List<MonoBehaviour> behaviours = roots.SelectMany(Behaviours).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => !behaviour.started)) {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours) {
                Call(behaviour, "Update");
            }
            foreach (MonoBehaviour behaviour in behaviours) {
                Call(behaviour, "LateUpdate");
            }
        }

        internal static void Awake(params GameObject[] objects) {
            foreach (MonoBehaviour behaviour in objects.SelectMany(Behaviours).ToList()) {
                Call(behaviour, "Awake");
            }
        }

        private static IEnumerable<MonoBehaviour> Behaviours(GameObject go) {
            if (!go.activeSelf) {
                return Enumerable.Empty<MonoBehaviour>();
            }
            return go.components.OfType<MonoBehaviour>()
                .Concat(go.transform.children.SelectMany(child => Behaviours(child.gameObject)));
        }

        private static void Call(MonoBehaviour behaviour, string method) {
            if (!behaviour || !behaviour.gameObject.activeInHierarchy) {
                return;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            MethodInfo info = behaviour.GetType().GetMethod(method, flags, null, Type.EmptyTypes, null);
            info?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
