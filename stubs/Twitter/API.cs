// Stand-in for the Twitter plugin's API: a local PIN sign-in (request token, a printed PIN, an access token for that PIN) and tweets accepted for the tokens it issued.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Twitter
{
    public delegate void RequestTokenCallback(bool success, RequestTokenResponse response);
    public delegate void AccessTokenCallback(bool success, AccessTokenResponse response);
    public delegate void PostTweetCallback(bool success);

    /// <summary>
    /// Everything stays in this process: each callback runs on its routine's first MoveNext, and
    /// PostTweet only checks the text and the tokens issued here, where the plugin makes web
    /// requests to Twitter.
    /// </summary>
    public static class API
    {
        static readonly Dictionary<string, string> pins = new Dictionary<string, string>();
        static readonly Dictionary<string, AccessTokenResponse> issued = new Dictionary<string, AccessTokenResponse>();

        public static IEnumerator GetRequestToken(string consumerKey, string consumerSecret, RequestTokenCallback callback)
        {
            var response = new RequestTokenResponse { Token = NewToken(), TokenSecret = NewToken() };
            pins[response.Token] = null;
            callback(true, response);
            yield break;
        }

        /// <summary>The page shows the player a PIN for the request token; here it goes to standard output.</summary>
        public static void OpenAuthorizationPage(string requestToken)
        {
            if (requestToken == null || !pins.ContainsKey(requestToken)) return;
            string pin = RandomNumberGenerator.GetInt32(1000000, 10000000).ToString();
            pins[requestToken] = pin;
            Console.WriteLine("Twitter PIN for " + requestToken + ": " + pin);
        }

        public static IEnumerator GetAccessToken(string consumerKey, string consumerSecret, string requestToken, string pin, AccessTokenCallback callback)
        {
            if (requestToken != null && pin != null && pins.TryGetValue(requestToken, out string shown) && shown != null && shown == pin.Trim())
            {
                pins.Remove(requestToken);
                var access = new AccessTokenResponse
                {
                    Token = NewToken(), TokenSecret = NewToken(),
                    UserId = RandomNumberGenerator.GetInt32(100000000, int.MaxValue).ToString(), ScreenName = "player"
                };
                issued[access.Token] = access;
                callback(true, access);
            }
            else callback(false, null);
            yield break;
        }

        public static IEnumerator PostTweet(string text, string consumerKey, string consumerSecret, AccessTokenResponse response, PostTweetCallback callback)
        {
            bool ok = response != null && response.Token != null && issued.TryGetValue(response.Token, out AccessTokenResponse access)
                && access.TokenSecret == response.TokenSecret && !string.IsNullOrWhiteSpace(text);
            callback(ok);
            yield break;
        }

        static string NewToken() { return Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant(); }
    }
}
