namespace Selnomex.Tara.VeevaVaultSystemConnectorWeb.Javascript
{
    using System;

    using Selnomex.Tara.BSInterface.DTOs;
    using Selnomex.Tara.TaraWeb.Code;
    using Selnomex.Tara.VeevaVaultSystemConnector;

    using static Selnomex.Tara.VeevaVaultSystemConnector.Context.VaultContext;

    /// <summary>
    /// Server side constants and resource strings merged into the client side script.
    /// </summary>
    public partial class VaultConstants : TaraPage
    {
        /// <summary>
        /// The all users workgroup.
        /// </summary>
        protected string _AllUsersWorkgroup;

        // confirm dialog messages

        /// <summary>
        /// The _confirm close message.
        /// </summary>
        protected string _confirmCloseMessage = Resources.VaultNewReview.ConfirmCloseMessage;

        /// <summary>
        /// The _confirm start message.
        /// </summary>
        protected string _confirmStartMessage = Resources.VaultNewReview.ConfirmStartMessage;

        /// <summary>
        /// The _confirm cancel message.
        /// </summary>
        protected string _confirmCancelMessage = Resources.VaultNewReview.ConfirmCancelMessage;

        /// <summary>
        /// The _doc type review.
        /// </summary>
        protected string _docTypeReview = Resources.VaultNewReview.DocTypeReview;

        /// <summary>
        /// The _doc type reference.
        /// </summary>
        protected string _docTypeReference = Resources.VaultNewReview.DocTypeReference;

        /// <summary>
        /// The _doc type local review.
        /// </summary>
        protected string _docTypeLocalReview = Resources.VaultNewReview.DocTypeLocalReview;

        /// <summary>
        /// The _doc type local reference.
        /// </summary>
        protected string _docTypeLocalReference = Resources.VaultNewReview.DocTypeLocalReference;

        // strings that have to be at the client side

        /// <summary>
        /// The _search all documents watermark.
        /// </summary>
        protected string _searchAllDocumentsWatermark = Resources.VaultNewReview.SearchAllDocumentsWatermark;

        /// <summary>
        /// The _search my documents watermark.
        /// </summary>
        protected string _searchMyDocumentsWatermark = Resources.VaultNewReview.SearchMyDocumentsWatermark;

        /// <summary>
        /// The _documents col file name.
        /// </summary>
        protected string _documentsColFileName = Resources.VaultNewReview.DocumentsColFileName;

        /// <summary>
        /// The _documents col title.
        /// </summary>
        protected string _documentsColTitle = Resources.VaultNewReview.DocumentsColTitle;

        /// <summary>
        /// The _documents col type.
        /// </summary>
        protected string _documentsColType = Resources.VaultNewReview.DocumentsColType;

        /// <summary>
        /// The _documents col preparation.
        /// </summary>
        protected string _documentsColPreparation = Resources.VaultNewReview.DocumentsColPreparation;

        /// <summary>
        /// The _delete doc title.
        /// </summary>
        protected string _deleteDocTitle = Resources.VaultNewReview.DeleteDocTitle;

        /// <summary>
        /// The _move up doc.
        /// </summary>
        protected string _moveUpDoc = Resources.VaultNewReview.MoveUpDoc;

        /// <summary>
        /// The _move down doc.
        /// </summary>
        protected string _moveDownDoc = Resources.VaultNewReview.MoveDownDoc;

        /// <summary>
        /// The _add binder hover text checkout.
        /// </summary>
        protected string _addBinderHoverTextCheckout = Resources.VaultNewReview.AddBinderHoverTextCheckout;

        /// <summary>
        /// The _add binder hover text get.
        /// </summary>
        protected string _addBinderHoverTextGet = Resources.VaultNewReview.AddBinderHoverTextGet;

        /// <summary>
        /// The _add document hover text checkout.
        /// </summary>
        protected string _addDocumentHoverTextCheckout = Resources.VaultNewReview.AddDocumentHoverTextCheckout;

        /// <summary>
        /// The _add document hover text get.
        /// </summary>
        protected string _addDocumentHoverTextGet = Resources.VaultNewReview.AddDocumentHoverTextGet;

        /// <summary>
        /// The _busy message.
        /// </summary>
        protected string _systemBusyMessage = Resources.VaultNewReview.SystemBusyMessage;

        /// <summary>
        /// The _file upload message.
        /// </summary>
        protected string _fileUploadMessage = Resources.VaultNewReview.FileUploadMessage;

        /// <summary>
        /// The _delete title.
        /// </summary>
        protected string _deleteTitle = Resources.VaultNewReview.DeleteTitle;

        /// <summary>
        /// The _search all users watermark.
        /// </summary>
        protected string _searchAllUsersWatermark = Resources.VaultNewReview.SearchAllUsersWatermark;

        /// <summary>
        /// The _search view text all docs.
        /// </summary>
        protected string _searchViewTextAllDocs = Resources.VaultNewReview.AllDocuments;

        /// <summary>
        /// The _search view text recent docs.
        /// </summary>
        protected string _searchViewTextRecentDocs = Resources.VaultNewReview.RecentDocuments;

        /// <summary>
        /// The _search view text my docs.
        /// </summary>
        protected string _searchViewTextMyDocs = Resources.VaultNewReview.MyDocuments;

        /// <summary>
        /// The _search view text favourites.
        /// </summary>
        protected string _searchViewTextFavourites = Resources.VaultNewReview.Favorites;

        /// <summary>
        /// The _search sort text doc name a to z.
        /// </summary>
        protected string _searchSortTextDocNameAtoZ = Resources.VaultNewReview.DocNameAtoZ;

        /// <summary>
        /// The _search sort text doc name z to a.
        /// </summary>
        protected string _searchSortTextDocNameZtoA = Resources.VaultNewReview.DocNameZtoA;

        /// <summary>
        /// The _search sort text doc number a to z.
        /// </summary>
        protected string _searchSortTextDocNumberAtoZ = Resources.VaultNewReview.DocNumberAtoZ;

        /// <summary>
        /// The _search sort text doc number z to a.
        /// </summary>
        protected string _searchSortTextDocNumberZtoA = Resources.VaultNewReview.DocNumberZtoA;

        /// <summary>
        /// The _search sort text created date newest first.
        /// </summary>
        protected string _searchSortTextCreatedDateNewestFirst = Resources.VaultNewReview.CreatedDateNewestFirst;

        /// <summary>
        /// The _search sort text created date oldest first.
        /// </summary>
        protected string _searchSortTextCreatedDateOldestFirst = Resources.VaultNewReview.CreatedDateOldestFirst;

        /// <summary>
        /// The _search sort text modified date newest first.
        /// </summary>
        protected string _searchSortTextModifiedDateNewestFirst = Resources.VaultNewReview.ModifiedDateNewestFirst;

        /// <summary>
        /// The _search sort text modified date oldest first.
        /// </summary>
        protected string _searchSortTextModifiedDateOldestFirst = Resources.VaultNewReview.ModifiedDateOldestFirst;

        /// <summary>
        /// The _part role author.
        /// </summary>
        protected string _partRoleAuthor = Resources.VaultNewReview.PartRoleAuthor;

        /// <summary>
        /// The _part role author contributor.
        /// </summary>
        protected string _partRoleAuthorContributor = Resources.VaultNewReview.PartRoleAuthorContributor;

        /// <summary>
        /// The _part role contributor.
        /// </summary>
        protected string _partRoleContributor = Resources.VaultNewReview.PartRoleContributor;

        /// <summary>
        /// The _part role reviewer.
        /// </summary>
        protected string _partRoleReviewer = Resources.VaultNewReview.PartRoleReviewer;

        /// <summary>
        /// The _part role super contributor.
        /// </summary>
        protected string _partRoleSuperContributor = Resources.VaultNewReview.PartRoleSuperContributor;

        /// <summary>
        /// The _part role viewer.
        /// </summary>
        protected string _partRoleViewer = Resources.VaultNewReview.PartRoleViewer;

        /// <summary>
        /// The _participants col name.
        /// </summary>
        protected string _participantsColName = Resources.VaultNewReview.ParticipantsColName;

        /// <summary>
        /// The _participants col email.
        /// </summary>
        protected string _participantsColEmail = Resources.VaultNewReview.ParticipantsColEmail;

        /// <summary>
        /// The _participants col role.
        /// </summary>
        protected string _participantsColRole = Resources.VaultNewReview.ParticipantsColRole;

        /// <summary>
        /// The _participants col status.
        /// </summary>
        protected string _participantsColStatus = Resources.VaultNewReview.ParticipantsColStatus;

        /// <summary>
        /// The _participants col comments.
        /// </summary>
        protected string _participantsColComments = Resources.VaultNewReview.ParticipantsColComments;

        /// <summary>
        /// The _participants col summary.
        /// </summary>
        protected string _participantsColSummary = Resources.VaultNewReview.ParticipantsColSummary;

        /// <summary>
        /// The _add part title.
        /// </summary>
        protected string _addPartTitle = Resources.VaultNewReview.AddPartTitle;

        /// <summary>
        /// The _delete part title.
        /// </summary>
        protected string _deletePartTitle = Resources.VaultNewReview.DeletePartTitle;

        /// <summary>
        /// The _downgrade part title.
        /// </summary>
        protected string _downgradePartTitle = Resources.VaultNewReview.DowngradePartTitle;

        /// <summary>
        /// The _upgrade part title.
        /// </summary>
        protected string _upgradePartTitle = Resources.VaultNewReview.UpgradePartTitle;

        // these have to be language independant strings e.g. english
        /// <summary>
        /// The _role author contributor.
        /// </summary>
        protected string _roleAuthorContributor = "Author-Contributor"; // ReviewParticipantRoleType.ParticipantRoleAuthorContributor
        protected string _roleAuthor = "Author"; // ReviewParticipantRoleType.ParticipantRoleAuthor
        protected string _roleContributor = "Contributor"; // ReviewParticipantRoleType.ParticipantRoleContributor
        protected string _roleReviewer = "Reviewer"; // ReviewParticipantRoleType.ParticipantRoleReviewer
        protected string _roleViewer = "Viewer"; // ReviewParticipantRoleType.ParticipantRoleViewer
        protected string _roleSuperContributor = "Super-Contributor";

        // ReviewParticipantRoleType.ParticipantRoleSuperContributor

        /// <summary>
        /// The _search view text part everyone.
        /// </summary>
        protected string _searchViewTextPartEveryone = Resources.VaultNewReview.PartEveryone;

        /// <summary>
        /// The _search view text part find users.
        /// </summary>
        protected string _searchViewTextPartFindUsers = Resources.VaultNewReview.PartFindUsers;

        /// <summary>
        /// The _search sort text part name a to z.
        /// </summary>
        protected string _searchSortTextPartNameAtoZ = Resources.VaultNewReview.NameAtoZ;

        /// <summary>
        /// The _search sort text part name z to a.
        /// </summary>
        protected string _searchSortTextPartNameZtoA = Resources.VaultNewReview.NameZtoA;

        /// <summary>
        /// The _filter text yes.
        /// </summary>
        protected string _filterTextYes = Resources.VaultNewReview.FilterYes;

        /// <summary>
        /// The _filter text no.
        /// </summary>
        protected string _filterTextNo = Resources.VaultNewReview.FilterNo;

        /// <summary>
        /// The _error messages for content operations.
        /// </summary>
        protected string _errorMsg500 = Resources.VaultNewReview.errorMsg500;

        /// <summary>
        /// The _error messages for content operations.
        /// </summary>
        protected string _errorMsg401 = Resources.VaultNewReview.errorMsg401;

        /// <summary>
        /// The _errorMsgDefault.
        /// </summary>
        protected string _errorMsgDefault = Resources.VaultNewReview.errorMsgDefault;

        // filter strings
        /// <summary>
        /// The SEARCH_VIEW_FILTE r_al l_doc s.
        /// </summary>
        protected string SEARCH_VIEW_FILTER_ALL_DOCS = SearchViewFilter.AllDocuments.ToString();

        /// <summary>
        /// The SEARCH_VIEW_FILTE r_recen t_doc s.
        /// </summary>
        protected string SEARCH_VIEW_FILTER_RECENT_DOCS = SearchViewFilter.RecentDocuments.ToString();

        /// <summary>
        /// The SEARCH_VIEW_FILTE r_m y_doc s.
        /// </summary>
        protected string SEARCH_VIEW_FILTER_MY_DOCS = SearchViewFilter.MyDocuments.ToString();

        /// <summary>
        /// The SEARCH_VIEW_FILTE r_FAVOURITES.
        /// </summary>
        protected string SEARCH_VIEW_FILTER_FAVOURITES = SearchViewFilter.Favorites.ToString();
        // sort strings

        /// <summary>
        /// The SEARCH_SOR t_FILTE r_DO c_NAM e_AZ.
        /// </summary>
        protected string SEARCH_SORT_FILTER_DOC_NAME_AZ = SearchSortBy.DocNameAtoZ.ToString();

        /// <summary>
        /// The SEARCH_SOR t_FILTE r_DO c_NAM e_ZA.
        /// </summary>
        protected string SEARCH_SORT_FILTER_DOC_NAME_ZA = SearchSortBy.DocNameZtoA.ToString();

        /// <summary>
        /// The SEARCH_SOR t_FILTE r_DO c_N o_AZ.
        /// </summary>
        protected string SEARCH_SORT_FILTER_DOC_NO_AZ = SearchSortBy.DocNumberAtoZ.ToString();

        /// <summary>
        /// The SEARCH_SOR t_FILTE r_DO c_N o_ZA.
        /// </summary>
        protected string SEARCH_SORT_FILTER_DOC_NO_ZA = SearchSortBy.DocNumberZtoA.ToString();

        /// <summary>
        /// The SEARCH_SOR t_FILTE r_CREATE d_DESC.
        /// </summary>
        protected string SEARCH_SORT_FILTER_CREATED_DESC = SearchSortBy.CreatedDateNewestFirst.ToString();

        /// <summary>
        /// The SEARCH_SOR t_FILTE r_CREATE d_ASC.
        /// </summary>
        protected string SEARCH_SORT_FILTER_CREATED_ASC = SearchSortBy.CreatedDateOldestFirst.ToString();

        /// <summary>
        /// The SEARCH_SOR t_FILTE r_MODIFIE d_DESC.
        /// </summary>
        protected string SEARCH_SORT_FILTER_MODIFIED_DESC = SearchSortBy.ModifiedDateNewestFirst.ToString();

        /// <summary>
        /// The SEARCH_SOR t_FILTE r_MODIFIE d_ASC.
        /// </summary>
        protected string SEARCH_SORT_FILTER_MODIFIED_ASC = SearchSortBy.ModifiedDateOldestFirst.ToString();

        // filter strings for Add User/Groups dialog box (view & sort)

        /// <summary>
        /// The SEARCH_VIEW_FILTE r_EVERYONE.
        /// </summary>
        protected string SEARCH_VIEW_FILTER_EVERYONE = VaultReviewWizard.searchPartViewFilter.Everyone.ToString();

        /// <summary>
        /// The SEARCH_VIEW_FILTE r_FIN d_USER.
        /// </summary>
        protected string SEARCH_VIEW_FILTER_FIND_USER = VaultReviewWizard.searchPartViewFilter.FindUsers.ToString();

        /// <summary>
        /// The SEARCH_SOR t_FILTE r_PAR t_NAM e_AZ.
        /// </summary>
        protected string SEARCH_SORT_FILTER_PART_NAME_AZ = VaultReviewWizard.searchPartSortBy.NameAtoZ.ToString();

        /// <summary>
        /// The SEARCH_SOR t_FILTE r_PAR t_NAM e_ZA.
        /// </summary>
        protected string SEARCH_SORT_FILTER_PART_NAME_ZA = VaultReviewWizard.searchPartSortBy.NameZtoA.ToString();

        /// <summary>
        /// Page_Load event. This way we merge the resources at server side into the javascript at the client side.
        /// </summary>
        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // this will be needed on the client side
                WorkgroupDTO allUsersGroup = Selnomex.Tara.VeevaVaultSystemConnector.VeevaVaultUtils.GetAllUsersWorkgroup(_bsMgr, _loginContext);
                _AllUsersWorkgroup = allUsersGroup.WorkgroupName;

                // resource strings needed on client side. Parameterized strings are merged at the client side.
                _confirmCloseMessage = Resources.VaultNewReview.ConfirmCloseMessage;
                _confirmStartMessage = Selnomex.Tara.VeevaVaultSystemConnector.VeevaVaultUtils.IsAddExternalParticipantsAllowed(_loginContext) ? string.Empty : _confirmStartMessage;
            }
        }
    }
}
