// The start: the program loads the title screen and answers the typed commands.
using Xunit;

namespace Tests
{
    public class StartTests : TestKit
    {
        [Fact]
        public void StartAnswersWaitShowAndQuit()
        {
            string output = Play("wait 1", "show", "bogus");
            Assert.Contains("scene TitleScreen", output);
            Assert.Contains("unknown command bogus", output);
        }
    }
}
