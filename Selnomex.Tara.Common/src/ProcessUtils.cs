using System;
using System.Collections;
using System.Diagnostics;

namespace Selnomex.Tara.Common
{
    public class ProcessUtils
    {
        /// <summary>
        /// Gets the process ids of the specified executable name (for example "WINWORD.EXE"),
        /// ignoring case, as WMI's process Name matched it. Windows gives ProcessName without
        /// ".exe", other systems give the whole name, so both forms are compared. Each Process
        /// object is disposed at once, so no handle is held that would keep a child from being
        /// killed. A null name matches no process.
        /// </summary>
        public static ArrayList ListProcessesIdsByName(string processName)
        {
            ArrayList processIdsList = new ArrayList();
            foreach (Process process in Process.GetProcesses())
            {
                using (process)
                {
                    try
                    {
                        if (string.Equals(process.ProcessName, processName, StringComparison.OrdinalIgnoreCase)
                            || string.Equals(process.ProcessName + ".exe", processName, StringComparison.OrdinalIgnoreCase))
                        {
                            processIdsList.Add(process.Id);
                        }
                    }
                    catch (InvalidOperationException)
                    {
                        // The process ended while the list was read, so it is not listed.
                    }
                }
            }
            return processIdsList;
        }

        /// <summary>
        /// Kills the process with the given id. If no process has that id, or it has already
        /// ended, nothing happens.
        /// </summary>
        /// <param name="processId">
        /// Id of the process to kill
        /// </param>
        public static void KillProcess(int processId)
        {
            try
            {
                using (Process process = Process.GetProcessById(processId))
                {
                    process.Kill();
                }
            }
            catch (ArgumentException)
            {
                // No process has this id.
            }
            catch (InvalidOperationException)
            {
                // The process has already ended.
            }
        }
    }
}
