/*
 * Single-member code kind enum. TRASACTION has the value 0.
 */
namespace Gunplay.DataTransferObject
{
    public enum CodeType
    {
        TRASACTION,
    }
}
