// Stand-in for Unity's UI components (not Unity): Image, Text, Button and ScrollRect; only the
// members that src/ and example/ call. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {
    public class Image : Component {
        public Sprite sprite;
        public Color color;
    }

    public class Text : Component {
        public string text;
    }

    // 1 is the top of the list, 0 the bottom.
    public class ScrollRect : Component {
        public float verticalNormalizedPosition = 1;
    }

    public class Button : Component {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent {
            internal List<Action> calls = new List<Action>();

            public void AddListener(Action call) {
                calls.Add(call);
            }

            public void Invoke() {
                foreach (Action call in calls.ToArray()) {
                    call();
                }
            }
        }

        internal override void Remap(Dictionary<Object, Object> copies) {
            List<Action> calls = onClick.calls;
            onClick = new ButtonClickedEvent();
            foreach (Action call in calls) {
                Object copy = null;
                if (call.Target is Object target) {
                    copies.TryGetValue(target, out copy);
                }
                onClick.AddListener(copy ? (Action)call.Method.CreateDelegate(typeof(Action), copy) : call);
            }
        }
    }
}
