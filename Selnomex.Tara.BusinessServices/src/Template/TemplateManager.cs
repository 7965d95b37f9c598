/*
 * Answers permission questions about template reviews and lists the templates a caller may see.
 * Each access check first requires the review to be a template, then combines role predicates:
 * owner and system caller, plus sysadmin, author, workgroup monitor or workgroup admin for public
 * templates only. Listing builds a SQL where clause for templates owned by the caller or public,
 * then filters the loaded records in memory by ownership, sysadmin role or the caller's author,
 * admin and monitor workgroups. Cloning is delegated to a validator obtained from the injected
 * factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.CloneReview;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using static Selnomex.Tara.BSInterface.Configs;

namespace Selnomex.Tara.BusinessServices.Template
{
    /// <summary>
    /// Contains methods for auth checks.
    /// </summary>
    public class TemplateManager : ITemplateManager
    {
        private readonly IConfigManager _configManager;
        private readonly IAuthorizationManager _authorizationManager;
        private readonly IRdbManager _rdbMgr;
        private readonly IDataStore _dataStore;
        private readonly BusinessObjects.IBusinessObjectManager _businessObjectManager;
        private readonly IWorkgroupManager _workgroupManager;
        private readonly Func<CloneReview.ICloneReviewValidator> _cloneReviewValidatorFactory;
        private readonly IReviewDataAccess _reviewDataAccess;

        public TemplateManager(IConfigManager configManager, IAuthorizationManager authorizationManager,
            IRdbManager rdbManager, IDataStore dataStore,
            BusinessObjects.IBusinessObjectManager businessObjectManager, IWorkgroupManager workgroupManager,
            Func<CloneReview.ICloneReviewValidator> cloneReviewValidatorFactory, IReviewDataAccess reviewDataAccess)
        {
            _configManager = configManager;
            _authorizationManager = authorizationManager;
            _rdbMgr = rdbManager;
            _dataStore = dataStore;
            _businessObjectManager = businessObjectManager;
            _workgroupManager = workgroupManager;
            _cloneReviewValidatorFactory = cloneReviewValidatorFactory;
            _reviewDataAccess = reviewDataAccess;
        }

        /// <summary>
        /// Owner, public-template monitor and system caller are admitted outright; a sysadmin on a
        /// public template also needs EnterAnyReview on the root workgroup; otherwise only an
        /// author of the workgroup of a public template gets in. Unlike CanViewTemplateData,
        /// workgroup admin is not checked.
        /// </summary>
        public bool CanEnterTemplate(LoginContext loginContext, BusinessObjects.Review review)
        {
            // A non-template review throws rather than returning false.
            EnsureIsTemplate(review);

            if (CanAccessTemplateAsOwner(loginContext, review)
                || CanAccessTemplateAsWorkgroupMonitor(loginContext, review)
                || CanAccessTemplateAsSysCaller(loginContext))
            {
                return true;
            }

            // Checked after the outright grants, so a sysadmin who is also owner never meets the
            // configuration check.
            if (CanAccessTemplateAsSysadmin(loginContext, review))
            {
                return _configManager.IsPermittedByConfiguration(null, loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "EnterAnyReview");
            }

            return CanAccessTemplateAsAuthor(loginContext, review);
        }

        public bool CanEnterTemplate(LoginContext loginContext, BusinessObjects.Review review, int documentId)
        {
            // A positive documentId must resolve to an existing document or access is denied; zero
            // or negative ids skip this, and the document is not compared with the review.
            if (documentId > 0)
            {
                var doc = _reviewDataAccess.GetDocument(null, documentId);
                if (doc == null)
                    return false;
            }

            return CanEnterTemplate(loginContext, review);
        }

        public bool CanViewTemplateData(LoginContext loginContext, int reviewId)
        {
            // reviewId must name an existing review, since the overload reads its ReviewType at
            // once.
            var review = _reviewDataAccess.GetReview(null, reviewId);
            return CanViewTemplateData(loginContext, review);
        }

        public bool CanViewTemplateData(LoginContext loginContext, BusinessObjects.Review review)
        {
            EnsureIsTemplate(review);

            // Any one role suffices; system caller and owner need no authorization call, and the
            // public-only roles stop on IsPublic before calling the authorization manager.
            if(CanAccessTemplateAsSysCaller(loginContext) 
                || CanAccessTemplateAsOwner(loginContext, review) 
                || CanAccessTemplateAsAuthor(loginContext, review)
                || CanAccessTemplateAsSysadmin(loginContext, review)
                || CanAccessTemplateAsWorkgroupMonitor(loginContext, review)
                || CanAccessTemplateAsWorkgroupAdmin(loginContext, review))
            {
                return true;
            }

            return false;
        }

        public bool AllowDoCloneTemplate(LoginContext loginContext, int reviewId)
        {
            // With no factory, or a factory that returns null, cloning is refused.
            var cloneValidator = _cloneReviewValidatorFactory?.Invoke();
            return cloneValidator?.AllowDoCloneTemplate(loginContext, reviewId) ?? false;
        }

        public ReviewDTO[] ListTemplates(LoginContext loginContext, ListReviewDTO listParams)
        {
            var reviews = ListTemplatesInternal(loginContext, listParams);
            // ToArray forces the deferred sequence from ListTemplatesInternal, so its queries and
            // lazy lookups run here.
            return BusinessObjects.BusinessObjectManager.BusinessObjectsToDtos<ReviewDTO>(reviews).ToArray();
        }

        private static void EnsureIsTemplate(BusinessObjects.Review review)
        {
            // The message carries the review's ObjectId and its actual ReviewType.
            if (review.ReviewType != Reviews.REVIEWTYPE_TEMPLATE)
                throw new TaraUserException(TaraUserExceptionCode.TemplateReviewTypeNotTemplate,
                    BSResource.OperationOnlyValidForTemplate,
                    string.Format(BSResource.TemplateInvalidReviewTypeExceptionMessage, review.ObjectId, review.ReviewType));
        }
        
        private static bool CanAccessTemplateAsOwner(LoginContext loginContext, BusinessObjects.Review review)
        {
            // Owner access needs no public flag.
            return (loginContext.SubjectId == review.OwnerId);
        }

        private bool CanAccessTemplateAsSysCaller(LoginContext loginContext)
        {
            // Only a LoginContextImpl can be a system caller; other LoginContext types yield
            // false.
            return (loginContext is LoginContextImpl loginContextImpl && loginContextImpl.IsSystemCaller);
        }

        private bool CanAccessTemplateAsSysadmin(LoginContext loginContext, BusinessObjects.Review review)
        {
            return (review.IsPublic && _authorizationManager.IsSysAdmin(loginContext));
        }

        private bool CanAccessTemplateAsAuthor(LoginContext loginContext, BusinessObjects.Review review)
        {
            return (review.IsPublic && _authorizationManager.IsAuthorForWorkgroup(loginContext, review.WorkgroupId));
        }
        
        private bool CanAccessTemplateAsWorkgroupMonitor(LoginContext loginContext, BusinessObjects.Review review)
        {
            return (review.IsPublic && _authorizationManager.IsWorkgroupMonitor(loginContext, review.WorkgroupId));
        }
        
        private bool CanAccessTemplateAsWorkgroupAdmin(LoginContext loginContext, BusinessObjects.Review review)
        {
            return (review.IsPublic && _authorizationManager.IsWorkgroupAdmin(loginContext, review.WorkgroupId, null));
        }

        /// <summary>
        /// The SQL filter returns a superset of what the caller may see; the in-memory Where below
        /// narrows it.
        /// </summary>
        private IEnumerable<BusinessObjects.Review> ListTemplatesInternal(LoginContext loginContext, ListReviewDTO listParams)
        {
            var callerSubjectId = loginContext.SubjectId;
            // where clause limits types to Templates + does the following filters
            // Is owned by caller or is public
            var whereClauses = new System.Text.StringBuilder();
            // E.g. caller 42 with workgroup 7 gives: ReviewType=<quoted template type> AND
            // (r.OwnerId=42 OR r.IsPublic=1) AND r.WorkgroupId=7.
            whereClauses.Append("ReviewType").Append("=").Append(_rdbMgr.AddQuotes(Reviews.REVIEWTYPE_TEMPLATE));
            whereClauses.Append(" AND (r.").
                Append("OwnerId").Append("=").Append(callerSubjectId).
                Append(" OR r.").Append("IsPublic").Append("=1)");

            // A WorkgroupId of 0 means no workgroup filter.
            if (listParams.WorkgroupId != 0)
            {
                whereClauses.Append(" AND r.").Append("WorkgroupId").Append("=").Append(listParams.WorkgroupId);
            }

            if (listParams.Title != null)
            {
                // A title containing % is matched with LIKE as a pattern, otherwise by equality;
                // both go through AddQuotes.
                if (listParams.Title.Contains("%"))
                {
                    whereClauses.Append(" AND r.").Append("Title")
                        .Append(" LIKE ").Append(_rdbMgr.AddQuotes(listParams.Title));
                }
                else
                {
                    whereClauses.Append(" AND r.").Append("Title")
                        .Append("=").Append(_rdbMgr.AddQuotes(listParams.Title));
                }
            }

            OrderByElement[] orderBys;
            // Ordered by ObjectId when a real parent review id is given (neither 0 nor NO_REVIEW),
            // else by EndDate, both ascending.
            if (listParams.ParentReviewId != 0 && listParams.ParentReviewId != Reviews.NO_REVIEW)
                orderBys = new[] { new OrderByElement("r.ObjectId", OrderByElement.Direction.ASCENDING) };
            else
                orderBys = new[] { new OrderByElement("r.EndDate", OrderByElement.Direction.ASCENDING) };

            var whereClause = whereClauses.ToString();
            var reviewRecords = _dataStore.GetRecordList(null, "Review", "r", null, whereClause, orderBys);

            // Reuses the same filter joined to T_Review so only owners of matching reviews are
            // loaded, looked up below by OwnerId.
            var ownerWhereClauses = new System.Text.StringBuilder(whereClause);
            ownerWhereClauses.Append(" AND s.").Append("ObjectId")
                .Append("=r.").Append("OwnerId");
            var subjects = _dataStore.GetRecordDict(null, "Subject", "s", "T_Review r", ownerWhereClauses.ToString(), null);
            // Runs once, when the first review passes the filter; one query maps each matching
            // review id to a document format name through T_ReviewDocument and T_Document.
            var lazyFormatNames = new Lazy<Dictionary<int, string>>(() =>
            {
                var docSql = new System.Text.StringBuilder();
                docSql.Append("SELECT DISTINCT r.ObjectId")
                    .Append(", d.FormatName")
                    .Append(" FROM T_Review r, T_ReviewDocument rd, T_Document d")
                    .Append(" WHERE ").Append(whereClause)
                    .Append(" AND rd.").Append("ReviewId").Append("=r.").Append("ObjectId")
                    .Append(" AND d.").Append("ObjectId").Append("=rd.").Append("DocumentId");

                return _reviewDataAccess.GetReviewFormatNames(null, docSql.ToString());
            });
            // Like the workgroup set, this is skipped while every review seen is owned by the
            // caller, because || stops before reading .Value.
            var lazyIsSysAdmin = new Lazy<bool>(() => _authorizationManager.IsSysAdmin(loginContext));
            // Ids of workgroups where the caller is author, workgroup admin or monitor,
            // deduplicated into a set.
            var lazyWorkgroupIds = new Lazy<HashSet<int>>(() =>
            {
                return GetSubjectWorkgroupIds(loginContext, callerSubjectId, "AUTHOR")
                    .Concat(GetSubjectWorkgroupIds(loginContext, callerSubjectId, "WORKGROUPADMIN"))
                    .Concat(GetSubjectWorkgroupIds(loginContext, callerSubjectId, "MONITOR")).Distinct().ToHashSet();
            });

            // Nothing here runs until enumeration; a public template from another workgroup is
            // dropped unless the caller is sysadmin.
            var reviews = reviewRecords
                .Select(rec => BusinessObjects.Review.FromDataRecord(_businessObjectManager, rec))
                .Where(review => (review.OwnerId == callerSubjectId) || lazyIsSysAdmin.Value|| lazyWorkgroupIds.Value.Contains(review.WorkgroupId))
                .Select(review =>
                {
                    // The owner query uses the same filter, so each kept review's OwnerId is
                    // expected in subjects.
                    review.OwnerSubject = BusinessObjects.Subject.FromDataRecord(_businessObjectManager, (DataRecord)subjects[review.OwnerId]);
                    // Reviews with no linked document get "None".
                    review.DocumentFormatName = lazyFormatNames.Value.TryGetValueWithDefault(review.ObjectId, "None");
                    review.UpdateStatusSequenceFromStatus();
                    return review;
                });
            return reviews;
        }

        private IEnumerable<int> GetSubjectWorkgroupIds(LoginContext loginContext, int subjectId, string permissionFlag)
        {
            // A null result from ListWorkgroupsForSubject counts as no workgroups.
            return (_workgroupManager.ListWorkgroupsForSubject(null, loginContext, subjectId, permissionFlag, true, true, true)
                ?? new WorkgroupDTO[0]).Select(x => x.ObjectId);
        }
    }
}
