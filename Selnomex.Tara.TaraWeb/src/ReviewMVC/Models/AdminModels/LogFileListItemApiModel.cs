using System;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.AdminModels
{
    /// <summary>
    /// One log file; Date, Type and Size sort the list, the ForDisplay texts are shown.
    /// </summary>
    public class LogFileListItemApiModel
    {
        public string Name { get; set; }

        public DateTime Date { get; set; }

        public string DateForDisplay { get; set; }

        public LogFileType Type { get; set; }

        public string TypeForDisplay { get; set; }

        public long Size { get; set; }

        public string SizeForDisplay { get; set; }
    }
}
