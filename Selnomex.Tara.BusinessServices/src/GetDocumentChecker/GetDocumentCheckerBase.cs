/*
 * Decides whether the logged-in subject may fetch a document, and throws a
 * no-participant-privilege user exception when not. Validate first runs the subclass's own
 * GetDocumentPermission step, then the shared checks in a fixed order: a positive review id,
 * participant entry rights, then the special-role rules. Setup looks up the role and review facts
 * once per instance and caches them in private fields that both later checks read. The review
 * checked is the caller's original review id when it is positive, and otherwise the document's own
 * review id captured at construction.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.Common;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.GetDocumentChecker.Utils;
using Selnomex.Tara.BusinessServices.App_GlobalResources;

namespace Selnomex.Tara.BusinessServices.GetDocumentChecker
{
    public abstract class GetDocumentCheckerBase : IGetDocumentChecker
    {
        /// <summary>
        /// Taken from BSManager at construction and used only by Setup to load the review and read
        /// its type.
        /// </summary>
        private readonly ReviewManager _reviewManager;
        /// <summary>
        /// The document's own review id, which ReviewId falls back to when no positive original
        /// review id was passed.
        /// </summary>
        protected int NewReviewId;
        private bool _isTemplate;

        protected abstract void GetDocumentPermission();

        public BSManager BSManager
        {
            get;
            set;
        }

        public LoginContext LoginContext
        {
            get;
            set;
        }

        public Document Document
        {
            get;
            set;
        }

        public int ReviewId
        {
            get
            {
                // Example: OriginalReviewId 0 and document.ReviewId 42 give 42, while
                // OriginalReviewId 7 gives 7 whatever the document holds.
                return Utils.GetDocumentUtils.NoReviewId(OriginalReviewId) ? NewReviewId : OriginalReviewId;
            }
        }

        public int OriginalReviewId = 0;
        protected bool HasSpecialPermission = false;
        private int _subjectId = 0;
        private bool _isSysAdmin = false;
        private bool _isWorkgroupMonitor = false;
        private bool _isReviewOwner = false;
        private bool _isReviewStarted = false;
        private bool _canEnterReview = false;
        /// <summary>
        /// Guards Setup so the BSManager and review lookups run at most once per checker instance.
        /// </summary>
        private bool _isSetup = false;

        public GetDocumentCheckerBase(BSManager bsManager, LoginContext loginContext, Document document, int originalReviewId)
        {
            BSManager = bsManager;
            LoginContext = loginContext;
            Document = document;
            HasSpecialPermission = false;
            _isSetup = false;
            OriginalReviewId = originalReviewId;
            // Copied at construction, so ReviewId does not follow later changes to Document or to
            // its ReviewId.
            NewReviewId = document.ReviewId;
            _reviewManager = BSManager.ReviewManager;
        }

        public virtual void Validate()
        {
            GetDocumentPermission();
            ValidateGetDocumentPermission();
        }

        protected virtual void ValidateGetDocumentSpecialRolePermission()
        {
            Setup();
            // Fails only when the review has not started and the subject is a sysadmin or
            // workgroup monitor who does not own it, unless the review is a template they can
            // enter. For example, a non-owner sysadmin on an unstarted non-template review is
            // rejected.
            if (!Utils.GetDocumentUtils.HasValidGetDocumentSpecialRolePermission(_isSysAdmin, _isWorkgroupMonitor, _isReviewOwner, _isReviewStarted, _canEnterReview, _isTemplate))
            {
                ThrowNoParticipantPrivilegeException();
            }
        }

        protected void ThrowNoParticipantPrivilegeException()
        {
            // The detail message embeds the subject id and the effective ReviewId. _subjectId is
            // still 0 if Setup has not run, as when ValidateReviewId throws.
            throw new TaraUserException(TaraUserExceptionCode.NoParticipantPrivilege, BSResource.BSResource189, BSResource.BSResource190 + _subjectId + BSResource.BSResource191 + ReviewId);
        }

        protected void ValidateGetDocumentPermission()
        {
            // Order matters: the id check throws before Setup can query the review. In the base
            // implementations the special-role check is reached only after the participant check
            // has confirmed the subject can enter the review.
            ValidateReviewId();
            ValidateGetDocumentParticipantPermission();
            ValidateGetDocumentSpecialRolePermission();
        }

        private void Setup()
        {
            if (!_isSetup)
            {
                _subjectId = LoginContext.SubjectId;
                _isSysAdmin = BSManager.IsSysAdmin(LoginContext);
                _isWorkgroupMonitor = BSManager.IsWorkgroupMonitor(LoginContext);
                _isReviewOwner = BSManager.IsReviewOwner(LoginContext, ReviewId, _subjectId);
                _isReviewStarted = BSManager.IsReviewStarted(LoginContext, ReviewId);
                _canEnterReview = BSManager.CanEnterReview(LoginContext, ReviewId, 0);
                // Loads the review with no transaction. Its ReviewType sets _isTemplate only on an
                // exact, case-sensitive match.
                Review review = _reviewManager.GetReview((RdbTransaction)null, ReviewId);
                _isTemplate = review.ReviewType == "Template";
                _isSetup = true;
            }
        }

        private void ValidateReviewId()
        {
            if (Utils.GetDocumentUtils.NoReviewId(ReviewId))
            {
                ThrowNoParticipantPrivilegeException();
            }
        }

        protected virtual void ValidateGetDocumentParticipantPermission()
        {
            Setup();
            if (!Utils.GetDocumentUtils.HasValidDocumentParticipantPermission(ReviewId, _canEnterReview))
            {
                ThrowNoParticipantPrivilegeException();
            }
        }
    }
}
