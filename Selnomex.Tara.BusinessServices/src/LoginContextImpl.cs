/*
 * Holds the login state of one subject for a session: identity, home workgroup, current workgroup,
 * master-license workgroup, license DTOs, permission flags and registered service refs. The
 * constructor loads the home workgroup, its role and license, then the permission flags and
 * user-type runtime permissions, passing itself to the BSManager managers. There is no current
 * workgroup until ChangeWorkgroup or SetDefaultWorkgroup runs. ChangeWorkgroup checks membership,
 * loads roles, saves the choice on the subject, refreshes permission flags and loads the master
 * license. ChangeHomeWorkgroup and ChangeWorkgroup swap their fields under a lock on the instance.
 */
using System;
using System.Collections.Generic;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.SystemConnectorCommon;

using System.Web;
using System.Text;

namespace Selnomex.Tara.BusinessServices
{
  internal sealed class LoginContextImpl : LoginContext
  {
    /// <summary>
    /// Starts true and is changed only through ContextValid; nothing in this class reads it to
    /// block other members.
    /// </summary>
    private bool _contextValid = true;

    private SubjectDTO _subjectDto;
    private SubjectExtSource _subjectExtSourceDto;
    private Subject _subject;
    private Workgroup _workgroup;
    private WorkgroupDTO _workgroupDto;
    private String _workgroupRole;
    private String _ComposeRole;
    private Workgroup _homeWorkgroup;
    private WorkgroupDTO _homeWorkgroupDto;
    private String _homeWorkgroupRole;
    private Workgroup _masterLicenseWorkgroup;
    private WorkgroupDTO _masterLicenseWorkgroupDto;
    private String _masterLicenseWorkgroupRole;
    private BSManager _bsMgr;
    private LicenseFileDTO _licenseFileDto;
    private LicenseFileDTO _masterLicenseFileDto;
    private bool _isSystemCaller;
    private String _systemConnectorName;
    private AbstractExternalSessionData _externalSession;
    private String _userArg1;
    private String _userArg2;
    private String _contextId;
    /// <summary>
    /// Built in the constructor, replaced by ChangeWorkgroup only when the task-group permissions
    /// change, and replaceable through the PermissionFlags setter.
    /// </summary>
    private HashSet<String> _permissionFlags;
    /// <summary>
    /// Created once in the constructor and only grown by AddServiceRef; entries are never removed
    /// here.
    /// </summary>
    private readonly HashSet<String> _serviceRefs;
    private string _authenticationType;
    private UserTypeRuntimePermissionDTO _userTypeRuntimePermission;

    // Web's OfflineWebReview*
    private object _offlineWebReviewDTOs = null;
    private object _offlineWebReviewIds = null;
    private object _offlineWebCacheTime = null;

    /// <summary>
    /// Fields are filled in order because the calls at the end pass this to the managers, which
    /// then see the subject, home workgroup, license and system-caller flag already set, with no
    /// current workgroup (WorkgroupId is 0).
    /// </summary>
    public LoginContextImpl( BSManager bsMgr, Subject subject, SubjectExtSource subjectExtSource, 
                                AbstractExternalSessionData externalSession, String userArg1, String userArg2,
                                bool isSystemCaller )
    {
      _subject = subject;
      _subjectDto = (SubjectDTO) subject.GetDto();
      _bsMgr = bsMgr;
      _userArg1 = userArg1;
      _userArg2 = userArg2;

      // only the SYSADMIN is allowed to be a system caller - all other roles who
      // have asserted as a the system caller should be ignored
      _isSystemCaller = isSystemCaller && subject.SystemRole.Equals( "SYSADMIN" );

      // A null transaction is passed; the result is dereferenced at once, so the subject's
      // HomeWorkgroupId must name an existing workgroup or construction fails with
      // NullReferenceException.
      _homeWorkgroup = _bsMgr.WorkgroupManager.GetWorkgroup((RdbTransaction)null, _subjectDto.HomeWorkgroupId );
      _homeWorkgroupDto = (WorkgroupDTO)_homeWorkgroup.GetDto();
      String homeWorkgroupRole = _bsMgr.WorkgroupManager.GetWorkgroupRoleForSubject( _subjectDto.ObjectId, _subjectDto.HomeWorkgroupId );
      // A missing role becomes "" so HomeWorkgroupRole is not null right after construction.
      _homeWorkgroupRole = homeWorkgroupRole == null ? "" : homeWorkgroupRole;
      // licenseFile
      if (!_bsMgr.IsInOfflineMode())
      {
        // In offline mode no license is read and LicenseFileDTO stays null.
        _licenseFileDto = _bsMgr.LicenseFileManager.GetLicenseFileDto( null, _homeWorkgroup.LicenseId );
      }

      _subjectExtSourceDto = subjectExtSource;

      _systemConnectorName = ExtSourceObj.GetSyscon( subjectExtSource.ExtSource );
      _externalSession = externalSession;
      // Each context gets a fresh GUID from CryptoRandom, used as its ContextId and shown by
      // ToString.
      _contextId = new CryptoRandom().GetGuid().ToString();
      _serviceRefs = new HashSet<String>();

      String[] taskGroupPermissions = _bsMgr.AuthorizationManager.GetTaskGroupPermissions( this, _subject.ObjectId, null );
      // _permissionFlags is still null here, so GeneratePermissionFlags builds the set instead of
      // returning an existing one.
      _permissionFlags = GeneratePermissionFlags( taskGroupPermissions );
      // Read once at login; ChangeWorkgroup and ChangeHomeWorkgroup do not refresh it.
      _userTypeRuntimePermission = _bsMgr.GetUserTypeRuntimePermission(this);
    }

    /// <summary>
    /// Double-checked lock: a new set is built from the array only when the field is null;
    /// otherwise the existing set is returned and the argument is ignored, so callers must null the
    /// field first to rebuild. Duplicate entries collapse, and a null array makes the HashSet
    /// constructor throw ArgumentNullException.
    /// </summary>
    private HashSet<string> GeneratePermissionFlags( string[] permissionFlags )
    {
      if (_permissionFlags == null)
      {
        lock (this)
        {
          if (_permissionFlags == null)
          {
            _permissionFlags =
              new HashSet<string>( permissionFlags );
          }
        }
      }
      return _permissionFlags;
    }

    public int SubjectId
    {
      get { return _subject.ObjectId; }
    }

    public Subject Subject
    {
      get { return _subject; }
    }

    public Workgroup Workgroup
    {
      get { return _workgroup; }
    }

    public int WorkgroupId
    {
      // 0 means no current workgroup has been chosen or it was cleared by ChangeWorkgroup(0).
      get { return _workgroup == null ? 0 : _workgroup.ObjectId; }
    }

    public WorkgroupDTO WorkgroupDTO
    {
      get { return _workgroupDto;}
    }

    public String WorkgroupRole
    {
      get { return _workgroupRole;}
    }
    public String ComposeRole
    {
      get { return _ComposeRole; }
    }

    public int HomeWorkgroupId
    {
      // Throws NullReferenceException after ChangeHomeWorkgroup(0) has cleared the DTO.
      get { return _homeWorkgroupDto.ObjectId; }
    }

    public WorkgroupDTO HomeWorkgroupDTO
    {
      get { return _homeWorkgroupDto; }
    }

    public String HomeWorkgroupRole
    {
      get { return _homeWorkgroupRole; }
    }

    public int MasterLicenseWorkgroupId
    {
      // The master-license fields stay null until ChangeWorkgroup runs with a nonzero id outside
      // offline mode, so this throws NullReferenceException before then.
      get { return _masterLicenseWorkgroupDto.ObjectId; }
    }

    public WorkgroupDTO MasterLicenseWorkgroupDTO
    {
      get { return _masterLicenseWorkgroupDto; }
    }

    public String MasterLicenseWorkgroupRole
    {
      get { return _masterLicenseWorkgroupRole; }
    }

    public SubjectDTO SubjectDTO
    {
      get { return _subjectDto; }
    }

    public SubjectExtSourceDTO SubjectExtSourceDTO
    {
      // The ext source object is converted to a DTO on every read.
      get { return (SubjectExtSourceDTO) _subjectExtSourceDto.GetDto();}
    }

    public LicenseFileDTO LicenseFileDTO
    {
      get { return _licenseFileDto;}
    }

    public LicenseFileDTO MasterLicenseFileDTO
    {
      get { return _masterLicenseFileDto;}
    }

    public bool IsSystemCaller
    {
      get { return _isSystemCaller; }
    }

    public String AuthenticatingSystemConnector
    {
      get { return _systemConnectorName;}
    }

    public AbstractExternalSessionData ExternalSession
    {
      get { return _externalSession; }
      set { this._externalSession = value; }
    }

    public String UserArg1
    {
      get { return _userArg1;}
    }

    public String UserArg2
    {
      get { return _userArg2; }
    }

    public String ContextId
    {
      get { return _contextId; }
    }

    public bool ContextValid
    {
      get { return _contextValid; }
      set { _contextValid = value; }
    }

    public String AuthenticationType
    {
      get { return _authenticationType; }
      set { _authenticationType = value; }
    }

    public HashSet<String> PermissionFlags
    {
      get { return _permissionFlags; }
      set { _permissionFlags = value; }
    }

    public void AddServiceRef( String serviceRef )
    {
      // Set semantics: adding the same ref twice has no effect.
      _serviceRefs.Add( serviceRef );
    }

    public bool ServiceRefEnabled( String serviceRef )
    {
      return _serviceRefs.Contains( serviceRef );
    }

    /// <summary>
    /// Passing 0 clears the home workgroup, its role and the license. Otherwise the lookup happens
    /// before any field changes, so an unknown id throws DATA_NOT_FOUND_ERROR and leaves the old
    /// state intact.
    /// </summary>
    public void ChangeHomeWorkgroup(int newHomeWorkgroupId)
    {
      lock (this)
      {
        if (newHomeWorkgroupId == 0)
        {
          this._homeWorkgroup = null;
          this._homeWorkgroupDto = null;
          this._homeWorkgroupRole = null;
          this._licenseFileDto = null;
        }
        else
        {
          Workgroup p_homeWorkgroup = _bsMgr.WorkgroupManager.GetWorkgroup((RdbTransaction)null, newHomeWorkgroupId);
          if (p_homeWorkgroup == null)
          {
            throw new TaraUserException(TaraUserExceptionCode.DATA_NOT_FOUND_ERROR,
              BSResource.BSResource176, BSResource.BSResource70 + this._subjectDto.FullName + BSResource.BSResource177 + newHomeWorkgroupId);
          }
          this._homeWorkgroup = p_homeWorkgroup;
          this._homeWorkgroupDto = (WorkgroupDTO)_homeWorkgroup.GetDto();
          string p_homeWorkgroupRole = _bsMgr.WorkgroupManager.GetWorkgroupRoleForSubject(_subject.ObjectId, newHomeWorkgroupId);
          this._homeWorkgroupRole = p_homeWorkgroupRole == null ? "" : p_homeWorkgroupRole;

          LicenseFileDTO licenseFileDto = null;
          if (!_bsMgr.IsInOfflineMode())
          {
            // Reuses the cached license when the new home workgroup uses the same license, e.g.
            // cached license 42 and new LicenseId 42 means no db read.
            if (_homeWorkgroup != null && _licenseFileDto != null && _homeWorkgroup.LicenseId == _licenseFileDto.ObjectId)
            {
              licenseFileDto = this._licenseFileDto;
            }
            else
            {
              licenseFileDto = _bsMgr.LicenseFileManager.GetLicenseFileDto(null, _homeWorkgroup.LicenseId);
            }

            // The blacklist check runs for both cached and fetched licenses. If it throws, the
            // home workgroup fields are already replaced while _licenseFileDto keeps its previous
            // value.
            _bsMgr.LicenseFileManager.CheckLicenseBlacklist(null, licenseFileDto.ObjectId, true, true, false);
          }
          // In offline mode this stores null, dropping any previously cached license.
          this._licenseFileDto = licenseFileDto;
        }
      }
    }

    public void ChangeWorkgroup(int workgroupId)
    {
      lock ( this )
      {
        // Passing 0 clears the current workgroup, both roles and all master-license state.
        if ( workgroupId == 0 )
        {
          // clear workgroup - get default workgroup
          this._workgroup = null;
          this._workgroupDto = null;
          this._workgroupRole = null;
          this._ComposeRole = null;
          this._masterLicenseWorkgroup = null;
          this._masterLicenseWorkgroupDto = null;
          this._masterLicenseWorkgroupRole = null;
          this._masterLicenseFileDto = null;
        }
        else
        {
          // The subject is reloaded so that the WorkgroupId comparison below sees the stored
          // value, not a stale one.
          _subject = _bsMgr.UserManager.GetSubject((RdbTransaction)null, _subject.ObjectId, true );
          // Membership is checked before anything is changed; sysadmins may enter any workgroup.
          // On failure the only side effect is the reloaded _subject.
          if ( !(_bsMgr.WorkgroupManager.SubjectInWorkgroup( null, _subjectDto.ObjectId, workgroupId )) &&
                !_bsMgr.IsSysAdmin(this) )
          {
            throw new TaraUserException( TaraUserExceptionCode.PERMISSION_DENIED,
              BSResource.BSResource175, BSResource.BSResource70 + this._subjectDto.FullName + BSResource.BSResource71 + workgroupId );
          }
          // Both roles are fetched before the existence check; a missing role is stored as ""
          // below.
          String roleForSubject = _bsMgr.WorkgroupManager.GetWorkgroupRoleForSubject( _subject.ObjectId, workgroupId );
          String composeRole = _bsMgr.WorkgroupManager.GetComposeRoleForSubject( _subject.ObjectId, workgroupId );
          Workgroup p_workgroup = _bsMgr.WorkgroupManager.GetWorkgroup((RdbTransaction)null, workgroupId );
          if ( p_workgroup == null )
          {
            throw new TaraUserException(TaraUserExceptionCode.DATA_NOT_FOUND_ERROR,
              BSResource.BSResource176, BSResource.BSResource70 + this._subjectDto.FullName + BSResource.BSResource177 + workgroupId);
          }

          this._workgroup = p_workgroup;
          this._workgroupRole = roleForSubject == null ? "" : roleForSubject;
          this._ComposeRole = composeRole == null ? "" : composeRole;
          this._workgroupDto = (WorkgroupDTO) _workgroup.GetDto();

          // The choice is written to the database only when it differs from the stored workgroup,
          // and only then is _subjectDto rebuilt from the reloaded subject.
          if ( _subject.WorkgroupId != workgroupId )
          {
            _subject.WorkgroupId = workgroupId;
            _subject.UpdateInDb();
            _subjectDto = (SubjectDTO) _subject.GetDto();
          }
          // refresh the permission flags for the new workgroup
          String[] taskGroupPermissions = _bsMgr.AuthorizationManager.GetTaskGroupPermissions( this, _subject.ObjectId, null );
          // Flags are rebuilt only when the set of permissions differs from the current one.
          if ( !_permissionFlags.SetEquals( taskGroupPermissions ) )
          {
            // Nulling first is required because GeneratePermissionFlags returns the existing set
            // unchanged when the field is non-null.
            _permissionFlags = null;
            _permissionFlags = GeneratePermissionFlags( taskGroupPermissions );
          }

          // if we change between workgroups which are in the same deployment - save hitting the db over and over again
          // this reduces db read times by a significant amount by eliminating redundant db gets
          // we can make life even easier by avoiding the workgroup, we check the licence id, in case the licences are the same...
          LicenseFileDTO masterLicenseFileDto = null;
          if (!_bsMgr.IsInOfflineMode())
          {
            // The cache hit compares the new workgroup's LicenseId with the cached master
            // license's ObjectId; on a hit the master-license workgroup, DTO and role keep their
            // previous values.
            if (this._workgroup != null && this._masterLicenseFileDto != null && this._workgroup.LicenseId == this._masterLicenseFileDto.ObjectId)
            {
              masterLicenseFileDto = this._masterLicenseFileDto;
            }
            else
            {
              // Loads the master license for the workgroup's license, then the workgroup that owns
              // it and the subject's role there; each result is dereferenced, so missing data
              // throws NullReferenceException.
              masterLicenseFileDto = _bsMgr.LicenseFileManager.GetMasterLicenseFileDtoForSublicense(null, _workgroup.LicenseId);

              BusinessObjects.Workgroup mLWorkgroup = _bsMgr.WorkgroupManager.GetWorkgroup((RdbTransaction)null, masterLicenseFileDto.WorkgroupId);
              this._masterLicenseWorkgroup = mLWorkgroup;
              this._masterLicenseWorkgroupDto = (WorkgroupDTO)_masterLicenseWorkgroup.GetDto();
              String p_masterLicenseWorkgroupRole = _bsMgr.WorkgroupManager.GetWorkgroupRoleForSubject(_subject.ObjectId, _masterLicenseWorkgroup.ObjectId);
              this._masterLicenseWorkgroupRole = p_masterLicenseWorkgroupRole == null ? "" : p_masterLicenseWorkgroupRole;
            }
          }
          // In offline mode this stores null while the master-license workgroup fields keep
          // whatever they held before.
          this._masterLicenseFileDto = masterLicenseFileDto;
        }
      }
    }

    public void SetDefaultWorkgroup()
    {
      // First tries the workgroup saved on the subject; a TaraUserException from ChangeWorkgroup
      // falls through to the search below.
      if ( Subject.WorkgroupId != 0 )
      {
        try
        {
          ChangeWorkgroup( _subject.WorkgroupId );
          // ok
          return;
        }
        catch ( TaraUserException )
        {
          // ignore and set default workgroup below
        }
      }

      // Reloads before listing so the search and the reset below work on current database values.
      _subject.ReloadFromDb();
      WorkgroupDTO[] workgroupDtos = _bsMgr.WorkgroupManager.ListWorkgroupsForSubject(
                                          null, this, _subject.ObjectId, null, true, true, true, null );
      // Cleared on the freshly loaded subject so a failed search does not keep the rejected id.
      _subject.WorkgroupId = 0;
      foreach ( WorkgroupDTO workgroupDto in workgroupDtos )
      {
        try
        {
          // ChangeWorkgroup reloads and replaces _subject, so the id is set again on whatever
          // subject object is current after the call. Example: list [5, 9], 5 throws
          // PERMISSION_DENIED, 9 succeeds, so WorkgroupId becomes 9 and the loop stops.
          ChangeWorkgroup( workgroupDto.ObjectId );
          _subject.WorkgroupId = workgroupDto.ObjectId;
        }
        catch ( TaraUserException )
        {
          // ignore and try next workgroup below
          continue;
        }

        // if we get here, then user is in this workgroup so don't try any other workgroup
        break;
      }
      // Written on every fallback run, even when no workgroup was accepted, and _subjectDto is
      // rebuilt to match.
      _subject.UpdateInDb();
      _subjectDto = (SubjectDTO) _subject.GetDto();
    }

    /// <summary>
    /// Builds a one-line summary for logging, with the current and home workgroup sections each
    /// replaced by a "no ..." marker when their DTO is null.
    /// </summary>
    public override string ToString()
    {
      StringBuilder strBld = new StringBuilder();
      strBld.Append( "LoginContextImpl: " ).Append( _contextId ).Append( "(" );
      strBld.Append( " SubjectId = " ).Append( SubjectId );
      strBld.Append( " SubjectRef = " ).Append( _subjectExtSourceDto.SubjectRef );
      strBld.Append( " System Connector = " ).Append( _systemConnectorName );
      strBld.Append( " ExtRef = " ).Append( _subjectExtSourceDto.ExtRef );
      if ( _workgroupDto == null )
      {
        strBld.Append( " no workgroup" );
      }
      else
      {
        strBld.Append( " WorkgroupId = " ).Append( WorkgroupId );
        strBld.Append( " WorkgroupName = " ).Append( _workgroupDto.WorkgroupName );
        strBld.Append( " WorkgroupRole = " ).Append( _workgroupRole );
      }
      if ( _homeWorkgroupDto == null )
      {
        strBld.Append( " no home workgroup" );
      }
      else
      {
        strBld.Append( " HomeWorkgroupId = " ).Append( _homeWorkgroupDto.ObjectId );
        strBld.Append( " HomeWorkgroupName = " ).Append( _homeWorkgroupDto.WorkgroupName );
        strBld.Append( " HomeWorkgroupRole = " ).Append( _homeWorkgroupRole );
      }
      strBld.Append( ")" );
      return strBld.ToString();
    }

    public UserTypeRuntimePermissionDTO UserTypeRuntimePermission
    {
      get
      {
        return _userTypeRuntimePermission;
      }
    }
    /// <summary>
    /// The three offline web review holders are untyped and only stored and returned here; callers
    /// decide their contents.
    /// </summary>
    public Object OfflineWebReviewDTOs
    {
      get
      {
        return _offlineWebReviewDTOs;
      }
      set
      {
        _offlineWebReviewDTOs = value;
      }
    }
    public Object OfflineWebReviewIds
    {
      get
      {
        return _offlineWebReviewIds;
      }
      set
      {
        _offlineWebReviewIds = value;
      }
    }
    public Object OfflineWebCacheTime
    {
      get
      {
        return _offlineWebCacheTime;
      }
      set
      {
        _offlineWebCacheTime = value;
      }
    }
  }
}
