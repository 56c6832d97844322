// On the title screen: the settings panel and the tutorial's menu tips, read from the scene's objects in-process.
using System.IO;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SettingsTests : TestKit
    {
        /// <summary>
        /// Each call makes a new Host writing to TextWriter.Null, so results are read from the
        /// scene's objects, not from printed output.
        /// </summary>
        static void Type(params string[] commands)
        {
            var host = new Host(TextWriter.Null);
            foreach (string c in commands) host.Execute(c);
        }

        [Fact]
        public void SettingsPanelFadesInAndOut()
        {
            // The scene is loaded directly, so Scene.Find finds the panel before any command runs.
            EngineHost.LoadScene("TitleScreen");
            var panel = Scene.Find<SettingsMenu>().GetComponent<UIPanel>();
            Type("click SettingsMenu.onEnter", "wait 1");
            Assert.Equal(1f, panel.alpha);
            Type("click SettingsMenu.onExit", "wait 1");
            Assert.Equal(0f, panel.alpha);
        }

        [Fact]
        public void MenuTipsShowOnceEach()
        {
            EngineHost.LoadScene("TitleScreen");
            var tutorial = Scene.Find<TutorialManager>();
            Type("click CourseSelectHelper.onStartMissionBtn 5", "wait 1");
            Assert.True(tutorial.tipLobby.gameObject.activeInHierarchy);
            // Dismissing the tip and reopening mission 5 must not bring the lobby tip back.
            Type("click UITip.onExit", "click SinglePlayerPane.onSinglePlayerExit", "click CourseSelectHelper.onStartMissionBtn 5", "wait 1");
            Assert.False(tutorial.tipLobby.gameObject.activeInHierarchy);
            Assert.True(tutorial.missionTip.activeInHierarchy);
            Type("click GarageManager.onEnter", "wait 1");
            // The garage tip is checked by its label's alpha after entering the garage.
            Assert.Equal(1f, tutorial.garageTip[0].GetComponent<UILabel>().alpha);
        }
    }
}
