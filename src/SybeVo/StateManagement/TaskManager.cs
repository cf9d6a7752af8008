/*
 * Holds tasks with the masks of the states they belong to and decides which are active. CreateTask
 * hands out one bit per state, a task is active while its mask shares a bit with CurrentState, and
 * only active tasks are stepped by Update. AddTask settles a new task at once and ChangeState
 * settles them all. RemoveTask and Destroy destroy tasks as they drop them.
 */
using System.Collections.Generic;

namespace SybeVo.StateManagement
{
    /// <summary>
    /// Task states are bit flags; each task has a mask of the states it shows in. A change of
    /// state pauses the active tasks outside the new state, then resumes every task inside it,
    /// in the order they were added.
    /// </summary>
    public class TaskManager
    {
        private class Entry
        {
            public Task Task;
            public long Mask;
        }

        private List<Entry> m_tasks = new List<Entry>();
        /// <summary>
        /// Doubles on each CreateTask call: 1, 2, 4 and so on. The 64th call returns the sign bit
        /// of the long, and every later call returns 0, which no mask can match.
        /// </summary>
        private long m_nextState = 1;

        public long CurrentState { get; private set; }

        public long CreateTask()
        {
            long state = m_nextState;
            m_nextState <<= 1;
            return state;
        }

        public void AddTask(Task task, long mask)
        {
            task.TaskManager = this;
            m_tasks.Add(new Entry { Task = task, Mask = mask });
            // CurrentState is 0 until the first ChangeState, so a task added before it gets Pause
            // at once.
            SetActive(task, (mask & CurrentState) != 0);
        }

        public void ChangeState(long state)
        {
            CurrentState = state;
            // A copy, so a Pause or Resume that adds or removes tasks does not disturb either
            // loop.
            Entry[] tasks = m_tasks.ToArray();
            foreach (Entry entry in tasks)
            {
                if (entry.Task.IsActive && (entry.Mask & state) == 0)
                {
                    SetActive(entry.Task, false);
                }
            }
            foreach (Entry entry in tasks)
            {
                // Contains skips a task removed during the first pass. Every task in the new state
                // is resumed, even one already active: with masks 0b01 and 0b11 and a change to
                // 0b10, the first gets Pause and the second gets Resume again.
                if ((entry.Mask & state) != 0 && m_tasks.Contains(entry))
                {
                    SetActive(entry.Task, true);
                }
            }
        }

        public T GetTask<T>() where T : Task
        {
            // The first match in add order; a subclass of T matches too.
            Entry entry = m_tasks.Find(e => e.Task is T);
            return entry == null ? null : (T)entry.Task;
        }

        public void RemoveTask<T>() where T : Task
        {
            Entry entry = m_tasks.Find(e => e.Task is T);
            if (entry != null)
            {
                m_tasks.Remove(entry);
                entry.Task.Destroy();
            }
        }

        public void Update(float deltaTime)
        {
            // Iterates a copy, so a task removed by another task's Update this frame still gets
            // its own Update if it was active when the copy was made.
            foreach (Entry entry in m_tasks.ToArray())
            {
                if (entry.Task.IsActive)
                {
                    entry.Task.Update(deltaTime);
                }
            }
        }

        public void Destroy()
        {
            foreach (Entry entry in m_tasks)
            {
                entry.Task.Destroy();
            }
            m_tasks.Clear();
        }

        private void SetActive(Task task, bool active)
        {
            task.IsActive = active;
            if (active)
            {
                task.Resume();
            }
            else
            {
                task.Pause();
            }
        }
    }
}
