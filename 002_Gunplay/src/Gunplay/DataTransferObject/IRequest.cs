/*
 * Marks a class as a request DTO sent through HTTPHandler.
 */
namespace Gunplay.DataTransferObject
{
    public interface IRequest
    {
    }
}
