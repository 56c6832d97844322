// The host's part: the typed commands that stand for a player's input (click, type, key, hold, release, wait, show, quit),
// `add` for the editor's "add component" of the debug scenes' components, and `peer` for another online player (in the lobby
// and in the race).
using System;
using System.Collections.Generic;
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

        /// <summary>The store's answers: only the billing stand-ins give them (unpaid), never a player's click.</summary>
        static readonly string[] storeAnswers = { "ItemGrid.onItemPurchaseConfirmed", "ItemGrid.onPurchaseConfirmed", "ItemGrid.onPurchaseConfirmed_facebook" };

        /// <summary>The components of the debug scenes, which `add` puts on a new object.</summary>
        static readonly string[] debugComponents = { "TestPhoton", "TestRushChat", "TestSendRequest", "TestSaveLoad", "TestGuiLabel", "TestTurn",
            "TestTurret", "AddForceTest", "CarCameraTest", "TestingLoadscene", "SFXTester", "ParticlePlayback", "ReporterGUI" };

        /// <summary>Each racing peer's last car state (lane, place, speed), which its client keeps sending.</summary>
        readonly Dictionary<PhotonPlayer, (int x, float z, float speed)> streams = new Dictionary<PhotonPlayer, (int, float, float)>();
        float sinceSent;

        public Host(TextWriter output)
        {
            this.output = output;
            EngineHost.fixedStep += SendStates;
        }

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
                case "add":
                    Add(rest);
                    break;
                case "peer":
                    Peer(words.ElementAtOrDefault(1), (words.ElementAtOrDefault(2) ?? "").Split(' '));
                    break;
                default:
                    output.WriteLine("unknown command " + words[0] + " (click, type, key, hold, release, wait, show, add, peer, quit)");
                    break;
            }
            return !Application.quitRequested;
        }

        void Click(string target, string arg)
        {
            string[] parts = (target ?? "").Split('.');
            string[] type = parts[0].Split('[', ']'); // Type[n]: the n-th component of that type (from 0)
            int index = type.Length > 1 && int.TryParse(type[1], out int n) ? n : 0;
            GameObject named = GameObject.Find(type[0]);
            if (parts.Length == 2 && storeAnswers.Any(a => a == type[0] + "." + parts[1]
                || named != null && named.GetComponents<MonoBehaviour>().Any(c => a == c.GetType().Name + "." + parts[1])))
                output.WriteLine(target + " is the store's answer: only the store gives it, and it answers unpaid");
            else if (parts.Length != 2 || !EngineHost.Invoke(type[0], parts[1], arg, index))
                output.WriteLine("no handler " + target);
            EngineHost.Frame();
        }

        /// <summary>The editor's "add component" for a debug scene's component: a new object in the loaded scene holding it, its
        /// fields filled as the scene builders fill them, then one frame.</summary>
        void Add(string typeName)
        {
            Type type = debugComponents.Contains(typeName) ? typeof(PlayerCar).Assembly.GetType(typeName) : null;
            if (type == null) { output.WriteLine("no debug component " + typeName); return; }
            GameObject go = Scene.Node(typeName);
            go.SetActive(false); // wakes once its parts are on, as a loaded scene does
            Scene.Fill(go.AddComponent(type));
            go.SetActive(true);
            EngineHost.Frame();
        }

        /// <summary>Another player, through the room server's host calls: `peer join name [room]` enters the local
        /// player's room (or a new room of that name, as its first player), `peer ready name` sets that player's "isReady",
        /// `peer leave name` leaves the room;
        /// in the race, `peer race name` loads it there (its scene and car ready, its "_Player" arrives: car 0 with the
        /// rocket, main gun and back gun), `peer move name x z speed` sets its car's lane, place and speed (its client sends its last state
        /// at the view's send rate until the next move or its leaving), and
        /// `peer rpc name Target.method [word...]` sends that RPC to the view of Target (a component type or an object's
        /// name), each word a string argument (a word with commas, a string array).</summary>
        void Peer(string act, string[] args)
        {
            PhotonPlayer other = PhotonNetwork.otherPlayers.FirstOrDefault(p => p.name == args[0]);
            GameObject car = other != null ? GameObject.Find(other.name) : null;
            if (act == "join")
            {
                PhotonPlayer joined = PhotonHost.AddRemotePlayer(args[0], args.Length > 1 ? PhotonHost.CreateRemoteRoom(args[1], PhotonNetwork.lobby, 5) : PhotonNetwork.room);
                // Its client takes the lowest start place that no one else in the room holds, as MultiplayerPan.OnJoinedRoom does.
                int id = 0;
                while (args.Length == 1 && (id == PhotonMain.mPlayerId || PhotonNetwork.otherPlayers.Any(p => p != joined && id.Equals(p.customProperties["playerId"])))) id++;
                PhotonHost.SetRemoteProperties(joined, new Hashtable { { "playerId", id } });
            }
            else if (act == "ready" && other != null) PhotonHost.SetRemoteProperties(other, new Hashtable { { "isReady", true } });
            else if (act == "leave" && other != null)
            {
                streams.Remove(other);
                PhotonHost.RemoveRemotePlayer(other);
            }
            else if (act == "race" && other != null)
            {
                PhotonHost.SetRemoteProperties(other, new Hashtable { { PhotonMain.KeyIsSceneLoaded, true }, { PhotonMain.KeyIsCarSpawned, true } });
                CarStats stat = CarInfo.listCars[0];
                Vector3 pos = PhotonMain.list_startPos[(int)other.customProperties["playerId"]];
                PhotonHost.InstantiateAs(other, "_Player", pos, Quaternion.identity, new object[] { new[] { 0, 100, 2, 4, 5, stat.techPower, stat.stunPower },
                    pos, other.name, new[] { stat.getConvertedAccel(), stat.getConvertedTopSpeed(), stat.techPower * 0.2f + 7 } });
                streams[other] = ((int)pos.x, pos.z, 0f);
            }
            else if (act == "move" && car != null && args.Length == 4)
                SendState(car, streams[other] = (int.Parse(args[1]), Num(args[2]), Num(args[3])));
            else if (act == "rpc" && other != null && args.Length > 1)
            {
                string[] to = args[1].Split('.');
                PhotonView view = (Scene.Find(to[0])?.gameObject ?? GameObject.Find(to[0]))?.GetComponent<PhotonView>();
                if (view == null) output.WriteLine("no peer rpc target " + args[1]);
                else PhotonHost.SendRpcAs(other, view.viewID, to[1], args.Skip(2).Select(a => a.Contains(',') ? a.Split(',') : (object)a).ToArray());
            }
            else output.WriteLine("no peer " + act + " " + args[0]);
            EngineHost.Frame();
        }

        /// <summary>The racing peers' clients send their last state ten times a second (PUN's send rate), while their cars are in the scene.</summary>
        void SendStates(float step)
        {
            if ((sinceSent += step) < 0.1f) return;
            sinceSent = 0f;
            foreach (var stream in streams.ToArray())
            {
                GameObject car = GameObject.Find(stream.Key.name);
                if (car != null) SendState(car, stream.Value);
                else streams.Remove(stream.Key);
            }
        }

        static void SendState(GameObject car, (int x, float z, float speed) state)
        {
            PhotonHost.Serialize(car.GetComponent<PhotonView>().viewID, state.x, state.z, Quaternion.identity, Time.timeSinceLevelLoad,
                false, false, true, state.speed, 100, false, false, false, false, false);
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
