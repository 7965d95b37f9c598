-- The rows a new installation needs. Loaded by create.sh with psql, which sets :admin_username and
-- :admin_password_hash (the hash made the way NativeUser.Password makes it: 8-character salt followed by
-- Utils.SHA256HashString(salt + password)). Seeded object ids stay below 100, where DataStore.NewObjectId
-- starts each record type's sequence.

INSERT INTO T_SchemaInfo (SchemaVersion) VALUES ('7.2.0');

-- Status codes. StatusCodeCache names each one's text by the resource SC_<ObjectId> (Selnomex.Tara.Shared's Shared.resx), so
-- the ids follow those resources. Types: R review, P participant, C comment, Q queue, E edit.
INSERT INTO T_StatusCode (ObjectId, StatusType, Status, BasicStatus, Description) VALUES
  (1,  'R', 'N', 'N', 'Not started'),
  (2,  'R', 'H', 'H', 'On hold'),
  (3,  'R', 'S', 'S', 'Starting'),
  (4,  'R', 'P', 'P', 'In progress'),
  (5,  'R', 'O', 'O', 'Overdue'),
  (6,  'R', 'C', 'C', 'Closed'),
  (7,  'R', 'T', 'T', 'Completed'),
  (8,  'P', 'N', 'N', 'Not started'),
  (9,  'P', 'P', 'P', 'In progress'),
  (10, 'P', 'F', 'F', 'Offline'),
  (11, 'P', 'C', 'C', 'Completed'),
  (28, 'C', 'O', 'O', 'Open'),
  (29, 'C', 'A', 'A', 'Accepted'),
  (30, 'C', 'R', 'R', 'Rejected'),
  (31, 'C', 'C', 'C', 'Closed'),
  (32, 'C', 'M', 'M', 'Merged'),
  (33, 'C', 'W', 'W', 'Withdrawn'),
  (34, 'C', 'I', 'I', 'Ignored'),
  (35, 'Q', 'N', 'N', 'None'),
  (36, 'Q', 'Q', 'Q', 'Queued'),
  (37, 'Q', 'P', 'P', 'Processing'),
  (38, 'Q', 'F', 'F', 'Failed'),
  (39, 'Q', 'C', 'C', 'Complete'),
  (40, 'E', 'P', 'P', 'Published');

-- Permission sets (roles): PermissionSetCache and AuthorizationManager load the types Workgroup, Review and
-- ReviewZone and find a role by Title; flags are ';'-separated (Authorization.PERMISSION_FLAG_*).
INSERT INTO T_PermissionSet (ObjectId, PermissionType, Title, PermissionFlags, Product, Internal) VALUES
  (1,  'Workgroup',  'Admin',        'WORKGROUPADMIN;CREATEREVIEW;DOREVIEW;AUTHOR;COMMENT;REPLY;CHANGE;MANAGETEMPLATE;MANAGEFOLDER;MANAGECONTENT;GENERATEDOCUMENT', 'SelleTra', 0),
  (2,  'Workgroup',  'Admin Only',   'WORKGROUPADMIN', 'SelleTra', 0),
  (3,  'Workgroup',  'Monitor',      'MONITOR;CREATEREVIEW;DOREVIEW;COMMENT;REPLY;CHANGE', 'SelleTra', 0),
  (4,  'Workgroup',  'Monitor Only', 'MONITOR', 'SelleTra', 0),
  (5,  'Workgroup',  'Author',       'CREATEREVIEW;DOREVIEW;AUTHOR;COMMENT;REPLY;CHANGE;MANAGEFOLDER', 'SelleTra', 0),
  (6,  'Workgroup',  'Reviewer',     'DOREVIEW;COMMENT;REPLY;CHANGE', 'SelleTra', 0),
  (7,  'Workgroup',  'Viewer',       'DOREVIEW', 'SelleTra', 0),
  (8,  'Workgroup',  'Delegator',    'DELEGATOR;CREATEREVIEW;DOREVIEW;AUTHOR;COMMENT;REPLY;CHANGE', 'SelleTra', 0),
  (9,  'Workgroup',  'Delegated',    'DOREVIEW;COMMENT;REPLY;CHANGE', 'SelleTra', 1),
  (10, 'Workgroup',  'Hidden',       '', 'SelleTra', 1),
  (21, 'Review',     'Owner',              'DOREVIEW;AUTHOR;COMMENT;REPLY;CHANGE', 'SelleTra', 0),
  (22, 'Review',     'Owner-Contributor',  'DOREVIEW;AUTHOR;COMMENT;REPLY;CHANGE;CONTRIBUTE;DEFINEEDITZONE', 'SelleTra', 0),
  (23, 'Review',     'Author',             'DOREVIEW;AUTHOR;COMMENT;REPLY;CHANGE', 'SelleTra', 0),
  (24, 'Review',     'Author-Contributor', 'DOREVIEW;AUTHOR;COMMENT;REPLY;CHANGE;CONTRIBUTE;DEFINEEDITZONE', 'SelleTra', 0),
  (25, 'Review',     'Reviewer',           'DOREVIEW;COMMENT;REPLY;CHANGE', 'SelleTra', 0),
  (26, 'Review',     'Contributor',        'DOREVIEW;COMMENT;REPLY;CHANGE;CONTRIBUTE', 'SelleTra', 0),
  (27, 'Review',     'Super-Contributor',  'DOREVIEW;COMMENT;REPLY;CHANGE;CONTRIBUTE;DEFINEEDITZONE', 'SelleTra', 0),
  (28, 'Review',     'Propose Change Only', 'DOREVIEW;CHANGE', 'SelleTra', 0),
  (29, 'Review',     'Comment Only',       'DOREVIEW;COMMENT;REPLY', 'SelleTra', 0),
  (30, 'Review',     'Reply Only',         'DOREVIEW;REPLY', 'SelleTra', 0),
  (31, 'Review',     'Viewer',             'DOREVIEW', 'SelleTra', 0),
  (41, 'ReviewZone', 'Author',   'AUTHOR;COMMENT;REPLY;CHANGE', 'SelleTra', 0),
  (42, 'ReviewZone', 'Reviewer', 'COMMENT;REPLY;CHANGE', 'SelleTra', 0),
  (43, 'ReviewZone', 'Viewer',   '', 'SelleTra', 0),
  (44, 'ReviewZone', 'Hidden',   '', 'SelleTra', 0);

-- The root workgroup (Workgroups.ROOT_WORKGROUP_ID); server-wide configuration hangs on it.
INSERT INTO T_Workgroup (ObjectId, WorkgroupName, DescriptionNote, LicenseId, ExtSource, ExtRef, IsTaskgroup, IsPublic, IsAllMonitor, ParentWorkgroupId) VALUES
  (1, 'Root', 'The top of the workgroup tree', 0, NULL, NULL, 0, 0, 0, 0);

-- User types (UserTypeManager); a subject names its type by Title.
INSERT INTO T_UserType (ObjectId, Title, DisabledFeatureFlags, HelpURL) VALUES
  (1, 'Standard', '', NULL);

-- One review type per review flow of ReviewFlowManager, in the root workgroup.
INSERT INTO T_ReviewType (ObjectId, ParentReviewTypeId, WorkgroupId, ReviewTypeName, ReviewTypeDescription, ReviewFlow, IsEnabled) VALUES
  (1, 0, 1, 'Standard', 'A single-phase review', 'Standard', 1),
  (2, 0, 1, 'Multi-phase', 'A review in phases', 'Multi-phase', 1);

-- The system administrator: a subject with SystemRole SYSADMIN, signed in through the built-in SelleTra
-- connector (ExtSource SelleTra:NativeUser, SubjectRef the user name) against its native user.
INSERT INTO T_Subject (ObjectId, WorkgroupId, HomeWorkgroupId, FullName, MailAddress, MailAddressL, SystemRole, DescriptionNote, LicenseAgreed, CultureName, LastLoginDate, UserType, Active) VALUES
  (1, 1, 1, 'System Administrator', 'admin@localhost', 'admin@localhost', 'SYSADMIN', NULL, 0, 'en-US', NULL, 'Standard', 1);

INSERT INTO T_SubjectExtSource (ObjectId, SubjectId, SubjectRef, SubjectRefL, ExtRef, ExtSource, Active) VALUES
  (1, 1, :'admin_username', lower(:'admin_username'), lower(:'admin_username'), 'SelleTra:NativeUser', 1);

INSERT INTO T_NativeUser (ObjectId, Username, Password, PasswordChangeDate) VALUES
  (1, lower(:'admin_username'), :'admin_password_hash', localtimestamp(3));

INSERT INTO T_WorkgroupMember (ObjectId, SubjectId, WorkgroupId, WorkgroupName, WorkgroupRole, ComposeRole) VALUES
  (1, 1, 1, 'Root', 'Admin', NULL);

-- Root-workgroup settings EmailManager reads: the support address and the template of each mail type
-- (EmailTemplate<Type>, a file name under Config/EmailTemplates without .xsl); the sender address is below.
INSERT INTO T_Config (ObjectId, RefObjectType, RefObjectId, EntryName, StringParam1, AllowOverride) VALUES
  (2, 'WORKGROUP', 1, 'SupportMailAddress', 'support@localhost', 1),
  (3, 'WORKGROUP', 1, 'EmailTemplateInvitation', 'Invitation', 1),
  (4, 'WORKGROUP', 1, 'EmailTemplateReminder', 'Reminder', 1),
  (5, 'WORKGROUP', 1, 'EmailTemplateFinished', 'Finished', 1),
  (6, 'WORKGROUP', 1, 'EmailTemplatePasswordReset', 'PasswordReset', 1),
  (7, 'WORKGROUP', 1, 'EmailTemplateNewUser', 'NewUser', 1),
  (8, 'WORKGROUP', 1, 'EmailTemplateReviewNotify', 'ReviewNotify', 1),
  (9, 'WORKGROUP', 1, 'EmailTemplateReconcile', 'Reconcile', 1),
  (10, 'WORKGROUP', 1, 'EmailTemplateSystemError', 'SystemError', 1),
  (11, 'WORKGROUP', 1, 'EmailTemplateSupport', 'Support', 1);

-- Account lockout, off (both 0, the NewAdminClient.xml defaults; global settings, so AllowOverride 0). Every
-- SelleTra sign-in reads both (UserManager.IsAccountLockoutEnabled, which fails on a missing one), also before a
-- full start has written the remaining defaults (ConfigManager.PopulateMissingDefaultConfiguration).
INSERT INTO T_Config (ObjectId, RefObjectType, RefObjectId, EntryName, IntParam1, AllowOverride) VALUES
  (12, 'WORKGROUP', 1, 'PasswordAttemptsBeforeLockout', 0, 0),
  (13, 'WORKGROUP', 1, 'PasswordLockoutDuration', 0, 0);

-- The server-wide settings v7.2 moved from Config.xml into T_Config, at the ObjectIds the configuration
-- migration tool (its Migration/MigrationSettings.xml) replaces them by, so an Upgrade rewrites these rows
-- rather than adding a second row of the same name. Values as runtime/Config/Config.xml gives them,
-- AllowOverride 0 for a global setting of Resources/NewAdminClient.xml, otherwise 1.
INSERT INTO T_Config (ObjectId, RefObjectType, RefObjectId, EntryName, StringParam1, IntParam1, AllowOverride) VALUES
  (7210001, 'WORKGROUP', 1, 'SystemMailAddress', 'tara@localhost', NULL, 0),
  (7210002, 'WORKGROUP', 1, 'RecyclePurgeDays', NULL, 30, 1),
  (7210003, 'WORKGROUP', 1, 'AllowDownload', NULL, 1, 1);

-- One sequencer row per record type of Config/Resources/RecordTypes.xml, at 99 so that the first id
-- DataStore.NewObjectId gives is 100 as on first use, and two first uses at once do not both insert it.
INSERT INTO T_Sequencer (RecordType, NextId) VALUES
  ('NativeUser', 99),
  ('PreviousPassword', 99),
  ('Subject', 99),
  ('Review', 99),
  ('Document', 99),
  ('ReviewDocument', 99),
  ('Participant', 99),
  ('Paragraph', 99),
  ('Comment', 99),
  ('CommentHistory', 99),
  ('Edit', 99),
  ('DistList', 99),
  ('DistEntry', 99),
  ('StatusCode', 99),
  ('PermissionSet', 99),
  ('EditRole', 99),
  ('WorkgroupMember', 99),
  ('Workgroup', 99),
  ('QueueEntry', 99),
  ('License', 99),
  ('Settings', 99),
  ('Config', 99),
  ('System', 99),
  ('Folder', 99),
  ('TrustedClient', 99),
  ('EditVersion', 99),
  ('Bookmark', 99),
  ('GenDocAudit', 99),
  ('GenDocFragmentAudit', 99),
  ('UserType', 99),
  ('ReviewType', 99),
  ('SubjectExtSource', 99),
  ('CommentLike', 99),
  ('LicenseFile', 99),
  ('ReviewMetrics', 99),
  ('ReviewMetricsValue', 99);
