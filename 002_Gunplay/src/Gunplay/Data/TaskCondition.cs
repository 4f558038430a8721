/*
 * Task completion conditions. The first three take 0 to 2, then explicit jumps to 10 and 200.
 */
using UnityEngine;

namespace Gunplay.Data
{
    public enum TaskCondition
    {
        BATTLEFIELD_STAGE_COMPLETED,
        CAMP_INTERFERE_TASK_COMPLETED,
        CAMP_SUPPLY_TASK_COMPLETED,
        NUMBER_OF_KILLS = 10,
        PERSONAL_TASK_COMPLETED = 200,
    }
}
