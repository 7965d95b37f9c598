/*
 * Serializable holder for one edit zone: its EditDTO, action and status strings, editing and
 * read-only flags, and an overlapping zone id. The constructor creates an empty EditDTO, so
 * EditZone starts non-null.
 */
using System;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.TaraWeb.Code
{
    [Serializable]
    public class EditZoneDetails
    {
        public string                       Action;
        public EditDTO                      EditZone;
        public string                       Status;
        public bool                         Editing;
        public bool                         ReadOnly;
        public int                          OverlapZoneId;

        public EditZoneDetails()
        {
            this.EditZone = new EditDTO();
        }
    }
}
