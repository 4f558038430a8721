/*
 * Launches the game with two blank lines typed and checks its output for both scene loads, the
 * LoginUI screen and no exception.
 */
using Xunit;

namespace Gunplay.Tests
{
    public class LaunchTests : GameRun
    {
        [Fact]
        public void StartReachesTheSignInScreenWithDataLoaded()
        {
            string log = Play("", "");

            Assert.Contains("[scene] loaded Patch", log);
            Assert.Contains("[scene] loaded FeatureEntrance", log);
            Assert.Contains("[screen] LoginUI", log);
            Assert.DoesNotContain("Exception", log);
        }
    }
}
