namespace TELRELIN.Tasks.Base
{
    /// <summary>
    /// A message for the TaskScheduler. A nonzero TargetTaskId addresses one task by id;
    /// otherwise TargetTaskType addresses every task of that type, or every task when it is NONE.
    /// </summary>
    public class Message
    {
        public Message(TaskType target, int id, object param)
        {
            TargetTaskId   = 0;
            TargetTaskType = target;
            ID             = id;
            Param          = param;
        }

        public Message(uint targetTaskId, int id, object param)
        {
            TargetTaskId   = targetTaskId;
            TargetTaskType = TaskType.NONE;
            ID             = id;
            Param          = param;
        }

        public int      ID             { get; private set; }
        public object   Param          { get; private set; }
        /// <summary>
        /// 0 means the message is addressed by TargetTaskType.
        /// </summary>
        public uint     TargetTaskId   { get; private set; }
        public TaskType TargetTaskType { get; private set; }
    }
}
