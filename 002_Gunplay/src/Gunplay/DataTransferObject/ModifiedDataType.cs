/*
 * Kinds of modifiable player data. The only member, NAME, is 0.
 */
namespace Gunplay.DataTransferObject
{
    public enum ModifiedDataType
    {
        NAME,
    }
}
