/*
 * Runs StartupTasks one at a time in the order they were added. Start begins the first, each
 * Update steps only the current one, and the next is started as soon as the current one reports
 * done.
 */
using System.Collections.Generic;

namespace SybeVo.Startup
{
    /// <summary>
    /// Starts its tasks one after another; it is done when the last one is.
    /// </summary>
    public class StartupTaskManager
    {
        private List<StartupTask> m_tasks = new List<StartupTask>();
        /// <summary>
        /// -1 until Start, so Update does nothing before it; after the last task it equals the task
        /// count.
        /// </summary>
        private int m_current = -1;

        public void AddTask(StartupTask task)
        {
            m_tasks.Add(task);
        }

        public void Start()
        {
            m_current = 0;
            StartCurrent();
        }

        public void Update(float deltaTime)
        {
            if (m_current < 0 || IsDone())
            {
                return;
            }

            m_tasks[m_current].Update(deltaTime);
            if (m_tasks[m_current].IsDone())
            {
                ++m_current;
                // The next task is started in this call but gets its first Update on the following
                // one.
                StartCurrent();
            }
        }

        public bool IsDone()
        {
            return m_current >= m_tasks.Count;
        }

        private void StartCurrent()
        {
            // Past the last task nothing is started, so with no tasks IsDone is true right after
            // Start.
            if (!IsDone())
            {
                m_tasks[m_current].Start();
            }
        }
    }
}
