/*
 * Runs TaskScheduler on its own, with no game around it. RecordingTask writes every callback and
 * message into one shared list, so each test can compare the exact order of calls across tasks
 * through AddTask, Update, LateUpdate, SendMessage, PostMessage and ReleaseTask.
 */
using System.Collections.Generic;
using TELRELIN.Tasks;
using TELRELIN.Tasks.Base;
using Xunit;

namespace TELRELIN.Tests
{
    /// <summary>
    /// The task scheduler: frame order by priority, and when queued and posted messages arrive.
    /// </summary>
    public class TaskSchedulerTests
    {
        /// <summary>
        /// Each callback appends its name and the callback to the log shared by all tasks of a
        /// test; HandleMessage also returns the task's name, which shows whose answer PostMessage
        /// passed back.
        /// </summary>
        class RecordingTask : Task
        {
            readonly string m_Name;
            readonly List<string> m_Log;

            public RecordingTask(string name, TaskType type, int priority, List<string> log)
                : base(type, priority)
            {
                m_Name = name;
                m_Log = log;
            }

            public override void Update() { m_Log.Add(m_Name + ".Update"); }
            public override void LateUpdate() { m_Log.Add(m_Name + ".LateUpdate"); }
            public override void OnAddTask() { m_Log.Add(m_Name + ".OnAddTask"); }
            public override void OnRelease() { m_Log.Add(m_Name + ".OnRelease"); }

            public override object HandleMessage(Message msg)
            {
                m_Log.Add(m_Name + ".Message" + msg.ID);
                return m_Name;
            }
        }

        static TaskScheduler NewScheduler()
        {
            // Awake is called by hand before any task is added, since no game object drives the
            // scheduler here.
            TaskScheduler scheduler = new TaskScheduler(null);
            scheduler.Awake();
            return scheduler;
        }

        [Fact]
        public void TasksRunInPriorityOrderAndEqualPrioritiesKeepTheirOrder()
        {
            List<string> log = new List<string>();
            TaskScheduler scheduler = NewScheduler();
            uint idA = scheduler.AddTask(new RecordingTask("A", TaskType.MainTask, 50, log));
            uint idB = scheduler.AddTask(new RecordingTask("B", TaskType.NetworkTask, 10, log));
            uint idC = scheduler.AddTask(new RecordingTask("C", TaskType.TitleTask, 50, log));
            uint idD = scheduler.AddTask(new RecordingTask("D", TaskType.FieldTask, 30, log));

            // Ids are handed out from 1 in the order tasks are added, and OnAddTask runs inside
            // AddTask itself.
            Assert.Equal(new uint[] { 1, 2, 3, 4 }, new uint[] { idA, idB, idC, idD });
            Assert.Equal(new[] { "A.OnAddTask", "B.OnAddTask", "C.OnAddTask", "D.OnAddTask" }, log);

            log.Clear();
            scheduler.Update();
            // Lower priority numbers run first: B (10), then D (30), then A and C (both 50) in the
            // order they were added.
            Assert.Equal(new[] { "B.Update", "D.Update", "A.Update", "C.Update" }, log);
        }

        [Fact]
        public void QueuedMessageArrivesAfterLateUpdateOnlyAtTasksStillAlive()
        {
            List<string> log = new List<string>();
            TaskScheduler scheduler = NewScheduler();
            RecordingTask a = new RecordingTask("A", TaskType.MainTask, 20, log);
            RecordingTask b = new RecordingTask("B", TaskType.MainTask, 10, log);
            scheduler.AddTask(a);
            scheduler.AddTask(b);
            log.Clear();

            // SendMessage only queues the message; the Update that follows does not deliver it.
            scheduler.SendMessage(TaskType.MainTask, 7, null);
            scheduler.Update();
            Assert.DoesNotContain("A.Message7", log);

            scheduler.ReleaseTask(b);
            Assert.True(b.IsReleased);
            log.Clear();
            scheduler.LateUpdate();

            // B is skipped, then removed (OnRelease) before the queue is delivered, so only A gets it.
            Assert.Equal(new[] { "A.LateUpdate", "B.OnRelease", "A.Message7" }, log);
            // After removal the task can no longer be found by its id, and a lookup by type
            // returns the remaining MainTask, A.
            Assert.Null(scheduler.GetTask(b.TaskId));
            Assert.Same(a, scheduler.GetTask(TaskType.MainTask));
        }

        [Fact]
        public void PostMessageIsSynchronousByIdOrByType()
        {
            List<string> log = new List<string>();
            TaskScheduler scheduler = NewScheduler();
            uint idA = scheduler.AddTask(new RecordingTask("A", TaskType.NetworkTask, 10, log));
            scheduler.AddTask(new RecordingTask("B", TaskType.TitleTask, 20, log));
            scheduler.AddTask(new RecordingTask("C", TaskType.TitleTask, 30, log));
            log.Clear();

            // PostMessage by id reaches only that task and returns its answer at once.
            Assert.Equal("A", scheduler.PostMessage(idA, 1, null));
            // By type, every task of that type handles the message in priority order, B then C,
            // and C's answer is returned; NONE reaches all of A, B and C and again returns C's.
            Assert.Equal("C", scheduler.PostMessage(TaskType.TitleTask, 2, null));
            Assert.Equal("C", scheduler.PostMessage(TaskType.NONE, 3, null));
            Assert.Equal(new[] { "A.Message1", "B.Message2", "C.Message2", "A.Message3", "B.Message3", "C.Message3" }, log);
        }
    }
}
