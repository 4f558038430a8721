/*
 * Runs full game processes on a fresh data folder to check registration, the saved default player
 * and the screen reached after signing in. Without FirstStagePassed the play press leads into the
 * BF01 story; with it set, the play press reaches the hub.
 */
using System.Linq;
using Xunit;

namespace Gunplay.Tests
{
    public class SignInTests : GameRun
    {
        /// <summary>
        /// These are the same typed lines MenuRun uses, repeated here because this class derives
        /// from GameRun directly.
        /// </summary>
        const string Launch = "", PressPlay = "LoginUI OnLoginClicked";

        [Fact]
        public void NewInstallRegistersSavesTheDefaultPlayerAndTheNextStartSignsInToIt()
        {
            // A new install registers TestPlayer and saves members 1 and 2 in the formation, 1000
            // coins and 10 M01.
            string first = Play(Launch, Launch, PressPlay, "");

            Assert.Contains("Register Player ID: TestPlayer", first);
            Assert.Equal("TestPlayer", (string)Prefs["PlayerId"]);
            var player = Saved("player")["information"];
            Assert.Equal(new[] { "1", "2" }, player["Formation"].ToObject<string[]>());
            Assert.Equal(2, player["Members"].Count());
            Assert.Equal(1000, (int)player["Currencies"]["0"]);
            Assert.Equal(10, (int)player["Materials"]["M01"]);

            // Same data folder: the saved player ID is found, so the game signs in and updates the
            // player instead of registering, and the team still has two members.
            string second = Play(Launch, Launch, PressPlay, "");

            Assert.DoesNotContain("Register Player ID", second);
            Assert.Contains("UpdatePlayerInformation", second);
            Assert.Equal(2, Saved("player")["information"]["Members"].Count());
        }

        [Fact]
        public void HubShowsTheCurrenciesAndItsButtonsSwitchState()
        {
            SetPref("FirstStagePassed", 1);

            string log = Play(Launch, Launch, PressPlay, "look", "MainUI OnSettingButton");

            Assert.Contains("[screen] MainUI(Clone) shown", log);
            Assert.Contains("TopInfoUI(Clone)/CoinText: 1000", log);
            Assert.Contains("[screen] SettingUI(Clone) shown", log);
        }

        [Fact]
        public void FirstRunSkipsTheHubForTheStory()
        {
            string log = Play(Launch, Launch, PressPlay, "");

            Assert.DoesNotContain("[screen] MainUI", log);
            Assert.Contains("Select battlefield ID: BF01", log);
        }
    }
}
