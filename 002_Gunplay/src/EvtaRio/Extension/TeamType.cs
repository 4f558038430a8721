/*
 * Team of a player in a match. Self is the local player's team, camp 0 (the enemies' camp is 1).
 */
namespace EvtaRio.Extension
{
    public enum TeamType
    {
        Self = 0,
    }
}
