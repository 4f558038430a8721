/*
 * Emulates the task status service by task type. Personal activity tasks come from the stored
 * activity record, while camp tasks get a single placeholder status with value 0. Both kinds are
 * converted to transfer objects before the response is sent.
 */
using System.Collections.Generic;
using CosmosDatabaseLibrary.Utility;
using Gunplay.DataTransferObject;
using MasterWebApplication.Helpers;
using MasterWebApplication.Models.DatabaseStructure;
using TaskCurrentStatus = MasterWebApplication.Models.DatabaseStructure.TaskCurrentStatus;

public class TaskStatusEmulator : ServiceEmulator
{
    public override bool IsSupport(object pRequest)
    {
        return pRequest is TaskStatusRequestDTO;
    }

    public override void OnRequest(object pRequest)
    {
        TaskStatusRequestDTO request = pRequest as TaskStatusRequestDTO;
        switch (request.TaskType)
        {
            case TaskType.ACTIVITY_PERSONAL_TASK:
                {
                    PlayerActivityDataHelper.GetPlayerActivityData((playerActivityData) =>
                    {
                        // Responds asynchronously with every personal task status, whatever task
                        // id was requested.
                        OnComplete(playerActivityData.Information.PersonalTaskStatuses);
                    });
                    break;
                }
            case TaskType.ACTIVITY_CAMP_TASK:
                {
                    ObsoletePromptUtility.PrintPrompt(request.TaskType);
                    // Only the requested task id is echoed back, after an obsolete-service prompt
                    // is printed.
                    var pTaskStatuses = new List<TaskCurrentStatus>()
                    {
                        new TaskCurrentStatus()
                        {
                            TaskId = request.TaskId,
                            CurrentValue = 0,
                        }
                    };
                    OnComplete(pTaskStatuses);
                    break;
                }
            default:
                {
                    // Any other task type throws instead of sending a response.
                    throw new System.NotSupportedException();
                }
        }
    }

    private void OnComplete(List<TaskCurrentStatus> pTaskStatuses)
    {
        // Converts each database status to its transfer-object counterpart in order, then sends
        // them as an array.
        List<Gunplay.DataTransferObject.TaskCurrentStatus> taskStatuses = Converter.ConvertList<TaskCurrentStatus, Gunplay.DataTransferObject.TaskCurrentStatus>(pTaskStatuses);
        TaskStatusResponseDTO response = new TaskStatusResponseDTO(taskStatuses.ToArray());

        SendResponse(response);
    }
}
