// D1: the debug scenes' components, each built as its debug scene holds it and run by the engine, and the helpers
// that no job calls yet.
using System;
using System.IO;
using CurveExtended;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class DebugTests : TestKit
    {
        static void Press(KeyCode key)
        {
            Input.PressKey(key);
            EngineHost.Frame();
            Input.ReleaseKey(key);
        }

        public override void Dispose()
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            Environment.SetEnvironmentVariable("GAME_PLATFORM", null);
            base.Dispose();
        }

        [Fact]
        public void MoversTurnSpinPushAndFollow()
        {
            // TestTurn eases a lane (3) per key, D right, A left; AddForceTest pushes its body forward once; the loading
            // spinner turns; TestTurret does nothing; TraceOpponent eases to 8.8 above and 10 behind its target, x at 0.
            var car = Scene.Add<TestTurn>("Car");
            var box = Scene.Add<Rigidbody>("Box");
            box.gameObject.AddComponent<AddForceTest>();
            var loading = Scene.Add<TestingLoadscene>("Loading");
            Scene.Fill(loading);
            var turret = Scene.Add<TestTurret>("Turret");
            var opponent = Scene.Node("Opponent").transform;
            opponent.position = new Vector3(3f, 1f, 50f);
            var trace = Scene.Add<TraceOpponent>("TraceCamera");
            trace.target = opponent;

            EngineHost.Frame();
            Press(KeyCode.D);
            EngineHost.Run(1.5f);
            Assert.Equal(3f, car.transform.position.x, 2);
            Press(KeyCode.A);
            Press(KeyCode.A);
            EngineHost.Run(3f);
            Assert.Equal(-3f, car.transform.position.x, 2);
            Assert.True(box.transform.position.z > 10f, "pushed forward: " + box.transform.position);
            // The loading spinner turns 30 degrees a tick of 0.1 s (six frames of 0.02 s, as float time adds up).
            float spun = loading.rotator.localEulerAngles.z;
            EngineHost.Run(0.12f);
            Assert.Equal((spun + 30f) % 360f, loading.rotator.localEulerAngles.z, 1);
            Assert.Equal(Vector3.zero, turret.transform.position);
            Assert.Equal(new Vector3(0f, 9.8f, 40f).ToString(), trace.transform.position.ToString());
            Assert.Empty(EngineHost.errors);
        }

        [Fact]
        public void CameraFollowsThePlayerCar()
        {
            // CarCameraTest keeps 8.8 above the player car and 5 + speed/37 behind it; the car (its driving and name
            // tags off) is parked at 100 km/h.
            Scene.Add<InputV3>("_InputSensor");
            var tags = Scene.Add<NametagManager>("NametagManager");
            Scene.Fill(tags);
            tags.enabled = false;
            var player = Scene.Node("Player");
            player.AddComponent<AI_CarTurn>();
            var car = player.AddComponent<PlayerCar>();
            car.enabled = false;
            player.transform.position = new Vector3(0f, 0.5f, 100f);
            PlayerCar.state.currentSpeed = 100f / 3.6f;
            var camera = Scene.Add<CarCameraTest>("_Main Camera");
            EngineHost.Run(1f);
            Assert.Equal(new Vector3(0f, 9.3f, 100f - 7.7f).ToString(), camera.transform.position.ToString());
            Assert.Empty(EngineHost.errors);
        }

        [Fact]
        public void LabelsParticlesSoundsLogAndSave()
        {
            // TestGuiLabel shows the text it is given; ParticlePlayback: L stops, K plays; SFXTester: N next clip, M bomb
            // effect and clip; ReporterGUI draws the reporter (its Close button shuts it); TestSaveLoad logs the saved list.
            var label = Scene.Add<UILabel>("DebugLabel");
            label.gameObject.AddComponent<TestGuiLabel>();
            var sparks = Scene.Add<ParticleSystem>("Sparks");
            sparks.gameObject.AddComponent<ParticlePlayback>();
            var sfx = Scene.Add<AudioSource>("SFX").gameObject.AddComponent<SFXTester>();
            sfx.listClip = new[] { new AudioClip("boom", 1f), new AudioClip("bang", 1f) };
            Scene.Fill(sfx);
            var reporter = Scene.Add<Reporter>("Reporter");
            reporter.gameObject.AddComponent<ReporterGUI>();
            string saved = Path.Combine(dataDir, "ES2");
            Directory.CreateDirectory(saved);
            File.WriteAllLines(Path.Combine(saved, "myInt.txt"), new[] { "4", "2" });
            Scene.Add<TestSaveLoad>("SaveLoad");

            EngineHost.Frame();
            TestGuiLabel.setText("all players ready");
            Assert.Equal("all players ready", label.text);
            Assert.Contains("System.Collections.Generic.List`1[System.Int32]", Debug.log);
            Press(KeyCode.L);
            Assert.False(sparks.isPlaying);
            Press(KeyCode.K);
            Assert.True(sparks.isPlaying);
            Press(KeyCode.N);
            Press(KeyCode.M);
            Assert.True(sfx.bombEffect.isPlaying);
            Assert.Equal("bang", sfx.GetComponent<AudioSource>().clip.name);
            Assert.True(sfx.GetComponent<AudioSource>().isPlaying);
            Assert.True(reporter.drawnLines > 0);
            GUI.pressedButton = "Close";
            EngineHost.Frame();
            Assert.False(reporter.show);
            Assert.Empty(EngineHost.errors);
        }

        [Fact]
        public void ServerComponentsAskTheStandIns()
        {
            // TestPhoton: C connects, O sets the player's "key" property; TestSendRequest registers and logs in at the
            // web server stand-in; RushChat (mobile) cannot connect without GAME_IRC_SERVER; TestRushChat loads level 0.
            PhotonHost.Reset();
            Scene.Add<TestPhoton>("Photon");
            Press(KeyCode.C);
            EngineHost.Run(0.1f);
            Press(KeyCode.O);
            Assert.Equal(false, PhotonNetwork.player.customProperties["key"]);
            Assert.Contains("photon connected?True", Debug.log);
            PhotonHost.Reset();

            StartServer();
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", settings["GAME_SERVER_URL"]);
            var request = Scene.Add<TestSendRequest>("Request");
            request.SendRegistrationRequest();
            EngineHost.Run(0.1f);
            request.SendLoginRequest();
            EngineHost.Run(0.1f);
            Assert.Contains("successfully registered", Debug.log);
            Assert.Contains("successfully login", Debug.log);

            Environment.SetEnvironmentVariable("GAME_PLATFORM", "Android");
            var chat = Scene.Add<RushChat>("RushChat");
            Scene.Fill(chat);
            chat.gameObject.AddComponent<TestRushChat>();
            EngineHost.Frame();
            EngineHost.Invoke("RushChat", "Connect", null);
            Assert.Contains("Couldn't connect! Reason: no IRC server configured", Debug.log);
            Environment.SetEnvironmentVariable("GAME_PLATFORM", null);
            EngineHost.Invoke("TestRushChat", "onLoadSceneBtn", null);
            EngineHost.Frame();
            Assert.Equal("TitleScreen", EngineHost.loadedLevelName);
            Assert.Empty(EngineHost.errors);
        }

        [Fact]
        public void HelpersDoWhatTheirNamesSay()
        {
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5.Md5Sum("abc"));
            Keyframe stepped = KeyframeUtil.GetNew(1f, 2f, TangentMode.Stepped);
            Assert.Equal(float.PositiveInfinity, stepped.inTangent);
            Assert.Equal(TangentMode.Stepped, KeyframeUtil.GetKeyTangentMode(stepped, 1));
            Keyframe mixed = KeyframeUtil.GetNew(0f, 0f, TangentMode.Linear, TangentMode.Smooth);
            Assert.Equal(TangentMode.Linear, KeyframeUtil.GetKeyTangentMode(mixed, 0));
            Assert.Equal(TangentMode.Smooth, KeyframeUtil.GetKeyTangentMode(mixed, 1));
            var curve = new LinearCurve();
            curve.addKey(new LinearCurve.CurveKey(1f, 2f));
            curve.addKey(new LinearCurve.CurveKey(3f, 6f));
            Assert.Equal(4f, curve.evaluate(2f));
            Assert.Equal(6f, curve.evaluate(3f));
            var table = new MultiKeyDictionary<string, int, float>();
            table["lane"][2] = 0.5f;
            Assert.True(table.ContainsKey("lane", 2));
            Assert.False(table.ContainsKey("lane", 3));
            Assert.False(table.ContainsKey("road", 2));
        }
    }
}
