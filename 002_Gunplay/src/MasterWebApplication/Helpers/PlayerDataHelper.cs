/*
 * Creates, loads, saves and changes the player record stored in DatabaseSimulator under the fixed
 * key "player". A default player is a deep copy of the "DefaultPlayer" template, with its default
 * allies added as team members and every material set to the default total. Rewards arrive as
 * RewardData or as a dictionary of code_id resource keys and amounts, and each is applied with a
 * cap read from config or from the rank table. GetInsufficientResources reports shortfalls as
 * negative amounts under the same resource keys, and PayResources deducts materials and coin.
 */
using System;
using System.Collections.Generic;
using Gunplay.Game;
using MasterWebApplication.Models.DatabaseStructure;
using EvtaRio.Library;
using Gunplay.Data;

namespace MasterWebApplication.Helpers
{
    public class PlayerDataHelper
    {

        /// <summary>
        /// The handler passed to GetOrCreateData builds a fresh default record with
        /// CreateDefaultData.
        /// </summary>
        public static void GetOrCreateData(Action<PlayerData> pDoneCallback)
        {
            const string persistentKey = "player";

            DatabaseSimulator.Instance.GetOrCreateData<PlayerData>(persistentKey, () => {
                var playerData = CreateDefaultData();
                return playerData;

            }, pDoneCallback);
        }

        public static PlayerData CreateDefaultData()
        {
            var playerData = new PlayerData
            {
                Information = CreateDefaultPlayerInformation()
            };

            return playerData;
        }

        /// <summary>
        /// The template from GenericStaticDataManager is deep-cloned before team members and
        /// materials are added, so building a default does not change the shared template object.
        /// </summary>
        private static PlayerInformation CreateDefaultPlayerInformation()
        {
            var defaultInformation = Singleton<GenericStaticDataManager>.Instance.GetData<PlayerInformation>("DefaultPlayer");
            var defaultClone = CosmosDatabaseLibrary.Utility.Cloner.DeepClone<PlayerInformation>(defaultInformation);

            CreateDefaultTeamMembers(ref defaultClone);
            CreateDefaultMaterials(ref defaultClone);

            return defaultClone;
        }

        /// <summary>
        /// Each id in DefaultAllyIds becomes a team member built by CharacterHelper, in list order.
        /// </summary>
        private static void CreateDefaultTeamMembers(ref PlayerInformation rInformation)
        {
            foreach (var defaultAllyId in rInformation.DefaultAllyIds)
            {
                var teamMemberData = CharacterHelper.CreateTeamMemberData(defaultAllyId);
                rInformation.AddTeamMember(teamMemberData);
            }
        }
        private static void CreateDefaultMaterials(ref PlayerInformation rInformation)
        {
            var materialDatas = MaterialDataManager.Instance.ToArray();
            foreach (var materialData in materialDatas)
            {
  
                // The material maximum is read from config again for each material. Every material
                // gets DefaultEveryMaterialTotal, capped at that maximum.
                var maxMaterialAmount = GameConstValueHelper.GetConstValue(GameConstValueHelper.KEY_MATERIAL_MAXIMUM);
                rInformation.EarnMaterial(materialData.ID, rInformation.DefaultEveryMaterialTotal, maxMaterialAmount);
            }
        }

        public static void GetPlayerData(Action<PlayerData> pDoneCallback)
        {
            const string persistentKey = "player";
            DatabaseSimulator.Instance.GetData(persistentKey, pDoneCallback);
        }

        public static void UpdatePlayerData(PlayerData pPlayerData, Action pDoneCallback)
        {
            const string persistentKey = "player";
            if (pPlayerData == null) { return; }

            DatabaseSimulator.Instance.SetData(persistentKey, pPlayerData, pDoneCallback);
        }

        /// <summary>
        /// Each key is split into a resource type and an optional id, as IdHelper.GetResourceKey
        /// builds them, and is then applied like a RewardData with the dictionary value as amount.
        /// </summary>
        public static void AddRewards(ref PlayerData rPlayerData, Dictionary<string, int> pRewards)
        {
            List<RewardData> rewards = ConvertToRewardDataList(pRewards);
            AddRewards(ref rPlayerData, rewards);
        }

        public static void AddRewards(ref PlayerData rPlayerData, List<RewardData> pRewards)
        {
            foreach (RewardData item in pRewards)
            {
                AddReward(ref rPlayerData, item);
            }
        }

        /// <summary>
        /// Dispatches on RewardType and returns after the first match. Coin and Diamond are earned
        /// up to the currency maximum. Exp is added to the team up to the highest Exp in the rank
        /// table. Materials are earned under ResourceID up to the material maximum. A character
        /// joins the team only if not already a member. Any other type changes nothing.
        /// </summary>
        public static void AddReward(ref PlayerData rPlayerData, RewardData pReward)
        {
            //Currency
            if (pReward.RewardType == (int) ResourceType.Coin || pReward.RewardType == (int) ResourceType.Diamond)
            {
                var maxCurrencyAmount = GameConstValueHelper.GetConstValue(GameConstValueHelper.KEY_CURRENCY_MAXIMUM);
                rPlayerData.Information.Earn((byte)pReward.RewardType, pReward.RewardAmount, maxCurrencyAmount);
                return;
            }

            //Exp
            if (pReward.RewardType == (int) ResourceType.Exp)
            {
                var maxExpAmount = RankDataHelper.GetExpMaximum();
                rPlayerData.Information.AddTeamExp(pReward.RewardAmount, maxExpAmount);
                return;
            }

            //Material
            if (pReward.RewardType == (int)ResourceType.MATERIAL)
            {
                var maxMaterialAmount = GameConstValueHelper.GetConstValue(GameConstValueHelper.KEY_MATERIAL_MAXIMUM);
                var resourceID = pReward.ResourceID;

                rPlayerData.Information.EarnMaterial(resourceID, pReward.RewardAmount, maxMaterialAmount);
                return;
            }

            //Hero
            if (pReward.RewardType == (int) ResourceType.CHARACTER)
            {
                var heroId = pReward.ResourceID;
                if (rPlayerData.Information.HasTeamMember(heroId))
                {
                    return;
                }

                var newTeamMemberData = CharacterHelper.CreateTeamMemberData(heroId);
                rPlayerData.Information.AddTeamMember(newTeamMemberData);
            }
        }



        /// <summary>
        /// Keys are split on underscores, and the converted rewards come back in the dictionary's
        /// enumeration order.
        /// </summary>
        private static List<RewardData> ConvertToRewardDataList(Dictionary<string, int> pRewards)
        {
            string[] resourceDefinitions = null;
            List<RewardData> result = new List<RewardData>(); 

            foreach (var item in pRewards)
            {
                resourceDefinitions = IdHelper.GetResourceDefinitions(item.Key);
                result.Add(ConvertToRewardData(resourceDefinitions, item.Value));
            }

            return result;
        }

        private static RewardData ConvertToRewardData(string[] pResourceDefinitions, int pAmount)
        {
            var resourceType = ResourceType.None;
            string resourceId = null;

            if (pResourceDefinitions.Length >= 1) {
                // Enum.Parse accepts either a ResourceType member name or a numeric string such as
                // the code written by IdHelper; text that matches neither throws
                // ArgumentException.
                resourceType = (ResourceType) Enum.Parse(typeof(ResourceType), pResourceDefinitions[0]);  
            }

            // A key with no underscore leaves ResourceID null, and any parts after the second are
            // ignored.
            if (pResourceDefinitions.Length >= 2) {
                resourceId = pResourceDefinitions[1];
            }

            var result = new RewardData()
            {
                RewardType = (int)resourceType,
                ResourceID = resourceId,
                RewardAmount = pAmount
            };

            return result;
        }

        /// <summary>
        /// Only negative remaining estimates are recorded, keyed by resource key with the negative
        /// value as returned. The coin check runs even when pRequiredCoin is left at 0. An empty
        /// result means nothing is lacking.
        /// </summary>
        public static Dictionary<string, int> GetInsufficientResources(PlayerData pPlayerData, Dictionary<string, int> pRequiredMaterials, int pRequiredCoin = 0)
        {
            var lackResources = new Dictionary<string, int>();

            string materialKey = null;
            int lackedAmount = 0;
            if (pRequiredMaterials != null)
            {
                foreach (var requiredMaterial in pRequiredMaterials)
                {
                    lackedAmount = pPlayerData.Information.GetEstimatedMaterialRemainingAmount(requiredMaterial.Key, requiredMaterial.Value);
                    if (lackedAmount < 0)
                    {
                        materialKey = IdHelper.GetResourceKey((byte)ResourceType.MATERIAL, requiredMaterial.Key);
                        lackResources.Add(materialKey, lackedAmount);
                    }
                }
            }

            lackedAmount = pPlayerData.Information.GetEstimatedCurrencyRemainingAmount((byte)ResourceType.Coin, pRequiredCoin);
            if (lackedAmount < 0)
            {
                materialKey = IdHelper.GetResourceKey((byte)ResourceType.Coin);
                lackResources.Add(materialKey, lackedAmount);
            }

            return lackResources;
        }

        /// <summary>
        /// Deducts each material by key and then pCoin. This method does not compare the amounts
        /// against holdings; GetInsufficientResources does that.
        /// </summary>
        public static void PayResources(ref PlayerData rPlayerData, Dictionary<string, int> pMaterials, int pCoin = 0)
        {

            if (pMaterials != null)
            {
                foreach (var requiredMaterial in pMaterials)
                {
                    rPlayerData.Information.PayMaterial(requiredMaterial.Key, requiredMaterial.Value);
                }
            }

            rPlayerData.Information.Pay((byte)ResourceType.Coin, pCoin);
        }
    }
}
