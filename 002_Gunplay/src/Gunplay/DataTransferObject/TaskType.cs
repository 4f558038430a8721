/*
 * Activity task kinds with implicit values 0 and 1 in declaration order, so inserting a member
 * would renumber the camp task.
 */
namespace Gunplay.DataTransferObject
{
    public enum TaskType
    {
        /// <summary>
        /// see also 個人探險任務：各戰場陣營獨立
        /// </summary>
        ACTIVITY_PERSONAL_TASK,
        /// <summary>
        /// see also 陣營探險任務： 各戰場陣營同步
        /// </summary>
        ACTIVITY_CAMP_TASK,
    }
}
