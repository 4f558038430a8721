/*
 * Emulates the accessory manufacturing service locally. The goods' probability data is looked up
 * first, then the stored player data is fetched asynchronously. Inside that callback the unlock
 * state, the probability data and the material costs are checked in that order. On success the
 * materials and coin are paid, an accessory with randomly valued properties is rolled from the
 * probability table and recorded on the team member, and the player data is saved before the
 * response is sent. Any failure responds at once with the reason and the shortfall, without
 * saving.
 */
using System.Collections.Generic;
using CosmosDatabaseLibrary.Utility;
using Gunplay.Data;
using Gunplay.DataTransferObject;
using MasterWebApplication.Helpers;
using MasterWebApplication.Models.DatabaseStructure;
using MasterWebApplication.Models.GameDataStructure.CustomStructure;
using AccessoryProductionData = MasterWebApplication.Models.DatabaseStructure.AccessoryProductionData;
using GenerativeProperty = MasterWebApplication.Models.DatabaseStructure.GenerativeProperty;

public class ManufactureAccessoryEmulator : ServiceEmulator
{
    /// <summary>
    /// True only for ManufactureAccessoryRequestDTO instances, including subclasses.
    /// </summary>
    public override bool IsSupport(object pRequest)
    {
        return pRequest is ManufactureAccessoryRequestDTO;
    }

    public override void OnRequest(object pRequest)
    {
        ManufactureAccessoryRequestDTO request = (ManufactureAccessoryRequestDTO)pRequest;

        // Looked up before the player data is fetched. It is null when the goods data is missing,
        // and CanManufacture later reports that case.
        AccessoryProbabilityData probabilityData = GetAccessoryProbabilityData(request.GoodsId, request.WearingType);

        PlayerDataHelper.GetPlayerData((playerData) =>
        {
            // The shortfall is computed before the checks so that every response carries it,
            // whatever the failure reason.
            Dictionary<string, int> insufficientResources = GetInsufficientResources(playerData, probabilityData);

            ManufactureFailReasonType manufactureFailReason = CanManufacture(request, playerData, request.GoodsId, probabilityData, insufficientResources);

            if (manufactureFailReason == ManufactureFailReasonType.NONE)
            {
                // Begin # Manufacure Action 
                PayResources(ref playerData, probabilityData);
                // Materials were paid just above on the same in-memory player data. The accessory
                // is recorded next, and nothing is persisted until UpdatePlayerData runs.
                AccessoryProductionData accessoryProductionData = ProduceAccessory(probabilityData);
                playerData.Information.SetMemberManufacturedAccessory(request.MemberId, request.WearingType, request.GoodsId, accessoryProductionData);
                // End # Manufacure Action

                PlayerDataHelper.UpdatePlayerData(playerData, () =>
                {
                    // The response is sent only after the save completes.
                    OnComplete(manufactureFailReason, insufficientResources, accessoryProductionData, playerData);
                });
            }
            else
            {
                // The failure path sends no production data and leaves the stored player data
                // untouched.
                OnComplete(manufactureFailReason, insufficientResources, null, playerData);
            }
        });
    }

    /// <summary>
    /// Two-step lookup: the goods data gives the probability id, which is then resolved in the
    /// probability table. Missing goods data returns null without querying the table.
    /// </summary>
    private AccessoryProbabilityData GetAccessoryProbabilityData(string pWearingId, CharacterWearing pWearingType)
    {
        string accessoryProbabilityId = GetAccessoryProbabilityId(pWearingId, pWearingType);
        if(accessoryProbabilityId == null)
        {
            return null;
        }

        return AccessoryProbabilityDataManager.Instance.Find(accessoryProbabilityId);
    }

    private string GetAccessoryProbabilityId(string pWearingId, CharacterWearing pWearingType)
    {
        PurchasableGoodsWithAccessoryData goodsData = GoodsDataHelper.GetGoodsData(pWearingType, pWearingId);
        if(goodsData != null)
        {
            return goodsData.AccessoryProbability;
        }

        return null;
    }

    /// <summary>
    /// With no probability data nothing is reported as missing, so CanManufacture fails on the null
    /// data instead.
    /// </summary>
    private Dictionary<string, int> GetInsufficientResources(PlayerData pPlayerData, AccessoryProbabilityData pProbabilityData)
    {
        if(pProbabilityData == null)
        {
            return new Dictionary<string, int>();
        }

        // The coin resource type is passed along with the material list from the probability data.
        return PlayerDataHelper.GetInsufficientResources(pPlayerData, pProbabilityData.Materials, (int)ResourceType.Coin);
    }

    private void PayResources(ref PlayerData rPlayerData, AccessoryProbabilityData pProbabilityData)
    {
        if(pProbabilityData != null)
        {
            PlayerDataHelper.PayResources(ref rPlayerData, pProbabilityData.Materials, (int)ResourceType.Coin);
        }
    }

    /// <summary>
    /// The checks run in a fixed order, so a locked item reports UNLOCK_NOT_YET even when its data
    /// or materials are also missing.
    /// </summary>
    private ManufactureFailReasonType CanManufacture(ManufactureAccessoryRequestDTO pRequest, PlayerData pPlayerData, string pWearingId, AccessoryProbabilityData pProbabilityData, Dictionary<string, int> pInsufficientResources)
    {
        if (WearingUnlockChecker.HasUnlocked(pPlayerData, pRequest.WearingType, pRequest.MemberId, pWearingId) == false)
        {
            return ManufactureFailReasonType.UNLOCK_NOT_YET;
        }

        if(pProbabilityData == null)
        {
            return ManufactureFailReasonType.PROBABILITY_DATA_NOT_FOUND;
        }

        if(pInsufficientResources.Count > 0)
        {
            return ManufactureFailReasonType.NOT_ENOUGH_MATERIALS;
        }

        return ManufactureFailReasonType.NONE;
    }

    private AccessoryProductionData ProduceAccessory(AccessoryProbabilityData pProbabilityData)
    {
        // A roll between 0 and 100 is handed to the probability table, which picks the item id.
        float value = RandomPicker.GetRandomValue(0f, 100f);
        string accessoryId = pProbabilityData.GetItemId(value);
        AccessoryData accessoryData = AccessoryDataManager.Instance.Find(accessoryId);

        // Each property id listed on the accessory gets its own random value, so an empty list
        // yields no properties.
        GenerativeProperty[] properties = GenerateAccessoryProperties(accessoryData.GeneratedProperties);
        AccessoryProductionData productionData = new AccessoryProductionData()
        {
            Id = accessoryId,
            Properties = properties
        };

        return productionData;
    }

    private GenerativeProperty[] GenerateAccessoryProperties(string[] pGeneratedProperties)
    {
        // The output keeps the same order and length as the input ids.
        GenerativeProperty[] properties = new GenerativeProperty[pGeneratedProperties.Length];
        for(int i = 0; i < properties.Length; i++)
        {
            string propertyId = pGeneratedProperties[i];
            properties[i] = GenerateAccessoryProperty(propertyId);
        }

        return properties;
    }

    private GenerativeProperty GenerateAccessoryProperty(string pPropertyId)
    {
        AccessoryPropertyData propertyData = AccessoryPropertyDataManager.Instance.Find(pPropertyId);

        return ToRandomProperty(propertyData);
    }

    private GenerativeProperty ToRandomProperty(AccessoryPropertyData pPropertyData)
    {
        GenerativeProperty result = new GenerativeProperty()
        {
            PropertyId = pPropertyData.ID,
            Value = RandomValue(pPropertyData.ValueType, pPropertyData.Min, pPropertyData.Max)
        };

        return result;
    }

    /// <summary>
    /// INT casts the bounds to integers before drawing, so 1.9 to 5.7 becomes 1 to 5. FLOAT draws
    /// between the float bounds with an extra argument of 2. Any other value type yields 0.
    /// </summary>
    private float RandomValue(Gunplay.Data.PropertyValueType pValueType, float pMin, float pMax)
    {
        float value = 0;
        if(pValueType == Gunplay.Data.PropertyValueType.INT)
        {
            value = RandomPicker.GetRandomValue((int)pMin, (int)pMax);
        }
        else if(pValueType == Gunplay.Data.PropertyValueType.FLOAT)
        {
            value = RandomPicker.GetRandomValue(pMin, pMax, 2);
        }

        return value;
    }

    private void OnComplete(ManufactureFailReasonType pFailReason, Dictionary<string, int> pInsufficientResources, AccessoryProductionData pProductionData, PlayerData pPlayerData)
    {
        // Material counts in the response come from the player data as passed in, so on success
        // they already reflect the payment.
        Gunplay.DataTransferObject.PlayerInformation playerInformation = PlayerInformationHelper.ConvertData(pPlayerData.Information);
        Gunplay.DataTransferObject.AccessoryProductionData convertedProductionData = Converter.Convert<Gunplay.DataTransferObject.AccessoryProductionData>(pProductionData);

        ManufactureAccessoryResponseDTO response = new ManufactureAccessoryResponseDTO(pFailReason, pInsufficientResources, convertedProductionData, playerInformation.Materials);

        SendResponse(response);
    }
}
