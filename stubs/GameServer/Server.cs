// Stand-in for the game's server: registration, sign, action count, auth, ranking and chat kept in memory, and a recorder for posts to outside hosts (Slack, VOC).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace GameServer
{
    public sealed class Server : IDisposable
    {
        sealed class User
        {
            public string Uuid;
            public string PushToken;
            public string Country;
            public string Nick;
            public long ActionCount;
            public string Token = string.Empty;
            public string Auth;
            public string AccessId;
            public readonly Dictionary<string, int> Floors = new Dictionary<string, int>();
        }

        static readonly JsonSerializerOptions sJson = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        readonly HttpListener mListener = new HttpListener();
        readonly object mLock = new object();
        readonly Dictionary<string, User> mUsers = new Dictionary<string, User>();
        readonly List<Dictionary<string, object>> mChat = new List<Dictionary<string, object>>();
        readonly List<Dictionary<string, object>> mRecorded = new List<Dictionary<string, object>>();
        Thread mThread;

        public Server(int port)
        {
            Port = port;
            mListener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public int Port { get; private set; }

        public void Start()
        {
            mListener.Start();
            mThread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
            mThread.Start();
        }

        public void Dispose()
        {
            if (mListener.IsListening) mListener.Stop();
            mListener.Close();
        }

        void Loop()
        {
            while (mListener.IsListening)
            {
                HttpListenerContext context;
                try { context = mListener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                try { Handle(context); }
                catch (Exception e) { Answer(context, 500, "text/plain", e.Message); }
            }
        }

        void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            byte[] body;
            using (var stream = new MemoryStream())
            {
                request.InputStream.CopyTo(stream);
                body = stream.ToArray();
            }
            string path = request.Url.AbsolutePath.Trim('/');
            string first = path.Split('/')[0];
            NameValueCollection p = HttpUtility.ParseQueryString(request.Url.Query);
            if ((request.ContentType ?? "").StartsWith("application/x-www-form-urlencoded"))
                p.Add(HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body)));

            object answer;
            lock (mLock)
            {
                if (first.Contains("."))
                {
                    mRecorded.Add(new Dictionary<string, object>
                    {
                        ["method"] = request.HttpMethod,
                        ["path"] = "/" + path,
                        ["content_type"] = request.ContentType ?? "",
                        ["body"] = Encoding.UTF8.GetString(body),
                    });
                    Answer(context, 200, "text/plain", "ok");
                    return;
                }
                switch (first)
                {
                    case "regist": answer = Regist(p); break;
                    case "sign": answer = Sign(p); break;
                    case "action_count": answer = ActionCount(p); break;
                    case "auth": answer = Auth(p); break;
                    case "ranking": answer = request.HttpMethod == "GET" ? RankingList(p) : Ranking(p); break;
                    case "chat": answer = request.HttpMethod == "GET" ? new Dictionary<string, object> { ["result"] = 0, ["messages"] = mChat } : Chat(p); break;
                    case "recorded": answer = mRecorded; break;
                    default: Answer(context, 404, "text/plain", "not found"); return;
                }
                Answer(context, 200, "application/json", JsonSerializer.Serialize(answer, sJson));
            }
        }

        static void Answer(HttpListenerContext context, int status, string type, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = type + "; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        static Dictionary<string, object> Result(int result)
        {
            return new Dictionary<string, object> { ["result"] = result };
        }

        static string NewKey() { return Guid.NewGuid().ToString("N"); }

        User Find(NameValueCollection p)
        {
            string uuid = p["uuid"];
            return uuid != null && mUsers.TryGetValue(uuid, out User user) ? user : null;
        }

        // A known unique id keeps its user; otherwise a known push token finds its user; otherwise a new user.
        object Regist(NameValueCollection p)
        {
            string token = p["token"] ?? "";
            User user = Find(p) ?? (token.Length > 0 ? mUsers.Values.FirstOrDefault(u => u.PushToken == token) : null);
            if (user == null)
            {
                user = new User { Uuid = NewKey(), Nick = "Player" + (mUsers.Count + 1) };
                mUsers[user.Uuid] = user;
            }
            user.PushToken = token;
            user.Country = p["country"] ?? "";
            var answer = Result(0);
            answer["uuid"] = user.Uuid;
            return answer;
        }

        // The result is 0, or -4 when the client's token is not the last one issued, or -2 when its
        // action count is below the stored one; the setting GAME_SERVER_SIGN_RESULT forces a code.
        object Sign(NameValueCollection p)
        {
            User user = Find(p);
            if (user == null) return Result(-1);
            long.TryParse(p["action_count"], out long count);
            string token = p["token"] ?? "";
            int result;
            string forced = Environment.GetEnvironmentVariable("GAME_SERVER_SIGN_RESULT");
            if (!string.IsNullOrEmpty(forced)) result = int.Parse(forced);
            else if (token.Length > 0 && user.Token.Length > 0 && token != user.Token) result = -4;
            else if (count < user.ActionCount) result = -2;
            else result = 0;

            var answer = Result(result);
            answer["nick"] = user.Nick;
            answer["time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            answer["action_count"] = user.ActionCount;
            if (result == 0 || result == -7)
            {
                user.Token = NewKey();
                answer["token"] = user.Token;
            }
            answer["days3"] = 1;
            answer["week"] = 1;
            answer["daily"] = 1;
            answer["autosell"] = 1;
            return answer;
        }

        int CheckToken(User user, NameValueCollection p)
        {
            if (user == null) return -1;
            return (p["token"] ?? "") == user.Token ? 0 : -4;
        }

        object ActionCount(NameValueCollection p)
        {
            User user = Find(p);
            int result = CheckToken(user, p);
            if (result == 0 && long.TryParse(p["action_count"], out long count)) user.ActionCount = count;
            return Result(result);
        }

        object Auth(NameValueCollection p)
        {
            User user = Find(p);
            int result = CheckToken(user, p);
            var answer = Result(result);
            if (result != 0) return answer;
            user.Auth = NewKey();
            if (user.AccessId == null) user.AccessId = "C" + user.Uuid.Substring(0, 12);
            answer["auth"] = user.Auth;
            answer["access_id"] = user.AccessId;
            return answer;
        }

        // Keeps each dungeon's best floor and answers the player's rank in each dungeon sent.
        object Ranking(NameValueCollection p)
        {
            User user = Find(p);
            if (user == null || p["access_id"] != user.AccessId) return Result(-1);
            if (!string.IsNullOrEmpty(p["nick"])) user.Nick = p["nick"];
            var floors = JsonSerializer.Deserialize<Dictionary<string, int>>(p["floors"] ?? "{}");
            var ranks = new Dictionary<string, int>();
            foreach (KeyValuePair<string, int> pair in floors)
            {
                if (!user.Floors.TryGetValue(pair.Key, out int best) || pair.Value > best) user.Floors[pair.Key] = pair.Value;
                int floor = user.Floors[pair.Key];
                ranks[pair.Key] = 1 + mUsers.Values.Count(u => u.Floors.TryGetValue(pair.Key, out int f) && f > floor);
            }
            var answer = Result(0);
            answer["rank"] = ranks;
            return answer;
        }

        object RankingList(NameValueCollection p)
        {
            string dungeon = p["dungeon"] ?? "";
            var answer = Result(0);
            answer["list"] = mUsers.Values.Where(u => u.Floors.ContainsKey(dungeon)).OrderByDescending(u => u.Floors[dungeon])
                .Select(u => new Dictionary<string, object> { ["nick"] = u.Nick, ["floor"] = u.Floors[dungeon] }).ToList();
            return answer;
        }

        object Chat(NameValueCollection p)
        {
            string auth = p["auth"] ?? "";
            User user = auth.Length > 0 ? mUsers.Values.FirstOrDefault(u => u.Auth == auth) : null;
            if (user == null) return Result(-1);
            mChat.Add(new Dictionary<string, object>
            {
                ["nick"] = user.Nick,
                ["message"] = p["message"] ?? "",
                ["whisper"] = p["whisper"] == "1",
                ["receiver"] = p["receiver"] ?? "",
                ["time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
            });
            return Result(0);
        }
    }
}
