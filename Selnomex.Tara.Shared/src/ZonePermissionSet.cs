/*
 * Adjusts a permission set for one zone by withholding the author, owner-override, comment, change
 * and reply permissions while the zone's edit-in-Word option is enabled with status "E", "G" or
 * "L". Each override ANDs the base result with the negated IsUpdatingDocument check, so it can
 * only remove a permission and never grant one.
 */
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.Shared
{
    public class ZonePermissionSet : PermissionSet
    {
        private readonly EditDTO _zone;

        public ZonePermissionSet(PermissionSetDTO dto, EditDTO zone) :
            base(dto)
        {
            _zone = zone;
        }

        /// <summary>
        /// Builds from the given set's Dto rather than delegating to that set, so overrides in the
        /// given set's own type are not consulted.
        /// </summary>
        public ZonePermissionSet(PermissionSet permissionSet, EditDTO zone) : this(permissionSet.Dto, zone)
        {
        }

        protected bool IsUpdatingDocument
        {
            get { return _zone.IsEditInWordEnabled && (_zone.EditInWordStatus == "E" || _zone.EditInWordStatus == "G" || _zone.EditInWordStatus=="L"); }
        }

        public override bool HasAuthorPermission
        {
            get { return base.HasAuthorPermission && !IsUpdatingDocument; }
        }

        public override bool AllowOwnerOverrideAuthorPermission
        {
            get { return base.AllowOwnerOverrideAuthorPermission && !IsUpdatingDocument; }
        }

        public override bool HasCommentPermission
        {
            get { return base.HasCommentPermission && !IsUpdatingDocument; }
        }

        public override bool HasChangePermission
        {
            get { return base.HasChangePermission && !IsUpdatingDocument; }
        }

        public override bool HasReplyPermission
        {
            get { return base.HasReplyPermission && !IsUpdatingDocument; }
        }
    }
}
