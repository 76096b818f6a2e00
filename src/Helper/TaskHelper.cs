/*
 * Creates and removes a Windows Task Scheduler entry that runs the application once a day with the
 * "/check" argument. Both operations open their own TaskService and search every registered task
 * for one whose name matches getTaskName, ignoring case. They dispose the service in a finally
 * block, so the early returns inside the loop also release it. Failures are logged and reported as
 * Status.error instead of being thrown.
 */
#region

using System;
using AbDefault;
using Microsoft.Win32.TaskScheduler;

#endregion

namespace Win11PrivacyFix.Helper
{
    public static class TaskHelper
    {
        /// <summary>
        /// Result of a task operation
        /// </summary>
        public enum Status
        {
            taskadded,
            taskexists,
            taskdoesnotexist,
            taskdeleted,
            servicenotrunning,
            none,
            error
        };

        /// <summary>
        /// Returns the name of the windows scheduler task.
        /// </summary>
        /// <returns></returns>
        public static string getTaskName()
        {
            // Built from the lower-cased application name, so an AppName of "Demo" gives "demo
            // daily Task"; callers lower-case both sides before comparing, so the capital T never
            // matters.
            return AbDefault.AbstractApplication.AppInformation.AppName.ToLower() + " daily Task";
        }

        /// <summary>
        /// Registers the windows scheduler task.
        /// </summary>
        /// <returns></returns>
        public static Status registerTask()
        {
            TaskService ts = null;
            try
            {
                ts = new TaskService();
                string appName = AbstractApplication.AppInformation.AppName.ToLower();
                // Returns taskexists on the first name match, so an existing task is left
                // untouched and never registered a second time.
                foreach (Task t in ts.AllTasks)
                {
                    if (t.Name.ToLower().Equals(getTaskName().ToLower()))
                    {
                        return TaskHelper.Status.taskexists;
                    }
                }
                TaskDefinition td = ts.NewTask();
                td.RegistrationInfo.Description = "Executes " + appName +" every day.";
                TriggerCollection tc = td.Triggers;
                var dailyTrigger = new DailyTrigger { DaysInterval = 1 };
                dailyTrigger.Enabled = true;
                tc.Add(dailyTrigger);
                // Starts appName plus ".exe" from the application folder, passing "/check" as its
                // argument and using that same folder as the working directory.
                td.Actions.Add(new ExecAction(AbCommons.Helper.ApplicationPathHelper.GetApplicationPath() + "\\" + appName + ".exe", "/check", AbCommons.Helper.ApplicationPathHelper.GetApplicationPath()));

                ts.RootFolder.RegisterTaskDefinition(getTaskName(), td);
                return TaskHelper.Status.taskadded;
            }
            catch (Exception e)
            {
                AbstractApplication.Log.Error("Couldnt register task:", e);
                return TaskHelper.Status.error;
            }
            finally
            {
                ts?.Dispose();
            }
        }

        /// <summary>
        /// Unregisters the windows scheduler task.
        /// </summary>
        /// <returns></returns>
        public static Status unregisterTask()
        {
            TaskService ts = null;
            try
            {
                ts = new TaskService();
                string appName = AbstractApplication.AppInformation.AppName.ToLower();
                foreach (Task t in ts.AllTasks)
                {
                    if (t.Name.ToLower().Equals(getTaskName().ToLower()))
                    {
                        // Deletes through the root folder of the found task's own service and
                        // stops after the first match.
                        t.TaskService.RootFolder.DeleteTask(t.Name, false);
                        return TaskHelper.Status.taskdeleted;
                    }
                }

                return TaskHelper.Status.taskdoesnotexist;
            }
            catch (Exception e)
            {
                AbstractApplication.Log.Error("Couldnt unregister task:", e);
                return TaskHelper.Status.error;
            }
            finally
            {
                ts?.Dispose();
            }
        }
    }
}
