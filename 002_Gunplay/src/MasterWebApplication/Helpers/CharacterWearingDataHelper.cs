using Gunplay.DataTransferObject;
using MasterWebApplication.Models.DatabaseStructure;
using Newtonsoft.Json;

namespace MasterWebApplication.Helpers
{
    public class CharacterWearingDataHelper
    {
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

        private static T GetWearingData<T>(string pEquipData)
        {
            return JsonConvert.DeserializeObject<T>(pEquipData);
        }
    }
}
