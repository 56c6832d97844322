// Stand-in for the game's web server scripts (login, register, index (a test's register), ES2, epochTime, leaderboard, leaderboardQ, getMsg, sendMsg, baseVersion .php): accounts, scores, cloud saves and messages.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

public class GameSite
{
    // The same value as the game's Queries.secretKey (src/Queries.cs), which signs every request; the server keeps its own copy.
    const string SecretKey = "YOUR_SECRET_KEY";

    // GAME_SERVER_EPOCH_OFFSET: seconds added to the server's clock (epochTime.php, the leaderboard's day, message dates).
    readonly long epochOffset = EnvInt("GAME_SERVER_EPOCH_OFFSET", 0);

    public class Account
    {
        public int Id { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }
        public int Point { get; set; }       // career points: the sum of all posts
        public int DailyPoint { get; set; }  // the sum of the posts made on DailyDay
        public long DailyDay { get; set; }   // server day (epoch days, UTC) of DailyPoint
        public int CarWreck { get; set; }    // cars wrecked: the sum of all posts
        public int Meter { get; set; }       // best distance: the largest post
    }

    public class Message
    {
        public int Id { get; set; }
        public string To { get; set; }
        public string Sender { get; set; }
        public string Text { get; set; }
        public string Date { get; set; }
    }

    public class State
    {
        public int NextUserId { get; set; } = 1;
        public int NextMessageId { get; set; } = 1;
        public List<Account> Accounts { get; set; } = new List<Account>();
        public Dictionary<string, string> Saves { get; set; } = new Dictionary<string, string>();
        public List<Message> Messages { get; set; } = new List<Message>(); // not yet fetched by getMsg.php
    }

    readonly string dataFile;
    readonly State state;

    public GameSite(string dataFile)
    {
        this.dataFile = dataFile;
        state = dataFile != null && File.Exists(dataFile)
            ? JsonSerializer.Deserialize<State>(File.ReadAllText(dataFile))
            : new State();
    }

    static int EnvInt(string name, int fallback)
    {
        string text = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(text) ? fallback : int.Parse(text, CultureInfo.InvariantCulture);
    }

    void Save()
    {
        if (dataFile != null)
            File.WriteAllText(dataFile, JsonSerializer.Serialize(state, new JsonSerializerOptions { WriteIndented = true }));
    }

    long Now() { return DateTimeOffset.UtcNow.ToUnixTimeSeconds() + epochOffset; }
    long Today() { return Now() / 86400; }

    // The reply to a request target ("/dir/name.php?a=1&b=2") and its form body ("c=3"), or null for an unknown path (404).
    // The password and a cloud save (which holds it) are read from the form body alone, never from the URL.
    public string Answer(string target, string form)
    {
        int mark = target.IndexOf('?');
        string path = mark < 0 ? target : target.Substring(0, mark);
        Dictionary<string, string> q = new Dictionary<string, string>();
        Fields(mark < 0 ? "" : target.Substring(mark + 1), q);
        q.Remove("password");
        q.Remove("data");
        Fields(form, q);
        lock (state)
        {
            switch (path.Substring(path.LastIndexOf('/') + 1))
            {
                case "login.php": return Login(q);
                case "register.php": return Register(q);
                case "index.php": return Register(q).Split(',')[0]; // TestSendRequest's register: "register success"
                case "ES2.php": return CloudSave(q);
                case "epochTime.php": return Now().ToString(CultureInfo.InvariantCulture);
                case "baseVersion.php": return int.MaxValue.ToString(CultureInfo.InvariantCulture); // the version check's server always refuses: newer than any game
                case "leaderboard.php": return PostScore(q);
                case "leaderboardQ.php": return QueryBoard(q);
                case "getMsg.php": return GetMessages(q);
                case "sendMsg.php": return SendMessage(q);
                default: return null;
            }
        }
    }

    static void Fields(string pairs, Dictionary<string, string> q)
    {
        foreach (string pair in pairs.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            string name = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
            q[name] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
        }
    }

    static string Get(Dictionary<string, string> q, string name)
    {
        string value;
        return q.TryGetValue(name, out value) ? value : "";
    }

    // The callers' MD5.Md5Sum: lowercase hex of the UTF-8 bytes.
    static bool HashOk(Dictionary<string, string> q, string signed)
    {
        return Get(q, "hash") == Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(signed + SecretKey)));
    }

    // Some callers sign the escaped text: WWW.EscapeURL, which is form escaping (WebUtility.UrlEncode).
    static string Esc(string s) { return WebUtility.UrlEncode(s); }

    Account Find(string username)
    {
        return state.Accounts.Find(a => a.Username == username);
    }

    // LoginMenu.PostLogin: hash = md5(username + password + key), replies "true", "false" or "user not found".
    string Login(Dictionary<string, string> q)
    {
        string user = Get(q, "username"), pass = Get(q, "password");
        if (!HashOk(q, user + pass)) return "invalid hash";
        Account account = Find(user);
        if (account == null) return "user not found";
        return account.Password == pass ? "true" : "false";
    }

    // LoginMenu.PostRegister: hash = md5(username + password + key), replies "register success,<id>".
    string Register(Dictionary<string, string> q)
    {
        string user = Get(q, "username"), pass = Get(q, "password");
        if (!HashOk(q, user + pass)) return "invalid hash";
        if (user.Length == 0 || pass.Length == 0) return "missing username or password";
        if (Find(user) != null) return "username already taken";
        Account account = new Account { Id = state.NextUserId++, Username = user, Password = pass, Email = Get(q, "email") };
        state.Accounts.Add(account);
        Save();
        return "register success," + account.Id;
    }

    // SaveDataManager: mode=upload|download, user, hash = md5(user + key), data; replies "upload success", the save, or "no save".
    string CloudSave(Dictionary<string, string> q)
    {
        string user = Get(q, "user");
        if (!HashOk(q, user)) return "invalid hash";
        switch (Get(q, "mode"))
        {
            case "upload":
                state.Saves[user] = Get(q, "data");
                Save();
                return "upload success";
            case "download":
                string save;
                return state.Saves.TryGetValue(user, out save) ? save : "no save";
            default:
                return "invalid mode";
        }
    }

    // The leaderboard callers: hash = md5(escaped username + escaped password + key), and the account's password.
    string CheckAccount(Dictionary<string, string> q, out Account account)
    {
        string user = Get(q, "username"), pass = Get(q, "password");
        account = null;
        if (!HashOk(q, Esc(user) + Esc(pass))) return "invalid hash";
        Account found = Find(user);
        if (found == null) return "user not found";
        if (found.Password != pass) return "wrong password";
        account = found;
        return null;
    }

    int DailyPoint(Account a) { return a.DailyDay == Today() ? a.DailyPoint : 0; }

    // SinglePlayerFinish/MultiplayerFinish: carwreck, meter, dailypoint, point of one race; replies "success".
    string PostScore(Dictionary<string, string> q)
    {
        Account a;
        string refused = CheckAccount(q, out a);
        if (refused != null) return refused;
        int carwreck, meter, daily, point;
        if (!int.TryParse(Get(q, "carwreck"), out carwreck) || !int.TryParse(Get(q, "meter"), out meter)
            || !int.TryParse(Get(q, "dailypoint"), out daily) || !int.TryParse(Get(q, "point"), out point))
            return "invalid score";
        a.DailyPoint = DailyPoint(a) + daily;
        a.DailyDay = Today();
        a.Point += point;
        a.CarWreck += carwreck;
        a.Meter = Math.Max(a.Meter, meter);
        Save();
        return "success";
    }

    // column = point|dailypoint|carwreck|meter; querytype 1: rows rankmin.. (range of them), 2: range rows around my rank,
    // each "rank,score,username", joined by "..."; 0: "rank,record" of my own record; -1: "rank,record" of the record
    // sent in the parameter named by the column. Every account is ranked, by score then by age.
    string QueryBoard(Dictionary<string, string> q)
    {
        Account me;
        string refused = CheckAccount(q, out me);
        if (refused != null) return refused;
        string column = Get(q, "column");
        Func<Account, int> score = column switch
        {
            "point" => a => a.Point,
            "dailypoint" => DailyPoint,
            "carwreck" => a => a.CarWreck,
            "meter" => a => a.Meter,
            _ => null
        };
        if (score == null) return "invalid column";
        List<Account> ranked = state.Accounts.OrderByDescending(score).ThenBy(a => a.Id).ToList();
        int myRank = ranked.IndexOf(me) + 1;
        int rankMin, range;
        int.TryParse(Get(q, "rankmin"), out rankMin);
        int.TryParse(Get(q, "range"), out range);
        switch (Get(q, "querytype"))
        {
            case "0":
                return myRank + "," + score(me);
            case "-1":
                double record;
                if (!double.TryParse(Get(q, column), NumberStyles.Float, CultureInfo.InvariantCulture, out record))
                    return "invalid record";
                return (1 + ranked.Count(a => score(a) > record)) + "," + (int)record;
            case "1":
                return Rows(ranked, score, Math.Max(1, rankMin), range);
            case "2":
                return Rows(ranked, score, Math.Max(1, myRank - range / 2), range);
            default:
                return "invalid querytype";
        }
    }

    static string Rows(List<Account> ranked, Func<Account, int> score, int first, int count)
    {
        return string.Join("...", ranked.Skip(first - 1).Take(count)
            .Select((a, i) => (first + i) + "," + score(a) + "," + a.Username));
    }

    // InboxGrid.checkForMessage: hash = md5(escaped username + key); the messages not fetched yet, each
    // "id TaGp text TaGp date TaGp sender" (no spaces), joined by "tAgM"; they are then gone from the server.
    string GetMessages(Dictionary<string, string> q)
    {
        string user = Get(q, "username");
        if (!HashOk(q, Esc(user))) return "invalid hash";
        List<Message> mine = state.Messages.FindAll(m => m.To == user);
        if (mine.Count == 0) return "";
        state.Messages.RemoveAll(m => m.To == user);
        Save();
        return string.Join("tAgM", mine.Select(m => m.Id + "TaGp" + m.Text + "TaGp" + m.Date + "TaGp" + m.Sender));
    }

    // ReplyPan.composeMsg: username (to), msg, sender, hash = md5(escaped username + key); replies "sent".
    string SendMessage(Dictionary<string, string> q)
    {
        string to = Get(q, "username"), text = Get(q, "msg"), sender = Get(q, "sender");
        if (!HashOk(q, Esc(to))) return "invalid hash";
        if (to.Length == 0 || text.Length == 0 || sender.Length == 0) return "missing username, msg or sender";
        string date = DateTimeOffset.FromUnixTimeSeconds(Now()).ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
        state.Messages.Add(new Message { Id = state.NextMessageId++, To = to, Sender = sender, Text = text, Date = date });
        Save();
        return "sent";
    }
}
