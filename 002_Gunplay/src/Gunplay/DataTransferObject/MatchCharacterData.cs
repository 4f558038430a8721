/*
 * A character's data in a match. ActionPhase names the phases of a character's action, as its
 * animator shows them.
 */
namespace Gunplay.DataTransferObject
{
    public class MatchCharacterData
    {
        public enum ActionPhase
        {
            Idle,
            Run,
            Attack,
            Carry,
            Death,
        }
    }
}
