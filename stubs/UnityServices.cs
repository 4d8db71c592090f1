// Stand-in for the Unity engine's devices and services: Camera.main, Input (the mouse, set by the
// host), PlayerPrefs (kept in a file), and audio, whose device stand-in prints each clip it plays.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The first enabled camera in the scene.
        /// </summary>
        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled); }
        }
    }

    /// <summary>
    /// Mouse button 0 and its position; the host sets buttonHeld and mousePosition before a frame,
    /// and the edges are worked out per frame.
    /// </summary>
    public static class Input
    {
        public static bool buttonHeld;
        public static Vector3 mousePosition;
        static bool wasHeld;
        static bool down;
        static bool up;

        public static bool GetMouseButton(int button) { return button == 0 && buttonHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        internal static void step()
        {
            down = buttonHeld && !wasHeld;
            up = !buttonHeld && wasHeld;
            wasHeld = buttonHeld;
        }

        internal static void clear()
        {
            buttonHeld = wasHeld = down = up = false;
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Ints by key, kept in the text file at filePath (a "key=value" line each) when Save runs.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string filePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, int> values;

        static Dictionary<string, int> stored()
        {
            if (null == values)
            {
                values = new Dictionary<string, int>();
                if (File.Exists(filePath))
                {
                    foreach (string line in File.ReadAllLines(filePath).Where(l => l.Contains('=')))
                    {
                        values[line.Substring(0, line.LastIndexOf('='))] = int.Parse(line.Substring(line.LastIndexOf('=') + 1));
                    }
                }
            }
            return values;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return stored().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            stored()[key] = value;
        }

        public static void Save()
        {
            File.WriteAllLines(filePath, stored().Select(p => p.Key + "=" + p.Value));
        }

        /// <summary>
        /// Forgets what is in memory, as a restart does: the next read comes from the file.
        /// </summary>
        internal static void reload()
        {
            values = null;
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// The sound device's stand-in: prints the name of each clip it plays.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }
}
