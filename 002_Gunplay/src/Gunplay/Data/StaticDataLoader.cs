/*
 * Fills every static data table from its JSON text in Resources/Static (<Entity>List: an object
 * keyed by ID) and registers the default player profile (Static/DefaultPlayer) that new profiles
 * are cloned from. Loading runs at once; IsLoadDone turns true when all of it is done.
 */
using EvtaRio.Library;
using Newtonsoft.Json;

using PlayerInformation = MasterWebApplication.Models.DatabaseStructure.PlayerInformation;

namespace Gunplay.Data
{
    /// <summary>
    /// All members are static, and the only state kept between calls is IsLoadDone.
    /// </summary>
    public class StaticDataLoader
    {
        /// <summary>
        /// Public and writable by anyone; other code reads it to tell whether every table and the
        /// default profile below have been filled.
        /// </summary>
        public static bool IsLoadDone = false;

        public static void Init()
        {
            // Cleared first so that a repeated Init reports not done while tables are refilled; if
            // any load or Init throws, the flag stays false because the final assignment is never
            // reached.
            IsLoadDone = false;

            // Each manager gets the whole JSON text of its list file and parses it into its own
            // table; the calls run strictly in this order, so any table that reads another table
            // while loading must sit below it.
            ConfigDataManager.Instance.Init(Load("ConfigList"));
            WarDataManager.Instance.Init(Load("WarList"));
            BattlefieldDataManager.Instance.Init(Load("BattlefieldList"));
            ActivityStageDataManger.Instance.Init(Load("ActivityStageList"));
            StageDataManager.Instance.Init(Load("StageList"));
            SpecialStageMessageDataManager.Instance.Init(Load("SpecialStageMessageList"));
            StageRandomBuffDataManager.Instance.Init(Load("StageRandomBuffList"));
            BattlefieldEffectDataManager.Instance.Init(Load("BattlefieldEffectList"));
            BattlefieldGoodsDataManager.Instance.Init(Load("BattlefieldGoodsList"));
            BattlefieldPromptMessageDataManager.Instance.Init(Load("BattlefieldPromptMessageList"));
            BattlefieldCGDataManager.Instance.Init(Load("BattlefieldCGList"));
            DialogDataManager.Instance.Init(Load("DialogList"));
            EndingDataManager.Instance.Init(Load("EndingList"));
            TutorialDataManager.Instance.Init(Load("TutorialList"));
            CampTaskDataManager.Instance.Init(Load("CampTaskList"));
            PersonalTaskDataManager.Instance.Init(Load("PersonalTaskList"));
            RewardDataManager.Instance.Init(Load("RewardList"));
            RankDataManager.Instance.Init(Load("RankList"));
            RankRewardDataManager.Instance.Init(Load("RankRewardList"));
            MailDataManager.Instance.Init(Load("MailList"));
            MaterialDataManager.Instance.Init(Load("MaterialList"));
            AllyDataManager.Instance.Init(Load("AllyList"));
            CharDataManager.Instance.Init(Load("CharList"));
            EnemyDataManager.Instance.Init(Load("EnemyList"));
            VehicleDataManager.Instance.Init(Load("VehicleList"));
            WeaponDataManager.Instance.Init(Load("WeaponList"));
            WeaponUpgradeDataManager.Instance.Init(Load("WeaponUpgradeList"));
            EquipDataManager.Instance.Init(Load("EquipList"));
            EquipUpgradeDataManager.Instance.Init(Load("EquipUpgradeList"));
            AccessoryDataManager.Instance.Init(Load("AccessoryList"));
            AccessoryProbabilityDataManager.Instance.Init(Load("AccessoryProbabilityList"));
            AccessoryPropertyDataManager.Instance.Init(Load("AccessoryPropertyList"));
            SkillDataManager.Instance.Init(Load("SkillList"));
            EffectDataManager.Instance.Init(Load("EffectList"));
            AIDataManager.Instance.Init(Load("AIList"));
            AIModeDataManager.Instance.Init(Load("AIModeList"));
            // After SkillList: the AI editor table adds rows made from every skill.
            AIEditorDataManager.Instance.Init(Load("AIEditorList"));

            // The profile is a single object, not a keyed table: its text is deserialized into one
            // PlayerInformation and stored under the same SETTING_FILE name that located the file.
            GenericStaticDataManager.Instance.AddData(PlayerInformation.SETTING_FILE,
                JsonConvert.DeserializeObject<PlayerInformation>(Load(PlayerInformation.SETTING_FILE)));

            // Reached only when every table and the profile loaded without an exception.
            IsLoadDone = true;
        }

        /// <summary>
        /// Returns the file's raw text; all parsing is left to each manager's Init or, for the
        /// profile, to JsonConvert.
        /// </summary>
        private static string Load(string pFileName)
        {
            return TextLoader.LoadFile(pFileName, true);
        }
    }
}
