/*
 * Wraps a PermissionSetDTO, splits its PermissionFlags string on ';' into a set of flag names, and
 * computes one boolean per known flag in the constructor. The permission properties are virtual
 * and get-only, so subclasses can override them. ToParagraphZonePermissionDTO reads those
 * properties rather than the raw set, so any override also changes the zone permission it builds.
 * Title, Product and Internal read straight through to the DTO.
 */
using System.Collections.Generic;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.Shared
{
    public class PermissionSet
    {
        public PermissionSet(PermissionSetDTO dto)
        {
            this.Dto = dto;
            // The HashSet uses the default string comparer, so matching is case-sensitive. For
            // example, "AUTHOR;COMMENT" sets only HasAuthorPermission and HasCommentPermission;
            // "author" would set nothing.
            this.Flags = new HashSet<string>(Utils.SplitString(dto.PermissionFlags, new[] { ';' }));
            this.HasAuthorPermission = this.ContainsFlag("AUTHOR");
            this.HasContributePermission = this.ContainsFlag("CONTRIBUTE");
            this.HasDefineEditZonePermission = this.ContainsFlag("DEFINEEDITZONE");
            this.HasCommentPermission = this.ContainsFlag("COMMENT");
            this.HasChangePermission = this.ContainsFlag("CHANGE");
            this.HasReplyPermission = this.ContainsFlag("REPLY");
            this.HasDoReviewPermission = this.ContainsFlag("DOREVIEW");
            this.HasCreateReviewPermission = this.ContainsFlag("CREATEREVIEW");
            this.HasWorkgroupAdminPermission = this.ContainsFlag("WORKGROUPADMIN");
            this.HasMonitorPermission = this.ContainsFlag("MONITOR");
            // The delegator property is driven by the SYSADMIN flag, not by a flag of its own
            // name.
            this.HasDelegatorPermission = this.ContainsFlag("SYSADMIN");
            // In this class the owner override is always on, so a review owner gets author rights
            // without the AUTHOR flag.
            this.AllowOwnerOverrideAuthorPermission = true;
        }

        public string Title
        {
            get { return this.Dto.Title; }
        }

        public HashSet<string> Flags { get; }

        public bool ContainsFlag(string flag)
        {
            return this.Flags.Contains(flag);
        }

        public virtual bool HasAuthorPermission { get; }

        public virtual bool AllowOwnerOverrideAuthorPermission { get; }

        public virtual bool HasContributePermission { get; }

        public virtual bool HasDefineEditZonePermission { get; }

        public virtual bool HasCommentPermission { get; }

        public virtual bool HasChangePermission { get; }

        public virtual bool HasReplyPermission { get; }

        public virtual bool HasDoReviewPermission { get; }

        public virtual bool HasCreateReviewPermission { get; }

        public virtual bool HasWorkgroupAdminPermission { get; }

        public virtual bool HasMonitorPermission { get; }

        public virtual bool HasDelegatorPermission { get; }

        public string Product => this.Dto.Product;

        public bool Internal => this.Dto.Internal;

        public PermissionSetDTO Dto { get; }

        public ParagraphZonePermissionDTO ToParagraphZonePermissionDTO(bool isReviewOwner)
        {
            // Viewing follows HasDoReviewPermission. AllowAuthor is true with the AUTHOR flag, or
            // when the caller is the review owner and the override is on. For example, flags
            // "COMMENT" with isReviewOwner true give AllowComment and AllowAuthor true, and
            // AllowView false.
            var permission = new ParagraphZonePermissionDTO
            {
                AllowView = this.HasDoReviewPermission,
                AllowComment = this.HasCommentPermission,
                AllowAuthor = this.HasAuthorPermission || (this.AllowOwnerOverrideAuthorPermission && isReviewOwner),
                AllowReply = this.HasReplyPermission,
                AllowChange = this.HasChangePermission,
            };

            return permission;
        }
    }
}
