// Plain stand-in for the Unity engine, not Unity itself: values, the log, PlayerPrefs in a file,
// WWW as a real HTTP POST, and the application's links and quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// This stub always reports a local-network connection. Unity reports the device's actual
        /// state.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// This stub only logs the URL, where Unity opens it. The tests read this log line to check
        /// the links.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        public static void Quit() => Engine.quit = true;
    }

    /// <summary>Kept in PLAYERPREFS_FILE (else PlayerPrefs.txt), a key, a type and a value a line.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string[] line in File.ReadAllLines(FilePath).Select(l => l.Split('\t', 3)))
                        prefs[line[0]] = line[1] == "int" ? int.Parse(line[2]) : line[2];
                return prefs;
            }
        }

        public static string GetString(string key) => Prefs.TryGetValue(key, out object value) && value is string text ? text : "";
        public static int GetInt(string key) => Prefs.TryGetValue(key, out object value) && value is int number ? number : 0;
        public static void SetString(string key, string value) => Set(key, value);
        public static void SetInt(string key, int value) => Set(key, value);

        public static void DeleteKey(string key)
        {
            Prefs.Remove(key);
            Save();
        }

        static void Set(string key, object value)
        {
            Prefs[key] = value;
            Save();
        }

        /// <summary>
        /// The file is rewritten on every Set and DeleteKey. Unity writes prefs on Save or on quit.
        /// </summary>
        public static void Save() =>
            File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + (p.Value is int ? "\tint\t" : "\tstring\t") + p.Value));
    }

    /// <summary>A real HTTP POST, done when made; text is the body, empty on failure.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public readonly string text = "";

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            ByteArrayContent content = new ByteArrayContent(postData);
            foreach (KeyValuePair<string, string> header in headers) content.Headers.TryAddWithoutValidation(header.Key, header.Value);
            try
            {
                text = client.PostAsync(url, content).Result.Content.ReadAsStringAsync().Result;
            }
            catch (Exception e)
            {
                Debug.Log("WWW " + url + ": " + e.GetBaseException().Message);
            }
        }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }
}
