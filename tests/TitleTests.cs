// The first start of the title screen.
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Starts the program twice on one save folder: the first start must make a numbered guest with
    /// starting CP and diamonds, and the second must greet that guest.
    /// </summary>
    public class TitleTests : TestKit
    {
        [Fact]
        public void FirstStartMakesAGuestThatTheNextStartKeeps()
        {
            string first = Play("show");
            string guest = Regex.Match(first, @"WELCOME (GUEST_\d+)").Groups[1].Value;
            Assert.NotEmpty(guest);
            Assert.Contains("CP 50000, diamonds 10", first);

            // The save folder is kept between starts, so the guest can only come from saved data.
            string second = Play("show");
            Assert.Contains("WELCOME " + guest, second);
            Assert.DoesNotContain("Exception", first + second);
        }
    }
}
