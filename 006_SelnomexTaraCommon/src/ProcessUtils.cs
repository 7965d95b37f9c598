using System;
using System.Collections;
using System.Management;

namespace Selnomex.Tara.Common
{
    public class ProcessUtils
    {
        /// <summary>
        /// Gets the process ids of the specified process name.
        /// This is a hack to replace <code>System.Diagnostics.Process.GetProcessesByName(string name)</code>,
        /// which holds a resource lock preventing child processes to be killed.
        /// </summary>
        public static ArrayList ListProcessesIdsByName(string processName)
        {
            ArrayList processIdsList = new ArrayList();
            // The name is escaped because it is inserted into a quoted WQL literal. A null name
            // becomes empty and matches no process.
            string wmiQueryString = "select ProcessId from win32_process where Name='" + EscapeWqlString(processName) + "'";
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(wmiQueryString);
            foreach (ManagementObject wmiProcessObject in searcher.Get())
            {
                // WMI returns ProcessId as a uint, and it is converted to int to match the type of
                // Process.Id.
                uint processId = (uint) wmiProcessObject["ProcessId"];
                processIdsList.Add(int.Parse(processId.ToString()));
            }
            return processIdsList;
        }

        /// <summary>
        /// A better performing version of System.Diagnostics.Process.Kill()
        /// </summary>
        /// <param name="processId">
        /// Id of the process to kill
        /// </param>
        public static void KillProcess(int processId)
        {
            // The int is concatenated directly, so no quoting is needed. If no process matches,
            // nothing happens.
            string wmiQueryString = "select * from win32_process where ProcessId=" + processId;
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(wmiQueryString);
            foreach (ManagementObject wmiProcessObject in searcher.Get())
            {
                // Terminate is invoked without arguments, and its return code is not checked.
                wmiProcessObject.InvokeMethod("Terminate", null);
            }
        }

        private static string EscapeWqlString(string value)
        {
            if (value == null)
                return string.Empty;
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }
    }
}
