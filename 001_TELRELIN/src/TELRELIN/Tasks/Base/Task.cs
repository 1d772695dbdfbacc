namespace TELRELIN.Tasks.Base
{
    /// <summary>
    /// One unit of game flow run by the TaskScheduler. The scheduler assigns TaskId when the task
    /// is added, calls the frame methods in ascending Priority order while the task is not
    /// released, and calls OnRelease just before removing it after LateUpdate.
    /// </summary>
    public abstract class Task
    {
        public Task(TaskType type, int priority)
        {
            TaskType   = type;
            Priority   = priority;
            IsReleased = false;
        }

        /// <summary>
        /// Set by TaskScheduler.AddTask; 0 until the task is added.
        /// </summary>
        public uint TaskId { get; set; }

        /// <summary>
        /// Lower values run first; equal values keep the order they were added in.
        /// </summary>
        public int Priority { get; private set; }

        public TaskType TaskType { get; private set; }

        /// <summary>
        /// Set by ReleaseTask; the task is skipped from then on and removed after LateUpdate.
        /// </summary>
        public bool IsReleased { get; set; }

        public virtual void Start() {}

        public virtual void FixedUpdate() {}

        public virtual void Update() {}

        public virtual void LateUpdate() {}

        /// <summary>
        /// Called once by AddTask, right after the task is placed in the list.
        /// </summary>
        public virtual void OnAddTask() {}

        /// <summary>
        /// Called once when the released task leaves the list.
        /// </summary>
        public virtual void OnRelease() {}

        /// <summary>
        /// The return value goes back to the caller of PostMessage; a task that does not handle
        /// the message returns null.
        /// </summary>
        public virtual object HandleMessage(Message msg)
        {
            return null;
        }
    }
}
