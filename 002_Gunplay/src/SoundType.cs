/// <summary>
/// Sound effect keys with None at zero, grouped by the inline comments into shots, UI, unlocks,
/// missions and skills. Values are implicit and follow the listed order, so inserting an entry
/// partway through shifts every later value. shot_03 to shot_12 and the entries after them come
/// after the skill group.
/// </summary>
public enum SoundType
{
    None,
    shot_01,
    shot_02,
    death_01,
    death_02,

    //ui
    click_01,
    click_02,
    click_03,
    
    //unlock
    character_exchange_01,
    character_unlock_01,
    armory_unlock_01,
    armory_equip_01,
    armory_equip_02,
    armory_replace_01,
    armory_upgrade_01,
    armory_accessories_01,

    //mission
    mission_goal_01,
    mission_sucess_01,
    mission_result_01,
    mission_fail_01,
    mission_ticking_01,
    mission_flag_01,
    mission_wrap_01,
    mission_drop_01,

    //markSkill
    skill_shot_01,
    skill_buff_01,
    skill_debuff_01,
    skill_throw_02,
    skill_heal_01,

    skill_grenade_01,
    skill_bomb_01,
    skill_throw_01,

    skill_lose_01,

    shot_03,
    shot_04,
    shot_05,
    shot_06,
    shot_07,
    shot_08,
    shot_09,
    shot_10,
    shot_11,
    shot_12,
    
    game_start_01,

    map_helicopter_01,
    mission_upgrade_01,
    mission_warning_01
}
