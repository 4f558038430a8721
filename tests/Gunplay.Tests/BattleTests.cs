/*
 * Drives the game with scripted input lines (screen commands such as "LoginUI OnLoginClicked",
 * "key Space", "look", and empty lines as idle steps) and checks the returned log text plus the
 * saved player data and prefs afterwards. Lines joins fixed script pieces into one script, Wait
 * pads it with idle steps, and Numbers pulls numeric captures out of the log so positions, clock
 * readings and HP can be compared. Tests that need a different starting point edit the save or
 * prefs before calling Play or AtHub.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Gunplay.Tests
{
    /// <summary>The first stage (a deathmatch to 3 kills, 180 s) as a new install reaches it: sign-in, the battlefield's CG,
    /// the stage's dialog and tutorial, then Space closes the mission screen (Space is also the fire button).</summary>
    public class BattleTests : MenuRun
    {
        /// <summary>
        /// The first ten entries end at the first DialogUI touch, which lets the first test split
        /// the script there and insert a wait before the second touch.
        /// </summary>
        static readonly string[] ToMissionStart = { "", "", "LoginUI OnLoginClicked", "", "", "", "CGUI OnTouchScreen", "CGUI OnTouchScreen", "",
            "DialogUI OnTouchScreen", "DialogUI OnTouchScreen", "TutorialUI OnTouchScreen", "TutorialUI OnTouchScreen" };

        /// <summary>
        /// Keeps the order of the parts, so Lines(ToMissionStart, "look") gives 14 lines; a part
        /// that is neither a string nor a string array fails the cast and throws.
        /// </summary>
        static string[] Lines(params object[] parts)
        {
            return parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray();
        }

        /// <summary>
        /// Wait(3) gives three empty lines; Wait(0) adds nothing.
        /// </summary>
        static string[] Wait(int pSeconds) { return Enumerable.Repeat("", pSeconds).ToArray(); }

        /// <summary>Fights with the fire button held until the kill goal, then closes the post-battle dialog.</summary>
        static readonly string[] Win = Lines(ToMissionStart, "key Space", "key Space 20", Wait(25), "DialogUI OnTouchScreen", "", "");

        /// <summary>
        /// Every match's first group is parsed with the invariant culture, so "57.5" reads the same
        /// under any locale; no match gives an empty array, and a group that isn't a number throws.
        /// </summary>
        static float[] Numbers(string pLog, string pPattern)
        {
            return Regex.Matches(pLog, pPattern).Select(m => float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>
        /// The getter runs on each access, so reading it after Play looks at the save as that run
        /// left it.
        /// </summary>
        JToken Player { get { return Saved("player")["information"]; } }

        [Fact]
        public void FightLoadsTheStageSpawnsSquadAndEnemiesAndStartsTheClockWhenTheMissionScreenCloses()
        {
            // Idles 20 steps between the two dialog touches, then takes looks before and after the
            // Space that closes the mission screen.
            string log = Play(Lines(ToMissionStart.Take(10).ToArray(), Wait(20), ToMissionStart.Skip(10).ToArray(), "look", "key Space", "", "look", "", "", "look"));

            Assert.Contains("[scene] loaded Map01", log);
            Assert.Contains("[scene] loaded GamePlay (additive)", log);
            Assert.Contains("Initialize camp: 0, owner id: 2", log);
            Assert.Contains("Initialize camp: 1, owner id: 5", log);
            Assert.Contains("MissionStartUI/ConditionText: Mission: Defeat the enemies", log);
            Assert.DoesNotContain("[screen] MissionCompleteUI", log);
            Assert.Contains("[screen] GameHUD shown", log);
            Assert.Contains("TargetScheduleText: <color=#ff0000>0</color>/3", log);
            Assert.Contains("[look] Partner Camp0_Id2", log);
            // Exactly two readings must match 02:ss, with the first at least 57 and the later one
            // lower, e.g. 02:59 then 02:57: the clock started from 03:00 and kept counting down.
            float[] clock = Numbers(log, @"GameCountdownTimer: 02:(\d\d)");
            Assert.True(clock.Length == 2 && clock[0] >= 57 && clock[1] < clock[0], string.Join(",", clock));
        }

        [Fact]
        public void StickMovesThePlayerAndTheFightIsWonAtTheKillGoal()
        {
            string log = Play(Lines(ToMissionStart, "key Space", "look", "Movement SetPosition 1 0", "Movement SetPosition 0 0", "look",
                "key Space 20", "look", "look", Wait(25), "look"));

            // The first two player looks come before and after the stick is held at (1, 0), so the
            // x gain must be more than 4 units.
            float[] playerX = Numbers(log, @"\[look\] Player \S+ at (-?[\d.]+),");
            Assert.True(playerX[1] - playerX[0] > 4, string.Join(",", playerX));
            // The second capture is z, after "x, "; some enemy look must have z below 10.
            Assert.Contains(Numbers(log, @"\[look\] Enemy \S+ at -?[\d.]+, (-?[\d.]+)"), z => z < 10);
            // An HP bar value below 1 on each camp shows both sides took damage.
            Assert.Contains(Numbers(log, @"Camp1_HPBarPrefab\(Clone\): ([\d.]+)"), hp => hp < 1);
            Assert.Contains(Numbers(log, @"Camp0_HPBarPrefab\(Clone\): ([\d.]+)"), hp => hp < 1);
            Assert.Contains("TargetScheduleText: 3/3", log);
            // Removing carriage returns lets the two-line dialog text match whatever line endings
            // the log uses.
            Assert.Contains("DialogUI/DialogText: Alex:\nDocks secured.", log.Replace("\r", ""));
        }

        [Fact]
        public void WinIsSentToTheEmulatorWhichSavesTheRewardsAndTheWinScreenCountsThemUpAndContinuesToTheStageList()
        {
            string log = Play(Lines(Win, "look", "key Space", ""));

            Assert.Contains("Gain Rewards", log);
            Assert.Contains("Win/stageRewardItemParent/BottomTextIconUI(Clone)/BottomText: x3", log);
            Assert.Contains("Win/IntegrationText: Harbor Raid", log);
            Assert.Contains("Win/CoinText: 100", log);
            Assert.Contains("CharacterInformationUI(Clone)/EXPNum: EXP 50/100", log);
            // The timeout test shows 1000 as the unchanged balance, so 1100 is that plus the 100
            // coins the win screen shows.
            Assert.Equal(1100, (int)Player["Currencies"]["0"]);
            Assert.Equal(13, (int)Player["Materials"]["M01"]);
            Assert.Equal(new[] { "1010001" }, Player["StageCompletedList"].ToObject<string[]>());
            Assert.All(Player["Members"], m => Assert.Equal(50, (int)m["Exp"]));
            Assert.Equal(1, (int)Prefs["FirstStagePassed"]);
            Assert.Contains("[screen] BattlefieldUI(Clone) shown", log);
        }

        [Fact]
        public void TimeOutLosesAndSavesNothing()
        {
            Play("", "", "LoginUI OnLoginClicked");
            // The sign-in-only run above leaves this auto-save on disk, so it can be edited before
            // the real run.
            string file = Path.Combine(DataDir, "SavedData", "Auto-saved.save");
            JObject save = JObject.Parse(File.ReadAllText(file));
            save["player"]["information"]["Formation"] = new JArray("1"); // alone, the player lets the clock run out
            File.WriteAllText(file, save.ToString());

            // 185 idle steps outlast the 180-second stage clock.
            string log = Play(Lines(ToMissionStart, "key Space", Wait(185), "look"));

            Assert.Contains("GameCountdownTimer: 00:00", log);
            Assert.Contains("Lose/StageName: Harbor Raid", log);
            Assert.DoesNotContain("Gain Rewards", log);
            Assert.Equal(1000, (int)Player["Currencies"]["0"]);
            Assert.Empty(Player["StageCompletedList"]);
            Assert.Null(Prefs["FirstStagePassed"]);
        }

        [Fact]
        public void ActivityStageWinIsSavedThoughItHasNoBattlefieldOfTheWar()
        {
            // Both prefs are set first, so this run goes from sign-in straight to the activity
            // button.
            SetPref("FirstStagePassed", 1);
            SetPref("TutorialPassMainUI", 1);

            // "key BackQuote" wins the fight at once (the debug win key the next test names), so
            // no firing is scripted.
            string log = Play("", "", "LoginUI OnLoginClicked", "", "MainUI OnActivityButton", "", "ActivityStageItemUI(Clone)#1 OnStageItem", "",
                "StageInfoUI OnFightButton", "", "", "", "", "key Space", "", "key BackQuote", "", "", "", "GameResultUI OnContinueButton", "");

            Assert.Contains("[scene] loaded Map03", log);
            Assert.Contains("[screen] GameResultUI(Clone) shown", log);
            Assert.Equal(new[] { "3010001" }, Player["StageCompletedList"].ToObject<string[]>());
            Assert.Equal(13, (int)Player["Materials"]["M02"]);
            // Searching only after the result screen proves the activity battlefield screen
            // follows it.
            Assert.Contains("[screen] ActivityBattlefieldUI(Clone) shown", log.Substring(log.IndexOf("GameResultUI(Clone) shown")));
        }

        [Theory]
        [InlineData("GameResultUI TouchScreen", "[screen] MainUI(Clone) shown")]
        [InlineData("GameResultUI OnWorldMapButton", "[screen] WorldWarUI(Clone) shown")]
        [InlineData("GameResultUI OnPlayAgainButton", "[scene] loaded GamePlay (additive)")]
        public void DebugWinKeyReachesTheResultWhoseButtonsLeadOn(string pButton, string pThen)
        {
            // Fires briefly, then wins with the BackQuote key; pButton is the result screen's
            // choice to test.
            string log = Play(Lines(ToMissionStart, "key Space", "key Space 20", "", "", "key BackQuote", "", "DialogUI OnTouchScreen", "", "", pButton, ""));

            // pThen must appear after the result screen, not earlier in the run.
            string afterResult = log.Substring(log.IndexOf("[screen] GameResultUI(Clone) shown"));
            Assert.Contains(pThen, afterResult);
            Assert.Equal(new[] { "1010001" }, Player["StageCompletedList"].ToObject<string[]>());
            Assert.DoesNotContain("Exception:", log);
        }

        [Fact]
        public void ChaosStageIsWonThenTheNextBattleStartsWithNoKills()
        {
            // Seeds the first two stages and BF01 as done before going to the hub.
            EditSave(save =>
            {
                save["player"]["information"]["StageCompletedList"] = new JArray("1010001", "1010002");
                save["player"]["information"]["BattlefieldCompletedList"] = new JArray("BF01");
            });

            string log = AtHub(Lines("MainUI OnWorldWarButton", "WorldWarUI OnLocationMark locationMarkPrefab(Clone)#2",
                "StageItemUI(Clone)#1 OnStageItem", "StageInfoUI OnFightButton", Wait(3), "key Space", "", "look", "key Space 30", Wait(40), "key Space", "", "",
                "StageItemUI(Clone)#2 OnStageItem", "StageInfoUI OnFightButton", Wait(3), "key Space", "", "look", "key Space 40", Wait(40), "DialogUI OnTouchScreen", "", ""));

            // Both goals appear starting at zero, 3 kills for the first chaos fight and 5 for the
            // second, so kills don't carry over between fights.
            Assert.Contains("TargetScheduleText: <color=#ff0000>0</color>/3", log);
            Assert.Contains("TargetScheduleText: <color=#ff0000>0</color>/5", log);
            // The two chaos stages are appended in the order they were won.
            Assert.Equal(new[] { "1010001", "1010002", "1020001", "1020002" }, Player["StageCompletedList"].ToObject<string[]>());
            Assert.DoesNotContain("Exception:", log);
        }

        [Fact]
        public void AWinIsPaidOnceHoweverManyKillsFollowTheGoal()
        {
            EditSave(save =>
            {
                save["player"]["information"]["StageCompletedList"] = new JArray("1010001", "1010002", "1020001");
                save["player"]["information"]["BattlefieldCompletedList"] = new JArray("BF01");
            });
            // Starts the hub run at BF02.
            SetPref("CurrentLocation", "BF02");

            string log = AtHub(Lines("MainUI OnWorldWarButton", "WorldWarUI OnLocationMark locationMarkPrefab(Clone)#2",
                "StageItemUI(Clone)#2 OnStageItem", "StageInfoUI OnFightButton", Wait(8), "key Space", "key Space 40", Wait(60)));

            // Forty Space presses and 60 idle steps run well past the goal, yet the reward log
            // line and the balance show a single payout.
            Assert.Equal(1, Count(log, "Gain Rewards"));
            Assert.Equal(1300, (int)Player["Currencies"]["0"]);
        }
    }
}
