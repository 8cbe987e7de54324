// Plain stand-in for the Facebook SDK, not the SDK itself: login signs in the profile whose JSON file
// FB_PROFILE names (id, first_name, last_name, friends [{id, name}]), or is cancelled when none is
// set; "/me" answers from that profile; a share is printed and answered with a post id. Answers come
// in the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult { }

    public interface IGraphResult : IResult { }

    public interface IShareResult : IResult { }

    class Result : ILoginResult, IGraphResult, IShareResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
    }

    public static class FB
    {
        static JsonElement? profile;
        static int posts;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => profile != null;

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            onInitComplete();
        }

        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            string path = Environment.GetEnvironmentVariable("FB_PROFILE");
            if (string.IsNullOrEmpty(path))
            {
                Answer(callback, new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" });
                return;
            }
            profile = JsonDocument.Parse(File.ReadAllText(path)).RootElement;
            Answer(callback, new Result { RawResult = "{\"user_id\":\"" + Field("id") + "\"}" });
        }

        public static void LogOut() => profile = null;

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            if (profile == null || !query.StartsWith("/me"))
            {
                Answer(callback, new Result { Error = "Not signed in, or not /me: " + query });
                return;
            }
            List<object> friends = profile.Value.GetProperty("friends").EnumerateArray()
                .Select(f => (object)new Dictionary<string, object> { ["id"] = f.GetProperty("id").GetString(), ["name"] = f.GetProperty("name").GetString() })
                .ToList();
            Answer(callback, new Result
            {
                RawResult = profile.Value.GetRawText(),
                ResultDictionary = new Dictionary<string, object>
                {
                    ["id"] = Field("id"),
                    ["first_name"] = Field("first_name"),
                    ["last_name"] = Field("last_name"),
                    ["friends"] = new Dictionary<string, object> { ["data"] = friends }
                }
            });
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            Console.WriteLine("Facebook share: " + contentTitle + " | " + contentDescription + " | " + contentURL + " | " + photoURL);
            Answer(callback, new Result { RawResult = "{\"postId\":\"" + Field("id") + "_" + ++posts + "\"}" });
        }

        /// <summary>The SDK answers in a later frame.</summary>
        static void Answer<T>(FacebookDelegate<T> callback, Result result) where T : IResult =>
            UnityEngine.Engine.Later(() => callback((T)(IResult)result));

        static string Field(string name) => profile.Value.GetProperty(name).GetString();
    }
}
