/*
 * Schedules tasks in a linked list kept in ascending Priority order. It calls each task's Start,
 * FixedUpdate, Update and LateUpdate in that order and skips released tasks. Releasing only sets a
 * flag; flagged tasks are removed at the end of LateUpdate. Messages passed to SendMessage are
 * queued and delivered right after that removal, while PostMessage delivers at once. Awake must
 * run before any other call, because it creates the list and the queue.
 */
using System.Collections.Generic;
using TELRELIN.Tasks.Base;

namespace TELRELIN.Tasks
{
    public class TaskScheduler
    {
        /// <summary>
        /// Only the queue's starting capacity; the queue grows past it.
        /// </summary>
        private const int taskCapacity = 100;

        /// <summary>
        /// Starts at 1 and skips 0 on wraparound, because a target ID of 0 tells PostMessage to
        /// route by type.
        /// </summary>
        private uint NextTaskID;

        private LinkedList<Task> TaskPriorityList { get; set; }
        private Queue<Message>   MessageQueue     { get; set; }

        private delegate void UpdateFunc(Task task);

        private GameMainObject Parent { get; set; }

        public TaskScheduler(GameMainObject parent)
        {
            Parent      = parent;
            NextTaskID  = 1;
        }

        public void Awake()
        {
            TaskPriorityList = new LinkedList<Task>();
            MessageQueue     = new Queue<Message>(taskCapacity);
        }

        public void Start()
        {
            for (var task = TaskPriorityList.First; task != null; task = task.Next)
            {
                if(!task.Value.IsReleased)
                    task.Value.Start();
            }
        }

        public void FixedUpdate()
        {
            for (var task = TaskPriorityList.First; task != null; task = task.Next)
            {
                if (!task.Value.IsReleased)
                    task.Value.FixedUpdate();
            }
        }

        public void Update()
        {
            for (var task = TaskPriorityList.First; task != null; task = task.Next)
            {
                if (!task.Value.IsReleased)
                    task.Value.Update();
            }
        }

        public void LateUpdate()
        {
            for (var task = TaskPriorityList.First; task != null; task = task.Next)
            {
                if (!task.Value.IsReleased)
                    task.Value.LateUpdate();
            }

            RemoveFinishedOrExpiredTasks();
            // Queued messages go out after removal, so released tasks do not receive them;
            // messages queued by the handlers themselves are delivered in this same loop.
            while (MessageQueue.Count > 0)
                PostMessage(MessageQueue.Dequeue());
        }

        public uint AddTask(Task task)
        {
            var pointer = TaskPriorityList.First;

            task.TaskId = NextTaskID;
            NextTaskID++;

            if (NextTaskID == 0)
                NextTaskID++;

            while (pointer != null)
            {
                // A task goes before the first task with a strictly higher value, so equal
                // priorities keep insertion order: adding 50 to 10, 50, 50 places it after both
                // 50s.
                if (pointer.Value.Priority > task.Priority)
                {
                    TaskPriorityList.AddBefore(pointer, task);
                    // OnAddTask runs after insertion, so the new task can already be found and can
                    // receive messages from inside it.
                    task.OnAddTask();
                    return task.TaskId;
                }
                pointer = pointer.Next;
            }

            TaskPriorityList.AddLast(task);
            task.OnAddTask();
            return task.TaskId;
        }

        public void ReleaseTask(TaskType type)
        {
            for (var task = TaskPriorityList.First; task != null; task = task.Next)
                if (type == task.Value.TaskType)
                    ReleaseTask(task.Value);
        }

        public void ReleaseTask(uint taskId)
        {
            Task task = GetTask(taskId);
            if (task != null)
                ReleaseTask(task);
        }

        public void ReleaseTask(Task task)
        {
            // Only flags the task; it keeps getting direct PostMessage calls until
            // RemoveFinishedOrExpiredTasks drops it.
            task.IsReleased = true;
        }

        public void ReleaseAllTask()
        {
            for (var task = TaskPriorityList.First; task != null; task = task.Next)
                ReleaseTask(task.Value);
        }

        private void RemoveFinishedOrExpiredTasks()
        {
            // Walks from the tail and saves Previous before removing, so removal does not break
            // the walk; OnRelease runs just before each node is unlinked.
            LinkedListNode<Task> task = TaskPriorityList.Last;

            while (task != null)
            {
                LinkedListNode<Task> node;
                if (TryGetTask(task.Value, out node))
                {
                    task = node.Previous;
                    if (node.Value.IsReleased)
                    {
                        node.Value.OnRelease();
                        TaskPriorityList.Remove(node);
                    }
                }
            }
        }

        public bool TryGetTask(Task pointer, out LinkedListNode<Task> task)
        {
            task = TaskPriorityList.Find(pointer);
            return task != null;
        }

        public void SendMessage(TaskType targetTaskType, int messageID, object param)
        {
            MessageQueue.Enqueue(new Message(targetTaskType, messageID, param));
        }

        public void SendMessage(uint taskId, int messageID, object param)
        {
            MessageQueue.Enqueue(new Message(taskId, messageID, param));
        }

        public object PostMessage(TaskType targetTaskType, int messageID, object param)
        {
            return PostMessage(new Message(targetTaskType, messageID, param));
        }

        public object PostMessage(uint taskId, int messageID, object param)
        {
            return PostMessage(new Message(taskId, messageID, param));
        }

        public object PostMessage(Message msg)
        {
            object returnObject = null;
            var pointer = TaskPriorityList.First;
            while (pointer != null)
            {
                // A nonzero ID goes only to the first task with that ID and returns its result.
                // Otherwise every task of the target type handles it, or every task when the type
                // is NONE, and the last handler's result is returned.
                if (msg.TargetTaskId != 0)
                {
                    if (msg.TargetTaskId == pointer.Value.TaskId)
                        return pointer.Value.HandleMessage(msg);
                }
                else
                {
                    if (TaskType.NONE == msg.TargetTaskType || msg.TargetTaskType == pointer.Value.TaskType)
                        returnObject = pointer.Value.HandleMessage(msg);
                }
                pointer = pointer.Next;
            }

            return returnObject;
        }

        public bool TryGetTask(TaskType targetTaskType)
        {
            for (var task = TaskPriorityList.First; task != null; task = task.Next)
                if (targetTaskType == task.Value.TaskType)
                {
                    return true;
                }

            return false;
        }

        public Task GetTask(uint taskId)
        {
            for (var task = TaskPriorityList.First; task != null; task = task.Next)
                if (taskId == task.Value.TaskId)
                {
                    return task.Value;
                }

            return null;
        }

        public Task GetTask(TaskType targetTaskType)
        {
            // Returns the first match in priority order, which may be a released task not yet
            // removed.
            for (var task = TaskPriorityList.First; task != null; task = task.Next)
                if (targetTaskType == task.Value.TaskType)
                {
                    return task.Value;
                }

            return null;
        }
    }
}
