using System;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.AdminModels
{
    /// <summary>
    /// A system alert message as stored in the "AlertMessage" setting: DateParam1 and DateParam2
    /// bound the time it shows, TextParam1 is its text.
    /// </summary>
    public class SystemAlertApiModel
    {
        public int ObjectId { get; set; }

        public string RefObjectType { get; set; }

        public int RefObjectId { get; set; }

        public string EntryName { get; set; }

        public DateTime DateParam1 { get; set; }

        public DateTime DateParam2 { get; set; }

        public string TextParam1 { get; set; }
    }

    /// <summary>
    /// ObjectId is the message shown in the pop-up; null for a new one.
    /// </summary>
    public class SystemAlertViewModel
    {
        public int? ObjectId { get; set; }

        public string DateTimeFormat { get; set; }
    }
}
