// The host's part: the typed commands that stand for a player's input (click, type, key, hold, release, wait, show, quit),
// and `peer` for another online player (in the lobby and in the race).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Example
{
    public class Host
    {
        readonly TextWriter output;

        public Host(TextWriter output) { this.output = output; }

        /// <summary>Runs one command line; false when the program should stop.</summary>
        public bool Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            string rest = words.Length > 1 ? string.Join(" ", words.Skip(1)) : null;
            switch (words[0])
            {
                case "quit":
                    return false;
                case "wait":
                    EngineHost.Run(float.Parse(rest ?? "0", CultureInfo.InvariantCulture));
                    break;
                case "show":
                    output.Write(Show());
                    break;
                case "click":
                    Click(words.ElementAtOrDefault(1), words.ElementAtOrDefault(2));
                    break;
                case "type":
                    Type(words.ElementAtOrDefault(1), words.ElementAtOrDefault(2) ?? "");
                    break;
                case "key":
                case "hold":
                case "release":
                    if (!Enum.TryParse(rest, true, out KeyCode key)) { output.WriteLine("unknown key " + rest); break; }
                    if (words[0] != "release") Input.PressKey(key);
                    if (words[0] == "key") EngineHost.Frame();
                    if (words[0] != "hold") Input.ReleaseKey(key);
                    EngineHost.Frame();
                    break;
                case "peer":
                    Peer(words.ElementAtOrDefault(1), (words.ElementAtOrDefault(2) ?? "").Split(' '));
                    break;
                default:
                    output.WriteLine("unknown command " + words[0] + " (click, type, key, hold, release, wait, show, peer, quit)");
                    break;
            }
            return !Application.quitRequested;
        }

        void Click(string target, string arg)
        {
            string[] parts = (target ?? "").Split('.');
            string[] type = parts[0].Split('[', ']'); // Type[n]: the n-th component of that type (from 0)
            int index = type.Length > 1 && int.TryParse(type[1], out int n) ? n : 0;
            if (parts.Length != 2 || !EngineHost.Invoke(type[0], parts[1], arg, index))
                output.WriteLine("no handler " + target);
            EngineHost.Frame();
        }

        /// <summary>Another player, through the room server's host calls: `peer join name [room]` enters the local
        /// player's room (or a new room of that name, as its first player), `peer ready name` sets that player's "isReady",
        /// `peer leave name` leaves the room;
        /// in the race, `peer race name` loads it there (its scene and car ready, its "_Player" arrives: car 0 with the
        /// rocket, main gun and back gun), `peer move name x z speed` streams its car's lane, place and speed, and
        /// `peer rpc name Target.method [word...]` sends that RPC to the view of Target (a component type or an object's
        /// name), each word a string argument (a word with commas, a string array).</summary>
        void Peer(string act, string[] args)
        {
            PhotonPlayer other = PhotonNetwork.otherPlayers.FirstOrDefault(p => p.name == args[0]);
            GameObject car = other != null ? GameObject.Find(other.name) : null;
            if (act == "join") PhotonHost.AddRemotePlayer(args[0], args.Length > 1 ? PhotonHost.CreateRemoteRoom(args[1], null, 5) : PhotonNetwork.room);
            else if (act == "ready" && other != null) PhotonHost.SetRemoteProperties(other, new Hashtable { { "isReady", true } });
            else if (act == "leave" && other != null) PhotonHost.RemoveRemotePlayer(other);
            else if (act == "race" && other != null)
            {
                PhotonHost.SetRemoteProperties(other, new Hashtable { { PhotonMain.KeyIsSceneLoaded, true }, { PhotonMain.KeyIsCarSpawned, true } });
                CarStats stat = CarInfo.listCars[0];
                Vector3 pos = PhotonMain.list_startPos[Array.IndexOf(PhotonNetwork.playerList, other)];
                PhotonHost.InstantiateAs(other, "_Player", pos, Quaternion.identity, new object[] { new[] { 0, 100, 2, 4, 5, stat.techPower, stat.stunPower },
                    pos, other.name, new[] { stat.getConvertedAccel(), stat.getConvertedTopSpeed(), stat.techPower * 0.2f + 7 } });
            }
            else if (act == "move" && car != null && args.Length == 4)
                PhotonHost.Serialize(car.GetComponent<PhotonView>().viewID, int.Parse(args[1]), Num(args[2]), Quaternion.identity, Time.timeSinceLevelLoad,
                    false, false, true, Num(args[3]), 100, false, false, false, false, false);
            else if (act == "rpc" && other != null && args.Length > 1)
            {
                string[] to = args[1].Split('.');
                GameObject target = Scene.Find(to[0])?.gameObject ?? GameObject.Find(to[0]);
                PhotonHost.SendRpcAs(other, target.GetComponent<PhotonView>().viewID, to[1], args.Skip(2).Select(a => a.Contains(',') ? a.Split(',') : (object)a).ToArray());
            }
            else output.WriteLine("no peer " + act + " " + args[0]);
            EngineHost.Frame();
        }

        static float Num(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

        void Type(string target, string text)
        {
            string[] parts = (target ?? "").Split('.');
            Component c = parts.Length == 2 ? Scene.Find(parts[0]) : null;
            FieldInfo f = c?.GetType().GetField(parts[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object value = f?.GetValue(c);
            if (value is UIInput input) input.value = text;
            else if (f != null && f.FieldType == typeof(string)) f.SetValue(c, text);
            else { output.WriteLine("no input " + target); return; }
            EngineHost.Frame();
        }

        /// <summary>The active scene's visible labels, then the player's purse.</summary>
        public static string Show()
        {
            var text = new StringWriter();
            text.WriteLine("scene " + EngineHost.loadedLevelName);
            foreach (UILabel label in EngineHost.SceneObjects().SelectMany(g => g.GetComponents<UILabel>()))
                if (label.isVisible && !string.IsNullOrEmpty(label.text))
                    text.WriteLine(Path(label.transform) + ": " + label.text.Replace("\n", " | "));
            // Bars and markers the scene names (a gauge's fill, a marker's place on its meter), and sliders.
            foreach (UISprite bar in EngineHost.SceneObjects().SelectMany(g => g.GetComponents<UISprite>()))
                if (bar.isVisible && bar.spriteName != "")
                    text.WriteLine(Path(bar.transform) + ": (" + bar.spriteName + ") " + Math.Round(bar.fillAmount * 100) + "%"
                        + (bar.transform.localPosition == Vector3.zero ? "" : FormattableString.Invariant($" at {bar.transform.localPosition.x:0},{bar.transform.localPosition.y:0}")));
            // What is on the road, by the tags the scripts test (a tagged part under a same-tagged object counts once);
            // for up to three of a kind, their lanes (x) and how far ahead of the player car they are.
            Vector3 me = PlayerCar.instance != null ? PlayerCar.instance.transform.position : Vector3.zero;
            var road = EngineHost.SceneObjects().Where(g => g.activeInHierarchy && g.tag != "Untagged" && g.tag != "MainCamera"
                && (g.transform.parent == null || g.transform.parent.gameObject.tag != g.tag)).GroupBy(g => g.tag)
                .Select(t => t.Key + " " + t.Count() + (PlayerCar.instance == null || t.Count() > 3 ? "" : " ("
                    + string.Join(" ", t.Select(g => FormattableString.Invariant($"{(int)Math.Round(g.transform.position.x)},{(int)Math.Round(g.transform.position.z - me.z):+0;-0;+0}"))) + ")"));
            if (road.Any()) text.WriteLine("on the road: " + string.Join(", ", road));
            foreach (UISlider slider in EngineHost.SceneObjects().SelectMany(g => g.GetComponents<UISlider>()))
                if (slider.gameObject.activeInHierarchy && !(slider is UIScrollBar)) text.WriteLine(Path(slider.transform) + ": " + Math.Round(slider.value * 100) + "%");
            text.Write(Game.Purse());
            return text.ToString();
        }

        static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }
    }
}
