/*
 * Builds a reconciliation report for one review as an in-memory spreadsheet.
 * GenerateReconciliationReport first loads two XSL transforms and XML reader settings into a
 * shared parameter object. It then rewrites mention markup in every comment's text, selects the
 * comments that belong to each review document, and indexes them into a report data object. A
 * summary worksheet is written first, then one worksheet per non-reference document, all sharing
 * the same styles, parameters and data. The finished package is returned from the memory stream.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Xsl;
using System.Globalization;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using log4net;
using OpenXmlPowerTools;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.Mention;
using Selnomex.Tara.BusinessServices.Rendering;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSExcel.TaraReport
{
    /// <summary>
    /// This class contains utility methods for building the reconciliation report.
    /// </summary>
    public partial class TaraExcelReportManager
    {
        // ##############################################
        //                             Public Method(s)       
        // ##############################################
        public OpenXmlPowerToolsDocument GenerateReconciliationReport(ILog log, BSManager bsManager,
        RenderManager renderManager, ReconciliationReportSetting reportSetting, StatusCodeCache statusCodes,
        ReviewDTO review, SubjectDTO owner, SubjectDTO generatedFor, ParticipantDTO[] participants, SubjectDTO[] allSubjects,
        ReviewDocumentDTO[] reviewDocuments, CommentDTO[] comments, ExtendedEditRoleDTO[] editRoles, ReviewMetricsValueDTO[] reviewMetricsValues)
        {
            // General configuration shared by all sheets/wb-->
            ReconciliationReportExternal reportParameters = new ReconciliationReportExternal();
            reportParameters.Log = log;
            reportParameters.BsManager = bsManager;
            reportParameters.RenderManager = renderManager;

            // Configure xsl for first Transformation-->
            log.Debug("Initializing XSL Transformation.");
            // Both XSL paths are built from the configuration directory with a forward slash
            // separator.
            var htmlToWordXslPath = bsManager.ConfigDir + "/XSL/xhtml2Word.xsl";
            reportParameters.HtmlToWordTransformer = new XslCompiledTransform();
            // XsltSettings(true, false) enables the XSLT document() function but leaves embedded
            // script blocks disabled.
            reportParameters.HtmlToWordTransformer.Load(htmlToWordXslPath, new XsltSettings(true, false), new XmlUrlResolver());

            // Configure xsl for second Transformation-->
            var diffXslPath = bsManager.ConfigDir + "/XSL/Diff2Xhtml.xsl";
            reportParameters.DiffXTransformer = new XslCompiledTransform();
            // Unlike the first transform, this one is loaded with both document() and embedded
            // scripts enabled.
            reportParameters.DiffXTransformer.Load(diffXslPath, new XsltSettings(true, true), new XmlUrlResolver());
            reportParameters.DiffXArguments = new XsltArgumentList();
            // All parameters use an empty namespace URI. Booleans are lowercased with the
            // invariant culture, so the stylesheet receives "true"/"false" rather than .NET's
            // "True"/"False".
            reportParameters.DiffXArguments.AddParam("paragraphColor", "", string.Empty);
            reportParameters.DiffXArguments.AddParam("isRecon", "", true.ToString().ToLower(CultureInfo.InvariantCulture));
            reportParameters.DiffXArguments.AddParam("showMerged", "", false.ToString().ToLower(CultureInfo.InvariantCulture));
            reportParameters.DiffXArguments.AddParam("displayImage", "", false.ToString().ToLower(CultureInfo.InvariantCulture));
            reportParameters.DiffXArguments.AddParam("isTrackChange", "", true.ToString().ToLower(CultureInfo.InvariantCulture));

            // Reader Setting-->
            reportParameters.ReaderSettings = new XmlReaderSettings();

            //// Don't validate, trust us
            reportParameters.ReaderSettings.ValidationType = ValidationType.None;
            // DTDs are parsed, but with XmlResolver set to null no external DTD or entity is
            // fetched.
            reportParameters.ReaderSettings.DtdProcessing = DtdProcessing.Parse;
            reportParameters.ReaderSettings.XmlResolver = null;

            //Perform mention rendering-->
            var mentionRenderer = new MentionRenderer<CommentDTO>(new CommentDtoMentionParser(), new PlainTextMentionFormatter());
            // Analyze sees the whole comment set at once, resolving mentioned subject ids through
            // the user manager, before any text is rendered.
            mentionRenderer.Analyze(comments, x => bsManager.UserManager.ListSubjectsByIds(x));
            foreach (var comment in comments)
            {
                // CommentText is overwritten on the caller's DTOs, so every grouping below, and
                // the caller, sees the rendered plain text.
                comment.CommentText = mentionRenderer.RenderText(comment.CommentText);
            }

            // Comments are keyed by (DocumentId, ParagraphId); for example, two comments on
            // document 5, paragraph "p3" fall into one group under a single key.
            var commentsBystartBlock = comments.GroupBy(c => new DocumentParagraphKey<int, string>(c.DocumentId, c.ParagraphId)).ToDictionary(g => g.Key);

            var commentList = new List<CommentDTO>();
            // Acquire all comments to all the documents of the Review-->
            foreach (var reviewDocument in reviewDocuments)
            {
                //If the document is a link-mode document, acquire all map blocks
                if (reviewDocument.DocumentDTO.ModificationCount != 0
                    && bsManager.FileFormatManager.GetFormat(reviewDocument.DocumentDTO.FormatName).SupportsDocumentMap)
                {
                    // Used only when the document has modifications and its format supports a
                    // document map. Comments whose paragraph is not a key in the returned map are
                    // left out of commentList.
                    var documentBlocks = bsManager.CommentManager.MapToList(reviewDocument.DocumentId, reviewDocument.DocumentDTO.ModificationCount);
                    foreach (DictionaryEntry block in documentBlocks)
                    {
                        // Map keys are converted with ToString so they compare with the string
                        // ParagraphId in the grouping key.
                        var startBlock = new DocumentParagraphKey<int, string>(reviewDocument.DocumentId, block.Key.ToString());
                        if (commentsBystartBlock.ContainsKey(startBlock))
                            commentList.AddRange(commentsBystartBlock[startBlock]);
                    }
                }
                //If the document is not a link-mode document, take all comments of the document
                else
                {
                    // Without a usable map, every comment on the document is taken regardless of
                    // paragraph, by scanning all groups for a matching DocumentId.
                    var nonLinkableComments = commentsBystartBlock.Where(g => g.Key.DocumentId == reviewDocument.DocumentId).SelectMany(g => g.Value).ToArray();
                    commentList.AddRange(nonLinkableComments);
                }
            }
            // Collects the data that the summary and document worksheet generators read from.
            var reconReportData = new ReconciliationReportData();

            // Set Static data required for report generation-->
            reconReportData.StatusCodes = statusCodes;
            reconReportData.Review = review;
            reconReportData.Owner = owner;
            reconReportData.GeneratedFor = generatedFor;
            reconReportData.Participants = participants;
            reconReportData.AllSubjects = allSubjects;
            reconReportData.ReviewDocuments = reviewDocuments;
            reconReportData.Comments = comments;
            reconReportData.EditRoles = editRoles;
            // Grouped from the map-filtered commentList, not from the full comments array.
            reconReportData.CommentsBySubjectID = commentList.GroupBy(c => c.SubjectId).ToDictionary(g => g.Key);
            // Same filtered list, further narrowed by edit role for the subject the report is
            // generated for, then grouped per document.
            reconReportData.CommentsByDocumentID = FilterCommentsByEditRole(generatedFor, review, commentList, editRoles, participants).GroupBy(c => c.DocumentId).ToDictionary(g => g.Key);
            // Uses every comment, including ones dropped by the map filter above.
            reconReportData.AllCommentsByDocumentID = comments.GroupBy(c => c.DocumentId).ToDictionary(g => g.Key);
            // ToDictionary throws ArgumentException if two subjects share an ObjectId.
            reconReportData.SubjectsBySubjectID = allSubjects.ToDictionary(d => d.ObjectId);

            reconReportData.ReviewMetricsValues = reviewMetricsValues;

            // Start generating report-->
            using (OpenXmlMemoryStreamDocument mem = OpenXmlMemoryStreamDocument.CreateSpreadsheetDocument())
            {
                // The spreadsheet is disposed at the end of this inner block, before
                // GetModifiedDocument reads the stream, so its parts are written out first.
                using (SpreadsheetDocument document = mem.GetSpreadsheetDocument())
                {
                    // Add document properties
                    log.Debug("Adding document properties.");
                    // The review title is passed for two separate property arguments.
                    ExtSpreadSheetDocumentManager.AddDocumentProperties(document, review.ReviewType, review.Status,
                    generatedFor.FullName, review.Description, null, null, review.Title, review.Title, null, null);

                    // Create Styles for the report to be used through out
                    log.Debug("Adding document styles.");
                    // Styles are created once and handed to every worksheet generator so cell
                    // style indexes stay consistent.
                    ReconciliationReportStyles styles = AddStyles(document);

                    // Create summary sheet first
                    log.Debug("Adding summary worksheet.");
                    // Generated before the document loop, so the summary comes before every
                    // document worksheet.
                    GenerateSummaryWorksheet(document, reportSetting, reportParameters, reconReportData, styles);

                    // generate second report in a new sheet
                    foreach (var reviewDocument in reviewDocuments)
                    {
                        // Reference-only documents get no worksheet, though their comments still
                        // feed the summary data.
                        if (!reviewDocument.ReferenceOnly)
                        {
                            log.Debug(string.Format("Adding document : {0}.", reviewDocument.DocumentDTO.Title));
                            GenerateDocumentWorksheet(document, reviewDocument, reportSetting, reportParameters, reconReportData, styles);
                        }
                    }
                }
                // Returned inside the outer using; the memory stream document is disposed after
                // the result is taken.
                return mem.GetModifiedDocument();
            }
        }
    }
}
