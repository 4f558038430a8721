/*
 * Sent with MainEvent.RECEIVE_MAIL once a mail's rewards are claimed: the mail whose rows and
 * popups must redraw.
 */
using EvtaRio.Library;

namespace Gunplay.DataTransferObject
{
    public class ReceiveEventData : EventData
    {
        public MailComposition mailComposition;

        public ReceiveEventData(MailComposition pMailComposition)
        {
            mailComposition = pMailComposition;
        }
    }
}
