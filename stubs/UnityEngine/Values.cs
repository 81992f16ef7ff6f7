// Stand-in for Unity's value types and maths (not Unity): Vector2, Vector3, Color, Mathf, Random;
// only the members that src/ and example/ call.
namespace UnityEngine {
    public struct Vector2 {
        public float x;
        public float y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0, 0); } }

        public static Vector2 operator +(Vector2 a, Vector2 b) {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b) {
            return new Vector2(a.x - b.x, a.y - b.y);
        }
    }

    /// <summary>
    /// Vector3 here has only its three fields and a constructor, unlike Unity's, which also has
    /// arithmetic operators and constants such as zero.
    /// </summary>
    public struct Vector3 {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Color {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black { get { return new Color(0, 0, 0, 1); } }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    public static class Mathf {
        public static float Min(float a, float b) {
            return System.Math.Min(a, b);
        }

        public static int Abs(int value) {
            return System.Math.Abs(value);
        }
    }

    public static class Random {
        private static System.Random state = new System.Random();

        public static void InitState(int seed) {
            state = new System.Random(seed);
        }
    }
}
