// Plain stand-in for the game server ("Node_APi"), not the real server: JSON over HTTP POST on
// 127.0.0.1 (port 4042 unless given another), with users, best scores and challenges kept in memory.
// Every answer has isSuccess, and response when it is false; a wrong access_token is refused.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

public sealed class NodeApiServer
{
    sealed class User
    {
        public string Name, Token;
        public int Best10, Best20;
    }

    sealed class Challenge
    {
        public int Id, ByScore, Option;
        public int? ToScore;
        public string By, To;
        public bool Declined;
    }

    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, User> users = new Dictionary<string, User>();
    readonly List<Challenge> challenges = new List<Challenge>();

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 4042;
        new NodeApiServer(port);
        Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + "/Node_APi/");
        Thread.Sleep(Timeout.Infinite);
    }

    public NodeApiServer(int port)
    {
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/Node_APi/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Stop() => listener.Close();

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (HttpListenerException)
            {
                return;
            }
            JsonObject answer;
            try
            {
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                answer = Answer(context.Request.Url.Segments.Last(), JsonNode.Parse(body).AsObject());
            }
            catch (Exception e)
            {
                answer = Fail("Bad request: " + e.Message);
            }
            byte[] reply = Encoding.UTF8.GetBytes(answer.ToJsonString());
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(reply);
            context.Response.Close();
        }
    }

    JsonObject Answer(string endpoint, JsonObject request)
    {
        if (endpoint == "login")
        {
            string id = Text(request, "fb_id");
            if (!users.TryGetValue(id, out User user)) users[id] = user = new User();
            user.Name = Text(request, "name");
            user.Token = Guid.NewGuid().ToString("N");
            return Ok("user", new JsonObject { ["access_token"] = user.Token, ["highScore_10"] = user.Best10, ["highScore_20"] = user.Best20 });
        }
        string me = Text(request, endpoint == "SendChallenge" ? "by_frnd_fb_id" : endpoint == "RecieveChallenges" ? "to_frnd_fb_id" : "fb_id");
        if (!users.TryGetValue(me, out User player) || player.Token != Text(request, "access_token"))
        {
            return Fail("Invalid access token");
        }
        switch (endpoint)
        {
            case "Updatehighscore":
                int score = Number(request, "highscore");
                if (Number(request, "second") == 10) player.Best10 = Math.Max(player.Best10, score);
                else player.Best20 = Math.Max(player.Best20, score);
                return Ok();
            case "SendChallenge":
                challenges.Add(new Challenge { Id = challenges.Count + 1, By = me, To = Text(request, "to_frnd_fb_id"), ByScore = Number(request, "score"), Option = Number(request, "game_option") });
                return Ok();
            case "RecieveChallenges":
                return Ok("challenges_list", List(challenges.Where(c => c.To == me && Open(c)).Select(c => new JsonObject
                {
                    ["id"] = c.Id, ["by_frnd_fb_id"] = c.By, ["by_fb_id_frnd_name"] = users[c.By].Name,
                    ["by_frnd_fb_id_score"] = c.ByScore, ["game_option"] = c.Option
                })));
            case "DeclineChallenge":
            case "AcceptChallenge":
                Challenge challenge = challenges.FirstOrDefault(c => c.Id == Number(request, "challenge_id") && c.To == me && Open(c));
                if (challenge == null) return Fail("No such challenge");
                if (endpoint == "DeclineChallenge") challenge.Declined = true;
                else challenge.ToScore = Number(request, "score");
                return Ok();
            case "ChallengeRecord":
                IEnumerable<Challenge> played = challenges.Where(c => c.ToScore != null);
                return Ok("challenges_list", new JsonObject
                {
                    ["challenges_by_me"] = List(played.Where(c => c.By == me).Select(c => Record(c, player, users[c.To], c.ByScore, c.ToScore.Value))),
                    ["challenges_by_other"] = List(played.Where(c => c.To == me).Select(c => Record(c, player, users[c.By], c.ToScore.Value, c.ByScore)))
                });
            default:
                return Fail("Unknown endpoint " + endpoint);
        }
    }

    static bool Open(Challenge c) => !c.Declined && c.ToScore == null;

    static JsonObject Record(Challenge c, User me, User other, int myScore, int hisScore) => new JsonObject
    {
        ["fb_name"] = other.Name, ["score_by_me"] = myScore, ["score_by_him"] = hisScore, ["game_option"] = c.Option,
        ["winner"] = myScore > hisScore ? me.Name : myScore < hisScore ? other.Name : "tie"
    };

    static JsonArray List(IEnumerable<JsonObject> items) => new JsonArray(items.ToArray<JsonNode>());

    static string Text(JsonObject request, string key) => request[key]?.ToString();

    /// <summary>The scripts send numbers as JSON strings; either is taken.</summary>
    static int Number(JsonObject request, string key) => int.Parse(request[key].ToString());

    static JsonObject Ok(string key = null, JsonNode value = null)
    {
        JsonObject answer = new JsonObject { ["isSuccess"] = true };
        if (key != null) answer[key] = value;
        return answer;
    }

    static JsonObject Fail(string response) => new JsonObject { ["isSuccess"] = false, ["response"] = response };
}
