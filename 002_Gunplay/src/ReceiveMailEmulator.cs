/*
 * Emulates the mail service by printing an obsolete-service prompt and answering with an empty
 * mail list, ignoring the request contents.
 */
using System.Collections.Generic;
using Gunplay.DataTransferObject;

public class ReceiveMailEmulator : ServiceEmulator
{
    public override bool IsSupport(object pRequest)
    {
        return pRequest is ReceiveMailRequestDTO;
    }

    public override void OnRequest(object pRequest)
    {
        ObsoletePromptUtility.PrintPrompt<ReceiveMailRequestDTO>();

        List<MailComposition> compositions = new List<MailComposition>();

        ReceiveMailResponseDTO response = new ReceiveMailResponseDTO(compositions);

        SendResponse(response);
    }
}
