using System.Linq;
using Xunit;

namespace Gunplay.Tests
{
    /// <summary>The debug keys of the menu's OnGUI (a development build) that change saved data.</summary>
    public class DevToolTests : GameRun
    {
        [Fact]
        public void Alpha1OnTheWorldWarMapCompletesEveryStageButTheLast()
        {
            SetPref("FirstStagePassed", 1);

            Play("", "", "LoginUI OnLoginClicked", "", "MainUI OnWorldWarButton", "", "key Alpha1", "");

            // WarStandalone: BF01 (1010001, 1010002), BF02 (1020001, 1020002); the last one stays open.
            Assert.Equal(new[] { "1010001", "1010002", "1020001" },
                Saved("player")["information"]["StageCompletedList"].Select(s => (string)s).OrderBy(s => s));
        }

        [Fact]
        public void KeypadKeySavesTheLanguage()
        {
            Play("", "", "key Keypad3", "");

            Assert.Equal(3, (int)Prefs["LANGUAGE_KEY"]);
        }
    }
}
