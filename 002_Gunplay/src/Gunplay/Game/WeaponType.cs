/*
 * Weapon categories in Gunplay.Game, valued 0 to 9 in declaration order. They are distinct from
 * Gunplay.Data.WeaponType, whose members and numbering differ.
 */
using UnityEngine;

namespace Gunplay.Game
{
    /// <summary>
    /// 武器類型。
    /// </summary>
    public enum WeaponType
    {
        PISTOL,             //手槍		
        SUBMACHINE_GUN,     //冲锋枪
        SHOTGUN,            //散弹枪
        ASSAULT_RIFLES,     //突击步枪
        VULCAN_CANNON,      //重机枪
        HEAVY_MACHINE_GUNS, //轻机枪
        GRENADE_GUN,        //榴弹
        SNIPER_RIFLE,       //狙击枪
        SMALL,
        MEDIUM,
    }
}
