/*
 * Thrown when the probabilities of a table add up to less than 100%.
 */
using System;

namespace EvtaRio.Library
{
    public class ProbabilityNotReachHundredPercentageException : Exception
    {
        public ProbabilityNotReachHundredPercentageException(string pMessage) : base(pMessage)
        {
        }
    }
}
