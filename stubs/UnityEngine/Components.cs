// Stand-in for the Unity engine: the animator, camera, renderers, sound, input, player prefs, the
// device and scene loading, with only the members that the game's scripts and the example call.
// There is no renderer, and what the device would do is written to the output. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps its parameters; an animation event that the scene gives a trigger, or the clip that
    /// plays on start (trigger null), sends its method to the object after the clip's length. A
    /// trigger is taken at the animator's next update, and a reset before then clears it.
    /// </summary>
    public class Animator : Behaviour
    {
        private class Event { public string trigger, method; public float time; }
        private readonly List<Event> events = new List<Event>();
        private readonly List<Event> playing = new List<Event>();
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly List<string> triggers = new List<string>();
        private readonly List<string> pending = new List<string>();

        public void AddEvent(string trigger, float time, string method)
        {
            events.Add(new Event { trigger = trigger, time = time, method = method });
        }

        public void SetTrigger(string name) { pending.Add(name); }

        public void ResetTrigger(string name) { pending.RemoveAll(t => t == name); }

        public void SetBool(string name, bool value) { bools[name] = value; }

        private void Start() { SetTrigger(null); }

        private void Update()
        {
            foreach (string name in pending)
            {
                triggers.Add(name);
                playing.AddRange(events.Where(e => e.trigger == name).Select(e => new Event { trigger = name, time = e.time, method = e.method }));
            }
            pending.Clear();
            foreach (var e in playing.ToArray())
                if ((e.time -= Time.deltaTime) <= 0 && playing.Remove(e)) gameObject.SendMessage(e.method);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Color backgroundColor;

        public static Camera main
        {
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class TrailRenderer : Renderer
    {
        public float time;
        public bool emitting;
    }

    public class AudioClip : Object { }

    /// <summary>Each sound played writes one line to the output.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() { Engine.Write("sound: " + (clip == null ? name : clip.name)); }
        public void PlayOneShot(AudioClip clip) { Engine.Write("sound: " + clip.name); }
        public void Stop() { }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }

    public static class Handheld
    {
        public static void Vibrate() { Engine.Write("vibrate"); }
    }

    public enum SystemLanguage { English, Turkish, Unknown }

    public static class Application
    {
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "tr": return SystemLanguage.Turkish;
                    case "en": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static void OpenURL(string url) { Engine.Write("open url: " + url); }

        public static void Quit()
        {
            Engine.Write("quit");
            Engine.quit = true;
        }
    }

    /// <summary>Kept in a file of "key=value" lines, written on every change.</summary>
    public static class PlayerPrefs
    {
        public static string path = "playerprefs.txt";

        private static Dictionary<string, string> Read()
        {
            return File.Exists(path)
                ? File.ReadAllLines(path).Select(l => l.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1])
                : new Dictionary<string, string>();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Read().TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return int.TryParse(GetString(key, null), out int value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Replaces the world with the scene that the host registered at that build index, on the next frame.</summary>
        public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(sceneBuildIndex); }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) { listeners.Add(call); }
        public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public readonly Events.UnityEvent onClick = new Events.UnityEvent();

        /// <summary>What a click through the event system does: nothing unless the button is active, enabled and interactable.</summary>
        public bool Click()
        {
            if (!gameObject.activeInHierarchy || !enabled || !interactable) return false;
            onClick.Invoke();
            Engine.EndFrame();
            return true;
        }
    }
}
