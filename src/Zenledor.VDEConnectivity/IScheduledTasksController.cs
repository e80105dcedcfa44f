/*
 * Saves and loads a list of task times together with one flag that enables or disables them.
 */
using System;
using System.Collections.Generic;

namespace Zenledor.VDEConnectivity
{
    public interface IScheduledTasksController
    {
        void SaveScheduledTasks(List<TimeSpan> taskTimes, bool tasksEnabled);

        void LoadScheduledTasks(out List<TimeSpan> taskTimes, out bool tasksEnabled);
    }
}
