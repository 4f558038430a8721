/*
 * Marks a mine in the camp configuration: GameObjectHolder turns it into the ground skill SkillID
 * at the marker's position.
 */
using UnityEngine;

namespace Gunplay.Game
{
    public class Mines : MonoBehaviour
    {
        public int SkillID;
    }
}
