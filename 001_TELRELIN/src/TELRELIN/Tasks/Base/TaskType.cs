namespace TELRELIN.Tasks.Base
{
    /// <summary>
    /// NONE as a message target means every task.
    /// </summary>
    public enum TaskType
    {
        NONE,
        NetworkTask,
        TitleTask,
        MainTask,
        FieldTask,
    }
}
