/*
 * Builds a battlefield prompt message: it looks up the message record by ID, localizes its
 * description and fills the placeholders according to DescriptionParameterType.
 */
using Gunplay.Data;
using EvtaRio.Library;
using UnityEngine;
using CynoFen;

public class BattlefieldService
{
    public BattlefieldService()
    {
    }

    public static string GetChannelContentText(string pMsgID, string[] pParameters)
    {
        BattlefieldPromptMessageData data = BattlefieldPromptMessageDataManager.Instance.Find(pMsgID);
        string rawMsg = LocalizationManager.Instance.GetLocalizedString(data.Description);
        string finalMsg = rawMsg;

        // Types 1 and 2 insert one or two raw parameters. Type 3 parses the first parameter as a
        // localization ID and localizes it before formatting. Any other type returns the localized
        // text unformatted.
        switch (data.DescriptionParameterType)
        {
            case 1:
                {
                    string val = pParameters[0];

                    finalMsg = string.Format(rawMsg, val);
                    break;
                }
            case 2:
                {
                    string val1 = pParameters[0];
                    string val2 = pParameters[1];

                    finalMsg = string.Format(rawMsg, val1, val2);
                    break;
                }
            case 3:
                {
                    var parameterSetB = LocalizationManager.Instance.GetLocalizedString(int.Parse(pParameters[0]));
                    var parameterC = pParameters[1];

                    finalMsg = string.Format(rawMsg, parameterSetB, parameterC);
                    break;
                }
        }
        return finalMsg;
    }
}
