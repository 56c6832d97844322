// The debug scenes' components, each put into the started program's scene with the host's `add` (the editor's
// "add component") and driven with its typed commands; and the helpers that no job calls yet.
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
        readonly StringWriter printed = new StringWriter();
        readonly Host host;

        public DebugTests()
        {
            host = new Host(printed);
            EngineHost.LoadScene("TitleScreen"); // the start, as Program.Main
            EngineHost.Frame();
        }

        void Type(params string[] commands)
        {
            foreach (string c in commands) host.Execute(c);
        }

        public override void Dispose()
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            PhotonHost.Reset();
            base.Dispose();
        }

        [Fact]
        public void MoversTurnSpinAndPush()
        {
            // TestTurn eases a lane (3) per key, D right, A left; AddForceTest pushes its body forward once; the loading
            // spinner turns 30 degrees a tick of 0.1 s; TestTurret does nothing.
            Type("add TestTurn", "add AddForceTest", "add TestingLoadscene", "add TestTurret", "key D", "wait 1.5");
            Transform car = Scene.Find<TestTurn>().transform;
            Assert.Equal(3f, car.position.x, 2);
            Type("key A", "key A", "wait 3");
            Assert.Equal(-3f, car.position.x, 2);
            Assert.True(Scene.Find<AddForceTest>().transform.position.z > 10f);
            Transform rotator = Scene.Find<TestingLoadscene>().rotator;
            float spun = rotator.localEulerAngles.z;
            Type("wait 0.12");
            Assert.Equal((spun + 30f) % 360f, rotator.localEulerAngles.z, 1);
            Assert.Empty(EngineHost.errors);
        }

        [Fact]
        public void CameraFollowsThePlayerCarAndTheSceneButtonLoadsTheTitle()
        {
            // In a race, CarCameraTest keeps 8.8 above the player car and 5 + speed/37 behind it, easing to it; TestRushChat's
            // button loads level 0. (The pane's first tip is closed, as a player would: whether a tip is open is static, kept by the tests' process.)
            Type("click CourseSelectHelper.onStartMissionBtn 5", "click UITip.onExit", "click CourseSelectHelper.checkTechAvailableThenStartRace", "wait 8", "add CarCameraTest", "wait 1");
            Transform camera = Scene.Find<CarCameraTest>().transform, car = PlayerCar.instance.transform;
            Assert.Equal(car.position.y + 8.8f, camera.position.y, 3);
            float behind = car.position.z - camera.position.z;
            Assert.True(behind > 5f + PlayerCar.instance.getSpeed() * 3.6f / 37f && behind < 12f, "behind " + behind);
            Type("add TestRushChat", "click TestRushChat.onLoadSceneBtn", "wait 1");
            Assert.Equal("TitleScreen", EngineHost.loadedLevelName);
        }

        [Fact]
        public void LabelsParticlesSoundsLogAndSave()
        {
            // TestGuiLabel shows the text it is given; ParticlePlayback: L stops, K plays; SFXTester: N next clip, M bomb
            // effect and clip; ReporterGUI draws the reporter (its Close button shuts it); TestSaveLoad logs the saved list.
            string saved = Path.Combine(dataDir, "ES2");
            Directory.CreateDirectory(saved);
            File.WriteAllLines(Path.Combine(saved, "myInt.txt"), new[] { "4", "2" });
            Type("add TestGuiLabel", "add ParticlePlayback", "add SFXTester", "add ReporterGUI", "add TestSaveLoad");
            TestGuiLabel.setText("all players ready");
            Type("show");
            Assert.Contains("TestGuiLabel: all players ready", printed.ToString());
            Assert.Contains("System.Collections.Generic.List`1[System.Int32]", Debug.log);
            Type("key L");
            Assert.False(Scene.Find<ParticlePlayback>().GetComponent<ParticleSystem>().isPlaying);
            Type("key K");
            Assert.True(Scene.Find<ParticlePlayback>().GetComponent<ParticleSystem>().isPlaying);
            var sfx = Scene.Find<SFXTester>();
            Type("key N", "key M");
            Assert.True(sfx.bombEffect.isPlaying);
            Assert.Equal("listClip1", sfx.GetComponent<AudioSource>().clip.name);
            Assert.True(sfx.GetComponent<AudioSource>().isPlaying);
            var reporter = Scene.Find<Reporter>();
            Assert.True(reporter.drawnLines > 0);
            GUI.pressedButton = "Close";
            Type("wait 0.02");
            Assert.False(reporter.show);
            Assert.Empty(EngineHost.errors);
        }

        [Fact]
        public void ServerComponentsAskTheStandIns()
        {
            // TestPhoton: C connects, O sets the player's "key" property; TestSendRequest registers and logs in at the
            // web server stand-in.
            Type("add TestPhoton", "key C", "wait 0.1", "key O");
            Assert.Equal(false, PhotonNetwork.player.customProperties["key"]);
            Assert.Contains("photon connected?True", Debug.log);

            StartServer();
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", settings["GAME_SERVER_URL"]);
            Type("add TestSendRequest", "click TestSendRequest.SendRegistrationRequest", "wait 0.1", "click TestSendRequest.SendLoginRequest", "wait 0.1");
            Assert.Contains("successfully registered", Debug.log);
            Assert.Contains("successfully login", Debug.log);
            Assert.Empty(EngineHost.errors);
        }

        [Fact]
        public void HelpersDoWhatTheirNamesSay()
        {
            // TraceOpponent eases to 8.8 above and 10 behind its target, x at 0.
            var opponent = Scene.Node("Opponent").transform;
            opponent.position = new Vector3(3f, 1f, 50f);
            var trace = Scene.Add<TraceOpponent>("TraceCamera");
            trace.target = opponent;
            Type("wait 6");
            Assert.Equal(new Vector3(0f, 9.8f, 40f).ToString(), trace.transform.position.ToString());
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
            Assert.Equal(6f, curve.evaluate(5f));
            Assert.Equal(2f, curve.evaluate(1f));
            var table = new MultiKeyDictionary<string, int, float>();
            table["lane"][2] = 0.5f;
            Assert.True(table.ContainsKey("lane", 2));
            Assert.False(table.ContainsKey("lane", 3));
            Assert.False(table.ContainsKey("road", 2));
        }
    }
}
