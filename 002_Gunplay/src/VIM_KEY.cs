/// <summary>
/// Match events such as banner, leader, vehicle and escort changes, numbered implicitly from zero
/// in listed order.
/// </summary>
public enum VIM_KEY {
    GAME_START_VIM,
    OCCUPIED,
    ENTER_BANNER,
    ENTER_LEADER,
    LOSE_LEADER,
    GET_LEADER,
    GET_BANNER,
    ENEMY_GET_BANNER,
    PUT_DOWN_HOSTAGE,
    PARTNER_DEAD,
    ENEMY_DEAD,
    APPROACHING_VEHICLE,
    ENTERED_VEHICLE,
    ESCORT_TARGET_HAVE_ENEMY,
    ESCORT_TARGET_NOT_HAVE_PARTNER,
    GAME_PLAY_TIME_CHANGE,
}
