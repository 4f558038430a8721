/*
 * Answers an activity record request with a locally built response instead of stored data, after
 * printing a prompt for the request type.
 */
using System;
using System.Collections.Generic;

using DataTransferObject = Gunplay.DataTransferObject;

public class ActivityRecordEmulator : ServiceEmulator {
	public ActivityRecordEmulator() {
	}

	public override bool IsSupport(object pRequest) {
		return pRequest is DataTransferObject.ActivityRecordRequestDTO;
	}

	public override void OnRequest(object pRequest) {
		ObsoletePromptUtility.PrintPrompt<DataTransferObject.ActivityRecordRequestDTO>();
        // The single record uses the fixed string "1", an empty string array, the local time now
        // and a zero TimeSpan.
        DataTransferObject.MessageTime messageTime = new DataTransferObject.MessageTime("1", new string[0], DateTime.Now, TimeSpan.FromTicks(0));
        DataTransferObject.ActivityRecordResponseDTO response = new DataTransferObject.ActivityRecordResponseDTO(
            new List<DataTransferObject.MessageTime>() { messageTime });
        SendResponse(response);
	}
}
