using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void IntroLoadsTheMenuAfterTwoSeconds()
        {
            using (var run = new GameRun())
            {
                Assert.Contains("[scene] GameStart", run.Output.ToString());
                Assert.DoesNotContain("[scene] MainMenu3D", run.Run("wait 1.9"));
                Assert.Contains("[scene] MainMenu3D", run.Run("wait 0.2"));
            }
        }
    }
}
