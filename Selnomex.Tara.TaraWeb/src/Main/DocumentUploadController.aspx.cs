/*
 * Handles document uploads for a review page and a set of static page methods for managing the
 * review's documents. A posted upload runs through PageLoadEvent: it checks the anti-CSRF token
 * and the permission, reads the form flags, and fills in review data. Each file is then sent
 * either to the single-file path or to the zip path, which unpacks entries into documents and
 * image lists. Both paths end in UploadDocument, which saves, annotates and reads each document
 * back. The result is returned as JSON. The static methods use UserContext and HttpContext.Current
 * instead of page fields, so they can run without a page instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using ICSharpCode.SharpZipLib.Zip;
using log4net;
using Newtonsoft.Json;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.SystemConnector;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using static Selnomex.Tara.TaraWeb.Code.Logging;
using Selnomex.Tara.TaraWeb.Code.Models.DocumentUpload;

namespace Selnomex.Tara.TaraWeb.Main
{
    public class DocumentUploadController : TaraPage
    {
        /// <summary>
        /// Logger shared by the instance and static members, because UploadDocument and the page
        /// methods are static.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Runs the upload as one request. The validation and permission checks come before any
        /// review data is read or any file is stored. The JSON written at the end describes only
        /// the last file in Request.Files, because each loop pass replaces documentUploadModel.
        /// With no files at all, the response is an empty model carrying just the Guid.
        /// </summary>
        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            // The CSRF check runs first, so a forged post fails before any form value is parsed.
            PerformAntiCSRFValidation();

            DocumentUploadInfoDTO uploadInfoDto = ExtractHttpRequestData(Request);

            // With one argument, Response.Redirect ends the response, so a request without a guid
            // never reaches the upload steps.
            if(uploadInfoDto.Guid == null){
				// refresh of back button is clicked. In perfect browser should never reach here as guid should be there
				// on back button click
				Response.Redirect("../Main/Default.aspx");
			}
            
            DisallowOEM();

            // Uploading needs the CREATEREVIEW right for the user's workgroup role. Without it, a
            // TaraUserException is raised and nothing is read or stored.
            if (!_bsMgr.HasRequiredPermission(_loginContext, "Workgroup", _loginContext.WorkgroupRole, "CREATEREVIEW"))
            {
                throw new TaraUserException(TaraUserExceptionCode.AUTH_NO_PERMISSION_TO_CREATE_REVIEW, Resources.NewReview2.ExMsg1, Resources.NewReview2.ExMsg2 + _loginContext.SubjectId);
            }

			// Gives "RF" when the reference-document box was ticked; otherwise the posted
			// documentType, or "RD" when none was posted.
			string documentType = GetDocumentType("RD", uploadInfoDto.IsUploadAsReferenceDocument);

            // Takes workgroup, sub-review status and review type from the stored review rather
            // than from the request. The review's flow may then adjust the upload info further
            // before any file is handled.
            var reviewDto = _bsMgr.GetReview(_loginContext, uploadInfoDto.ReviewId);
            uploadInfoDto.WorkgroupId          = reviewDto.WorkgroupId;
            uploadInfoDto.IsSubReview          = reviewDto.SubReviewParentId != 0;
            uploadInfoDto.ReviewTypeId         = reviewDto.ReviewTypeId;
            _bsMgr.GetReviewFlow(reviewDto.ReviewFlow).UpdateDocumentUploadInfoDto(_loginContext, uploadInfoDto);

            var documentUploadModel = new DocumentUploadModel();

            foreach (string file in Request.Files)
            {
                HttpPostedFile hpf = Request.Files[file];
                // AdvancedSetting becomes "X" only when the box is ticked and the lowercased
                // extension is Word-supported. FormatName becomes "PlainText" only when that box
                // is ticked and no known format claims the extension. For example, a ticked
                // plain-text box with an unknown ".xyz" file gives "PlainText".
                DocumentDTO documentDto = new DocumentDTO
                {
                    FileName = Path.GetFileName((hpf)?.FileName),
                    ContentType = hpf?.ContentType,
                    AdvancedSetting = !uploadInfoDto.IsAdvancedDocumentPreparation || !GetAdvancedDocumentPreparation(GetFileExtension(hpf?.FileName)) ? null : "X",
                    FormatName = !uploadInfoDto.IsTreatedAsPlainText || !GetTreatedAsPlainText(GetFileExtension(hpf?.FileName)) ? null : "PlainText",
                    DocumentType = "RD"
                };

                // Only the "RF" document type makes the upload reference-only; a posted type such
                // as "RD" leaves it false.
                bool uploadAsReferenceDoc = documentType == "RF";

                // The extension is lowercased before the compare, so "Pack.ZIP" also takes the zip
                // path.
                string ext = Path.GetExtension(hpf?.FileName).ToLower(System.Globalization.CultureInfo.InvariantCulture);
                if (ext.Equals(".zip"))
                {
                    documentUploadModel = UploadZipDocument(uploadInfoDto, hpf, uploadAsReferenceDoc);
                }
                else
                {
                    documentUploadModel = UploadStandardDocument(documentDto, uploadInfoDto, Request.Files[file]?.InputStream,uploadAsReferenceDoc);
                }
            }
            // Echoes the request guid so the client can match this response to its upload.
            documentUploadModel.Guid = uploadInfoDto.Guid;
            string json = JsonConvert.SerializeObject(documentUploadModel);
            Response.ContentType = "application/json";
            Response.Write(json);
        }

        /// <summary>
        /// Reads the whole stream into memory, validates the file name against the review's flow,
        /// then stores it through UploadDocument. A TaraUserException from either step is caught
        /// and turned into a failed model whose ErrorMsg is "code|message|filename". Other
        /// exceptions are not caught here.
        /// </summary>
        private DocumentUploadModel UploadStandardDocument(DocumentDTO dto, DocumentUploadInfoDTO uploadInfo, Stream fileData, bool isReferenceOnly)
        {
            var lstReviewDocumentDto = new List<ReviewDocumentDTO>();
            var uploadModel = new DocumentUploadModel();

            var fileContentDto = new FileContentDTO()
            {
                Data = FileUtils.StreamToByteArray(fileData),
                FileName = dto.FileName
            };
            try
            {
                // The flow is looked up by the review type taken from the review in PageLoadEvent,
                // so the validation rules follow that type.
                string reviewFlow = _bsMgr.GetReviewFlowByReviewType(_loginContext, uploadInfo.ReviewTypeId);
                _bsMgr.GetReviewFlow(reviewFlow).ValidateUploadedFile(_loginContext, uploadInfo.ReviewId, dto.FileName);
               
                uploadModel = UploadDocument(uploadInfo, dto, new[] { fileContentDto }, isReferenceOnly, lstReviewDocumentDto);
                return uploadModel;
            }
            catch (TaraUserException ex)
            {
                Log.Debug(ex);
                uploadModel.IsSuccess = false;
                uploadModel.ErrorMsg = ex.ExceptionCode +"|"+ ex.UserMessage + "|" + dto.FileName;
                return uploadModel;
            }
        }

        /// <summary>
        /// Processes a zip in four stages: validate the zip's own name, unpack it, validate every
        /// entry name, then store each entry as a document. Any stage can return a failed model
        /// early. A failure while storing stops the loop, so entries already saved stay saved. The
        /// list of review documents is shared across the UploadDocument calls, so each returned
        /// model lists every document stored so far from this zip.
        /// </summary>
        private DocumentUploadModel UploadZipDocument(DocumentUploadInfoDTO uploadInfo, HttpPostedFile file, bool isReferenceOnly)
        {
            var lstReviewDocumentDto = new List<ReviewDocumentDTO>();
            var uploadModel = new DocumentUploadModel();
            try
            {
                string reviewFlow = _bsMgr.GetReviewFlowByReviewType(_loginContext, uploadInfo.ReviewTypeId);
                _bsMgr.GetReviewFlow(reviewFlow).ValidateUploadedFile(_loginContext, uploadInfo.ReviewId, file.FileName);
            }
            catch (TaraUserException ex)
            {
                Log.Debug(ex);
                uploadModel.IsSuccess = false;
                uploadModel.ErrorMsg = ex.ExceptionCode + "|" + ex.UserMessage + "|" + file.FileName;
                return uploadModel;
            }

            List<ZipEntryInfo> unzippedFiles;
            try
            {
                // A ZipUnpackException's message is passed through as is, without the
                // "code|message|file" layout used for validation errors.
                unzippedFiles = GetUnzippedFiles(uploadInfo, file);
            }
            catch (ZipUnpackException ex)
            {
                Log.Debug(ex);
                uploadModel.IsSuccess = false;
                uploadModel.ErrorMsg = ex.Message;
               return uploadModel;
            }

            // All entry names are checked before anything is saved, so one rejected name blocks
            // the whole zip.
            if (HasDuplicatedFileNameInZipDocument(file.FileName, unzippedFiles, uploadInfo,uploadModel))
            {
                return uploadModel;
            }

            foreach (var document in unzippedFiles)
            {
                // An image list with one image is named after that image file. Lists with more
                // images, and all other documents, use the DocumentName set while unpacking.
                string fileName = document.FileContents.Count == 1 ? document.FileContents[0].FileName : document.DocumentName;

                DocumentDTO dto = new DocumentDTO
                {
                    FileName = fileName,
                    ContentType = document.FileFormat.DefaultContentType,
                    FormatName = document.IsImageList ? "ImageList" : document.FileFormat.FormatName,
                    AdvancedSetting = !(uploadInfo.IsAdvancedDocumentPreparation && GetAdvancedDocumentPreparation(GetFileExtension(fileName))) ? null : "X"
                };
                try
                {
                    uploadModel = UploadDocument(uploadInfo, dto, document.FileContents.ToArray(), isReferenceOnly, lstReviewDocumentDto);
                }
                catch (TaraUserException ex)
                {
                    Log.Debug(ex);
                    uploadModel.IsSuccess = false;
                    uploadModel.ErrorMsg = ex.ExceptionCode + "|" + ex.UserMessage + "|" + dto.FileName;
                    return uploadModel;
                }

            }
            // Reached after the last entry is stored, or right away for a zip without file
            // entries. In that case the model has only these flags and no documents.
            uploadModel.IsSuccess = true;
            uploadModel.IsDeleted = true;
            uploadModel.ErrorMsg = string.Empty;
            return uploadModel;
        }

        /// <summary>
        /// Validates each entry name against the review's flow and collects every rejected name
        /// instead of stopping at the first. ErrorMsg keeps the code and message of the last
        /// failure only, followed by the rejected names. For example, zip "a.zip" with rejected
        /// x.doc and y.doc gives "CODE|msg|a.zip&gt;x.doc:a.zip&gt;y.doc". The return value is true
        /// when at least one name failed.
        /// </summary>
        private bool HasDuplicatedFileNameInZipDocument(string zipFileName, List<ZipEntryInfo> documents, DocumentUploadInfoDTO uploadInfo,DocumentUploadModel documentUploadModel)
        {
            var reviewTypeList = _bsMgr.GetReviewFlowByReviewType(_loginContext, uploadInfo.ReviewTypeId);
            var reviewFlow = _bsMgr.GetReviewFlow(reviewTypeList);

            IList<string> errors = new List<string>();
            foreach (ZipEntryInfo currentDocument in documents)
            {
                string fileName = currentDocument.FileContents.Count == 1 ? currentDocument.FileContents[0].FileName : currentDocument.DocumentName;
                try
                {
                    reviewFlow.ValidateUploadedFile(_loginContext, uploadInfo.ReviewId, fileName);
                }
                catch (TaraUserException ex)
                {
                    Log.Debug(ex);
                    documentUploadModel.IsSuccess = false;
                    documentUploadModel.ErrorMsg = $"{ex.ExceptionCode}|{ex.UserMessage}|";
                    errors.Add(fileName);
                }
            }

            // With no rejections, the model passed in is left untouched.
            if (errors.Count <= 0) return false;
            documentUploadModel.ErrorMsg += string.Join(":", errors.Select(file => $"{zipFileName}>{file}"));
            return true;
        }

        /// <summary>
        /// Stores one document and builds the client model for it. Being static and using
        /// UserContext, it serves both the page's uploads and the external-document page methods.
        /// The saved document is read back from the store after the annotation step, so the model
        /// reflects stored values, not the DTO that was sent. The caller's list grows by one entry
        /// on each call.
        /// </summary>
        private static DocumentUploadModel  UploadDocument(DocumentUploadInfoDTO uploadInfo, DocumentDTO dto, FileContentDTO[] fileContentDto, bool isReferenceOnly, List <ReviewDocumentDTO> lstReviewDocumentDto)
        {
            var context = UserContext.GetInstance();
            ReviewDocumentDTO reviewDocumentDto = new ReviewDocumentDTO();
            // Fills in review, workgroup, folder, type and TOC level, and for sub-reviews a
            // sequence number, before SaveDocument uses the DTO.
            SetCommonFields(context, dto, reviewDocumentDto, uploadInfo, isReferenceOnly);
            int documentId = context.BsMgr.SaveDocument(context.LoginContext, dto, reviewDocumentDto, fileContentDto);
            Log.Debug("Adding annotation to document id " + documentId);
            context.BsMgr.AddAnnotation(context.LoginContext, dto.ExtSource, dto.ExtRef, documentId);
            ReviewDocumentDTO uploadedReviewDto = context.BsMgr.GetReviewDocument(context.LoginContext, uploadInfo.ReviewId, documentId);
            uploadedReviewDto.DocumentDTO = context.BsMgr.GetDocument(context.LoginContext, documentId);
            lstReviewDocumentDto.Add(uploadedReviewDto);

            var wrapperResult = new WrapperDataSource(lstReviewDocumentDto, typeof(ReviewDocumentDTOWrapper), new DTOWrapperContext(context.LoginContext, context.AppMgr));
            // The workgroup setting "AllowExtSourceDocTypeChange" is read on each call and passed
            // to the doc-type rule below.
            bool configExternalDocTypeChangeAllow = context.BsMgr.IsPermittedByConfiguration(context.LoginContext, ObjectType.WORKGROUP, context.LoginContext.WorkgroupDTO.ObjectId, "AllowExtSourceDocTypeChange");
            var documents = ApplyExtraDocumentLogic(wrapperResult, configExternalDocTypeChangeAllow);
            return new DocumentUploadModel() { IsSuccess = true, DocumentId = documentId, Documents = documents };
        }

        /// <summary>
        /// Converts the wrapped review documents to client models, then narrows AllowChangeDocType.
        /// The flag stays true only if it was already true and either the document has no ExtSource
        /// or the workgroup setting is on. For example, ExtSource "X" with the setting off turns it
        /// false.
        /// </summary>
        private static List<DocumentUploaderDocumentModel> ApplyExtraDocumentLogic(WrapperDataSource wrapperResult, bool configExtSourceDocTypeChange)
        {
            var documents = DocumentUploadModel.ConvertWrapperToDocument(wrapperResult);
            foreach (var document in documents)
            {
                // When External Source Document Type Change config is on, it allows only doctype to be changed for external doctypes
                bool canChangeDocType = string.IsNullOrEmpty(document.ExtSource) || configExtSourceDocTypeChange;
                document.AllowChangeDocType = document.AllowChangeDocType && canChangeDocType;
            }
            
            return documents;
        }

        /// <summary>
        /// Writes the upload to a temporary directory so it can be opened as a ZipFile. Each file
        /// entry is read fully into memory, and the finally block closes the file and removes the
        /// directory, so the returned list does not depend on them. Image entries are grouped into
        /// one image-list document per folder name. Every other entry becomes its own document,
        /// named after its full path inside the zip.
        /// </summary>
        private List<ZipEntryInfo> GetUnzippedFiles(DocumentUploadInfoDTO uploadInfo, HttpPostedFile file)
        {
            string dir = _appMgr.GetTempFilename("zipfile", "dir");
            Directory.CreateDirectory(dir);
            ZipFile zf = null;
            FileStream f = null;
            var documents = new List<ZipEntryInfo>();
            try
            {
                string zipFileName = dir + "/upload.zip";
                // Dump the stream to a file
                f = new FileStream(zipFileName, FileMode.Create);
                Utils.CopyStream(file.InputStream, f);
                f.Close();
                // Setting f to null after Close keeps the finally block from closing the stream a
                // second time.
                f = null;

                zf = new ZipFile(zipFileName);
				Dictionary<string, ZipEntryInfo> images = new Dictionary<string, ZipEntryInfo>();
                foreach (ZipEntry e in zf)
                {
                    if (!e.IsFile) continue; // ignore directories
                    // Zip paths use "/", and they are turned into "\" so the Path helpers and the
                    // LastIndexOf("\\") below split them into folders.
                    string fileName = e.Name.Replace("/", "\\");
                    string ext = Path.GetExtension(fileName);
					// The plain-text option applies only when the box is ticked and no known
					// format claims the extension.
					FileFormatDTO fmt = _appMgr.FileFormatList.GuessFormat(ext, null, uploadInfo.IsTreatedAsPlainText && GetTreatedAsPlainText(GetFileExtension(fileName)));

                    if (fmt.IsImage)
                    {
                        string listName;
                        string directory = Path.GetDirectoryName(fileName);
                        int slash = directory.LastIndexOf("\\");
                        // The list name is the last folder name. For "a\b\p.png" the directory is
                        // "a\b", slash is 1, and the name is "b". Images in different folders with
                        // the same last name, such as "x\b" and "y\b", end up in one list.
                        if (slash == -1) // For images in the root of the zip file, the file name becomes the directory name
                        {
                            // A root image such as "p.png" has an empty directory, so the uploaded
                            // zip's own file name becomes the list name.
                            listName = Utils.StringIsEmpty(directory) ? Path.GetFileName(file.FileName) : directory;
                        }
                        else
                        {
                            listName = directory.Substring(slash + 1);
                        }

                        ZipEntryInfo imageList;
                        if (images.ContainsKey(listName))
                        {
                            imageList = images[listName];
                        }
                        else
                        {
                            imageList = new ZipEntryInfo();
                            imageList.IsImageList = true;
                            imageList.DocumentName = listName;
                            // The list takes its format from its first image; later images in the
                            // same list do not change it.
                            imageList.FileFormat = fmt;
                            images[listName] = imageList;
                            documents.Add(imageList);
                        }

                        FileContentDTO fcDto = new FileContentDTO
                        {
                            FileName = Path.GetFileName(fileName),
                            FileExtension = Path.GetExtension(fileName),
                            Data = FileUtils.StreamToByteArray(zf.GetInputStream(e))
                        };
                        imageList.FileContents.Add(fcDto);
                    }
                    else
                    {
                        var currentDocument = fileName;

                        var document = new ZipEntryInfo();
                        document.DocumentName = currentDocument;
                        document.FileFormat = fmt;
                        documents.Add(document);

                        FileContentDTO fcDto = new FileContentDTO
                        {
                            FileName = Path.GetFileName(fileName),
                            FileExtension = Path.GetExtension(fileName),
                            Data = FileUtils.StreamToByteArray(zf.GetInputStream(e))
                        };
                        document.FileContents.Add(fcDto);
                    }
                }
            }
            finally
            {
                Utils.CloseStreamSilent(f);
                if (zf != null)
                {
                    try
                    {
                        zf.Close();
                    }
                    catch
                    {
                        // Dont care
                    }
                }
                Utils.DeleteDirectorySilent(dir);
            }
            return documents;
        }

        /// <summary>
        /// bool.Parse accepts only "true" or "false" in any letter case. Any other present value
        /// throws a FormatException, while a missing field means false. A missing reviewid becomes
        /// review 0, and a non-numeric one makes int.Parse throw.
        /// </summary>
        private DocumentUploadInfoDTO ExtractHttpRequestData(HttpRequest httpRequest)
        {
            return new DocumentUploadInfoDTO
            {
                IsAdvancedDocumentPreparation = httpRequest["chkAdvancedDocumentPreparation"] != null && bool.Parse(httpRequest["chkAdvancedDocumentPreparation"]),
                IsTreatedAsPlainText = httpRequest["chkTreatedAsPlainText"] != null && bool.Parse(httpRequest["chkTreatedAsPlainText"]),
                IsUploadAsReferenceDocument = httpRequest["chkUploadAsReferenceDocument"] != null && bool.Parse(httpRequest["chkUploadAsReferenceDocument"]),
                ReviewId = int.Parse(httpRequest["reviewid"] ?? "0"),
                Guid = Request["guid"]
            };
        }

		private string GetDocumentType(string type, bool isUploadAsReferenceDocument)
		{
			if (isUploadAsReferenceDocument) {
                return "RF";
			}
			else
			    return Request["documentType"] ?? type;
		}

        /// <summary>
        /// For sub-reviews the new document is placed after the review's current documents. For
        /// example, existing sequences 1 and 3 give 4, and an empty review gives 1. For other
        /// reviews DocSequence is left as set by the caller.
        /// </summary>
        private static void SetCommonFields(UserContext context, DocumentDTO dto, ReviewDocumentDTO reviewDocumentDto, DocumentUploadInfoDTO uploadInfo, bool isReferenceOnly)
        {
            dto.ReviewId = uploadInfo.ReviewId;
            dto.WorkgroupId = uploadInfo.WorkgroupId;
            dto.FolderId = Folders.NO_FOLDER;
            dto.DocumentType = string.IsNullOrEmpty(dto.DocumentType) ? "RD" : dto.DocumentType;
            dto.TocLevel = Documents.TOC_LEVEL_ALL;
            reviewDocumentDto.ReferenceOnly = isReferenceOnly;
            if (uploadInfo.IsSubReview)
            {
                DocumentDTO[] docs = context.BsMgr.ListDocuments(context.LoginContext, uploadInfo.ReviewId, true, true);
                if (docs.Length == 0)
                    dto.DocSequence = 1;
                else
                {
                    var maxSequence = (from d in docs
                        select d.DocSequence).Max();
                    dto.DocSequence = maxSequence + 1;
                }
            }
        }

        private bool GetAdvancedDocumentPreparation(string fileExtension)
        {
            // The extension comes lowercased with its dot from GetFileExtension. It must appear
            // among the extensions of the Word-supported formats.
            var supportedWordFormats = _appMgr.FileFormatList.MsWordSupportedFormats.SelectMany(f => f.FileExtensions);
            return supportedWordFormats.Contains(fileExtension);
        }

        /// <summary>
        /// True only when no known file format lists the extension, so unknown file types are the
        /// ones treated as plain text.
        /// </summary>
        private bool GetTreatedAsPlainText(string fileExtension)
        {
            var allowedExtensions = new List<string>();
            foreach (var format in _appMgr.FileFormatList.AllFormats)
            {
                allowedExtensions.AddRange(format.FileExtensions);
            }
            return !allowedExtensions.Contains(fileExtension);
        }

        private string GetFileExtension(string fileName)
        {
            // The null-conditional keeps a null file name from throwing here; the result is then
            // null.
            return Path.GetExtension(fileName)?.ToLower(System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Returns each review document's id with its convert status for polling. A document whose
        /// preparation timed out is reported as "FT" instead.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string GetDocumentStatus(int reviewId)
        {
	      PerformAntiCSRFValidation();
          var context = UserContext.GetInstance();
          var documents = context.BsMgr.ListReviewDocuments(context.LoginContext, reviewId, true, true);

          var statuses = new List<object>();
          foreach (var document in documents)
          {
              var status = new
              {
                  // if preparation description says we need to show timeout, we set the status accordingly
                  documentId = document.DocumentId,
                  status = document.DocumentDTO.PreparationFailedDueToTimeout ? "FT" : document.DocumentDTO.ConvertStatus
              };
              statuses.Add(status);
          }
          return JsonConvert.SerializeObject(statuses);
        }

        /// <summary>
        /// After removing the document, the review's auto link is saved with 0, the same call
        /// RemoveAutoLink makes after an external upload. The empty string result carries no
        /// status.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string DeleteDocument(string reviewId, string documentId)
        {
	      PerformAntiCSRFValidation();
          var context = UserContext.GetInstance();
          context.BsMgr.DeleteReviewDocument(context.LoginContext, Convert.ToInt32(reviewId), Convert.ToInt32(documentId));
          context.BsMgr.SaveAutoLink(context.LoginContext, Convert.ToInt32(reviewId), 0);

            return string.Empty;
        }

        /// <summary>
        /// Returns the documentId as it was passed in, together with the store's result, so the
        /// client can update that row.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string ChangeDocumentType(string reviewId, string documentId, string documentType)
        {
	      PerformAntiCSRFValidation();
          var context = UserContext.GetInstance();
          var updated = context.BsMgr.ChangeDocumentType(context.LoginContext, Convert.ToInt32(reviewId), Convert.ToInt32(documentId), documentType);
          
          var result = new {
              documentId,
              updated
            };
          return JsonConvert.SerializeObject(result);
        }
        
        /// <summary>
        /// lastEditedTimestamp is only echoed back in the result and is not passed to the store.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string SaveReviewDocSequence(int reviewId, string lastEditedTimestamp, DocumentSequenceDTO[] documentSequenceDto)
        {
	      PerformAntiCSRFValidation();
          var context = UserContext.GetInstance();
          var updated = context.BsMgr.SaveReviewDocSequence(context.LoginContext, reviewId, documentSequenceDto);
          var result = new
          {
              reviewId,
              lastEditedTimestamp,
              updated
          };
          return JsonConvert.SerializeObject(result);
        }

        /// <summary>
        /// Saves the Word restriction settings for the review through its flow. Only the review id
        /// and the two restriction flags are taken from the client; type and workgroup come from
        /// the stored review. The CSRF check is inside the try, so its failure also comes back as
        /// JSON. Success returns an empty string. A TaraUserException returns its user message, and
        /// any other exception is logged through HandleException and returns an error id.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string ProcessOpenSpaceDocuments( DocumentUploadInfoDTO documentUploadInfoDto)
        {
            try
            {
	            PerformAntiCSRFValidation();
                var context = UserContext.GetInstance();
                var review = context.BsMgr.GetReview(context.LoginContext, documentUploadInfoDto.ReviewId);
                var reviewFlow = context.BsMgr.GetReviewFlow(review.ReviewFlow);

                Log.Debug($"DocumentUploadController.aspx.cs->SaveDocumentAdvanceSettingsForReview():{documentUploadInfoDto.ReviewId}");
                var uploadInfoDto = new DocumentUploadInfoDTO
                {
                    ReviewId = documentUploadInfoDto.ReviewId,
                    ReviewTypeId = review.ReviewTypeId,
                    WorkgroupId = review.WorkgroupId,
                    RestrictWordEditingToTrackChanges = documentUploadInfoDto.RestrictWordEditingToTrackChanges,
                    RestrictWordFormatting = documentUploadInfoDto.RestrictWordFormatting
                };

                reviewFlow.SaveDocumentAdvanceSettingsForReview(context.LoginContext, uploadInfoDto);
                return string.Empty;
            }
            catch (TaraUserException exception)
            {
                var result = new
                {
                    isSuccess = false,
                    error = exception.UserMessage
                };
                return JsonConvert.SerializeObject(result);
            }
            catch (Exception ex)
            {
                var errorInfo = HandleException(ex);

                var message = new
                {
                    isSuccess = false,
                    errorId = errorInfo.ErrorId,
                    error = string.Format(Resources.ReviewMVC.UnexpectedError, errorInfo.ErrorId)
                };

                return JsonConvert.SerializeObject(message);
            }
        }

        /// <summary>
        /// Used by document selection popup for syscon repository.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string UploadSysconDocuments(ExternalDocument[] documents, int reviewId, bool isChkAdvancedDocumentPreparation)
        {
	      PerformAntiCSRFValidation();
		  var context = UserContext.GetInstance();
	      // Each document is uploaded separately; the JSON holds one result per input document, in
	      // input order.
	      var results = UploadSysconDocumentsInternal(documents, reviewId, context, isChkAdvancedDocumentPreparation);
          return JsonConvert.SerializeObject(results);
        }


        /// <summary>
        /// A TaraUserException for one document is logged and recorded as a failed result with that
        /// document's Guid, and the loop goes on with the next. Other exception types are not
        /// caught, so they end the whole call. The external source is always the one on the user's
        /// login context, not a value from the client.
        /// </summary>
        internal static List<DocumentUploadModel> UploadSysconDocumentsInternal(ExternalDocument[] documents, int reviewId, UserContext context, bool isChkAdvancedDocumentPreparation)
        {
            List<DocumentUploadModel> results = new List<DocumentUploadModel>();
            foreach (var document in documents)
            {
                DocumentUploadModel result;
                try
                {
                    result = UploadExternalDocument(context, document.ExtRef, context.LoginContext.SubjectExtSourceDTO.ExtSource, document.Title, document.ReferenceDoc, document.TocLevel, reviewId, document.Guid, isChkAdvancedDocumentPreparation);
                }
                catch (TaraUserException exception)
                {
                    result = new DocumentUploadModel
                    {
                        ErrorMsg = exception.Message,
                        Guid = document.Guid,
                        IsSuccess = false
                    };
                    
                    Log.Error("Upload failed for extref "+ document.ExtRef, exception);
                }
                results.Add(result);
            }
            return results;
        }


        /// <summary>
        /// The site's cross-site request forgery check on the current request; the page methods
        /// are static and run without a page instance, so they check HttpContext.Current.
        /// </summary>
        private new static void PerformAntiCSRFValidation()
        {
            AppManager.GetInstance(HttpContext.Current.Application).AntiCSRFValidator.ValidateRequest(new HttpRequestWrapper(HttpContext.Current.Request));
        }

        /// <summary>
        /// When the logging component returns no ErrorInfo, an empty ErrorId is returned so callers
        /// can still format their message.
        /// </summary>
        private static ErrorInfo HandleException(Exception ex) {
            var appMgr = AppManager.GetInstance(HttpContext.Current.Application);
            var errorInfo = appMgr.Logging.HandleException(ex, HttpContext.Current);

            if (errorInfo == null)
            {
                errorInfo = new ErrorInfo();
                errorInfo.ErrorId = "";
            }
            return errorInfo;
        }

        /// <summary>
        /// Fetches the content from the external source, validates its file name against the review
        /// type's flow, stores it through UploadDocument, and then saves the review's auto link
        /// with 0. Validation throws before anything is stored. The client's guid is set on the
        /// returned model so the popup can match each result.
        /// </summary>
        internal static DocumentUploadModel UploadExternalDocument(UserContext context, string extRef, string extSource, string title, string referenceDoc, int tocLevel, int reviewId, string guid, bool isChkAdvancedDocumentPreparation)
        {
            var review = context.BsMgr.GetReview(context.LoginContext, reviewId);
            var uploadInfos = new DocumentUploadInfoDTO()
            {
                ReviewId = reviewId,
                WorkgroupId = review.WorkgroupId,
                IsSubReview = review.SubReviewParentId != 0,
                ReviewTypeId = review.ReviewTypeId
            };

            var lstReviewDocumentDto = new List<ReviewDocumentDTO>();

            FileContentDTO fcdto;
            DocumentDTO dto = GetDocumentDTOforExternalDoc(context, extSource, extRef, title, reviewId, isChkAdvancedDocumentPreparation, out fcdto);

            dto.TocLevel = tocLevel;
            dto.DocumentType = string.IsNullOrEmpty(referenceDoc) ? "RD" : referenceDoc;
            // The resulting type is "FB" when referenceDoc is "FDBK" and "RD" for any other value.
            // The value "ref" instead marks the review document as reference-only.
            dto.DocumentType = (referenceDoc == "FDBK") ? "FB" : "RD";
            ReviewDocumentDTO reviewDocumentDTO = new ReviewDocumentDTO
            {
                ReferenceOnly = (referenceDoc == "ref")
            };

            var reviewTypeList = context.BsMgr.GetReviewFlowByReviewType(context.LoginContext, uploadInfos.ReviewTypeId);
            context.BsMgr.GetReviewFlow(reviewTypeList).ValidateUploadedFile(context.LoginContext, uploadInfos.ReviewId, dto.FileName);
            var uploadModel = UploadDocument(uploadInfos, dto, new[] { fcdto }, reviewDocumentDTO.ReferenceOnly, lstReviewDocumentDto);

            RemoveAutoLink(context, reviewId);

            uploadModel.Guid = guid;
            return uploadModel;
        }

        /// <summary>
        /// The content is fetched before the DTO is built, because the file name, content type and
        /// ExtRef come from it. Title falls back from the given title to the content's title and
        /// then to its file name. AdvancedSetting is "X" only when the box is ticked and the
        /// lowercased extension is Word-supported.
        /// </summary>
        private static DocumentDTO GetDocumentDTOforExternalDoc(UserContext context, string extSource, string extRef, string title,  int reviewId, bool isChkAdvancedDocumentPreparation, out FileContentDTO fcdto)
        {
            fcdto = context.BsMgr.GetContent(context.LoginContext, extSource, extRef);

            var dto = new DocumentDTO() { FileName = fcdto.FileName, ContentType = fcdto.ContentType,
                ExtRef = fcdto.ExtRef, ExtSource = extSource, ReviewId = reviewId, Title = title ?? fcdto.Title ?? fcdto.FileName };
            string ext = Path.GetExtension(fcdto.FileName)?.ToLower(System.Globalization.CultureInfo.InvariantCulture);
            dto.AdvancedSetting = !isChkAdvancedDocumentPreparation || !AppManager.GetInstance(HttpContext.Current.Application).FileFormatList.MsWordSupportedFormats.SelectMany(f => f.FileExtensions).Contains(ext) ? null : "X";
            return dto;
        }

        private static void RemoveAutoLink(UserContext context, int reviewId)
        {
            context.BsMgr.SaveAutoLink(context.LoginContext, reviewId, 0);
        }
    }
}
