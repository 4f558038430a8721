/*
 * Answers an activity status request with a hard-coded schedule. After printing a prompt, it
 * builds a map from activity type to time entries and sends that map as the response, without
 * reading any stored player data.
 */
using System;
using System.Collections.Generic;

using DataTransferObject = Gunplay.DataTransferObject;

public class ActivityStatusEmulator : ServiceEmulator {
	public ActivityStatusEmulator() {
	}

	public override bool IsSupport(object pRequest) {
		return pRequest is DataTransferObject.ActivityStatusRequestDTO;
	}

	public override void OnRequest(object pRequest) {
		ObsoletePromptUtility.PrintPrompt<DataTransferObject.ActivityStatusRequestDTO>();

        // Each activity type holds one entry with a three-day span. Dictionary.Add throws on a
        // repeated key, so each type can appear only once here.
        var heaveyTaskDict = new Dictionary<ActivityType, List<DataTransferObject.ActivityTime>>();
        heaveyTaskDict.Add(ActivityType.WORLD_WAR, new List<DataTransferObject.ActivityTime>() { new DataTransferObject.ActivityTime("WarStandalone", TimeSpan.FromDays(3)) });
        heaveyTaskDict.Add(ActivityType.ACTIVITY_STAGE, new List<DataTransferObject.ActivityTime>() { new DataTransferObject.ActivityTime("MaterialActivity1", TimeSpan.FromDays(3)) });
        DataTransferObject.ActivityStatusResponseDTO response = new DataTransferObject.ActivityStatusResponseDTO(heaveyTaskDict);
		SendResponse(response);
	}
}
