// Routing back to the title screen by NaviInfo.nextScreen, and the prompts that come round every few title starts
// or after failed missions.
using System.Linq;
using Xunit;

namespace Tests
{
    public class RoutingTests : TestKit
    {
        const string Quit = "click PauseMenuButton.onQuitBtn";
        /// <summary>A survival run quit at once: one more title start.</summary>
        static readonly string[] Round = { "click CourseSelectHelper.onCourseSelected", "click CourseSelectHelper.checkTechAvailableThenStartRace", "wait 2",
            "key Escape", Quit, "wait 1", "show" };

        [Fact]
        public void QuittingARaceReturnsToTheScreenItStartedFrom()
        {
            // Two trips from the title screen, each quit from the pause menu one second before its
            // show: a survival run started from the course screen, then mission 0 opened from the
            // first category of the difficulty screen.
            string output = Play("click CourseSelectHelper.onCourseSelected", "click CourseSelectHelper.checkTechAvailableThenStartRace", "wait 3",
                "key Escape", Quit, "wait 1", "show",
                "click DifficultySelect.onEnter", "click MissionCategory1.onCategoryClick", "click CourseSelectHelper.onStartMissionBtn 0",
                "click CourseSelectHelper.checkTechAvailableThenStartRace", "wait 3", "key Escape", Quit, "wait 1", "show");
            // Splitting on "\nscene " leaves any text before the second show's scene line in
            // shows[0], and strips "scene " from later pieces, so shows[1] begins with the scene
            // name itself.
            string[] shows = output.Split("\nscene ");
            // Survival goes back to the course screen; a mission of a tier goes back to that tier's missions.
            Assert.Contains("CourseSelectHelper/labelCourseTitle: MISSIONS", shows[0]);
            // Mission rows exist only on a tier's mission list, so their absence shows survival
            // did not come back there.
            Assert.DoesNotContain("MissionNode(Clone)", shows[0]);
            Assert.StartsWith("TitleScreen", shows[1]);
            // Back on the title screen with the tier's mission rows listed, its first tutorial
            // among them.
            Assert.Contains("MissionNode(Clone)/label_name: Tutorial 1: Get Started", shows[1]);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void RetryReminderComesAfterTwoFailedMissions()
        {
            // One attempt at mission 43 with no keys pressed; its 40 seconds outlast the 32 that
            // mission 43's no-key loss row in RuleTests plays before failing.
            string[] fail = { "click CourseSelectHelper.onStartMissionBtn 43", "click CourseSelectHelper.checkTechAvailableThenStartRace", "wait 40", "show" };
            string output = Play(fail.Concat(fail).ToArray());
            // shows[0] is the text before the first title show, so shows[1] follows the first
            // failure and shows[2] the second.
            string[] shows = output.Split("scene TitleScreen");
            Assert.DoesNotContain("ingameReminder", shows[1]);
            Assert.Contains("PopupManager/ingameReminder/title: ingameReminder", shows[2]);
        }

        [Fact]
        public void ShareThenInvitePromptComeRoundOnTheFacebookCanvas()
        {
            settings["GAME_PLATFORM"] = "WebGLPlayer";
            // Six rounds give six title shows, shows[1] to shows[6]: the share popup is due at the
            // third and the invite at the sixth, not at the fifth.
            string[] shows = Play(Enumerable.Repeat(Round, 6).SelectMany(r => r).ToArray()).Split("scene TitleScreen");
            Assert.Contains("PopupManager/popupFacebook/title: popupFacebook", shows[3]);
            Assert.DoesNotContain("FacebookInvitePopup", shows[5]);
            Assert.Contains("FacebookInvitePopup/title: INVITE FRIENDS", shows[6]);
        }

        [Fact]
        public void RatingPromptComesOnTheFourthTitleStartOnAndroid()
        {
            settings["GAME_PLATFORM"] = "Android";
            string output = Play(Enumerable.Repeat(Round, 3).SelectMany(r => r).ToArray());
            string[] shows = output.Split("scene TitleScreen");
            // A length of 4 proves exactly three title shows, one per round, so shows[3] is the
            // third round's return and shows[2] the one just before it.
            Assert.Equal(4, shows.Length);
            Assert.DoesNotContain("popupRating", shows[2]);
            Assert.Contains("PopupManager/popupRating/title: popupRating", shows[3]);
        }
    }
}
