/*
 * Serializable check-in option holding a mode number, a description, popup text and a version
 * label.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class CheckinOptionDTO
    {
        public int CheckinMode;
        public string Description;
        public string ExtraInfoPopup;
        public string VersionLabel;
    }
}
