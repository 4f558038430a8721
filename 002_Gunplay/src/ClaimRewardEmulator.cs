/*
 * Handles a reward claim by picking a processor for the claim type and forwarding the response
 * that processor produces. All checking, granting and saving is done inside the processor, and any
 * claim type other than personal task throws.
 */
using MasterWebApplication.Processors.ClaimReward;
using System;

using DataTransferObject = Gunplay.DataTransferObject;

public class ClaimRewardEmulator : ServiceEmulator {
	public ClaimRewardEmulator() {
	}

	public override bool IsSupport(object pRequest) {
		return pRequest is DataTransferObject.ClaimRewardRequestDTO;
	}

	public override void OnRequest(object pRequest) {
		var request = pRequest as DataTransferObject.ClaimRewardRequestDTO;

		ClaimRewardProcessor processor = null;
		switch (request.Type) {
			case DataTransferObject.ClaimType.PERSONAL_TASK:
				processor = new ClaimPersonalTaskRewardProcessor();
				break;
			default:
				throw new NotImplementedException();
		}

		processor.Process(request, (response) => {
			SendResponse(response);
		});
	}
}
