/*
 * Base of the data passed with EventCenter notifications; listeners cast it to the subclass the
 * event carries.
 */
namespace EvtaRio.Library
{
    public class EventData
    {
    }
}
