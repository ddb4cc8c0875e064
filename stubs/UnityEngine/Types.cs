// Plain stand-in for the Unity engine: values, input, cameras, renderers and colliders, as the game's
// scripts use them. Nothing is drawn and there is no physics engine.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public void Set(float newX, float newY, float newZ) { x = newX; y = newY; z = newZ; }
        public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public override string ToString() => FormattableString.Invariant($"({x}, {y}, {z})");
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        // Tells the host to quit.
        public static void Quit() => Host.quit = true;
    }

    public enum KeyCode { Backspace = 8, Space = 32 }

    public static class Input
    {
        public static Vector3 mousePosition => Host.mouse;
        // True in the one frame after the host pressed the key.
        public static bool GetKeyDown(KeyCode key) => Host.keys.Contains(key);
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        // Plain projection: the screen's origin sits at the camera's x and y, one unit a pixel.
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + position;
    }

    public class Material : Object { }
    public class Sprite : Object { }

    public class Renderer : Component
    {
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    // A box of 1 by 1 around its object's position.
    public class BoxCollider2D : Behaviour { }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }
}
