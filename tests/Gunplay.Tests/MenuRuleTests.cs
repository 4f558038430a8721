/*
 * Drives the game inside the test process instead of a child process. SignIn points the data
 * folder at this test's directory, starts the game once, reloads the save and logs in. The static
 * helpers then send request objects through HTTPHandler and read the typed answer back. Each test
 * calls SignIn before any request, because every helper builds its request from MainData's current
 * UserData. The launched flag is shared across tests, which relies on the assembly-wide setting
 * that turns off parallel test runs.
 */
using System;
using System.IO;
using EvtaRio.Library;
using Gunplay.DataTransferObject;
using Gunplay.Feature;
using Gunplay.Game;
using Gunplay.Host;
using Xunit;

namespace Gunplay.Tests
{
    /// <summary>The rules the menu jobs rest on, asked of the emulators in a game signed in here, in this process.</summary>
    public class MenuRuleTests : MenuRun
    {
        /// <summary>
        /// Static, so it outlives each test instance: the game is started only the first time any
        /// test in this process signs in.
        /// </summary>
        static bool launched;

        /// <summary>Opens this test's save in the game, launched once a process (its static data loads once), and signs in.</summary>
        void SignIn()
        {
            // Set before the save is reloaded below, so the folder opened is this test's own temp
            // folder.
            Environment.SetEnvironmentVariable("GUNPLAY_DATA_DIR", DataDir);
            if (!launched)
            {
                // After starting, the game is advanced for two seconds before the flag is set and
                // any request is made.
                Program.Start(Program.FirstScene);
                Program.RunSeconds(2f);
                launched = true;
            }
            // Runs on every sign-in, not only the first, so a save the test wrote before calling
            // SignIn (as the personal task test does) is the one read.
            Singleton<DatabaseSimulator>.Instance.DoInitialization();
            // Logs in with the current user data and copies the answer's Information into
            // MainData, so later requests and checks start from the saved player.
            MainData.Instance.UpdatePlayerInformation(Ask<LoginResponseDTO>(new LoginRequestDTO(MainData.Instance.UserData)).Information);
        }

        /// <summary>
        /// The answer is read as soon as SendThenReceive returns, so the result stays default(T)
        /// unless the callback has run by then.
        /// </summary>
        static T Ask<T>(object pRequest)
        {
            T answer = default(T);
            HTTPHandler.Instance.SendThenReceive<T>(pRequest, pAnswer => answer = pAnswer);
            return answer;
        }

        /// <summary>
        /// pMember is empty unless goods are bought for a team member; the weapon purchase below
        /// passes member "1".
        /// </summary>
        static BuyGoodsResponseDTO Buy(GoodsType pType, string pId, string pMember = "")
        {
            return Ask<BuyGoodsResponseDTO>(new BuyGoodsRequestDTO(MainData.Instance.UserData, pType, pId, pMember));
        }

        /// <summary>
        /// Every upgrade here targets team member "1" and names the goods by id.
        /// </summary>
        static EquipUpgradeResponseDTO Upgrade(CharacterWearing pWearing, string pGoodsId)
        {
            return Ask<EquipUpgradeResponseDTO>(new EquipUpgradeRequestDTO(MainData.Instance.UserData, pWearing, "1", pGoodsId));
        }

        /// <summary>
        /// Makes an accessory for member "1"'s weapon pWeaponId.
        /// </summary>
        static ManufactureAccessoryResponseDTO Manufacture(string pWeaponId)
        {
            return Ask<ManufactureAccessoryResponseDTO>(new ManufactureAccessoryRequestDTO(MainData.Instance.UserData, CharacterWearing.WEAPON, "1", pWeaponId));
        }

        static ClaimRewardResponseDTO Claim(string pTaskId)
        {
            return Ask<ClaimRewardResponseDTO>(new ClaimRewardRequestDTO(MainData.Instance.UserData, ClaimType.PERSONAL_TASK, pTaskId, -1));
        }

        [Fact]
        public void BuyingFailsWhenTooDearOrAlreadyOwnedAndOtherwisePaysAndAddsTheGoods()
        {
            SignIn();

            // Worked from a new player's 1000 coins: character 4 costs more than 1000, character 1
            // is already in the team, and character 3 costs 500, leaving 500. Weapon 1003 then
            // costs more than those 500.
            Assert.Equal(BuyFailReasonType.NOT_ENOUGH_CURRENCY, Buy(GoodsType.CHARACTER, "4").FailReason);
            Assert.Equal(BuyFailReasonType.GOODS_HAS_BOUGHT, Buy(GoodsType.CHARACTER, "1").FailReason);
            BuyGoodsResponseDTO ally = Buy(GoodsType.CHARACTER, "3");
            BuyGoodsResponseDTO weapon = Buy(GoodsType.WEAPON, "1003", "1");

            Assert.Equal(BuyFailReasonType.NONE, ally.FailReason);
            Assert.Equal(500, ally.Information.Currencies[0]);
            Assert.NotNull(ally.Information.GetTeamMember("3"));
            Assert.Equal(BuyFailReasonType.NOT_ENOUGH_CURRENCY, weapon.FailReason);
            // A refused purchase still returns the player's information, with the coins unchanged
            // at 500.
            Assert.Equal(500, weapon.Information.Currencies[0]);
        }

        [Fact]
        public void UpgradesGoOneLevelAtATimeForThatLevelsPriceAndMaterialsUpToTheLast()
        {
            SignIn();

            // Coins left after each step, starting from 1000: level 2 costs 100 (900 left), level
            // 3 costs 200 (700 left) and level 4 costs 400 (300 left).
            int[] coinsLeft = { 900, 700, 300 };
            for (int level = 2; level <= 4; level++)
            {
                EquipUpgradeResponseDTO answer = Upgrade(CharacterWearing.WEAPON, "1001");
                Assert.Equal(EquipUpgradeFailReasonType.NONE, answer.FailReason);
                Assert.Equal(level, answer.Information.GetTeamMember("1").Weapon.Level);
                Assert.Equal(coinsLeft[level - 2], answer.Information.Currencies[0]);
            }
            // Level 4 is the top for weapon 1001, so a fourth upgrade is refused. M01 has gone
            // from 10 to 2 over the three paid upgrades.
            EquipUpgradeResponseDTO last = Upgrade(CharacterWearing.WEAPON, "1001");
            // The vest upgrade fails on materials after the weapon has used them, and the vest's
            // level stays at 1.
            EquipUpgradeResponseDTO vest = Upgrade(CharacterWearing.EQUIP, "2001");

            Assert.Equal(EquipUpgradeFailReasonType.LEVEL_MAX, last.FailReason);
            Assert.Equal(2, last.Information.Materials["M01"]);
            Assert.Equal(EquipUpgradeFailReasonType.NOT_ENOUGH_MATERIALS, vest.FailReason);
            Assert.Equal(ResourceType.MATERIAL, vest.GetInsufficientResourceType());
            Assert.Equal(1, vest.Information.GetTeamMember("1").Equip.Level);
            // Weapon 1003 was never bought, so upgrading it is refused as still locked.
            Assert.Equal(EquipUpgradeFailReasonType.UNLOCK_NOT_YET, Upgrade(CharacterWearing.WEAPON, "1003").FailReason);
        }

        [Fact]
        public void AnAccessoryIsMadeFromMaterialsAndFitsOnlyTheGoodsSlots()
        {
            SignIn();

            // One make brings M03 down to 8. Slot index 2 lies beyond the weapon's slots, while
            // index 0 lies within them.
            ManufactureAccessoryResponseDTO made = Manufacture("1001");
            ReplaceAccessoryResponseDTO tooFar = Ask<ReplaceAccessoryResponseDTO>(new ReplaceAccessoryRequestDTO(MainData.Instance.UserData, CharacterWearing.WEAPON, "1", "1001", 2));
            ReplaceAccessoryResponseDTO fitted = Ask<ReplaceAccessoryResponseDTO>(new ReplaceAccessoryRequestDTO(MainData.Instance.UserData, CharacterWearing.WEAPON, "1", "1001", 0));
            // These results are not checked. With the first make they total five calls, and the
            // sixth call below is the one expected to fail on materials.
            for (int i = 0; i < 4; i++) Manufacture("1001");

            Assert.Equal(ManufactureFailReasonType.NONE, made.FailReason);
            Assert.Equal(8, made.Materials["M03"]);
            Assert.Equal(ReplaceAccessoryFailReasonType.SLOT_INDEX_OVER_THAN_AMOUNT, tooFar.FailReason);
            Assert.Equal(made.ManufacturedAccessory.Id, fitted.TeamMember.Weapon.EquippedAccessories[0].Id);
            // Fitting moves the made accessory into the slot, so no made accessory is left waiting
            // on the weapon.
            Assert.Null(fitted.TeamMember.Weapon.ManufacturedAccessory);
            Assert.Equal(ManufactureFailReasonType.NOT_ENOUGH_MATERIALS, Manufacture("1001").FailReason);
            // Weapon 1003 is not owned, so making an accessory for it is refused.
            Assert.Equal(ManufactureFailReasonType.UNLOCK_NOT_YET, Manufacture("1003").FailReason);
        }

        [Fact]
        public void OnlyOwnedOrFreeGoodsCanBeWorn()
        {
            SignIn();

            // 1003 must be bought before it can be worn, while 1002 is worn with no purchase.
            EquipResponseDTO rifle = Ask<EquipResponseDTO>(new EquipRequestDTO(MainData.Instance.UserData, CharacterWearing.WEAPON, "1", new WearingData { Id = "1003", Level = 1 }));
            EquipResponseDTO smg = Ask<EquipResponseDTO>(new EquipRequestDTO(MainData.Instance.UserData, CharacterWearing.WEAPON, "1", new WearingData { Id = "1002", Level = 1 }));

            Assert.Equal(EquipFailReasonType.UNLOCK_NOT_YET, rifle.FailReason);
            Assert.Equal(EquipFailReasonType.NONE, smg.FailReason);
            Assert.Equal("1002", smg.Information.GetTeamMember("1").Weapon.Id);
        }

        [Fact]
        public void APersonalTasksRewardIsClaimedOnceAndOnlyWhenTheTaskIsDone()
        {
            // Written before SignIn so the reload reads it. T01 has progress 1 and T02 has
            // progress 9; neither reward has been claimed.
            Directory.CreateDirectory(Path.Combine(DataDir, "SavedData"));
            File.WriteAllText(Path.Combine(DataDir, "SavedData", "Auto-saved.save"),
                "{\"playerActivity\":{\"information\":{\"Name\":\"Player\",\"Camp\":255,\"PersonalTaskStatuses\":[" +
                "{\"TaskId\":\"T01\",\"CurrentValue\":1,\"HasReceivedReward\":false},{\"TaskId\":\"T02\",\"CurrentValue\":9,\"HasReceivedReward\":false}]}}}");
            SignIn();

            // T02 at 9 is below its threshold. T01's reward lifts the coins from 1000 to 1300, and
            // a second claim is refused with the coins still at 1300.
            Assert.Equal(ClaimFailReasonType.NOT_REACHED_THRESHOLD, Claim("T02").FailReason);
            Assert.Equal(1300, Claim("T01").Information.Currencies[0]);
            ClaimRewardResponseDTO again = Claim("T01");
            Assert.Equal(ClaimFailReasonType.HAS_RECEIVED_REWARD, again.FailReason);
            Assert.Equal(1300, again.Information.Currencies[0]);
        }

        [Fact]
        public void TopScoreAnswersWithThePlayersOwnEntry()
        {
            SignIn();

            TopScoreResponseDTO answer = Ask<TopScoreResponseDTO>(new TopScoreRequestDTO(MainData.Instance.UserData));

            Assert.Equal("Player", answer.SelfScore.Name);
            Assert.Equal(1, answer.SelfScore.Ranking);
            Assert.Equal(WorldWarCamp.NONE, answer.SelfScore.Camp);
            // Assert.Same requires the single top-score entry to be the very object returned as
            // SelfScore, not just an equal one.
            Assert.Same(answer.SelfScore, Assert.Single(answer.TopScores));
        }
    }
}
