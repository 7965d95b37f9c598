-- The Tara schema for PostgreSQL, as the business services read and write it through ODPAdapter and the
-- Oracle.ManagedDataAccess stand-in. Unquoted names: PostgreSQL folds them to lower case, as it does the
-- code's unquoted SQL. Loaded by create.sh after oracle_compat.sql and before 30_seed.sql.

-- DataStore.NewObjectId: one row per record type, inserted with 100 by the code on first use.
CREATE TABLE T_Sequencer (
  RecordType text PRIMARY KEY,
  NextId integer NOT NULL
);

-- BSManager checks SchemaVersion against 7.2.0 at start.
CREATE TABLE T_SchemaInfo (
  SchemaVersion text NOT NULL
);

-- Oracle date arithmetic the code writes into its SQL: a date plus a number is that many days later
-- (UserManager.GetUsersWithPasswordExpiration adds MaximumPasswordAge to PasswordChangeDate).
CREATE FUNCTION public.timestamp_plus_days(t timestamp, days integer) RETURNS timestamp
    LANGUAGE sql IMMUTABLE
    AS $$ SELECT t + days * interval '1 day' $$;
CREATE OPERATOR public.+ (LEFTARG = timestamp, RIGHTARG = integer, FUNCTION = public.timestamp_plus_days);

-- The tables of the record types BusinessObjectManager registers (one T_<RecordType> each, with ObjectId and the
-- fields of Config/Resources/RecordTypes.xml), as ODPAdapter binds them: character data text, Int32 integer,
-- bool 0/1 integer, dates timestamp.

CREATE TABLE T_NativeUser (
  ObjectId integer PRIMARY KEY,
  Username text,
  Password text,
  PasswordChangeDate timestamp
);
CREATE TABLE T_PreviousPassword (
  ObjectId integer PRIMARY KEY,
  SubjectId integer,
  Password text,
  UpdateDate timestamp
);
CREATE TABLE T_Subject (
  ObjectId integer PRIMARY KEY,
  WorkgroupId integer,
  HomeWorkgroupId integer,
  FullName text,
  MailAddress text,
  MailAddressL text,
  SystemRole text,
  DescriptionNote text,
  LicenseAgreed integer,
  CultureName text,
  LastLoginDate timestamp,
  UserType text,
  Active integer
);
CREATE TABLE T_Review (
  ObjectId integer PRIMARY KEY,
  OwnerId integer,
  WorkgroupId integer,
  FolderId integer,
  ParentReviewId integer,
  SubReviewParentId integer,
  LastCommentNumber integer,
  Duration integer,
  Title text,
  Description text,
  StartDate timestamp,
  EndDate timestamp,
  CloseDate timestamp,
  CompleteDate timestamp,
  UpdateDate timestamp,
  CreateDate timestamp,
  Status text,
  Independent integer,
  IsPublic integer,
  ReviewType text,
  ReviewTypeId integer,
  ReviewFlow text,
  Deleted integer
);
CREATE TABLE T_Document (
  ObjectId integer PRIMARY KEY,
  ReviewId integer,
  WorkgroupId integer,
  FolderId integer,
  FileName text,
  FormatName text,
  ContentType text,
  TocLevel integer,
  DocSequence integer,
  Title text,
  CreateDate timestamp,
  ConvertStatus text,
  ExtRef text,
  ExtSource text,
  ServerVersion text,
  ModificationCount integer,
  DocumentType text,
  AlwaysCreateReview integer,
  Tags text,
  Deleted integer,
  PublishStatus text,
  AdvancedSetting text,
  PccGuid text,
  LastParagraphNumber integer
);
CREATE TABLE T_ReviewDocument (
  ObjectId integer PRIMARY KEY,
  ReviewId integer,
  DocumentId integer,
  ReferenceOnly integer,
  IsClone integer
);
CREATE TABLE T_Participant (
  ObjectId integer PRIMARY KEY,
  ReviewId integer,
  SubjectId integer,
  Role text,
  Status text,
  Description text,
  Summary text,
  UpdateDate timestamp,
  ReviewTime integer,
  ReviewZoneRole text,
  DelegatedBy integer,
  ManagerDelegator integer,
  Capacity text,
  Opinion text,
  Subteam text
);
CREATE TABLE T_Paragraph (
  ObjectId integer PRIMARY KEY,
  DocumentId integer,
  ReviewId integer,
  ParentParagraphId text,
  SourceParagraphId text,
  ParagraphId text,
  ParagraphNumber integer,
  ParagraphViewHtml text,
  ParagraphEditHtml text,
  Position integer,
  ParagraphType text,
  ModificationCount integer,
  SubjectId integer,
  CreateDate timestamp,
  UpdateDate timestamp
);
CREATE TABLE T_Comment (
  ObjectId integer PRIMARY KEY,
  DocumentId integer,
  ReviewId integer,
  ParagraphId text,
  Location text,
  ParentCommentId integer,
  CommentNumber integer,
  ThreadCommentId integer,
  SubjectId integer,
  ReconcileSubjectId integer,
  CommentData text,
  Status text,
  CreateDate timestamp,
  UpdateDate timestamp,
  CommentType text,
  CommentText text,
  ParagraphText text,
  OriginalText text,
  ReconcileText text,
  CategoryText text,
  ReviewerCategoryText text,
  AttachDocumentId integer,
  AttachFileName text,
  CommentSequence integer,
  PublishToMaster integer,
  SubReviewCommentId integer,
  MergedCommentId integer
);
CREATE TABLE T_CommentHistory (
  ObjectId integer PRIMARY KEY,
  CommentId integer,
  SubjectId integer,
  UpdateDate timestamp,
  CommentAction text,
  Status text
);
CREATE TABLE T_Edit (
  ObjectId integer PRIMARY KEY,
  ReviewId integer,
  DocumentId integer,
  SubjectId integer,
  StartParagraphId text,
  EndParagraphId text,
  Title text,
  Description text,
  DefaultRoleForZone text,
  IsEditInWordEnabled integer,
  EditInWordStatus text,
  PermissionFlags text,
  CreateDate timestamp,
  UpdateDate timestamp
);
CREATE TABLE T_DistList (
  ObjectId integer PRIMARY KEY,
  OwnerWorkgroupId integer,
  OwnerSubjectId integer,
  Title text
);
CREATE TABLE T_DistEntry (
  ObjectId integer PRIMARY KEY,
  DistListId integer,
  SubjectId integer,
  Role text,
  ManagerDelegator integer
);
CREATE TABLE T_StatusCode (
  ObjectId integer PRIMARY KEY,
  StatusType text,
  Status text,
  BasicStatus text,
  Description text
);
CREATE TABLE T_PermissionSet (
  ObjectId integer PRIMARY KEY,
  PermissionType text,
  Title text,
  PermissionFlags text,
  Product text,
  Internal integer
);
CREATE TABLE T_EditRole (
  ObjectId integer PRIMARY KEY,
  EditId integer,
  SubjectId integer,
  ReviewZoneRole text,
  IsContributor integer,
  CheckOut integer
);
CREATE TABLE T_WorkgroupMember (
  ObjectId integer PRIMARY KEY,
  SubjectId integer,
  WorkgroupId integer,
  WorkgroupName text,
  WorkgroupRole text,
  ComposeRole text
);
CREATE TABLE T_Workgroup (
  ObjectId integer PRIMARY KEY,
  WorkgroupName text,
  DescriptionNote text,
  LicenseId integer,
  ExtSource text,
  ExtRef text,
  IsTaskgroup integer,
  IsPublic integer,
  IsAllMonitor integer,
  ParentWorkgroupId integer
);
CREATE TABLE T_QueueEntry (
  ObjectId integer PRIMARY KEY,
  DueDate timestamp,
  StartDate timestamp,
  EndDate timestamp,
  Status text,
  ServiceId text,
  RepeatInterval integer,
  QueueEntryType text,
  ReviewId integer,
  DocumentId integer,
  SubjectId integer,
  ParticipantId integer,
  IntParam1 integer,
  IntParam2 integer,
  StringParam1 text,
  StringParam2 text,
  StringParam3 text,
  StringParam4 text,
  TextParam1 text,
  OutputText text
);
CREATE TABLE T_License (
  ObjectId integer PRIMARY KEY,
  CustomerName text,
  OwnerId integer,
  EndDate timestamp,
  Evaluation integer,
  EvaluationMessage text,
  ServerMode text,
  HostName text,
  SysadminLoginOnly integer,
  UpgradeExpiryDate timestamp,
  CreateUserName text,
  CreateDate timestamp,
  MaxUsers integer,
  LicenseXml text,
  WorkgroupId integer,
  ExpiryPurgePeriod integer
);
CREATE TABLE T_Settings (
  ObjectId integer PRIMARY KEY,
  RefObjectType text,
  RefObjectId integer,
  EntryName text,
  StringParam1 text,
  StringParam2 text,
  IntParam1 integer,
  IntParam2 integer,
  DateParam1 timestamp,
  DateParam2 timestamp,
  TextParam1 text
);
CREATE TABLE T_Config (
  ObjectId integer PRIMARY KEY,
  RefObjectType text,
  RefObjectId integer,
  EntryName text,
  StringParam1 text,
  StringParam2 text,
  IntParam1 integer,
  IntParam2 integer,
  DateParam1 timestamp,
  DateParam2 timestamp,
  TextParam1 text,
  AllowOverride integer
);
CREATE TABLE T_System (
  ObjectId integer PRIMARY KEY
);
CREATE TABLE T_Folder (
  ObjectId integer PRIMARY KEY,
  WorkgroupId integer,
  FolderId integer,
  Title text
);
CREATE TABLE T_TrustedClient (
  ObjectId integer PRIMARY KEY,
  Title text,
  AccessKey text,
  ServiceRef text,
  IPAddress text,
  Netmask text
);
CREATE TABLE T_EditVersion (
  ObjectId integer PRIMARY KEY,
  EditId integer,
  Version integer,
  UpdateDate timestamp,
  ModificationCount integer,
  Status text,
  ReplaceDocumentId integer,
  UploadedBySubjectId integer,
  LastUpdatedBySubjectId integer
);
CREATE TABLE T_Bookmark (
  ObjectId integer PRIMARY KEY,
  DocumentId integer,
  ReviewId integer,
  ParagraphId text,
  SubjectId integer,
  Title text,
  BookmarkText text,
  PublicView integer,
  UpdateDate timestamp
);
CREATE TABLE T_GenDocAudit (
  ObjectId integer PRIMARY KEY,
  SubjectId integer,
  WorkgroupId integer,
  GenerateDate timestamp,
  GenDocTitle text,
  TemplateDocumentId integer,
  TemplateDocumentTitle text
);
CREATE TABLE T_GenDocFragmentAudit (
  ObjectId integer PRIMARY KEY,
  GenDocAuditId integer,
  FragmentDocumentId integer,
  FragmentDocumentTitle text
);
CREATE TABLE T_UserType (
  ObjectId integer PRIMARY KEY,
  Title text,
  DisabledFeatureFlags text,
  HelpURL text
);
CREATE TABLE T_ReviewType (
  ObjectId integer PRIMARY KEY,
  ParentReviewTypeId integer,
  WorkgroupId integer,
  ReviewTypeName text,
  ReviewTypeDescription text,
  ReviewFlow text,
  IsEnabled integer
);
CREATE TABLE T_SubjectExtSource (
  ObjectId integer PRIMARY KEY,
  SubjectId integer,
  SubjectRef text,
  SubjectRefL text,
  ExtRef text,
  ExtSource text,
  Active integer
);
CREATE TABLE T_CommentLike (
  ObjectId integer PRIMARY KEY,
  CommentId integer,
  SubjectId integer,
  Likes text,
  CreateDate timestamp,
  UpdateDate timestamp
);
CREATE TABLE T_LicenseFile (
  ObjectId integer PRIMARY KEY,
  ParentLicenseFileId integer,
  UpdateDate timestamp,
  LicenseDetailsXml text
);
CREATE TABLE T_ReviewMetrics (
  ObjectId integer PRIMARY KEY,
  WorkgroupId integer,
  Name text,
  Description text,
  Type integer,
  Definition text,
  Sequence integer,
  IsMandatory integer
);
CREATE TABLE T_ReviewMetricsValue (
  ObjectId integer PRIMARY KEY,
  WorkgroupId integer,
  Name text,
  Description text,
  Type integer,
  Definition text,
  Sequence integer,
  IsMandatory integer,
  ReviewId integer,
  ReviewMetricsId integer,
  MetricsValue text
);

-- Lookups the code makes on every request.
CREATE INDEX ix_config_ref ON T_Config (RefObjectId, RefObjectType, EntryName);
CREATE INDEX ix_settings_ref ON T_Settings (RefObjectId, RefObjectType, EntryName);
CREATE INDEX ix_subjectextsource_ref ON T_SubjectExtSource (SubjectRefL, ExtSource);
CREATE INDEX ix_workgroupmember_subject ON T_WorkgroupMember (SubjectId, WorkgroupId);
CREATE INDEX ix_participant_review ON T_Participant (ReviewId);
CREATE INDEX ix_comment_document ON T_Comment (DocumentId);
CREATE INDEX ix_paragraph_document ON T_Paragraph (DocumentId);
CREATE INDEX ix_queueentry_type ON T_QueueEntry (QueueEntryType, Status);
