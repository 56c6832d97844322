// Register, and log in and out, against the web server stand-in.
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Every test starts the server and drives the title screen through Play's typed commands, then
    /// checks the printed text.
    /// </summary>
    public class AccountTests : TestKit
    {
        [Fact]
        public void RegisterChecksThePasswordThenMakesTheAccount()
        {
            StartServer();
            // The first attempt's five-character password is refused, and the same name then
            // registers with a nine-character one; the two seconds of waiting come before the show
            // that must hold the welcome.
            string output = Play("click LoginMenu.onEnter", "type PromptLogin.inputName racer_one", "type PromptLogin.inputPass 12345",
                "click PromptLogin.onRegisterBtn", "show", "type PromptLogin.inputPass secret123", "click PromptLogin.onRegisterBtn", "wait 2", "show");
            Assert.Contains("PASSWORD NEEDS TO BE ATLEAST 6 CHARACTERS LONG.", output);
            Assert.Contains("SUCCESSFULLY REGISTERED", output);
            Assert.Contains("WELCOME racer_one", output);
        }

        [Fact]
        public void RegisteringATakenNameIsRefused()
        {
            StartServer();
            Register("racer_one");
            ClearSave();
            // Register takes further commands after the name and returns what was printed, so this
            // show, after the second attempt on the same name, must hold the refusal.
            Assert.Contains("FAILED TO REGISTERED, username already taken", Register("racer_one", "show"));
        }

        [Fact]
        public void LogInBringsTheCloudSaveAndLogOutMakesAFreshGuest()
        {
            StartServer();
            Register("racer_one");
            ClearSave();
            string output = Play("click LoginMenu.onLogoutBtn", "show", "click LoginMenu.onEnter", "type PromptLogin.inputName racer_one",
                "type PromptLogin.inputPass wrong_pass", "click PromptLogin.onLoginBtn", "wait 1", "show", "type PromptLogin.inputPass secret123",
                "click PromptLogin.onLoginBtn", "wait 1", "click LoginMenu.replaceAndLogin", "wait 2", "show",
                "click LoginMenu.onEnter", "click LoginMenu.onLogoutBtn", "wait 2", "show");
            // Splitting on the scene line leaves the text before the first show in element 0, so
            // shows[1] to shows[4] are the four shows: logout as a guest, the wrong password, the
            // login after replaceAndLogin, and the final logout.
            string[] shows = output.Split("scene TitleScreen");
            Assert.Contains("ON GUEST ACCOUNT, CANNOT LOGOUT", shows[1]);
            Assert.Contains("PASSWORD INCORRECT", shows[2]);
            Assert.Contains("WELCOME racer_one", shows[3]);
            // 55000 is not the 50000 a fresh save holds in MenuTests, so this CP came with the
            // account.
            Assert.Contains("CP 55000", shows[3]);
            // Only the GUEST_ prefix and some digits are fixed; the new guest's number is not.
            Assert.Matches(new Regex("WELCOME GUEST_\\d+"), shows[4]);
        }
    }
}
