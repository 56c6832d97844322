// Stand-in for the Facebook SDK's FB: a local sign-in (the profile file named by GAME_FB_PROFILE), Graph "me" answers from it, dialogs answered from their arguments, and canvas payments that never pay.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Facebook.MiniJSON;

namespace Facebook
{
    /// <summary>
    /// Settings: GAME_FB_PROFILE, the path of a JSON profile {"id","first_name","last_name","friends":{"data":[..]},
    /// "invitable_friends":{"data":[..]}}; without it nobody can sign in. GAME_FB_CANCEL=1 makes the share and
    /// app-request dialogs answer as cancelled. Callbacks are called at once.
    /// </summary>
    public static class FB
    {
        static Dictionary<string, object> profile;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return profile != null; } }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
        {
            // onHideUnity and authResponse are ignored and onInitComplete runs before Init
            // returns, while the SDK's Init calls back only once the SDK has loaded.
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void LogInWithReadPermissions(string permissions, FacebookDelegate callback)
        {
            string path = Environment.GetEnvironmentVariable("GAME_FB_PROFILE");
            var user = !string.IsNullOrEmpty(path) && File.Exists(path) ? Json.Deserialize(File.ReadAllText(path)) as Dictionary<string, object> : null;
            if (user == null || !(user.GetValueOrDefault("id") is string id))
            {
                Answer(callback, Failed("not signed in"));
                return;
            }
            profile = user;
            Answer(callback, new FBResult(Json.Serialize(new Dictionary<string, object> { { "user_id", id }, { "permissions", permissions } })));
        }

        /// <summary>Answers GET "[/vX.Y]/me[?fields=a,b.limit(n).fields(..),..]" with the profile, cut to the top-level fields asked for.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate callback)
        {
            if (!IsLoggedIn) { Answer(callback, Failed("not signed in")); return; }
            string[] parts = query.Split('?', 2);
            string path = parts[0].Trim('/');
            if (path.StartsWith("v") && path.Contains('/')) path = path.Substring(path.IndexOf('/') + 1);
            if (method != HttpMethod.GET || path != "me") { Answer(callback, Failed("unsupported request " + method + " " + query)); return; }

            string fields = parts.Length > 1 ? parts[1].Split('&').Where(p => p.StartsWith("fields=")).Select(p => Uri.UnescapeDataString(p.Substring(7))).FirstOrDefault() : null;
            Dictionary<string, object> answer = fields == null ? profile : new Dictionary<string, object>();
            if (fields != null)
            {
                int depth = 0, start = 0;
                for (int i = 0; i <= fields.Length; i++)
                {
                    char c = i < fields.Length ? fields[i] : ',';
                    if (c == '(' || c == '{') depth++;
                    else if (c == ')' || c == '}') depth--;
                    else if (c == ',' && depth == 0)
                    {
                        string name = fields.Substring(start, i - start).Split('.', '(', '{')[0].Trim();
                        if (profile.TryGetValue(name, out object value)) answer[name] = value;
                        start = i + 1;
                    }
                }
            }
            Answer(callback, new FBResult(Json.Serialize(answer)));
        }

        public static void ShareLink(string contentURL, string contentTitle, string contentDescription, string photoURL, FacebookDelegate callback)
        {
            // contentURL, contentTitle, contentDescription and photoURL are ignored here, and no
            // dialog is shown, while the SDK's ShareLink opens a share dialog with them.
            if (!IsLoggedIn) Answer(callback, Failed("not signed in"));
            else if (Cancelling) Answer(callback, new FBResult("{\"cancelled\":true}"));
            else Answer(callback, new FBResult(Json.Serialize(new Dictionary<string, object> { { "postId", profile["id"] + "_" + NewId() } })));
        }

        /// <summary>Sends the request to the given ids, which must all be the user's friends or invitable friends.</summary>
        public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients,
                                      string data, string title, FacebookDelegate callback)
        {
            // filters, excludeIds, maxRecipients, data and title are ignored here, while the SDK's
            // request dialog uses filters, excludeIds and maxRecipients to limit whom the user can
            // pick.
            if (!IsLoggedIn) { Answer(callback, Failed("not signed in")); return; }
            if (Cancelling) { Answer(callback, new FBResult("{\"cancelled\":true}")); return; }
            var known = new[] { "friends", "invitable_friends" }
                .Select(k => (profile.GetValueOrDefault(k) as Dictionary<string, object>)?.GetValueOrDefault("data") as List<object>)
                .Where(l => l != null).SelectMany(l => l).OfType<Dictionary<string, object>>().Select(f => f.GetValueOrDefault("id") as string);
            if (to == null || to.Length == 0 || to.Except(known).Any()) { Answer(callback, Failed("no recipients or not a friend")); return; }
            Answer(callback, new FBResult(Json.Serialize(new Dictionary<string, object> { { "request", NewId() }, { "to", to.ToList() } })));
        }

        public static class Canvas
        {
            /// <summary>Billing stand-in: the payment is never completed.</summary>
            public static void Pay(string product, string action, int quantity, int? quantityMin, int? quantityMax,
                                   string requestId, string pricepointId, string testCurrency, FacebookDelegate callback)
            {
                UnityEngine.Debug.Log("Facebook payment not completed: " + product);
                Answer(callback, new FBResult("{\"error_code\":\"payment_not_completed\",\"error_message\":\"the payment was not completed\"}", "the payment was not completed"));
            }
        }

        static bool Cancelling { get { return Environment.GetEnvironmentVariable("GAME_FB_CANCEL") == "1"; } }

        /// <summary>A dialog or call that could not go on; like a cancelled dialog it carries "cancelled".</summary>
        static FBResult Failed(string error)
        {
            return new FBResult(Json.Serialize(new Dictionary<string, object> { { "cancelled", true }, { "error_message", error } }), error);
        }

        static string NewId() { return RandomNumberGenerator.GetInt32(100000000, int.MaxValue).ToString(); }

        static void Answer(FacebookDelegate callback, FBResult result)
        {
            if (callback != null) callback(result);
        }
    }
}
