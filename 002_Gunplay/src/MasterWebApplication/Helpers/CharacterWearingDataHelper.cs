/*
 * Turns a JSON string into the database wearing record that matches a wearing type, using
 * Json.NET.
 */
using Gunplay.DataTransferObject;
using MasterWebApplication.Models.DatabaseStructure;
using Newtonsoft.Json;
using WearingData = MasterWebApplication.Models.DatabaseStructure.WearingData;
using WeaponData = MasterWebApplication.Models.DatabaseStructure.WeaponData;
using EquipData = MasterWebApplication.Models.DatabaseStructure.EquipData;

namespace MasterWebApplication.Helpers
{
    public class CharacterWearingDataHelper
    {
        /// <summary>
        /// WEAPON reads the text as WeaponData and EQUIP reads it as EquipData, both returned as
        /// WearingData; any other wearing type leaves the result null without reading the text.
        /// </summary>
        public static WearingData GetWearingData(CharacterWearing pWearingType, string pEquipData)
        {
            WearingData wearingData = null;

            switch (pWearingType)
            {
                case CharacterWearing.WEAPON:
                    wearingData = GetWearingData<WeaponData>(pEquipData);
                    break;

                case CharacterWearing.EQUIP:
                    wearingData = GetWearingData<EquipData>(pEquipData);
                    break;
            }

            return wearingData;
        }

        /// <summary>
        /// Thin Json.NET wrapper, so malformed JSON surfaces to the caller as a Json.NET exception.
        /// </summary>
        private static T GetWearingData<T>(string pEquipData)
        {
            return JsonConvert.DeserializeObject<T>(pEquipData);
        }
    }
}
