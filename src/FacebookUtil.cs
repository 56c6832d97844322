using System.Collections.Generic;
using Facebook.MiniJSON;

/// <summary>
/// Reads the Graph answers that FacebookHelper asks for.
/// </summary>
public static class FacebookUtil {

	/// <summary>
	/// The me query answers {"friends":{"data":[...]},"invitable_friends":{"data":[...]}}; both lists
	/// are joined, each entry a dictionary with id, first_name and last_name. An answer without them
	/// gives an empty list.
	/// </summary>
	public static List<object> DeserializeJSONFriends(string response) {
		List<object> friends = new List<object>();
		Dictionary<string, object> me = Json.Deserialize(response) as Dictionary<string, object>;
		if (me == null) {
			return friends;
		}
		foreach (string key in new string[] { "friends", "invitable_friends" }) {
			if (me.TryGetValue(key, out object section) && section is Dictionary<string, object> part
				&& part.TryGetValue("data", out object data) && data is List<object> list) {
				friends.AddRange(list);
			}
		}
		return friends;
	}
}
