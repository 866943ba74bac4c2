// Stand-in for Unity's UnityEngine (not the engine itself): physics bodies, camera, audio,
// animation, rendering, saved data and the log. No physics solver, sound or drawing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag, gravityScale = 1, mass = 1;
        public void AddForce(Vector2 force) { velocity = velocity + force * (0.02f / mass); }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class Collision2D
    {
        public readonly GameObject gameObject;
        public Transform transform => gameObject.transform;
        public Collision2D(GameObject other) { gameObject = other; }
    }

    // Orthographic size 5 on the 1920 x 1080 screen: 108 pixels a unit, centred on the camera.
    public class Camera : Behaviour
    {
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            return new Vector3(Screen.width / 2f + offset.x * 108, Screen.height / 2f + offset.y * 108, offset.z);
        }
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) { Debug.Log("play " + clip.name); }
    }

    public class AnimationClip : Object
    {
        public float length = 1;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public string state, trigger;
        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetTrigger(string name) { trigger = name; }
        public void Play(string stateName) { state = stateName; }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
            new[] { new AnimatorClipInfo { clip = new AnimationClip() } };
    }

    // Nothing is drawn.
    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }
}
