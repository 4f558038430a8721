/*
 * Plain field holder with no behaviour: byte player and camp ids, character id, rank HP bonus,
 * weapon and equip data, AI fields and two scene references.
 */
using Gunplay.DataTransferObject;
using UnityEngine;

namespace Gunplay.Feature
{
    public class PlayerStaticDataInfo
    {
        public byte playerID;
        public byte camp;
        public int charID;
        public int rankHpUp;
        public WeaponData weaponData;
        public EquipData equipData;

        public int AI;
        public string AIMode;

        public BoxCollider RespawnRange;
        public GameObject Group;
    }
}
