// Stand-in for the Unity engine: 2D bodies that move by their velocity (contacts come from the host),
// colliders, and renderers, particles, animators and audio that keep their values and draw or play nothing.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }

    public enum CollisionDetectionMode2D { Discrete, Continuous }

    public class Rigidbody2D : Component
    {
        private RigidbodyConstraints2D constraintsField;
        private Vector2 force;
        private float torque;

        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float gravityScale { get; set; } = 1f;
        public bool isKinematic { get; set; }
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }

        // A frozen axis also stops the body's motion along it.
        public RigidbodyConstraints2D constraints
        {
            get { return constraintsField; }
            set { constraintsField = value; Freeze(); }
        }

        public void AddForce(Vector2 value, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic) return;
            if (mode == ForceMode2D.Impulse) velocity += value / mass; else force += value;
        }

        public void AddTorque(float value, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic) return;
            if (mode == ForceMode2D.Impulse) angularVelocity += value / Inertia * Mathf.Rad2Deg; else torque += value;
        }

        /// <summary>
        /// Inertia is always a sixth of the mass in this stub, whereas Unity works out a body's
        /// rotational inertia from the shapes of its attached colliders unless it is set by hand.
        /// </summary>
        private float Inertia { get { return mass / 6f; } }

        private void Freeze()
        {
            Vector2 v = velocity;
            if ((constraintsField & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0f;
            if ((constraintsField & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0f;
            velocity = v;
            if ((constraintsField & RigidbodyConstraints2D.FreezeRotation) != 0) angularVelocity = 0f;
        }

        internal void Simulate(float dt)
        {
            if (!isKinematic)
            {
                // Gravity here is always 9.81 straight down, scaled by gravityScale, whereas Unity
                // takes it from the project's Physics2D.gravity setting.
                velocity += (new Vector2(0f, -9.81f) * gravityScale + force / mass) * dt;
                angularVelocity += torque / Inertia * Mathf.Rad2Deg * dt;
            }
            force = Vector2.zero;
            torque = 0f;
            Freeze();
            transform.position += (Vector3)(velocity * dt);
            if (angularVelocity != 0f) transform.rotation = transform.rotation * Quaternion.Euler(0f, 0f, angularVelocity * dt);
        }
    }

    public class PhysicsMaterial2D : Object { }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }
    }

    public class BoxCollider2D : Collider2D { }

    public class CircleCollider2D : Collider2D { }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public Collider2D collider { get; internal set; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public float startWidth { get; set; }
    }

    public class ParticleSystem : Component
    {
        public float startSpeed { get; set; }
        public void Play() { }
    }

    public class Animator : Behaviour
    {
        public void Play(string stateName, int layer, float normalizedTime) { }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    // Plays nothing; each play, stop and pause is printed with its clip.
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;

        private void Print(string what, AudioClip played)
        {
            Console.WriteLine("[audio] " + what + " " + (played == null ? "nothing" : played.name) + (loop ? " (loop)" : "") + " pitch " + pitch.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture));
        }

        public void Play() { Print("play", clip); }
        public void Stop() { Print("stop", clip); }
        public void Pause() { Print("pause", clip); }
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) { Print("play once", oneShot); }
    }

    // A blank image of its size; EncodeToPNG writes a real PNG file of it.
    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public byte[] EncodeToPNG()
        {
            var pixels = new MemoryStream();
            using (var zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
                for (int y = 0; y < height; y++) zlib.Write(new byte[1 + width * 4], 0, 1 + width * 4);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new MemoryStream();
            WriteInt(header, width);
            WriteInt(header, height);
            header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            WriteChunk(png, "IHDR", header.ToArray());
            WriteChunk(png, "IDAT", pixels.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteInt(Stream stream, int value)
        {
            stream.Write(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }, 0, 4);
        }

        private static void WriteChunk(Stream png, string type, byte[] data)
        {
            WriteInt(png, data.Length);
            byte[] typeAndData = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) typeAndData[i] = (byte)type[i];
            data.CopyTo(typeAndData, 4);
            png.Write(typeAndData, 0, typeAndData.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in typeAndData)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            WriteInt(png, (int)~crc);
        }
    }
}
