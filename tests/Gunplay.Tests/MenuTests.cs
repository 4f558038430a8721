/*
 * Plays menu sessions as separate game processes and checks the printed log, the saved player JSON
 * and the PlayerPrefs file. Each session types the launch lines, the play press and then the
 * test's own commands. MenuRun sets FirstStagePassed before each hub session so sign-in lands on
 * the hub. EditSave reshapes the save between sessions, running one hub session first when no save
 * exists yet. Commands name a screen handler, a key, a pressed object or "look", whose printed
 * lines the assertions search; a "#n" suffix tells same-named objects apart.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Gunplay.Tests
{
    /// <summary>Menu sessions: a player who has passed the first stage signs in to the hub and types on.</summary>
    public abstract class MenuRun : GameRun
    {
        /// <summary>
        /// The Launch lines are empty; PressPlay calls LoginUI's OnLoginClicked.
        /// </summary>
        protected const string Launch = "", PressPlay = "LoginUI OnLoginClicked";

        protected string AtHub(params string[] lines)
        {
            // Set for every session, so each hub session skips the first-run story that the
            // sign-in tests reach without it.
            SetPref("FirstStagePassed", 1);
            // One more empty line follows PressPlay before the caller's lines.
            return Play(new[] { Launch, Launch, PressPlay, "" }.Concat(lines).ToArray());
        }

        /// <summary>Changes the emulator's save as earlier sessions would have left it (a first session makes it).</summary>
        protected void EditSave(Action<JObject> change)
        {
            string file = Path.Combine(DataDir, "SavedData", "Auto-saved.save");
            // When there is no save yet, a hub session with no extra lines creates it; that
            // session's output is discarded.
            if (!File.Exists(file)) AtHub();
            JObject save = JObject.Parse(File.ReadAllText(file));
            change(save);
            File.WriteAllText(file, save.ToString());
        }

        /// <summary>
        /// Counts matches by splitting: a log holding the text twice splits into three parts,
        /// giving 2.
        /// </summary>
        protected static int Count(string log, string text) { return log.Split(text).Length - 1; }
    }

    public class MenuTests : MenuRun
    {
        [Fact]
        public void WorldWarMapListsTheOpenBattlefieldsAndEnteringOneOpensItsStagesAfterItsCgTheFirstTime()
        {
            // First visit: the map lists only Harbor District. Opening it plays the CG, and two
            // touches pass the CG before the stage list shows.
            string first = AtHub("MainUI OnWorldWarButton", "look", "WorldWarUI OnLocationMark locationMarkPrefab(Clone)",
                "look", "CGUI OnTouchScreen", "CGUI OnTouchScreen", "look");

            Assert.Contains("Please remove the WorldWarActivityStatusRequestDTO", first);
            Assert.Contains("Please remove the ScoreRequestDTO", first);
            Assert.Contains("locationMarkPrefab(Clone): Harbor District", first);
            Assert.DoesNotContain("Old Refinery", first);
            // The camp task message is printed exactly twice in this session.
            Assert.Equal(2, Count(first, "Please remove the TaskType.ACTIVITY_CAMP_TASK"));
            Assert.Contains("Please remove the ActivityRecordRequestDTO", first);
            Assert.Contains("CGUI/DialogText: Raiders have taken the harbor.", first);
            Assert.Contains("BattlefieldUI/BattlefieldText: Harbor District", first);

            // A second session on the same data skips the CG and shows the stage list directly.
            string second = AtHub("MainUI OnWorldWarButton", "WorldWarUI OnLocationMark locationMarkPrefab(Clone)");

            Assert.DoesNotContain("CGUI", second);
            Assert.Contains("[screen] BattlefieldUI(Clone) shown", second);
        }

        [Fact]
        public void FlyingToAnotherOpenBattlefieldSavesItAsTheLocationAndOpensItsStagesAndTheMapAnswersAfter()
        {
            // With BF01 and its stages marked done, the second location mark is Old Refinery.
            EditSave(save =>
            {
                save["player"]["information"]["StageCompletedList"] = new JArray("1010001", "1010002");
                save["player"]["information"]["BattlefieldCompletedList"] = new JArray("BF01");
            });

            // Old Refinery is entered, left and entered again, so its title is looked at twice and
            // the saved CurrentLocation is BF02.
            string log = AtHub("MainUI OnWorldWarButton", "WorldWarUI OnLocationMark locationMarkPrefab(Clone)#2", "look",
                "BattlefieldUI OnBackButton", "WorldWarUI OnLocationMark locationMarkPrefab(Clone)#2", "look");

            Assert.Equal(2, Count(log, "BattlefieldUI/BattlefieldText: Old Refinery"));
            Assert.Equal("BF02", (string)Prefs["CurrentLocation"]);
        }

        [Fact]
        public void WorldWarMapShowsAfterTheActivityScreen()
        {
            // The map still lists its battlefields when opened after the activity screen is
            // closed.
            string log = AtHub("MainUI OnActivityButton", "ActivityBattlefieldUI OnCloseButton", "MainUI OnWorldWarButton", "look");

            Assert.Contains("locationMarkPrefab(Clone): Harbor District", log);
        }

        [Fact]
        public void AStageStaysLockedUntilItsLastStoryStageIsCompleted()
        {
            // Marks BF01's CG as seen so entering the battlefield goes straight to its stages.
            SetPref("CGCompleteBF01", 1);
            string[] toStages = { "MainUI OnWorldWarButton", "WorldWarUI OnLocationMark locationMarkPrefab(Clone)", "enterButton#1 Press", "enterButton#2 Press" };

            // Pressing a button that is not active prints a "no active object" line. Before
            // 1010001 is completed only enterButton#2 is missing; after the save edit neither is.
            string locked = AtHub(toStages);
            EditSave(save => save["player"]["information"]["StageCompletedList"] = new JArray("1010001"));
            string open = AtHub(toStages);

            Assert.DoesNotContain("no active object enterButton#1", locked);
            Assert.Contains("[host] no active object enterButton#2", locked);
            Assert.DoesNotContain("no active object enterButton#2", open);
        }

        [Fact]
        public void StageInfoShowsTheStagesDescriptionObjectiveAndRewards()
        {
            // With the CG skipped, StageItemUI(Clone)#1 opens the first stage's info; its reward
            // shows x100.
            SetPref("CGCompleteBF01", 1);

            string log = AtHub("MainUI OnWorldWarButton", "WorldWarUI OnLocationMark locationMarkPrefab(Clone)", "StageItemUI(Clone)#1 OnStageItem", "look");

            Assert.Contains("StageInfoUI/introductionText: Raiders hold the docks. Defeat 3 of them.", log);
            Assert.Contains("StageInfoUI/objectiveText: Defeat the enemies", log);
            Assert.Contains("StageInfoUI/stageRewardItemParent/SimpleRewardItemUI(Clone)/AmountText: x100", log);
        }

        [Fact]
        public void TeamBuysOnlyAnAllyItCanPayForAndSwapsItIntoTheSavedTeam()
        {
            // Ally 4 is too dear for 1000 coins, so its buy shows "Not enough money". Ally 3 then
            // costs 500 and leaves 500. The last two taps put ally 3 into the saved formation,
            // which goes from "1","2" to "1","3".
            string log = AtHub("MainUI OnTeamButton",
                "SimpleIconUI(Clone)#4 OnSimpleIcon", "TeamUI OnBuyButton", "key Space", "look", "key Space",
                "SimpleIconUI(Clone)#3 OnSimpleIcon", "TeamUI OnBuyButton", "key Space",
                "SimpleIconUI(Clone)#6 OnSimpleIcon", "SimpleIconUI(Clone)#3 OnSimpleIcon");

            Assert.Contains("Reason: NOT_ENOUGH_CURRENCY", log);
            Assert.Contains("ConfirmUI/contentText: Not enough money.", log);
            var player = Saved("player")["information"];
            Assert.Equal(500, (int)player["Currencies"]["0"]);
            Assert.Contains("3", player["Members"].Select(m => (string)m["AllyId"]));
            Assert.Equal(new[] { "1", "3" }, player["Formation"].ToObject<string[]>());
        }

        [Fact]
        public void ArmoryBuysEquipsAndUpgradesTheSavedMembersGearAndRefusesWhatItCannotPayFor()
        {
            // Buys weapon 1003 for the first member and upgrades it to level 2, leaving 100 coins
            // and M01 at 7 of 10. Later buys and upgrades run against those 100 coins, and the log
            // must show a money refusal.
            string log = AtHub("MainUI OnEquipButton",
                "SimpleIconUI(Clone)#3 OnSimpleIcon", "EquipUI OnBuyButton", "key Space",
                "EquipUI OnUpgradeButton", "EquipUpgradeUI OnUpgradeButton", "key Space",
                "EquipUpgradeUI OnUpgradeButton", "look", "key Space", "EquipUpgradeUI OnCloseButton",
                "EquipUI OnNextAllyButton", "SimpleIconUI(Clone)#3 OnSimpleIcon", "EquipUI OnBuyButton", "key Space");

            var player = Saved("player")["information"];
            var weapon = player["Members"][0]["Weapon"];
            Assert.Equal("1003", (string)weapon["Id"]);
            Assert.Equal(2, (int)weapon["Level"]);
            Assert.Equal(100, (int)player["Currencies"]["0"]);
            Assert.Equal(7, (int)player["Materials"]["M01"]);
            Assert.Contains("ConfirmUI/contentText: Not enough money.", log);
            Assert.Contains("Reason: NOT_ENOUGH_CURRENCY", log);
        }

        [Fact]
        public void ArmorTabShowsTheArmorsRowsAndBuysEquipsAndUpgradesArmor()
        {
            // Tab 1 shows the armor rows: a dodge row and no attack row. Buying armor 2002 and
            // upgrading it once leaves 300 of the 1000 coins.
            string log = AtHub("MainUI OnEquipButton", "EquipUI OnTabButton 1", "SimpleIconUI(Clone)#2 OnSimpleIcon", "EquipUI OnBuyButton", "key Space",
                "EquipUI OnUpgradeButton", "EquipUpgradeUI OnUpgradeButton", "key Space", "EquipUpgradeUI OnCloseButton", "look");

            Assert.Contains("EquipUI/DodgeRow/DodgeText: 10%", log);
            Assert.DoesNotContain("AtkRow", log);
            var player = Saved("player")["information"];
            Assert.Equal("2002", (string)player["Members"][0]["Equip"]["Id"]);
            Assert.Equal(2, (int)player["Members"][0]["Equip"]["Level"]);
            Assert.Equal(300, (int)player["Currencies"]["0"]);
        }

        [Fact]
        public void ArmoryMakesAnAccessoryFitsItInASlotAndRefusesWithoutTheMaterials()
        {
            // Cuts the materials to M01 2, M02 0 and M03 2. Only one accessory ends up fitted and
            // none is left waiting, and the second make is refused for materials.
            EditSave(save => save["player"]["information"]["Materials"] = new JObject { ["M01"] = 2, ["M02"] = 0, ["M03"] = 2 });

            string log = AtHub("MainUI OnEquipButton", "EquipUI OnAccessoryButton",
                "AccessoryUI OnProduceButton", "SlotIcons0 OnIcon", "AccessoryUI OnProduceButton", "look");

            var pistol = Saved("player")["information"]["Members"][0]["Weapon"];
            Assert.Single(pistol["EquippedAccessories"]);
            Assert.Equal(JTokenType.Null, pistol["ManufacturedAccessory"].Type);
            Assert.Contains("Reason: NOT_ENOUGH_MATERIALS", log);
            Assert.Contains("ConfirmUI/contentText: Not enough materials.", log);
        }

        [Fact]
        public void MailboxShowsWhatTheMailServiceReturns()
        {
            // The mail screen shows zero mails of a 50 maximum, and after the back press the log's
            // last line is the MainUI screen shown.
            string log = AtHub("MainUI OnMailButton", "look", "MailUI OnClickBack");

            Assert.Contains("Please remove the ReceiveMailRequestDTO", log);
            Assert.Contains("MailUI/textNowMailAmount: 0", log);
            Assert.Contains("MailUI/textMaxMailAmount: / 50", log);
            Assert.EndsWith("[screen] MainUI shown", log.Trim());
        }

        [Fact]
        public void PersonalTasksListTheirProgressAndADoneOnesRewardIsClaimedOnce()
        {
            // Sets the first task's progress to 1 so its row shows Claim, while another row shows
            // 0/10.
            EditSave(save => save["playerActivity"]["information"]["PersonalTaskStatuses"][0]["CurrentValue"] = 1);
            const string row = "[look] MAINCanvas/PersonalTaskUI/personalTaskItemParent/PersonalTaskItemUI(Clone)/";

            string log = AtHub("MainUI OnTaskButton", "look",
                "PersonalTaskItemUI(Clone)#1 OnReceiveButton", "PersonalTaskItemUI(Clone)#1 OnReceiveButton", "look");

            // Splitting the log into lines makes each expected entry match a whole look line, not
            // a fragment of one.
            string[] lines = log.Split('\n');
            Assert.Contains(row + "receiveButtonText: Claim", lines);
            Assert.Contains(row + "receiveButtonText: 0/10", lines);
            Assert.Contains(row + "receiveButtonText: Claimed", lines);
            // The second press on the same row does not claim again: there is one success, and the
            // coins go from 1000 to 1300 only once.
            Assert.Equal(1, Count(log, "Claim reward success"));
            Assert.Equal(1300, (int)Saved("player")["information"]["Currencies"]["0"]);
            Assert.True((bool)Saved("playerActivity")["information"]["PersonalTaskStatuses"][0]["HasReceivedReward"]);
        }

        [Fact]
        public void ActivityScreenListsTheMaterialEventsStages()
        {
            // The activity screen lists the material event's description and both of its stages.
            string log = AtHub("MainUI OnActivityButton", "look");

            Assert.Contains("ActivityBattlefieldUI/descText: Beat raiders to collect upgrade materials.", log);
            Assert.Contains("ActivityStageItemUI(Clone)/stageNameText: Supply Run", log);
            Assert.Contains("ActivityStageItemUI(Clone)/stageNameText: Supply Run II", log);
        }

        [Fact]
        public void SettingsSaveMusicSoundAndLanguageAndTheLanguageChangeReloadsTheTexts()
        {
            // Toggle 0 for music and for sound saves 0 under both keys. Language toggle 1 saves 1,
            // and the team screen opened afterwards shows the ally's name in that language.
            string log = AtHub("MainUI OnSettingButton",
                "MusicToggles0 Press", "SettingUI OnMusicChange MusicToggles0",
                "SoundToggles0 Press", "SettingUI OnSoundChange SoundToggles0",
                "LanguageToggles1 Press", "SettingUI OnLanguageChange LanguageToggles1",
                "TopInfoUI(Clone) OnBackButton", "MainUI OnTeamButton", "look");

            Assert.Equal(0, (int)Prefs["MUSIC_KEY"]);
            Assert.Equal(0, (int)Prefs["AUDIO_KEY"]);
            Assert.Equal(1, (int)Prefs["LANGUAGE_KEY"]);
            Assert.Contains("TeamUI/AllyNameText: 艾力克斯", log);
        }

        [Fact]
        public void StageTutorialShowsItsPhasesOnceAndIsThenMarkedPassed()
        {
            // There is no FirstStagePassed pref here, so sign-in leads into the first story and
            // its first fight. The same lines are typed in both sessions.
            string[] toFirstFight = { Launch, Launch, PressPlay, "", "", "", "CGUI OnTouchScreen", "CGUI OnTouchScreen", "",
                "DialogUI OnTouchScreen", "DialogUI OnTouchScreen" };
            string first = Play(toFirstFight.Concat(new[] { "look", "TutorialUI OnTouchScreen", "look", "TutorialUI OnTouchScreen", "" }).ToArray());
            // This second session runs on the same data with TutorialPass1010001 set, so the
            // mission start screen shows instead of the tutorial text.
            string second = Play(toFirstFight.Concat(new[] { "look" }).ToArray());

            Assert.Contains("TUT1Text: Move with the stick or the arrow keys.", first);
            Assert.Contains("TUT3Text: Use skills when they are ready.", first);
            Assert.Equal(1, (int)Prefs["TutorialPass1010001"]);
            Assert.Contains("MissionStartUI/ConditionText", second);
            Assert.DoesNotContain("TUT1Text", second);
        }

        [Fact]
        public void EndingPlaysOnceWhenEveryBattlefieldIsCompleted()
        {
            // Every stage and both battlefields are marked done.
            EditSave(save =>
            {
                save["player"]["information"]["StageCompletedList"] = new JArray("1010001", "1010002", "1020001", "1020002");
                save["player"]["information"]["BattlefieldCompletedList"] = new JArray("BF01", "BF02");
            });

            // The map is opened three times, yet the ending CG shows once and sets EndingComplete.
            // The log also lists Old Refinery among the location marks.
            string log = AtHub("MainUI OnWorldWarButton", "WorldWarUI OnBackButton",
                "MainUI OnWorldWarButton", "CGUI OnTouchScreen", "look", "DialogUI OnTouchScreen",
                "WorldWarUI OnBackButton", "MainUI OnWorldWarButton", "look");

            Assert.Contains("DialogUI/DialogText: Alex:\nWe did it. The city is ours again.", log);
            Assert.Equal(1, Count(log, "[screen] CGUI(Clone) shown"));
            // Only the cloned CGUI screen may appear; a line for the plain CGUI screen must not
            // appear at all.
            Assert.DoesNotContain("[screen] CGUI shown", log);
            Assert.Equal(1, (int)Prefs["EndingComplete"]);
            Assert.Contains("locationMarkPrefab(Clone): Old Refinery", log);
        }

        [Fact]
        public void APlayerOfTheBlueCampJoinsItAgainOnEachVisitToTheMap()
        {
            // Sets Camp to 0 in the activity save; opening the map joins that camp and then shows
            // the map.
            EditSave(save => save["playerActivity"]["information"]["Camp"] = 0);

            string log = AtHub("MainUI OnWorldWarButton");

            Assert.Contains("Join Result: True", log);
            Assert.Contains("[screen] WorldWarUI(Clone) shown", log);
        }
    }
}
