/*
 * Marks a class as a response DTO handed back by HTTPHandler.
 */
namespace Gunplay.DataTransferObject
{
    public interface IResponse
    {
    }
}
