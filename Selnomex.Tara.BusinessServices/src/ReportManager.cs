/*
 * Builds administrative reports as XML from database queries and renders them to a string through
 * XSLT stylesheets kept in the configuration directory. GenerateReport checks the caller's rights
 * for the usage and license reports, picks a stylesheet from the report type and the CSV flag, and
 * fills the shared _xmlDoc field. It fills _xmlDoc either by a private builder that writes into it
 * or by assigning a document returned from a public record-set builder, and then transforms it.
 * Query rows become AuditRecord attributes directly, or are first folded into
 * ReportsDTO/NameValueDTO entries per user or per review and then written as elements.
 * SaveGenerateDocumentAudit separately creates or updates one generation audit record inside a
 * transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;

using Selnomex.Tara.BusinessServices.App_GlobalResources;
using System.Xml;
using System.Xml.Xsl;
using System.IO;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Selnomex.Tara.BusinessServices
{
  /// <summary>
  /// Manages the access to report data
  /// </summary>
  public class ReportManager
  {

    /// <summary>
    /// Facade used for permission checks, the configuration folder, license files, folder paths,
    /// authorization lookups and status-code descriptions.
    /// </summary>
    private BSManager  _bsMgr;
    /// <summary>
    /// Read from the facade once in the constructor; every select and the audit transaction go
    /// through it, and each select opened in this class is closed in a finally block.
    /// </summary>
    private RdbManager _rdbMgr;

    /// <summary>
    /// Document for the report in progress, and the source of the final transform in
    /// GenerateReport. GetUsageRecordsets replaces it, GetLicenseRecordsets creates its nodes from
    /// the instance GenerateReport made just before, and the other builders' results are assigned
    /// to it.
    /// </summary>
    private XmlDocument _xmlDoc;

    /// <summary>
    /// Ranks the Level strings so that merging rows for the same license user can only raise the
    /// level: "-" is 0 and "Power" is 3. Example: a stored "Standard" (1) meeting a row ranked
    /// "Enhanced" (2) becomes "Enhanced", while a later "Standard" leaves "Enhanced" in place. A
    /// Level string outside these four keys would throw KeyNotFoundException on lookup.
    /// </summary>
    private Dictionary<string, int> _licenseLevelLookup = new Dictionary<string, int>() { 
      { "-", 0 }, 
      { "Standard", 1 },
      { "Enhanced", 2 },
      { "Power", 3 } };

    /// <summary>
    /// Constructor
    /// </summary>
    public ReportManager( BSManager bsMgr )
    {
      _bsMgr = bsMgr;
      // The reference is copied once here, so later changes to _bsMgr.RdbManager are not seen by
      // this instance.
      _rdbMgr = _bsMgr.RdbManager;
    }

    /// <summary>
    /// Generates the report
    /// </summary>
    public string GenerateReport( LoginContext loginContext, string reportType, ReportParamsDTO reportParams )
    {

      // Each case below appends a stylesheet file name to this folder, with "/" as the separator.
      string xslDir = _bsMgr.ConfigDir + "/XSL";

      string xslFile;
      XsltArgumentList xslArgList = new XsltArgumentList();
      XSLTResourceManager resourceManager = new XSLTResourceManager();
      // Registers the resource manager as an extension object under the namespace "urn:rmgr", so a
      // stylesheet that binds a prefix to that URI can call its public methods during the
      // transform.
      xslArgList.AddExtensionObject( "urn:rmgr", resourceManager );

      // The CSV flag comes from Param3 and defaults to "0" when the parameter or its value is
      // null. The cases read it differently: usage treats anything but "0" as CSV, license treats
      // only "1" as CSV, and the compose and content reports pass it to their stylesheet as
      // SaveAsCSV. Example: a value of "2" selects UsageReportToCSV.xsl but LicenseReports.xsl.
      string SaveAsCSVValue = "0";
      if ( reportParams.Param3 != null && reportParams.Param3.Value != null )
      {
          SaveAsCSVValue = reportParams.Param3.Value;
      }
      // Unknown report types reach the default case and throw InvalidReportType, so every path
      // that gets past the switch has set both xslFile and _xmlDoc.
      switch ( reportType )
      {
        case "UsageReport":
          // The usage report needs workgroup-admin or system-admin rights. Anyone else gets
          // NoPermissionToViewReport, and the subject id goes into the exception's second message.
          if (( !_bsMgr.IsWorkgroupAdmin( loginContext ) ) &&
              ( !_bsMgr.IsSysAdmin( loginContext ) ))
          {

            throw new TaraUserException( TaraUserExceptionCode.NoPermissionToViewReport,
              BSResource.NoPermissionToViewReport + reportType,
              BSResource.BSResource187 + loginContext.SubjectId );

          }

          if(SaveAsCSVValue == "0") 
          {
            xslFile = xslDir + "/UsageReport.xsl";
          }
          else
          {
            xslFile = xslDir + "/UsageReportToCSV.xsl";
          }

          // Builds _xmlDoc before the stylesheet parameters are added. Param2 (sort order), Param5
          // (the workgroup list) and Param1 (read just below) are dereferenced without null
          // checks.
          GetUsageRecordsets( reportParams );
          // The stylesheet receives istaskgroup as "1" or "0" from the DTO flag and reportoption
          // as Param1's raw value, both in the empty namespace.
          xslArgList.AddParam("istaskgroup", "", reportParams.isTaskgroup?"1":"0");
          xslArgList.AddParam( "reportoption", "", reportParams.Param1.Value );
          break;
        case "LicenseReport":

          // Because && binds tighter than ||, this reads as (not master license admin AND not sys
          // admin AND not workgroup admin) OR not allowed to view the license report. So
          // CanViewLicenseReport must return true for every caller, and at least one of the three
          // admin checks must also pass.
          if (( !_bsMgr.IsMasterLicenseAdminForCurrentWorkgroup( loginContext )) &&
              ( !_bsMgr.IsSysAdmin( loginContext )) &&
              ( !_bsMgr.IsWorkgroupAdmin( loginContext, loginContext.WorkgroupId )) ||
              !_bsMgr.CanViewLicenseReport (loginContext, loginContext.WorkgroupId))
          {

            throw new TaraUserException( TaraUserExceptionCode.NoPermissionToViewReport,
              BSResource.NoPermissionToViewReport + reportType,
              BSResource.BSResource187 + loginContext.SubjectId );
          }

          if(SaveAsCSVValue == "1") 
          {
            xslFile = xslDir + "/LicenseReportsToCSV.xsl";
          }
          else
          {
            xslFile = xslDir + "/LicenseReports.xsl";
          }

          // Param1 and Param2 are read without null checks. Mode must be "configured" or "active",
          // otherwise GetLicenseRecordsets throws before running a query.
          string reportOption = reportParams.Param1.Value;
          string mode = reportParams.Param2.Value; 
          
          // root
          _xmlDoc = new XmlDocument();
          // The declaration node goes in first, so the users element attached later follows it as
          // the document element.
          XmlNode pi = _xmlDoc.CreateNode( XmlNodeType.XmlDeclaration, "", "" );
          _xmlDoc.AppendChild( pi );

          // users
          XmlElement wgusersElm = _xmlDoc.CreateElement( "users" );
          // The mode is copied onto the root as "type". GetLicenseRecordsets fills this element
          // with user elements and attaches it to _xmlDoc.
          wgusersElm.SetAttribute( "type", mode );
          // Users of the workgroup's own license are collected first.
          GetLicenseRecordsets( loginContext.WorkgroupDTO.LicenseId, wgusersElm, mode );
          LicenseFileDTO licenseFileDTO = _bsMgr.GetLicenseFile( loginContext, loginContext.WorkgroupDTO.LicenseId );
          // Sub-license users are collected only when the caller is master license admin for this
          // workgroup and the license file's owning workgroup is this same workgroup. Each
          // sub-license is passed the same users element.
          if ( _bsMgr.IsMasterLicenseAdminForWorkgroup( loginContext, loginContext.WorkgroupDTO.ObjectId )
              && licenseFileDTO.WorkgroupId == loginContext.WorkgroupDTO.ObjectId )
          {
            foreach ( LicenseFileDTO dto in _bsMgr.GetAllSublicenseFiles( loginContext, loginContext.WorkgroupDTO.LicenseId ) )
            {
              GetLicenseRecordsets( dto.ObjectId, wgusersElm, mode );
            }
          }
          break;
        case "ComposeReport":
          xslFile = xslDir + "/ComposeReports.xsl";
          // Compose and content reports keep one stylesheet each and receive the CSV flag as a
          // parameter in the empty namespace, instead of switching stylesheet files.
          xslArgList.AddParam( "SaveAsCSV", string.Empty, SaveAsCSVValue );
          _xmlDoc = GetComposeReportRecordsets( reportParams, loginContext );          
          break;
        case "ContentAdministratorReport":
          xslFile = xslDir + "/ContentAdministratorReports.xsl";
          xslArgList.AddParam( "SaveAsCSV", string.Empty, SaveAsCSVValue );
          _xmlDoc = GetContentAdminitratorReportRecordsets( reportParams );
          break;
        case "ContentLinkingReport":
          xslFile = xslDir + "/ContentLinkingReports.xsl";
          xslArgList.AddParam( "SaveAsCSV", string.Empty, SaveAsCSVValue );
          _xmlDoc = GetContentLinkingReportRecordsets( reportParams );
          break;
        case "FullComposeReport":
          xslFile = xslDir + "/FullComposeReports.xsl";
          xslArgList.AddParam( "SaveAsCSV", string.Empty, SaveAsCSVValue );
          _xmlDoc = GetFullComposeReportRecordsets( reportParams, loginContext );
          break;        
        default:
          throw new TaraUserException( TaraUserExceptionCode.InvalidReportType,
            BSResource.BSResource185 + reportType + BSResource.BSResource186,
            BSResource.BSResource187 + loginContext.SubjectId );
      }

      // The DOM is serialized to text, encoded as UTF-8 and read back through an XmlReader, so the
      // transform reads a parsed copy of the built document.
      byte[] xmlBytes = System.Text.Encoding.UTF8.GetBytes( _xmlDoc.InnerXml.ToString() );
      MemoryStream inStream = new MemoryStream( xmlBytes );
      MemoryStream reportStream = new MemoryStream();
      UnicodeEncoding reportEncoding = new UnicodeEncoding();
      inStream.Position = 0;
      XmlReader xmlRdr = XmlReader.Create( inStream );
      XslCompiledTransform xslProc = new XslCompiledTransform();
      // The stylesheet is loaded and compiled from disk on every call. A missing or malformed file
      // raises an exception here, before any output is produced.
      xslProc.Load( xslFile );
      xslProc.Transform( xmlRdr, xslArgList, reportStream );
      
      // The output bytes are decoded as UTF-8, which matches the transform's default output
      // encoding when the stylesheet declares none.
      string xslTransformed = System.Text.Encoding.UTF8.GetString( reportStream.ToArray() );

      inStream.Close();
      inStream.Dispose();
      reportStream.Close();
      reportStream.Dispose();
      return xslTransformed;
    }

    /// <summary>
    /// To save and update the GenDocAudit object
    /// </summary>
    /// <param name="loginContext">Logged-In Context</param>
    /// <param name="generateDocumentAuditDTO">GenDocAuditObject</param>
    /// <returns>GenDocId as integer value</returns>
    public int SaveGenerateDocumentAudit( LoginContext loginContext, GenerateDocumentAuditDTO generateDocumentAuditDTO )
    {
      
      BusinessObjects.GenerateDocumentAudit genDocAudit;
      // An ObjectId of 0 means a new record; any other id loads the existing business object.
      if ( generateDocumentAuditDTO.ObjectId == 0 )
        genDocAudit = ( BusinessObjects.GenerateDocumentAudit )_bsMgr.BusinessObjectManager.CreateBusinessObject( typeof( BusinessObjects.GenerateDocumentAudit ) );
      else
        genDocAudit = ( BusinessObjects.GenerateDocumentAudit )_bsMgr.BusinessObjectManager.GetBusinessObject( null, typeof( BusinessObjects.GenerateDocumentAudit ), generateDocumentAuditDTO.ObjectId );

      // When the id does not resolve to an object, the DTO's id is reset to 0 and a new object is
      // created instead. Example: a DTO with id 57 and no record 57 leads to an insert, and the id
      // returned is the new one, not 57.
      if ( genDocAudit == null )
      {
        generateDocumentAuditDTO.ObjectId = 0;
        genDocAudit = ( BusinessObjects.GenerateDocumentAudit )_bsMgr.BusinessObjectManager.CreateBusinessObject( typeof( BusinessObjects.GenerateDocumentAudit ) );
      }

      // All six fields are copied on both the create and the update path, so the DTO has to carry
      // the full record and not only the changed fields.
      genDocAudit.GenDocTitle = generateDocumentAuditDTO.GenDocTitle;
      genDocAudit.GenerateDate = generateDocumentAuditDTO.GenerateDate;
      genDocAudit.SubjectId = generateDocumentAuditDTO.SubjectId;
      genDocAudit.TemplateDocumentId = generateDocumentAuditDTO.TemplateDocumentId;
      genDocAudit.TemplateDocumentTitle = generateDocumentAuditDTO.TemplateDocumentTitle;
      genDocAudit.WorkgroupId = generateDocumentAuditDTO.WorkgroupId;

      RdbTransaction trans = _rdbMgr.GetTransaction( loginContext );
      try
      {
        // The commit runs only if UpdateInDb returns. On an exception the commit is skipped, the
        // finally block still closes the transaction, and the exception propagates to the caller.
        genDocAudit.UpdateInDb( trans );
        _rdbMgr.CommitTransaction( trans );
        // The id is read after the save, so a newly created object returns the id it has once
        // saved.
        return genDocAudit.ObjectId;
      }
      finally
      {
        _rdbMgr.CloseTransaction( trans );
      }

    }

    /// <summary>
    /// To get the Records of Compose Report
    /// </summary>
    /// <param name="reportParams">Report param DTO value</param>
    /// <returns>Xml Document</returns>
    public XmlDocument GetComposeReportRecordsets( ReportParamsDTO reportParams, LoginContext loginContext )
    {
      // root
      XmlDocument xmlDoc = new XmlDocument();
      // Lists the documents one subject generated within the caller's license, newest first, as
      // AuditRecord elements under DocumentAuditList. Without a Param1 named "SubjectId" no query
      // runs, and the list comes back empty.
      XmlNode pi = xmlDoc.CreateNode( XmlNodeType.XmlDeclaration, "", "" );
      xmlDoc.AppendChild( pi );

      //Create DocumentAudit elements 
      XmlElement auditElm = xmlDoc.CreateElement( "DocumentAuditList" );
      xmlDoc.AppendChild( auditElm );
      // The license comes from the login context, not from the parameters. The W.LicenseId filter
      // therefore drops any generation done in workgroups outside the caller's license, even for a
      // matching subject.
      int licenseId = loginContext.LicenseFileDTO.ObjectId;

      if ( reportParams.Param1 != null && reportParams.Param1.Name == "SubjectId" )
      {
        StringBuilder sbAuditSQL = new StringBuilder();        
        // The subject id is Param1's value passed through Utils.ParseOptionalInt with 0 as its
        // fallback argument, and both ids are written into the SQL text as numbers.
        sbAuditSQL.Append( "SELECT GDA.GenerateDate, GDA.GenDocTitle, GDA.TemplateDocumentTitle " )
                  .Append( "FROM T_GenDocAudit GDA INNER JOIN T_Workgroup W " )
                  .Append( "ON GDA.WorkgroupId = W.ObjectId " )
                  .Append( string.Format( "WHERE GDA.SubjectId = {0} ", Utils.ParseOptionalInt( reportParams.Param1.Value, 0 ) ) )
                  .Append( string.Format( "AND W.LicenseId = {0} ", licenseId ) )
                  .Append( string.Format( "ORDER BY GDA.GenerateDate DESC " ) );

        RdbSelect sel = _rdbMgr.GetSelect( sbAuditSQL.ToString() );
        try
        {
        while ( sel.Reader.Read() )
        {
          // Create report entry
          XmlElement itemElm = xmlDoc.CreateElement( "AuditRecord" );
          {
            // Every column becomes an attribute named after its column in lower case, so
            // GenerateDate becomes "generatedate". NULL values become empty strings, because
            // DBNull.ToString() returns "".
            for ( int i = 0; i < sel.Reader.FieldCount; ++i )
              itemElm.SetAttribute( sel.Reader.GetName( i ).ToLower( CultureInfo.InvariantCulture ), sel.Reader.GetValue( i ).ToString() );
          }
          auditElm.AppendChild( itemElm );
        }
        }
        finally
        {
          // Closes the reader even when building the XML throws part-way.
          _rdbMgr.CloseSelect( sel );
        }
      }
      return xmlDoc;
    }

    /// <summary>
    /// To get the Records of Content Administrator Report
    /// </summary>
    public XmlDocument GetContentAdminitratorReportRecordsets( ReportParamsDTO reportParams )
    {
      // root
      XmlDocument xmlDoc = new XmlDocument();
      // Lists who generated documents that used one fragment document, plus template documents
      // that replace the fragment but were never generated. Both Param1 named "WorkgroupId" and
      // Param2 named "FragmentDocumentId" must be present; otherwise the list stays empty.
      XmlNode pi = xmlDoc.CreateNode( XmlNodeType.XmlDeclaration, "", "" );
      xmlDoc.AppendChild( pi );

      //Create DocumentAudit elements 
      XmlElement auditElm = xmlDoc.CreateElement( "DocumentAuditList" );
      xmlDoc.AppendChild( auditElm );
      if ( reportParams.Param1 != null && reportParams.Param1.Name == "WorkgroupId" &&
            reportParams.Param2 != null && reportParams.Param2.Name == "FragmentDocumentId" )
      {
        StringBuilder sbAuditSQL = new StringBuilder();
        // The first half of the union gives one row per distinct generated document that recorded
        // this fragment, with the generator's name and the date. The second half gives template
        // documents with an edit version replacing the fragment and no audit row, with NULL for
        // name, date and generated title. Ordering by template id keeps both kinds for one
        // template together, newest generation first.
        sbAuditSQL.Append( "SELECT DISTINCT S.FullName, GDA.GenerateDate, GDA.GenDocTitle, GDA.TemplateDocumentId, GDA.TemplateDocumentTitle " )
                  .Append( "FROM T_GenDocAudit GDA INNER JOIN T_Subject S ON GDA.SubjectId = S.ObjectId INNER JOIN T_GenDocFragmentAudit GDFA ON GDA.ObjectId = GDFA.GenDocAuditId " )
                  .Append( string.Format( "WHERE GDFA.FragmentDocumentId = {0} ", Utils.ParseOptionalInt( reportParams.Param2.Value, 0 ) ) )
                  .Append( "UNION ALL SELECT DISTINCT NULL, NULL, NULL, D.ObjectId, D.Title " )
                  .Append( "FROM T_Edit E INNER JOIN T_EditVersion EV ON E.ObjectId = EV.EditId INNER JOIN T_Document D ON D.ObjectId = E.DocumentId LEFT JOIN T_GenDocAudit GDA ON GDA.TemplateDocumentId = D.ObjectId " )
                  .Append( string.Format( "WHERE ReplaceDocumentId = {0} AND GDA.ObjectId IS NULL ", Utils.ParseOptionalInt( reportParams.Param2.Value, 0 ) ) )
                  .Append( "ORDER BY TemplateDocumentId, GenerateDate DESC" );

        RdbSelect sel = _rdbMgr.GetSelect( sbAuditSQL.ToString() );
        try
        {
        while ( sel.Reader.Read() )
        {
          // Create report entry
          XmlElement itemElm = xmlDoc.CreateElement( "AuditRecord" );
          {
            // Column names come from the first SELECT of the union. Rows from the second half
            // therefore carry the same attribute names (fullname, generatedate, gendoctitle,
            // templatedocumentid, templatedocumenttitle), with empty values where NULL was
            // selected.
            for ( int i = 0; i < sel.Reader.FieldCount; ++i )
              itemElm.SetAttribute( sel.Reader.GetName( i ).ToLower( CultureInfo.InvariantCulture ), sel.Reader.GetValue( i ).ToString() );
          }
          auditElm.AppendChild( itemElm );
        }
        }
        finally
        {
          _rdbMgr.CloseSelect( sel );
        }
      }
      return xmlDoc;
    }

    /// <summary>
    /// To get the Records of Full Compose Report
    /// </summary>
    public XmlDocument GetFullComposeReportRecordsets( ReportParamsDTO reportParams, LoginContext loginContext )
    {
      // root
      XmlDocument xmlDoc = new XmlDocument();
      // Lists every generation audit row in the caller's license together with the fragments each
      // generation used, optionally narrowed to one workgroup, newest first.
      XmlNode pi = xmlDoc.CreateNode( XmlNodeType.XmlDeclaration, "", "" );
      xmlDoc.AppendChild( pi );

      //Create DocumentAudit elements 
      XmlElement auditElm = xmlDoc.CreateElement( "DocumentAuditList" );
      xmlDoc.AppendChild( auditElm );
      int licenseId = loginContext.LicenseFileDTO.ObjectId;

      //Get Records as params
      StringBuilder strBuild = new StringBuilder();      
      // Fragments are LEFT JOINed. A generation that used three fragments yields three
      // AuditRecords repeating the audit data, and one that used none yields a single record with
      // empty fragmentdocumentid and fragmentdocumenttitle.
      strBuild.Append( "SELECT GDA.WorkgroupId, W.WorkgroupName, GDA.SubjectId, S.FullName, GDA.GenerateDate, GDA.GenDocTitle, GDA.TemplateDocumentId, GDA.TemplateDocumentTitle, GDFA.FragmentDocumentId, GDFA.FragmentDocumentTitle " )
                  .Append( "FROM T_GenDocAudit GDA INNER JOIN T_Workgroup W ON W.ObjectId = GDA.WorkgroupId INNER JOIN T_Subject S ON GDA.SubjectId = S.ObjectId LEFT JOIN T_GenDocFragmentAudit GDFA ON GDA.ObjectId = GDFA.GenDocAuditId " )
                  .Append( string.Format( "WHERE W.LicenseId = {0} ", licenseId ) );
      // The workgroup filter is added only for a Param1 named "WorkgroupId" whose value is not
      // exactly "0". A missing parameter or "0" means every workgroup of the license. A value such
      // as "abc" passes this test and goes through ParseOptionalInt with 0 as the fallback
      // argument.
      if ( reportParams.Param1 != null && reportParams.Param1.Name == "WorkgroupId" && reportParams.Param1.Value != "0" )
      {
          strBuild.Append( string.Format( "AND GDA.WorkgroupId = {0} ", Utils.ParseOptionalInt( reportParams.Param1.Value, 0 ) ) );
      }
      strBuild.Append( string.Format( "ORDER BY GDA.GenerateDate DESC " ) );

      RdbSelect sel = _rdbMgr.GetSelect( strBuild.ToString() );
      try
      {
      while ( sel.Reader.Read() )
      {
          // Create report entry
          XmlElement itemElm = xmlDoc.CreateElement( "AuditRecord" );
          {
              for ( int i = 0; i < sel.Reader.FieldCount; ++i )
                  itemElm.SetAttribute( sel.Reader.GetName( i ).ToLower( CultureInfo.InvariantCulture ), sel.Reader.GetValue( i ).ToString() );
          }
          auditElm.AppendChild( itemElm );
      }
      }
      finally
      {
        _rdbMgr.CloseSelect( sel );
      }
      return xmlDoc;
    }

    /// <summary>
    /// To get the Records of Content Linking Report
    /// </summary>
    public XmlDocument GetContentLinkingReportRecordsets( ReportParamsDTO reportParams )
    {
      // root
      XmlDocument xmlDoc = new XmlDocument();
      // Works in two passes: the first builds a lookup from folder id to a readable folder path,
      // the second lists how the workgroup's template ('TD') and content ('CF') documents link
      // through edit versions and attaches their folder paths. Without a Param1 named
      // "WorkgroupId" the list stays empty.
      XmlNode pi = xmlDoc.CreateNode( XmlNodeType.XmlDeclaration, "", "" );
      xmlDoc.AppendChild( pi );

      //Create DocumentAudit elements 
      XmlElement auditElm = xmlDoc.CreateElement( "DocumentAuditList" );
      xmlDoc.AppendChild( auditElm );
      if ( reportParams.Param1 != null && reportParams.Param1.Name == "WorkgroupId" )
      {
          int workgroupId = Utils.ParseOptionalInt( reportParams.Param1.Value, 0 );

        //Constructing Folder Details 

          Dictionary<string, string> folderDtls = new Dictionary<string, string>();
          // Reads the folders of every public workgroup plus all folders of the requested
          // workgroup, by column position: 0 ObjectId, 1 Title, 2 parent FolderId, 3 WorkgroupId,
          // 4 WorkgroupName, 5 IsPublic.
          StringBuilder Folderonly = new StringBuilder();
          Folderonly.Append( "SELECT F.ObjectId, F.Title, F.FolderId, F.WorkgroupId, WG.WorkgroupName, WG.IsPublic " )
              .Append( "FROM T_Folder F INNER JOIN T_WORKGROUP WG ON F.WorkgroupId = WG.ObjectId " )
              .Append( string.Format( "WHERE WG.IsPublic = {0} OR F.WorkgroupId = {1}", "1", workgroupId ) );
          RdbSelect selFolder = _rdbMgr.GetSelect( Folderonly.ToString() );
          try
          {
          while ( selFolder.Reader.Read() )
          {
              // A parent id of -1 marks a folder with no parent. Its path stays as its own title.
              int folderid = Utils.ParseOptionalInt( selFolder.Reader.GetValue( 2 ).ToString(), 0 );
              string mFolder = selFolder.Reader.GetValue( 1 ).ToString();
              if ( folderid != -1 )
              {
                  IList<Folder> folders = _bsMgr.FolderManager.GetFolderPath(
                      (RdbTransaction)null, folderid );
                  // Each folder in the list returned by GetFolderPath is put in front in turn,
                  // with the BSResource316 text between, so the last entry ends up leftmost.
                  // Example: title "Q3" with the list [A, B] becomes "A sep Q3" and then "B sep A
                  // sep Q3".
                  foreach ( Folder fld in folders )
                  {
                      mFolder = string.Format( "{0} {1} {2}", fld.Title, BSResource.BSResource316, mFolder );
                  }
              }
              // For a workgroup whose IsPublic column reads "1", the workgroup name and the
              // BSResource317 text are added in front of the path, followed by the BSResource316
              // separator.
              if ( selFolder.Reader.GetValue( 5 ).ToString() == "1" )
              {
                  mFolder = string.Format( "{0} {1} {2} {3}", selFolder.Reader.GetValue( 4 ).ToString(), BSResource.BSResource317, BSResource.BSResource316, mFolder );
              }
              // The key is the folder id as text, matching the folder id columns of the document
              // query read below. Dictionary.Add throws if the same folder id is read twice.
              folderDtls.Add( selFolder.Reader.GetValue( 0 ).ToString(), mFolder );

          }
          }
          finally
          {
            _rdbMgr.CloseSelect( selFolder );
          }

        //Constructing Document Details

          StringBuilder sbAuditSQL = new StringBuilder();
          // Columns read by position below: 0 CFDocId, 1 CFDocTitle, 2 CFDocFolderId, 3
          // CFDocDeleted, 4 TDocId, 5 TDocTitle, 6 TDocFolderId, 7 TDocDeleted. The first half
          // pairs each 'TD' document of the workgroup with each 'CF' document its edit versions
          // replace, and the NOT EXISTS lets a 'TD' with no such link appear once with NULL CF
          // columns. The second half adds 'CF' documents of the workgroup that no edit version
          // replaces, with NULL TD columns.
          sbAuditSQL.Append( "SELECT DISTINCT CF.ObjectId AS CFDocId, CF.Title AS CFDocTitle, CF.FolderId AS CFDocFolderId, " )
              .Append( "CF.Deleted AS CFDocDeleted, D.ObjectId AS TDocId, D.Title AS TDocTitle, D.FolderId AS TDocFolderId, D.Deleted AS TDocDeleted, COALESCE(CF.Title, N'zz') AS CFOrder, COALESCE(D.Title, N'zz') AS DOrder " )
              .Append( "FROM T_Document D LEFT JOIN T_Edit E ON D.ObjectId = E.DocumentId LEFT JOIN T_EditVersion EV ON E.ObjectId = EV.EditId LEFT JOIN T_Document CF ON CF.ObjectId = EV.ReplaceDocumentId " )
              .Append( string.Format( "WHERE D.WorkgroupId = {0} AND D.DocumentType = 'TD' ", workgroupId ) )
              .Append( "AND (CF.ObjectId IS NOT NULL OR NOT EXISTS (SELECT E.ObjectId FROM T_Document D1 LEFT JOIN T_Edit E1 ON D1.ObjectId = E1.DocumentId LEFT JOIN T_EditVersion EV1 ON E1.ObjectId = EV1.EditId " )
              .Append( "LEFT JOIN T_Document CF1 ON CF1.ObjectId = EV1.ReplaceDocumentId WHERE D1.ObjectId = D.ObjectId AND CF1.ObjectId IS NOT NULL)) UNION ALL " )
              .Append( "SELECT DISTINCT CF.ObjectId, CF.Title, CF.FolderId, CF.Deleted, NULL, NULL, NULL, NULL, COALESCE(CF.Title, N'zz'), NULL FROM T_Document CF LEFT JOIN T_EditVersion EV ON CF.ObjectId = EV.ReplaceDocumentId WHERE EV.ObjectId IS NULL " )
              .Append( string.Format( "AND CF.WorkgroupId = {0} AND CF.DocumentType = 'CF' ", workgroupId ) )
              .Append( "ORDER BY CFOrder, DOrder " );
          // COALESCE to N'zz' gives rows without a content title a sort key after most titles, so
          // templates with no linked content document come near the end. Rows sharing a content
          // document are then ordered by template title.
          RdbSelect sel = _rdbMgr.GetSelect( sbAuditSQL.ToString() );
          try
          {
          while ( sel.Reader.Read() )
          {
              // Create report entry
              XmlElement itemElm = xmlDoc.CreateElement( "AuditRecord" );
              for ( int i = 0; i < sel.Reader.FieldCount; ++i )
              {
                  // Attribute names are the lowercased column aliases (cfdocid, tdoctitle and so
                  // on), while the path attributes below use the mixed-case names CFDocFolderPath
                  // and TDocFolderPath. XML names are case-sensitive, so stylesheets must use
                  // these exact spellings.
                  itemElm.SetAttribute( sel.Reader.GetName( i ).ToLower( CultureInfo.InvariantCulture ), sel.Reader.GetValue( i ).ToString() );
              }

              //Folder Details Binding
              {
                  string folderPath;
                  // A deleted content document shows the BSResource318 text instead of a path.
                  // Otherwise its folder id is looked up in the map, and an id with no entry,
                  // including the empty string a NULL id reads as, leaves the attribute out.
                  if ( sel.Reader.GetValue( 3 ).ToString() == "1" )
                  {
                      itemElm.SetAttribute( "CFDocFolderPath", BSResource.BSResource318 );
                  }
                  else
                  {
                      if ( folderDtls.TryGetValue( sel.Reader.GetValue( 2 ).ToString(), out folderPath ) )
                      {
                          itemElm.SetAttribute( "CFDocFolderPath", folderPath );

                      }
                  }

                  // The same rule applies to the template side: the deleted flag in column 7 shows
                  // BSResource318, otherwise the folder id in column 6 is looked up in the map.
                  if ( sel.Reader.GetValue( 7 ).ToString() == "1" )
                  {
                      itemElm.SetAttribute( "TDocFolderPath", BSResource.BSResource318 );
                  }
                  else
                  {
                      if ( folderDtls.TryGetValue( sel.Reader.GetValue( 6 ).ToString(), out folderPath ) )
                      {
                          itemElm.SetAttribute( "TDocFolderPath", folderPath );

                      }
                  }
              }

              auditElm.AppendChild( itemElm );
          }
          }
          finally
          {
            _rdbMgr.CloseSelect( sel );
          }
      }

      return xmlDoc;
    }

    /// <summary>
    /// Replaces _xmlDoc with a "workgroups" document. Each WorkgroupDTO in Param5 gets a "users"
    /// section, with member roles and owner/reviewer counts, and a "reviews" section, with
    /// top-level reviews each followed by its direct child reviews and comment counts by status.
    /// Both sections first collect ReportsDTO rows from a query, then write one element per row,
    /// and the workgroup element is appended last.
    /// </summary>
    private void GetUsageRecordsets( ReportParamsDTO reportParams )
    {
      // root
      _xmlDoc = new XmlDocument();
      XmlNode pi = _xmlDoc.CreateNode( XmlNodeType.XmlDeclaration, "", "" );
      _xmlDoc.AppendChild( pi );

      // workgroup
      XmlElement wgsElm = _xmlDoc.CreateElement( "workgroups" );
      _xmlDoc.AppendChild( wgsElm );

      // get all the user or taskgroup workgroup under masterworkgroup
      IList wgs = reportParams.Param5;

      // Param2 is the sort expression placed into the ORDER BY of both review queries, after the
      // disallowed characters are removed.
      string orderBy = SanitizeOrderBy( reportParams.Param2.Value );

      // loop through each workgroup
      foreach ( WorkgroupDTO wgDTO in wgs )
      {
        // Each entry of Param5 is cast to WorkgroupDTO by the foreach, so any other element type
        // throws InvalidCastException.
        IList reportsData = new System.Collections.ArrayList();
        
        // User Observations and Review Status
        XmlElement wgElm = _xmlDoc.CreateElement( "workgroup" );
        wgElm.SetAttribute( "name", wgDTO.WorkgroupName );
        
        StringBuilder sbSQL = new StringBuilder();
        sbSQL
        .Append( "SELECT sub.ObjectId AS SubjectId, " )
        .Append( "wg.workgroupname AS WorkgroupName, " )
        .Append( "wgm.workgrouprole AS Role, " )
        .Append( "sub.fullname AS Name, " )
        .Append( "SUM(CASE WHEN par.role LIKE '%Owner%' THEN 1 ELSE 0 END) AS Owner, " )
        .Append( "SUM(CASE WHEN par.role NOT LIKE '%Owner%' THEN 1 ELSE 0 END) AS Reviewer " )
        .Append( "FROM T_WorkgroupMember wgm " )
        .Append( "JOIN T_Subject sub ON sub.objectid = wgm.subjectid " )
        .Append( "JOIN T_Workgroup wg ON wgm.workgroupid = wg.objectid " )
        .Append( "LEFT OUTER JOIN " )
        .Append( "  T_Participant par " )
        .Append( "    JOIN T_Review rev ON rev.objectid=par.reviewid AND rev.parentreviewid='-1' AND rev.Deleted=0 " )
        .Append( "    AND rev.ReviewType<>" ).Append( _bsMgr.RdbManager.AddQuotes( "Template" ) )
        .Append( "  ON sub.objectid = par.subjectid AND rev.workgroupid = wg.ObjectId " )
        .Append( "WHERE sub.active=1 AND wg.ObjectId = ? " )
        .Append( "GROUP BY wg.workgroupname, sub.ObjectId, sub.fullname, wgm.workgrouprole " )
        .Append( "ORDER BY wg.workgroupname, sub.fullname" );

        // Counts each member's participations in the workgroup's non-deleted, non-Template,
        // top-level reviews. A participant role containing "Owner" counts as Owner and any other
        // role as Reviewer. The LEFT OUTER JOIN keeps members with no participation, whose sums
        // come out as 0, and only active subjects are listed. StringBuilder.Replace substitutes
        // every "?", and the text has exactly one.
        sbSQL.Replace( "?", wgDTO.ObjectId.ToString() );
        RdbSelect sel = _rdbMgr.GetSelect( sbSQL.ToString() );
        try
        {
            // users element
          XmlNode usrsElm = _xmlDoc.CreateNode( XmlNodeType.Element, "users", "" );

          while ( sel.Reader.Read() )
          {
            ReportsDTO reportDTO = new ReportsDTO();
            NameValueDTO namevalueDTO = new NameValueDTO();
            NameValueDTO namevalueDTO1 = new NameValueDTO();
            NameValueDTO namevalueDTO2 = new NameValueDTO();
            NameValueDTO namevalueDTO3 = new NameValueDTO();
            NameValueDTO namevalueDTO4 = new NameValueDTO();

            namevalueDTO.Name = "name";
            // Reader positions follow the SELECT list: 0 SubjectId, 1 WorkgroupName, 2 Role, 3
            // Name, 4 Owner, 5 Reviewer.
            namevalueDTO.Value = sel.Reader.GetValue( 3 ).ToString();
            reportDTO.DataField1 = namevalueDTO;

            namevalueDTO1.Name = "role";
            namevalueDTO1.Value = sel.Reader.GetValue( 2 ).ToString();
            reportDTO.DataField2 = namevalueDTO1;

            namevalueDTO2.Name = "owner";
            // A zero count is shown as "-". Example: Owner 0 gives "-", Owner 3 gives "3"; the
            // Reviewer count below follows the same rule.
            namevalueDTO2.Value = sel.Reader.GetValue( 4 ).ToString() == "0" ? "-" : sel.Reader.GetValue( 4 ).ToString();
            reportDTO.DataField3 = namevalueDTO2;

            namevalueDTO3.Name = "reviewer";
            namevalueDTO3.Value = sel.Reader.GetValue( 5 ).ToString() == "0" ? "-" : sel.Reader.GetValue( 5 ).ToString();
            reportDTO.DataField4 = namevalueDTO3;

            namevalueDTO4.Name = "subjectid";
            namevalueDTO4.Value = sel.Reader.GetValue( 0 ).ToString();
            reportDTO.DataField5 = namevalueDTO4;

            reportsData.Add( reportDTO );
          }

          // Writes one user element per collected row, with attribute names taken from each
          // NameValueDTO's Name. A null field would fall back to the same attribute name with "-".
          foreach ( ReportsDTO rprtdto in reportsData )
          {
            // user element
            XmlNode userElm = _xmlDoc.CreateNode( XmlNodeType.Element, "user", "" );
            XmlAttribute att;

            if ( rprtdto.DataField1 != null )
            {
              att = _xmlDoc.CreateAttribute( rprtdto.DataField1.Name );
              att.Value = rprtdto.DataField1.Value;
            }
            else
            {
              att = _xmlDoc.CreateAttribute( "name" );
              att.Value = "-";
            }
            userElm.Attributes.Append( att );

            if ( rprtdto.DataField2 != null )
            {
              att = _xmlDoc.CreateAttribute( rprtdto.DataField2.Name );
              att.Value = rprtdto.DataField2.Value;
            }
            else
            {
              att = _xmlDoc.CreateAttribute( "role" );
              att.Value = "-";
            }
            userElm.Attributes.Append( att );

            if ( rprtdto.DataField3 != null )
            {
              att = _xmlDoc.CreateAttribute( rprtdto.DataField3.Name );
              att.Value = rprtdto.DataField3.Value;
            }
            else
            {
              att = _xmlDoc.CreateAttribute( "owner" );
              att.Value = "-";
            }
            userElm.Attributes.Append( att );

            if ( rprtdto.DataField4 != null )
            {
              att = _xmlDoc.CreateAttribute( rprtdto.DataField4.Name );
              att.Value = rprtdto.DataField4.Value;
            }
            else
            {
              att = _xmlDoc.CreateAttribute( "reviewer" );
              att.Value = "-";
            }
            userElm.Attributes.Append( att );

            // add user element to users element
            usrsElm.AppendChild( userElm );
          }

          // add users element to workgroup element
          wgElm.AppendChild( usrsElm );
        }
        finally
        {
          _rdbMgr.CloseSelect( sel );
        }

        sbSQL = new StringBuilder();
        // The StringBuilder and list are replaced for the reviews section. reportsData now
        // collects top-level reviews and their children in the order they are written.
        reportsData = new System.Collections.ArrayList();
        
        // User Status and Review Observations
        sbSQL
          .Append( "SELECT rev.objectid AS ObjectId, " )
          .Append( "rev.Title AS Title, " )
          .Append( "sub.fullname AS Owner, " )
          .Append( "rev.Status AS Status, " )
          .Append( "SUM(CASE WHEN cmt.status LIKE 'O' THEN 1 ELSE 0 END) AS \"Open\", " )
          .Append( "SUM(CASE WHEN cmt.status LIKE 'A' THEN 1 ELSE 0 END) AS Accepted, " )
          .Append( "SUM(CASE WHEN cmt.status LIKE 'M' THEN 1 ELSE 0 END) AS Merged, " )
          .Append( "SUM(CASE WHEN cmt.status IN ('R','W','I') THEN 1 ELSE 0 END) AS Closed, " )
          .Append( "rev.parentreviewid AS ParentReviewId " )
          .Append( "FROM T_Review rev LEFT OUTER JOIN T_Subject sub ON rev.ownerid = sub.objectid " )
          .Append( "LEFT OUTER JOIN T_Comment cmt ON rev.objectid = cmt.reviewid AND cmt.parentcommentid = 0 " )
          .Append( "LEFT OUTER JOIN T_StatusCode stat ON rev.Status = stat.Status AND stat.StatusType = 'R' " )
          .Append( "LEFT OUTER JOIN T_Workgroup wg ON rev.workgroupid = wg.objectid " )
          .Append( "WHERE rev.ReviewType='Review' AND wg.ObjectId = ? AND rev.Deleted=0 AND rev.parentreviewid='-1' " )
          .Append( "GROUP BY wg.WorkgroupName, rev.objectid, rev.title, sub.fullname, rev.Status, rev.parentreviewid " )
          .Append( "ORDER BY #, rev.objectid" );

        // Lists top-level reviews of type Review in the workgroup, with counts of top-level
        // comments (parentcommentid 0) by status: O open, A accepted, M merged, R/W/I closed. "?"
        // takes the workgroup id, "#" takes the sanitized sort expression, and rev.objectid breaks
        // ties.
        sbSQL.Replace( "?", wgDTO.ObjectId.ToString() );
        sbSQL.Replace( "#", orderBy );
        sel = _rdbMgr.GetSelect( sbSQL.ToString() );
        try
        {
          // Like the users element, this is created unattached and added to the workgroup only
          // after every row is written.
          XmlNode revsElm = _xmlDoc.CreateNode( XmlNodeType.Element, "reviews", "" );
          while ( sel.Reader.Read() )
          {
            // Add Review Status and Review Observation
            ReportsDTO reportDTO = new ReportsDTO();
            NameValueDTO namevalueDTO = new NameValueDTO();
            NameValueDTO namevalueDTO1 = new NameValueDTO();
            NameValueDTO namevalueDTO2 = new NameValueDTO();
            NameValueDTO namevalueDTO3 = new NameValueDTO();
            NameValueDTO namevalueDTO4 = new NameValueDTO();
            NameValueDTO namevalueDTO5 = new NameValueDTO();
            NameValueDTO namevalueDTO6 = new NameValueDTO();
            NameValueDTO namevalueDTO7 = new NameValueDTO();
            NameValueDTO namevalueDTO8 = new NameValueDTO();

            namevalueDTO.Name = "title";
            // Columns: 0 ObjectId, 1 Title, 2 Owner, 3 Status, 4 Open, 5 Accepted, 6 Merged, 7
            // Closed, 8 ParentReviewId. A title gets a two-space prefix when the parent id is
            // anything but "-1".
            namevalueDTO.Value = ( sel.Reader.GetValue(8).ToString() != "-1"?"  ":string.Empty) + sel.Reader.GetValue( 1 ).ToString();
            reportDTO.DataField1 = namevalueDTO;

            namevalueDTO1.Name = "owner";
            namevalueDTO1.Value = sel.Reader.GetValue( 2 ).ToString();
            reportDTO.DataField2 = namevalueDTO1;

            namevalueDTO2.Name = "status";
            // The raw status code is translated into its description through the "R" status type.
            namevalueDTO2.Value = _bsMgr.StatusCodes.GetStatusCodeDesc( "R",sel.Reader.GetValue( 3 ).ToString() );
            reportDTO.DataField3 = namevalueDTO2;

            namevalueDTO3.Name = "open";
            // The four comment counts use the same zero-to-"-" rule as the owner and reviewer
            // counts.
            namevalueDTO3.Value = sel.Reader.GetValue( 4 ).ToString() == "0" ? "-" : sel.Reader.GetValue( 4 ).ToString();
            reportDTO.DataField4 = namevalueDTO3;

            namevalueDTO4.Name = "accept";
            namevalueDTO4.Value = sel.Reader.GetValue( 5 ).ToString() == "0" ? "-" : sel.Reader.GetValue( 5 ).ToString();
            reportDTO.DataField5 = namevalueDTO4;

            namevalueDTO5.Name = "merge";
            namevalueDTO5.Value = sel.Reader.GetValue( 6 ).ToString() == "0" ? "-" : sel.Reader.GetValue( 6 ).ToString();
            reportDTO.DataField6 = namevalueDTO5;

            namevalueDTO6.Name = "close";
            namevalueDTO6.Value = sel.Reader.GetValue( 7 ).ToString() == "0" ? "-" : sel.Reader.GetValue( 7 ).ToString();
            reportDTO.DataField7 = namevalueDTO6;

            namevalueDTO7.Name = "reviewid";
            namevalueDTO7.Value = sel.Reader.GetValue( 0 ).ToString();
            reportDTO.DataField8 = namevalueDTO7;

            namevalueDTO8.Name = "parentreviewid";
            namevalueDTO8.Value = sel.Reader.GetValue( 8 ).ToString();
            reportDTO.DataField9 = namevalueDTO8;

            reportsData.Add( reportDTO );

            // The children are fetched right after their parent is added, so they land directly
            // after it in reportsData and in the output. This runs a second select while this
            // reader is still open.
            GetReviewChildrenDetails( reportsData, sel.Reader.GetValue(0).ToString(), wgDTO.ObjectId.ToString(), orderBy );

          }

          // Writes nine attributes per review element. The fallback for a null field is "-" for
          // each attribute except parentreviewid, which falls back to "-1".
          foreach ( ReportsDTO rprtdto in reportsData )
          {
            // Add review element
            XmlNode revElm = _xmlDoc.CreateNode( XmlNodeType.Element, "review", "" );
            XmlAttribute att;

            if ( rprtdto.DataField1 != null )
            {
              att = _xmlDoc.CreateAttribute( rprtdto.DataField1.Name );
              att.Value = rprtdto.DataField1.Value;
            }
            else
            {
              att = _xmlDoc.CreateAttribute( "name" );
              att.Value = "-";
            }
            revElm.Attributes.Append( att );

            if ( rprtdto.DataField2 != null )
            {
              att = _xmlDoc.CreateAttribute( rprtdto.DataField2.Name );
              att.Value = rprtdto.DataField2.Value;
            }
            else
            {
              att = _xmlDoc.CreateAttribute( "owner" );
              att.Value = "-";
            }
            revElm.Attributes.Append( att );

            if ( rprtdto.DataField3 != null )
            {
              att = _xmlDoc.CreateAttribute( rprtdto.DataField3.Name );
              att.Value = rprtdto.DataField3.Value;
            }
            else
            {
              att = _xmlDoc.CreateAttribute( "status" );
              att.Value = "-";
            }
            revElm.Attributes.Append( att );

            if ( rprtdto.DataField4 != null )
            {
              att = _xmlDoc.CreateAttribute( rprtdto.DataField4.Name );
              att.Value = rprtdto.DataField4.Value;
            }
            else
            {
              att = _xmlDoc.CreateAttribute( "open" );
              att.Value = "-";
            }
            revElm.Attributes.Append( att );

            if ( rprtdto.DataField5 != null )
            {
              att = _xmlDoc.CreateAttribute( rprtdto.DataField5.Name );
              att.Value = rprtdto.DataField5.Value;
            }
            else
            {
              att = _xmlDoc.CreateAttribute( "accept" );
              att.Value = "-";
            }
            revElm.Attributes.Append( att );

            if ( rprtdto.DataField6 != null )
            {
              att = _xmlDoc.CreateAttribute( rprtdto.DataField6.Name );
              att.Value = rprtdto.DataField6.Value;
            }
            else
            {
              att = _xmlDoc.CreateAttribute( "merge" );
              att.Value = "-";
            }
            revElm.Attributes.Append( att );

            if ( rprtdto.DataField7 != null )
            {
              att = _xmlDoc.CreateAttribute( rprtdto.DataField7.Name );
              att.Value = rprtdto.DataField7.Value;
            }
            else
            {
              att = _xmlDoc.CreateAttribute( "close" );
              att.Value = "-";
            }
            revElm.Attributes.Append( att );

            if ( rprtdto.DataField8 != null )
            {
              att = _xmlDoc.CreateAttribute( rprtdto.DataField8.Name );
              att.Value = rprtdto.DataField8.Value;
            }
            else
            {
              att = _xmlDoc.CreateAttribute( "reviewid" );
              att.Value = "-";
            }
            revElm.Attributes.Append( att );

            if ( rprtdto.DataField9 != null )
            {
              att = _xmlDoc.CreateAttribute( rprtdto.DataField9.Name );
              att.Value = rprtdto.DataField9.Value;
            }
            else
            {
              att = _xmlDoc.CreateAttribute( "parentreviewid" );
              att.Value = "-1";
            }
            revElm.Attributes.Append( att );

            // add review element to reviews element
            revsElm.AppendChild( revElm );
          }
          
          // add reviews element to workgroup element
          wgElm.AppendChild( revsElm );

        }
        finally
        {
          _rdbMgr.CloseSelect( sel );
        }

        // add workgroup element to workgroups element
        _xmlDoc.ChildNodes.Item( 1 ).AppendChild( wgElm );

      }
    }

    /// <summary>
    /// Removes every character other than word characters, dots, commas, whitespace and double
    /// quotes from the sort expression before it is placed into SQL. Example: "rev.Title DESC; --"
    /// becomes "rev.Title DESC " because the semicolon and hyphens are dropped. A null input is
    /// returned as null.
    /// </summary>
    private static string SanitizeOrderBy( string orderBy )
    {
      if ( orderBy == null )
        return null;
      return Regex.Replace( orderBy, "[^\\w\\.,\\s\"]", string.Empty );
    }

    /// <summary>
    /// Adds the direct child reviews of one review to reportsData, or updates the counts of those
    /// already listed. The query also groups by comment status, so a child review yields one row
    /// per comment status, with its count in "total". Columns: 0 objectid, 1 title, 2 owner, 3
    /// status, 4 cmtstatus, 5 total, 6 parentreviewid. Only one level below the given review is
    /// queried.
    /// </summary>
    private void GetReviewChildrenDetails( IList reportsData, string reviewID, string wgID, string orderBy )
    {
      StringBuilder sbSQL = new StringBuilder();
      sbSQL.Append( "select rev.objectid, rev.title, sub.fullname as owner, rev.status, cmt.status " )
        .Append( "as cmtstatus, count(cmt.objectid) as total, rev.parentreviewid  from T_Review rev left outer join " )
        .Append( "T_Subject sub on rev.ownerid = sub.objectid left outer join T_Comment cmt " )
        .Append( "on rev.objectid = cmt.reviewid and cmt.parentcommentid=0 where rev.workgroupid = ? and " )
        .Append( "rev.parentreviewid=#  group by rev.objectid, rev.title, sub.fullname, rev.status, " )
        .Append( "cmt.status, rev.parentreviewid order by @, rev.objectid " );
      // Each placeholder is replaced everywhere it appears: "?" with the workgroup id, "#" with
      // the parent review id and "@" with the sort expression. The sort expression is replaced
      // last, so its text is not scanned again by the earlier replacements.
      sbSQL.Replace( "?", wgID );
      sbSQL.Replace( "#", reviewID );
      sbSQL.Replace( "@", orderBy );
      RdbSelect sel = _rdbMgr.GetSelect( sbSQL.ToString() );
      try
      {
        while ( sel.Reader.Read() )
        {
          // Add Review Status and Review Observation
          ReportsDTO reportDTO = new ReportsDTO();
          NameValueDTO namevalueDTO = new NameValueDTO();
          NameValueDTO namevalueDTO1 = new NameValueDTO();
          NameValueDTO namevalueDTO2 = new NameValueDTO();
          NameValueDTO namevalueDTO3 = new NameValueDTO();
          NameValueDTO namevalueDTO4 = new NameValueDTO();
          NameValueDTO namevalueDTO5 = new NameValueDTO();
          NameValueDTO namevalueDTO6 = new NameValueDTO();
          NameValueDTO namevalueDTO8 = new NameValueDTO();
          NameValueDTO namevalueDTO9 = new NameValueDTO();

          namevalueDTO.Name = "title";
          namevalueDTO.Value = sel.Reader.GetValue( 1 ).ToString();
          reportDTO.DataField1 = namevalueDTO;

          namevalueDTO1.Name = "owner";
          namevalueDTO1.Value = sel.Reader.GetValue( 2 ).ToString();
          reportDTO.DataField2 = namevalueDTO1;

          namevalueDTO2.Name = "status";
          namevalueDTO2.Value = _bsMgr.StatusCodes.GetStatusCodeDesc( "R", sel.Reader.GetValue( 3 ).ToString() );
          reportDTO.DataField3 = namevalueDTO2;

          namevalueDTO3.Name = "open";
          // All four counts start as "-", and only the one matching this row's comment status is
          // filled. A child review with no comments comes back with a NULL status, which reads as
          // an empty string, matches no case and keeps all four at "-".
          namevalueDTO3.Value = "-";
          reportDTO.DataField4 = namevalueDTO3;

          namevalueDTO4.Name = "accept";
          namevalueDTO4.Value = "-";
          reportDTO.DataField5 = namevalueDTO4;

          namevalueDTO5.Name = "merge";
          namevalueDTO5.Value = "-";
          reportDTO.DataField6 = namevalueDTO5;

          namevalueDTO6.Name = "close";
          namevalueDTO6.Value = "-";
          reportDTO.DataField7 = namevalueDTO6;

          switch ( sel.Reader.GetValue( 4 ).ToString().ToUpper( CultureInfo.InvariantCulture ) )
          {
            case "O":
              namevalueDTO3.Name = "open";
              namevalueDTO3.Value = sel.Reader.GetValue( 5 ).ToString();
              reportDTO.DataField4 = namevalueDTO3;
              break;
            case "A":
              namevalueDTO4.Name = "accept";
              namevalueDTO4.Value = sel.Reader.GetValue( 5 ).ToString();
              reportDTO.DataField5 = namevalueDTO4;
              break;
            case "M":
              namevalueDTO5.Name = "merge";
              namevalueDTO5.Value = sel.Reader.GetValue( 5 ).ToString();
              reportDTO.DataField6 = namevalueDTO5;
              break;
            case "W":
            case "R":
            case "I":
              namevalueDTO6.Name = "close";
              namevalueDTO6.Value = sel.Reader.GetValue( 5 ).ToString();
              reportDTO.DataField7 = namevalueDTO6;
              break;
          }

          // The review id in DataField8 is the key the scan below uses to find a review already in
          // the list.
          namevalueDTO8.Name = "reviewid";
          namevalueDTO8.Value = sel.Reader.GetValue( 0 ).ToString();
          reportDTO.DataField8 = namevalueDTO8;

          namevalueDTO9.Name = "parentreviewid";
          namevalueDTO9.Value = sel.Reader.GetValue( 6 ).ToString();
          reportDTO.DataField9 = namevalueDTO9;

          // Scans the whole list, top-level reviews included, for an entry with this review id.
          // Example: child review 42 with 2 'O', 3 'R' and 1 'W' comments gives rows (O,2), (R,3),
          // (W,1). The first row adds 42 with open "2", the second finds it and sets close to "3",
          // and the third raises close to "4".
          bool reviewAdded = true;
          foreach ( ReportsDTO rprtdto in reportsData )
          {
            if ( rprtdto.DataField8.Value == sel.Reader.GetValue( 0 ).ToString() )
            {
              // already added this review, need to update counts only
              reviewAdded = false;
              switch ( sel.Reader.GetValue( 4 ).ToString().ToUpper( CultureInfo.InvariantCulture ) )
              {
                case "O":
                  rprtdto.DataField4.Name = "open";
                  rprtdto.DataField4.Value = sel.Reader.GetValue( 5 ).ToString();
                  break;
                case "A":
                  rprtdto.DataField5.Name = "accept";
                  rprtdto.DataField5.Value = sel.Reader.GetValue( 5 ).ToString();
                  break;
                case "M":
                  rprtdto.DataField6.Name = "merge";
                  rprtdto.DataField6.Value = sel.Reader.GetValue( 5 ).ToString();
                  break;
                case "W":
                case "R":
                case "I":
                  rprtdto.DataField7.Name = "close";
                  int increment;
                  if ( rprtdto.DataField7.Value != null && rprtdto.DataField7.Value != "-" )
                  {
                    // COUNT never yields NULL, so int.Parse on the total column gets a number.
                    increment = Utils.ParseOptionalInt( rprtdto.DataField7.Value, 0 ) + int.Parse( sel.Reader.GetValue( 5 ).ToString() );
                  }
                  else
                  {
                    increment = int.Parse( sel.Reader.GetValue( 5 ).ToString() );
                  }
                  rprtdto.DataField7.Value = Convert.ToString( increment );

                  break;
              }
            }
          }

          // A review id is appended only when the scan found no earlier entry, so each child
          // review appears once.
          if ( reviewAdded )
          {
            reportsData.Add( reportDTO );
          }

        }
      }
      finally
      {
        _rdbMgr.CloseSelect( sel );
      }

    }

    /// <summary>
    /// To get the Records of License Report
    /// </summary>
    private void GetLicenseRecordsets( int licenseId, XmlElement wgusersElm, string mode )
    {
      // Reads one license's users in "configured" or "active" mode, folds the rows into one
      // ReportsDTO per subject, and writes a user element per subject under wgusersElm. All nodes
      // are created from _xmlDoc, so the caller must set it first. The users list is local to the
      // call, so a subject found under two licenses gets one element per call.
      bool newUser;
      IList users = new System.Collections.ArrayList();

      StringBuilder sbSQL = new StringBuilder();
      // Licensed or configured user report
      if ( mode == "configured" )
      {
        // Columns: 0 objectid, 1 fullname, 2 workgroupname, 3 workgrouprole, 4 ComposeRole, 5
        // permissionFlags. It covers active subjects with ObjectId above 0 whose home workgroup is
        // on this license. Each non-taskgroup membership joins every Workgroup permission set
        // titled like either of its roles, so one membership can yield two rows. Rows come sorted
        // by name, then workgroup.
        sbSQL.Append( "select sub.objectid, sub.fullname, wgMember.workgroupname, wgm.workgrouprole, wgm.ComposeRole, ps.permissionFlags" )
          .Append( " from T_Subject sub, T_Workgroup wgLicense, T_Workgroup wgMember, T_WorkgroupMember wgm, T_PermissionSet ps" )
          .Append( " where sub.active=1" )
          .Append( " and sub.objectid=wgm.subjectid" )
          .Append( " and wgLicense.ObjectId = sub.HomeWorkgroupId" )
          .Append( " and ps.permissiontype=" + _rdbMgr.AddQuotes( "Workgroup" ) )
          .Append( " and (wgm.workgrouprole=ps.title or wgm.ComposeRole=ps.title)" )
          .Append( " and wgm.WorkgroupId = wgMember.ObjectId" )
          .Append( " and wgMember.IsTaskgroup = 0" )
          .Append( " and wgLicense.LicenseId=" ).Append( licenseId )
          .Append( " and sub.ObjectId > 0" )
          .Append( " order by sub.fullname, wgMember.workgroupname" );
      }
      // Active or deployed user report
      else if ( mode == "active" )
      {
        // Counts participations per subject, review status, review workgroup, role and delegator
        // flag. It covers non-deleted, non-multi-phase reviews of type Review, for active subjects
        // whose home workgroup is on this license and who belong to at least one workgroup.
        // Columns: 0 subjectid, 1 fullname, 2 workgroupname, 3 review status, 4 role, 5
        // permissionFlags, 6 total, 7 ManagerDelegator.
        sbSQL.Append( "select par.subjectid, sub.fullname, wgmwg.workgroupname, rev.status, par.role,")
          .Append(_rdbMgr.ConvertTextToVarChar("ps.permissionFlags") + "as permissionFlags, ")     
          .Append( "count(par.subjectid) as total, par.ManagerDelegator ")
          .Append( "from T_Review rev, T_Subject sub, T_Workgroup wg, " )
          .Append( "T_Participant par, T_PermissionSet ps, T_Workgroup wgmwg" )
          .Append( " where sub.objectid=par.subjectid" )
          .Append( " and sub.active=1" )
          .Append( " and ps.permissiontype=" + _rdbMgr.AddQuotes( "Review" ) )
          .Append( " and par.role=ps.title" )
          .Append( " and par.ReviewId=rev.ObjectId" )
          .Append( " and wg.LicenseId=" ).Append( licenseId )
          .Append( " and rev.ReviewFlow<>'Multi-phase' " )
          .Append( " and rev.reviewtype='Review'" )
          .Append( " and rev.Deleted<>1" )
          .Append( " and exists(SELECT * FROM T_WorkgroupMember wgm WHERE wgm.SubjectId = par.SubjectId)" )
          .Append( " and rev.WorkgroupId = wgmwg.ObjectId" )
          .Append( " and sub.HomeWorkgroupId = wg.ObjectId" )
          .Append( " and sub.ObjectId > 0" )
          .Append( " group by par.subjectid, sub.fullname, rev.status,")
          .Append( " wgmwg.workgroupname, par.role, "+ _rdbMgr.ConvertTextToVarChar("ps.permissionFlags") +", par.ManagerDelegator")
          .Append( " order by sub.fullname" );
      }
      else
      {
        // Any other mode throws before a query is run.
        throw new TaraUserException( TaraUserExceptionCode.BSException, BSResource.BSResource188 + mode, null );        
      }

      RdbSelect sel = _rdbMgr.GetSelect( sbSQL.ToString() );
      // Attribute names for the active report's six count columns; the "other" names are spelled
      // with an "s" ("othersPower" and so on).
      string activeStandard = "activeStandard";
      string activePower = "activePower";
      string activeEnhanced = "activeEnhanced";
      string otherStandard = "othersStandard";
      string otherPower = "othersPower";
      string otherEnhanced = "othersEnhanced";
      try
      {
        while ( sel.Reader.Read() )
        {
          ReportsDTO rDTO = new ReportsDTO();
          NameValueDTO namevalueDTO = new NameValueDTO();
          NameValueDTO namevalueDTO1 = new NameValueDTO();
          NameValueDTO namevalueDTO2 = new NameValueDTO();

          namevalueDTO.Name = "name";
          namevalueDTO.Value = sel.Reader.GetValue( 1 ).ToString();
          rDTO.DataField1 = namevalueDTO;

          if ( mode == "configured" )
          {        
            namevalueDTO1.Name = "workgroups";
            namevalueDTO1.Value = sel.Reader.GetValue( 2 ).ToString();
            rDTO.DataField2 = namevalueDTO1;

            namevalueDTO2.Name = "objectid";
            namevalueDTO2.Value = sel.Reader.GetValue( 0 ).ToString();
            rDTO.DataField3 = namevalueDTO2;

            NameValueDTO namevalueDTO3 = new NameValueDTO();
            NameValueDTO namevalueDTO4 = new NameValueDTO();
            NameValueDTO namevalueDTO5 = new NameValueDTO();
            NameValueDTO namevalueDTO6 = new NameValueDTO();
            NameValueDTO namevalueDTO7 = new NameValueDTO();
            NameValueDTO namevalueDTO8 = new NameValueDTO();

            // Level checks use the workgroup role in column 3, and the compose check further down
            // uses ComposeRole in column 4.
            bool power = _bsMgr.AuthorizationManager.HasRequiredPermission( "Workgroup", 
              sel.Reader.GetValue( 3 ).ToString(), "AUTHOR" );
            namevalueDTO5.Name = "Power";
            namevalueDTO5.Value = power ? sel.Reader.GetValue( 2 ).ToString() : "-";
            rDTO.DataField4 = namevalueDTO5;
                        
            bool tempEnhanced = _bsMgr.AuthorizationManager.HasRequiredPermission( "Workgroup",
              sel.Reader.GetValue( 3 ).ToString(), 
              "CONTRIBUTE" );

            bool tempEnhanced1 = _bsMgr.AuthorizationManager.HasRequiredPermission( "Workgroup",
              sel.Reader.GetValue( 3 ).ToString(), 
              "DELEGATOR" );

            namevalueDTO4.Name = "Enhanced";
            namevalueDTO4.Value = tempEnhanced || tempEnhanced1 ? sel.Reader.GetValue( 2 ).ToString() : "-";                        
            // A column lists the workgroup only if no higher column already contains it. Example:
            // a role with AUTHOR and CONTRIBUTE in "Sales" gives Power "Sales" and Enhanced "-".
            if ( rDTO.DataField4.Value.Contains( namevalueDTO4.Value ) )
            {
              namevalueDTO4.Value = "-";
            }
            rDTO.DataField5 = namevalueDTO4;

            bool standard = _bsMgr.AuthorizationManager.HasRequiredPermission( "Workgroup",
              sel.Reader.GetValue( 3 ).ToString(), "DOREVIEW" );
            namevalueDTO3.Name = "Standard";
            namevalueDTO3.Value = standard ? sel.Reader.GetValue( 2 ).ToString() : "-";
            if ( rDTO.DataField4.Value.Contains( namevalueDTO3.Value ) || rDTO.DataField5.Value.Contains( namevalueDTO3.Value ) )
            {
              namevalueDTO3.Value = "-";
            }
            rDTO.DataField6 = namevalueDTO3;

            bool tempCompose = _bsMgr.AuthorizationManager.HasRequiredPermission( "Workgroup",
              sel.Reader.GetValue( 4 ).ToString(),
              "GENERATEDOCUMENT" );
            namevalueDTO7.Name = "Compose";
            namevalueDTO7.Value = tempCompose ? sel.Reader.GetValue( 2 ).ToString() : "-";
            rDTO.DataField7 = namevalueDTO7;

            bool wgAdmin = _bsMgr.AuthorizationManager.HasRequiredPermission( "Workgroup",
              sel.Reader.GetValue( 3 ).ToString(), "WORKGROUPADMIN" );
            bool monitor = _bsMgr.AuthorizationManager.HasRequiredPermission( "Workgroup",
              sel.Reader.GetValue( 3 ).ToString(), "MONITOR" );            
            namevalueDTO6.Name = "Nolicense";
            namevalueDTO6.Value = wgAdmin || monitor ? sel.Reader.GetValue( 2 ).ToString() : "-";
            // Nolicense (WORKGROUPADMIN or MONITOR) lists the workgroup only when none of Power,
            // Enhanced or Standard already contains it.
            if ( rDTO.DataField4.Value.Contains( namevalueDTO6.Value ) || rDTO.DataField5.Value.Contains( namevalueDTO6.Value ) || rDTO.DataField6.Value.Contains( namevalueDTO6.Value ) )
            {
              namevalueDTO6.Value = "-";
            }
            rDTO.DataField8 = namevalueDTO6;

            namevalueDTO8.Name = "Level";
            // The Level is the highest single level this row's role grants, or "-" when it grants
            // none.
            namevalueDTO8.Value = power ? "Power" : tempEnhanced || tempEnhanced1 ? "Enhanced" : standard ? "Standard" : "-";
            rDTO.DataField9 = namevalueDTO8;
          }
          // Active or deployed user report
          else if ( mode == "active" )
          {
            // In active mode the subject id sits in a nested ReportsDTO, because DataField2 to
            // DataField8 hold the counts and the level. The merge loop matches users on
            // ReportDTO.DataField1.
            ReportsDTO rDTO2 = new ReportsDTO();
            namevalueDTO2.Name = "objectid";
            namevalueDTO2.Value = sel.Reader.GetValue( 0 ).ToString();
            rDTO2.DataField1 = namevalueDTO2;
            rDTO.ReportDTO = rDTO2;

            NameValueDTO namevalueDTO3 = new NameValueDTO();
            NameValueDTO namevalueDTO4 = new NameValueDTO();
            NameValueDTO namevalueDTO5 = new NameValueDTO();
            NameValueDTO namevalueDTO6 = new NameValueDTO();
            NameValueDTO namevalueDTO7 = new NameValueDTO();
            NameValueDTO namevalueDTO8 = new NameValueDTO();
            NameValueDTO namevalueDTO9 = new NameValueDTO();

            bool standard = _bsMgr.AuthorizationManager.HasRequiredPermission( "Review", 
              sel.Reader.GetValue( 4 ).ToString(), "DOREVIEW" );
            bool power = _bsMgr.AuthorizationManager.HasRequiredPermission( "Review", 
              sel.Reader.GetValue( 4 ).ToString(), "AUTHOR" );
            bool tempEnhanced = _bsMgr.AuthorizationManager.HasRequiredPermission( "Review",
              sel.Reader.GetValue( 4 ).ToString(), "CONTRIBUTE" );
            // A ManagerDelegator value of "1" counts like CONTRIBUTE toward the Enhanced level.
            bool delegator = sel.Reader.GetValue( 7 ).ToString() == "1"; 

            // The review status picks the bucket: S, P and O fill the "active" columns, N, C and H
            // the "other" columns, and any other status leaves every count and the Level at "-".
            // Within a bucket only the highest level the role grants gets the count. Example: a
            // role with AUTHOR and DOREVIEW, status P, total 4 gives activePower "4",
            // activeStandard "-" and Level "Power".
            switch (sel.Reader.GetValue( 3 ).ToString())
            {
              case "S":
              case "P":
              case "O":
                namevalueDTO5.Name = activePower;
                namevalueDTO5.Value = power ? sel.Reader.GetValue( 6 ).ToString() : "-";
                rDTO.DataField2 = namevalueDTO5;
                namevalueDTO6.Name = otherPower;
                namevalueDTO6.Value = "-";
                rDTO.DataField3 = namevalueDTO6;

                namevalueDTO7.Name = activeEnhanced;
                namevalueDTO7.Value = tempEnhanced || delegator ? sel.Reader.GetValue( 6 ).ToString() : "-";
                if ( rDTO.DataField2.Value != "-" )
                {
                  namevalueDTO7.Value = "-";
                }
                rDTO.DataField4 = namevalueDTO7;

                namevalueDTO8.Name = otherEnhanced;
                namevalueDTO8.Value = "-";
                rDTO.DataField5 = namevalueDTO8;

                namevalueDTO3.Name = activeStandard;
                namevalueDTO3.Value = standard ? sel.Reader.GetValue( 6 ).ToString() : "-";
                if ( rDTO.DataField2.Value != "-" || rDTO.DataField4.Value != "-" )
                {
                  namevalueDTO3.Value = "-";
                }
                rDTO.DataField6 = namevalueDTO3;

                namevalueDTO4.Name = otherStandard;
                namevalueDTO4.Value = "-";
                rDTO.DataField7 = namevalueDTO4;

                namevalueDTO9.Name = "Level";
                namevalueDTO9.Value = power ? "Power" : tempEnhanced || delegator ? "Enhanced" : standard ? "Standard" : "-";
                rDTO.DataField8 = namevalueDTO9;
                break;
              case "N":
              case "C":
              case "H":
                namevalueDTO5.Name = activePower;
                namevalueDTO5.Value = "-";
                rDTO.DataField2 = namevalueDTO5;
                namevalueDTO6.Name = otherPower;
                namevalueDTO6.Value = power ? sel.Reader.GetValue( 6 ).ToString() : "-";
                rDTO.DataField3 = namevalueDTO6;

                namevalueDTO7.Name = activeEnhanced;
                namevalueDTO7.Value = "-";
                rDTO.DataField4 = namevalueDTO7;

                namevalueDTO8.Name = otherEnhanced;
                namevalueDTO8.Value = tempEnhanced || delegator ? sel.Reader.GetValue( 6 ).ToString() : "-";
                if ( rDTO.DataField3.Value != "-" )
                {
                  namevalueDTO8.Value = "-";
                }
                rDTO.DataField5 = namevalueDTO8;

                namevalueDTO3.Name = activeStandard;
                namevalueDTO3.Value = "-";
                rDTO.DataField6 = namevalueDTO3;

                namevalueDTO4.Name = otherStandard;
                namevalueDTO4.Value = standard ? sel.Reader.GetValue( 6 ).ToString() : "-";
                if ( rDTO.DataField3.Value != "-" || rDTO.DataField5.Value != "-" )
                {
                  namevalueDTO4.Value = "-";
                }
                rDTO.DataField7 = namevalueDTO4;

                namevalueDTO9.Name = "Level";
                namevalueDTO9.Value = power ? "Power" : tempEnhanced || delegator ? "Enhanced" : standard ? "Standard" : "-";
                rDTO.DataField8 = namevalueDTO9;

                break;
              default:
                namevalueDTO5.Name = activePower;
                namevalueDTO5.Value = "-";
                rDTO.DataField2 = namevalueDTO5;
                namevalueDTO6.Name = otherPower;
                namevalueDTO6.Value = "-";
                rDTO.DataField3 = namevalueDTO6;
                namevalueDTO7.Name = activeEnhanced;
                namevalueDTO7.Value = "-";
                rDTO.DataField4 = namevalueDTO7;
                namevalueDTO8.Name = otherEnhanced;
                namevalueDTO8.Value = "-";
                rDTO.DataField5 = namevalueDTO8;

                namevalueDTO3.Name = activeStandard;
                namevalueDTO3.Value = "-";
                rDTO.DataField6 = namevalueDTO3;
                namevalueDTO4.Name = otherStandard;
                namevalueDTO4.Value = "-";
                rDTO.DataField7 = namevalueDTO4;

                namevalueDTO9.Name = "Level";
                namevalueDTO9.Value = "-";
                rDTO.DataField8 = namevalueDTO9;

                break;
            }
          }            

          // Looks for an entry already collected for this subject. A match merges this row into
          // it; otherwise the new DTO is added after the loop.
          newUser = true;
          foreach ( ReportsDTO reportsDTO in users )
          {
            if (mode == "active")
            {
                ReportsDTO rDTO2 = reportsDTO.ReportDTO;
                if (rDTO2.DataField1.Value == sel.Reader.GetValue(0).ToString())
                {
                    bool standard = _bsMgr.AuthorizationManager.HasRequiredPermission("Review", sel.Reader.GetValue(4).ToString(), "DOREVIEW");
                    bool power = _bsMgr.AuthorizationManager.HasRequiredPermission("Review", sel.Reader.GetValue(4).ToString(), "AUTHOR");
                    bool enhanced = _bsMgr.AuthorizationManager.HasRequiredPermission("Review", sel.Reader.GetValue(4).ToString(), "CONTRIBUTE");
                    bool delegator = sel.Reader.GetValue(7).ToString() == "1";
                    newUser = false;
                    // A status outside both groups has no case here, so the row still marks the
                    // user as found but changes no count or level.
                    switch (sel.Reader.GetValue(3).ToString())
                    {
                        case "S":
                        case "P":
                        case "O":
                            // Adds this row's count to the highest-level column the role grants in
                            // the "active" bucket, treating "-" as empty. Example: activeEnhanced
                            // "2" plus a CONTRIBUTE row with total 3 gives "5".
                            if (power)
                            {
                                reportsDTO.DataField2.Name = activePower;
                                if (reportsDTO.DataField2.Value != "-")
                                {
                                    reportsDTO.DataField2.Value = Convert.ToString(Utils.ParseOptionalInt(reportsDTO.DataField2.Value, 0) + int.Parse(sel.Reader.GetValue(6).ToString()));
                                }
                                else
                                {
                                    reportsDTO.DataField2.Value = sel.Reader.GetValue(6).ToString();
                                }
                            }
                            else if (enhanced || delegator)
                            {
                                reportsDTO.DataField4.Name = activeEnhanced;
                                if (reportsDTO.DataField4.Value != "-")
                                {
                                    reportsDTO.DataField4.Value = Convert.ToString(Utils.ParseOptionalInt(reportsDTO.DataField4.Value, 0) + int.Parse(sel.Reader.GetValue(6).ToString()));
                                }
                                else
                                {
                                    reportsDTO.DataField4.Value = sel.Reader.GetValue(6).ToString();
                                }
                            }
                            else if (standard)
                            {
                                reportsDTO.DataField6.Name = activeStandard;
                                if (reportsDTO.DataField6.Value != "-")
                                {
                                    reportsDTO.DataField6.Value = Convert.ToString(Utils.ParseOptionalInt(reportsDTO.DataField6.Value, 0) + int.Parse(sel.Reader.GetValue(6).ToString()));
                                }
                                else
                                {
                                    reportsDTO.DataField6.Value = sel.Reader.GetValue(6).ToString();
                                }
                            }
                            // The stored Level is only raised, compared through
                            // _licenseLevelLookup, and "Power" is never replaced.
                            if (reportsDTO.DataField8.Value != "Power")
                            {
                                string level = power ? "Power" : enhanced || delegator ? "Enhanced" : standard ? "Standard" : "-";
                                if (_licenseLevelLookup[level] > _licenseLevelLookup[reportsDTO.DataField8.Value])
                                {
                                    reportsDTO.DataField8.Value = level;
                                }
                            }
                            break;
                        case "N":
                        case "C":
                        case "H":
                            // Same accumulation for the "other" bucket, in the DataField3,
                            // DataField5 and DataField7 columns.
                            if (power)
                            {
                                reportsDTO.DataField3.Name = otherPower;
                                if (reportsDTO.DataField3.Value != "-")
                                {
                                    reportsDTO.DataField3.Value = Convert.ToString(Utils.ParseOptionalInt(reportsDTO.DataField3.Value, 0) + int.Parse(sel.Reader.GetValue(6).ToString()));
                                }
                                else
                                {
                                    reportsDTO.DataField3.Value = sel.Reader.GetValue(6).ToString();
                                }
                            }
                            else if (enhanced || delegator)
                            {
                                reportsDTO.DataField5.Name = otherEnhanced;
                                if (reportsDTO.DataField5.Value != "-")
                                {
                                    reportsDTO.DataField5.Value = Convert.ToString(Utils.ParseOptionalInt(reportsDTO.DataField5.Value, 0) + int.Parse(sel.Reader.GetValue(6).ToString()));
                                }
                                else
                                {
                                    reportsDTO.DataField5.Value = sel.Reader.GetValue(6).ToString();
                                }
                            }
                            else if (standard)
                            {
                                reportsDTO.DataField7.Name = otherStandard;
                                if (reportsDTO.DataField7.Value != "-")
                                {
                                    reportsDTO.DataField7.Value = Convert.ToString(Utils.ParseOptionalInt(reportsDTO.DataField7.Value, 0) + int.Parse(sel.Reader.GetValue(6).ToString()));
                                }
                                else
                                {
                                    reportsDTO.DataField7.Value = sel.Reader.GetValue(6).ToString();
                                }
                            }
                            if (reportsDTO.DataField8.Value != "Power")
                            {
                                string level = power ? "Power" : enhanced || delegator ? "Enhanced" : standard ? "Standard" : "-";
                                if (_licenseLevelLookup[level] > _licenseLevelLookup[reportsDTO.DataField8.Value])
                                {
                                    reportsDTO.DataField8.Value = level;
                                }
                            }
                            break;
                    }
                }
            }
            else
            {
                // Configured users are matched on the subject id held in DataField3, and the loop
                // stops at the first match.
                if (reportsDTO.DataField3.Value == sel.Reader.GetValue(0).ToString())
                {
                    newUser = false;
                    if (mode == "configured")
                    {
                        // Add configured user to existing configured user object 
                        string value;
                        // Each column holds a comma-separated list of workgroup names. A "-" is
                        // replaced by the first real name, and later names are appended after ", "
                        // unless the list already contains them. Example: Power "Sales" plus a row
                        // for "Support" with AUTHOR gives "Sales, Support".
                        bool power = _bsMgr.AuthorizationManager.HasRequiredPermission("Workgroup", sel.Reader.GetValue(3).ToString(), "AUTHOR");
                        value = power ? sel.Reader.GetValue(2).ToString() : "-";
                        reportsDTO.DataField4.Name = "Power";
                        if (reportsDTO.DataField4.Value == "-")
                        {
                            reportsDTO.DataField4.Value = value;
                        }
                        else
                        {
                            if (value != "-" && !reportsDTO.DataField4.Value.Contains(value))
                            {
                                reportsDTO.DataField4.Value = reportsDTO.DataField4.Value + ", " + value;
                            }
                        }

                        bool tempEnhanced = _bsMgr.AuthorizationManager.HasRequiredPermission("Workgroup", sel.Reader.GetValue(3).ToString(), "CONTRIBUTE");
                        bool tempEnhanced1 = _bsMgr.AuthorizationManager.HasRequiredPermission("Workgroup", sel.Reader.GetValue(3).ToString(), "DELEGATOR");

                        value = tempEnhanced || tempEnhanced1 ? sel.Reader.GetValue(2).ToString() : "-";
                        reportsDTO.DataField5.Name = "Enhanced";
                        // Enhanced, Standard and Nolicense take a workgroup only if no higher list
                        // of this user already contains it. Compose is tracked independently of
                        // the levels.
                        if (!reportsDTO.DataField4.Value.Contains(value))
                        {
                            if (reportsDTO.DataField5.Value == "-")
                            {
                                reportsDTO.DataField5.Value = value;
                            }
                            else
                            {
                                if (value != "-" && !reportsDTO.DataField5.Value.Contains(value))
                                {
                                    reportsDTO.DataField5.Value = reportsDTO.DataField5.Value + ", " + value;
                                }
                            }
                        }

                        bool standard = _bsMgr.AuthorizationManager.HasRequiredPermission("Workgroup", sel.Reader.GetValue(3).ToString(), "DOREVIEW");
                        value = standard ? sel.Reader.GetValue(2).ToString() : "-";
                        reportsDTO.DataField6.Name = "Standard";
                        if (!reportsDTO.DataField4.Value.Contains(value) && !reportsDTO.DataField5.Value.Contains(value))
                        {
                            if (reportsDTO.DataField6.Value == "-")
                            {
                                reportsDTO.DataField6.Value = value;
                            }
                            else
                            {
                                if (value != "-" && !reportsDTO.DataField6.Value.Contains(value))
                                {
                                    reportsDTO.DataField6.Value = reportsDTO.DataField6.Value + ", " + value;
                                }
                            }
                        }

                        value = _bsMgr.AuthorizationManager.HasRequiredPermission("Workgroup", sel.Reader.GetValue(4).ToString(), "GENERATEDOCUMENT") ? sel.Reader.GetValue(2).ToString() : "-";
                        reportsDTO.DataField7.Name = "Compose";
                        if (reportsDTO.DataField7.Value == "-")
                        {
                            reportsDTO.DataField7.Value = value;
                        }
                        else
                        {
                            if (value != "-" && !reportsDTO.DataField7.Value.Contains(value))
                            {
                                reportsDTO.DataField7.Value = reportsDTO.DataField7.Value + ", " + value;
                            }
                        }

                        bool wgAdmin = _bsMgr.AuthorizationManager.HasRequiredPermission("Workgroup", sel.Reader.GetValue(3).ToString(), "WORKGROUPADMIN");
                        bool monitor = _bsMgr.AuthorizationManager.HasRequiredPermission("Workgroup", sel.Reader.GetValue(3).ToString(), "MONITOR");
                        value = wgAdmin || monitor ? sel.Reader.GetValue(2).ToString() : "-";
                        reportsDTO.DataField8.Name = "Nolicense";
                        if (!reportsDTO.DataField4.Value.Contains(value) && !reportsDTO.DataField5.Value.Contains(value) && !reportsDTO.DataField6.Value.Contains(value))
                        {
                            if (reportsDTO.DataField8.Value == "-")
                            {
                                reportsDTO.DataField8.Value = value;
                            }
                            else
                            {
                                if (value != "-" && !reportsDTO.DataField8.Value.Contains(value))
                                {
                                    reportsDTO.DataField8.Value = reportsDTO.DataField8.Value + ", " + value;
                                }
                            }
                        }
                        reportsDTO.DataField9.Name = "Level";
                        string level = power ? "Power" : tempEnhanced || tempEnhanced1 ? "Enhanced" : standard ? "Standard" : "-";
                        // The Level is raised only when this row ranks higher in
                        // _licenseLevelLookup than the stored value.
                        if (_licenseLevelLookup[reportsDTO.DataField9.Value] < _licenseLevelLookup[level])
                        {
                            reportsDTO.DataField9.Value = level;
                        }
                    }
                    else
                    {
                        // Append the workgroup name to the existing user object
                        reportsDTO.DataField2.Value = reportsDTO.DataField2.Value + ", " + sel.Reader.GetValue(2).ToString();
                    }
                    break;
                }
            }

          }

          // Only the first row of a subject adds its DTO; later rows were merged in above.
          if ( newUser )
          {
            users.Add( rDTO );
          }
        }

        // Writes one user element per folded subject, with name, the DataField2 attribute and the
        // mode as "type", then the mode's own columns.
        foreach ( ReportsDTO rDTO in users )
        {
          XmlNode userElm = _xmlDoc.CreateNode( XmlNodeType.Element, "user", "" );
          XmlAttribute att;
          att = _xmlDoc.CreateAttribute( rDTO.DataField1.Name );
          att.Value = rDTO.DataField1.Value;
          userElm.Attributes.Append( att );

          // In configured mode DataField2 is "workgroups", holding the workgroup name from the
          // subject's first row. In active mode it is the activePower column, and the later append
          // of the same name replaces this attribute, because XmlAttributeCollection.Append
          // removes an existing attribute with that name.
          att = _xmlDoc.CreateAttribute( rDTO.DataField2.Name );
          att.Value = rDTO.DataField2.Value;
          userElm.Attributes.Append( att );

          att = _xmlDoc.CreateAttribute( "type" );
          att.Value = mode;
          userElm.Attributes.Append( att );

          if ( mode == "configured" )
          {
            att = _xmlDoc.CreateAttribute( rDTO.DataField4.Name );
            att.Value = rDTO.DataField4.Value;
            userElm.Attributes.Append( att );

            att = _xmlDoc.CreateAttribute( rDTO.DataField5.Name );
            att.Value = rDTO.DataField5.Value;
            userElm.Attributes.Append( att );

            att = _xmlDoc.CreateAttribute( rDTO.DataField6.Name );
            att.Value = rDTO.DataField6.Value;
            userElm.Attributes.Append( att );

            att = _xmlDoc.CreateAttribute( rDTO.DataField7.Name );
            att.Value = rDTO.DataField7.Value;
            userElm.Attributes.Append( att );

            att = _xmlDoc.CreateAttribute( rDTO.DataField8.Name );
            att.Value = rDTO.DataField8.Value;
            userElm.Attributes.Append( att );

            att = _xmlDoc.CreateAttribute( rDTO.DataField9.Name );
            att.Value = rDTO.DataField9.Value;
            userElm.Attributes.Append( att );

            // isComposeEnabled comes from a root-level license check, so it has the same value on
            // every configured user.
            att = _xmlDoc.CreateAttribute( "isComposeEnabled" );
            att.Value = _bsMgr.IsPleaseComposeLicensedForRoot().ToString();
            userElm.Attributes.Append( att );
          }
          else if ( mode == "active" )
          {
            // Each active column is written through Utils.ParseOptionalString, with the column's
            // attribute name, "0" or "-" as the fallback arguments.
            att = _xmlDoc.CreateAttribute( Utils.ParseOptionalString( rDTO.DataField2.Name, activePower ) );
            att.Value = Utils.ParseOptionalString( rDTO.DataField2.Value, "0" );
            userElm.Attributes.Append( att );
            att = _xmlDoc.CreateAttribute( Utils.ParseOptionalString( rDTO.DataField3.Name, otherPower ) );
            att.Value = Utils.ParseOptionalString( rDTO.DataField3.Value, "0" );
            userElm.Attributes.Append( att );
            att = _xmlDoc.CreateAttribute( Utils.ParseOptionalString( rDTO.DataField4.Name, activeEnhanced ) );
            att.Value = Utils.ParseOptionalString( rDTO.DataField4.Value, "0" );
            userElm.Attributes.Append( att );
            att = _xmlDoc.CreateAttribute( Utils.ParseOptionalString( rDTO.DataField5.Name, otherEnhanced ) );
            att.Value = Utils.ParseOptionalString( rDTO.DataField5.Value, "0" );
            userElm.Attributes.Append( att );
            att = _xmlDoc.CreateAttribute( Utils.ParseOptionalString( rDTO.DataField6.Name, activeStandard ) );
            att.Value = Utils.ParseOptionalString( rDTO.DataField6.Value, "0" );
            userElm.Attributes.Append( att );
            att = _xmlDoc.CreateAttribute( Utils.ParseOptionalString( rDTO.DataField7.Name, otherStandard ) );
            att.Value = Utils.ParseOptionalString( rDTO.DataField7.Value, "0" );
            userElm.Attributes.Append( att );
            att = _xmlDoc.CreateAttribute( Utils.ParseOptionalString( rDTO.DataField8.Name, "Level") );
            att.Value = Utils.ParseOptionalString( rDTO.DataField8.Value, "-" );
            userElm.Attributes.Append( att );
          }
          wgusersElm.AppendChild( userElm );
        }
      }
      finally
      {
        _rdbMgr.CloseSelect( sel );
      }

      // Attaches the users element to the document. It was created from _xmlDoc but is not part of
      // the tree until this call.
      _xmlDoc.AppendChild( wgusersElm );

    }

  }

}
