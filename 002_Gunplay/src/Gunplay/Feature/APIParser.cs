/*
 * Builds a lookup from service type number to URL by copying the login, billing, master and
 * scheduler URLs out of a service setting.
 */
using System.Collections.Generic;
using ServiceType = EvtaRio.Library.DataTransmission.ServerType;

namespace Gunplay.Feature
{
    public class APIParser
    {
        public static Dictionary<int, string> Parse(ServiceSetting pServiceSetting)
        {
            Dictionary<int, string> urlDictionary = new Dictionary<int, string>();
            // Dictionary.Add throws on a repeated key, so each service type must cast to a
            // distinct integer.
            urlDictionary.Add((int)ServiceType.LOGIN, pServiceSetting.LoginServiceUrl);
            urlDictionary.Add((int)ServiceType.BILLING, pServiceSetting.BillingServiceUrl);
            urlDictionary.Add((int)ServiceType.MASTER, pServiceSetting.MasterServiceUrl);
            urlDictionary.Add((int)ServiceType.SCHEDULER, pServiceSetting.SchedulerServiceUrl);

            return urlDictionary;
        }
    }
}
