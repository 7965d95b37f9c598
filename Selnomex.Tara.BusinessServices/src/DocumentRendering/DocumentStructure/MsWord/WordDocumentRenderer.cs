/*
 * Turns a Word document structure tree into HTML for a review view. It builds a skeleton of page
 * containers with the first visible paragraphs already inlined, and serves paragraph DTOs later in
 * ranges, by id, or grouped under each section's headers and footers. Per-paragraph zone
 * permissions decide visibility and CSS classes: a paragraph whose permission set lacks both
 * review permissions is skipped everywhere. When comment details are supplied, a paragraph's HTML
 * can be replaced by marked-up text rendered through ToHtml. The skeleton walk recurses through
 * the node dispatch and child iteration, sharing one RenderingInfo whose page and paragraph
 * counters drive the first-page and first-load decisions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Selnomex.Tara.BusinessServices.DocumentRendering.TaraNodes.MsWord.DocumentStructure;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Shared.FileFormats.MSWord;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.DocumentRendering.DocumentStructure.MsWord
{
    public class WordDocumentRenderer
    {
        /// <summary>
        /// Visible body paragraphs numbered 1 to this value get their HTML inlined in the skeleton.
        /// GetInitialParagraphContents uses the same cut-off, so those paragraphs come back without
        /// content.
        /// </summary>
        public const int FirstLoadMaxParagraphInSkeleton = 50;
        public const int SubsequentLoadMaxParagraph = 0;

        public const string ZoneDefinedCssClass = "HasZone";
        public const string AuthorZoneCssClass = "AuthorZone";
        public const string ViewerZoneCssClass = "ViewerZone";
        public const string HiddenZoneCssClass = "HiddenZone";

        public WordDocumentStructure DocStruct { get; }
        public WordDocumentMap DocumentMap { get; }
        /// <summary>
        /// Never null after construction. When it is empty, GetZonePermissionOrDefault returns null
        /// for every paragraph, which means no paragraph is hidden and no zone classes are added.
        /// </summary>
        public Dictionary<string, PermissionSet> ParagraphZonePermissions { get; } // paragraph id => zone permissions
        /// <summary>
        /// Filled only from paragraphCommentDetails. GetParaContentsToReplace looks here to decide
        /// whether a paragraph's HTML is replaced.
        /// </summary>
        public Dictionary<string, ParagraphData> Paragraphs { get; } // paragraph id => paragraph data
        public XmlDocument ColorMap { get; }
        public WordCustomFilter CustomFilter { get; }
        public XmlDocument BlankDocument { get; }
        public ToHtml WordToHtml { get; }
        public bool IsReviewOwner { get; }

        /// <summary>
        /// Every dependency is optional. ColorMap, CustomFilter, BlankDocument and WordToHtml stay
        /// null unless comment details are passed. The comment rendering in
        /// GetParaContentsToReplace is reached only for ids found in Paragraphs, so those members
        /// are set whenever it runs.
        /// </summary>
        public WordDocumentRenderer(WordDocumentStructure docStruct, Dictionary<string, PermissionSet> zonePermissions = null, List<CommentManager.ParagraphCommentDetails> paragraphCommentDetails = null, WordDocumentMap documentMap = null, XmlDocument colorMap = null, WordCustomFilter customFilter = null, ToHtml toHtml = null, bool isReviewOwner = false)
        {
            IsReviewOwner = isReviewOwner;
            DocStruct = docStruct;
            DocumentMap = documentMap;
            ParagraphZonePermissions = zonePermissions ?? new Dictionary<string, PermissionSet>();
            if (paragraphCommentDetails == null)
            {
                Paragraphs = new Dictionary<string, ParagraphData>();
            }
            else
            {
                // ToDictionary throws if two details share a ParagraphId. It runs before the null
                // check below, so a bad list fails there first.
                Paragraphs = paragraphCommentDetails.ToDictionary(p => p.ParagraphId, p => new ParagraphData(p));
                // Comment rendering needs all four collaborators, so supplying details without any
                // of them is rejected at construction rather than failing later during rendering.
                if (documentMap == null || colorMap == null || customFilter == null || toHtml == null)
                {
                    throw new ArgumentException("DocumentMap, ColorMap, WordCustomFilter and ToHtml cannot be null when paragraph comment details param is defined.");
                }
                ColorMap = colorMap;
                CustomFilter = customFilter;
                BlankDocument = new XmlDocument();
                WordToHtml = toHtml;
            }
        }

        #region Public methods

        public IEnumerable<string> GetDocumentHeader()
        {
            return DocStruct.DocumentHeaderNode.GetLinesForRendering();
        }

        /// <summary>
        /// The skeleton is lazy. The RenderingInfo created here is advanced only while the caller
        /// enumerates the returned sequence, not when this method returns.
        /// </summary>
        public IEnumerable<string> GetDocumentSkeleton()
        {
            var renderingInfo = new RenderingInfo();
            return GetDocumentSkeletonForChildNode(DocStruct.BodyNode, renderingInfo);
        }

        /// <summary>
        /// Each section node is matched to DocumentMap by position, so DocumentMap must be set and
        /// section ids must be 1-based numeric strings.
        /// </summary>
        public IEnumerable<DocumentSectionDTO> GetSections()
        {
            foreach (var sectionNode in DocStruct.SectionNodes)
            {
                var section = new DocumentSectionDTO();
                section.SectionId = int.Parse(sectionNode.SectionId);
                // Converts the 1-based section id to a list index, for example SectionId "3" reads
                // Sections[2].
                int index = section.SectionId - 1;
                var sectionDto = this.DocumentMap.WordDocDTO.Sections[index];
                section.IsFirstHFDifferent = sectionDto.FirstHFDifferent;

                foreach (var headerFooterNode in sectionNode.HeaderFooterNodes)
                {
                    var headerFooter = CreateDocumentHeaderFooterDto(headerFooterNode, section.SectionId);
                    section.HeaderFooters.Add(headerFooter);
                }
                yield return section;
            }
        }

        /// <summary>
        /// Gives the client a DTO for every visible body paragraph. The first 50 visible ones are
        /// already in the skeleton, so their DTOs carry metadata only and the rest carry full HTML.
        /// </summary>
        public IEnumerable<ParagraphHtmlDTO> GetInitialParagraphContents()
        {
            int count = 0;
            foreach (var paraNode in DocStruct.NormalParagraphNodes)
            {
                var permissionSet = GetZonePermissionOrDefault(paraNode.ParagraphId);
                // A paragraph is hidden only when it has a permission set that grants neither
                // review permission. A null set, meaning no zones are configured or no match was
                // found, keeps the paragraph.
                if (permissionSet != null && !permissionSet.HasDoReviewPermission && !permissionSet.HasCreateReviewPermission)
                    continue;

                if (count < FirstLoadMaxParagraphInSkeleton)
                {
                    var paraData = CreateParagraphHtmlDto(paraNode, permissionSet);
                    // The content is still rendered by CreateParagraphHtmlDto and then dropped
                    // here, because the skeleton already contains it.
                    paraData.ParagraphContent = null;
                    yield return paraData;
                }
                else
                {
                    yield return CreateParagraphHtmlDto(paraNode, permissionSet);
                }
                // Counts only visible paragraphs, matching how the skeleton's ParagraphCount
                // advances, so both agree on which paragraphs are the first 50.
                count++;
            }
        }

        /// <summary>
        /// Starts at startParagraphId inclusive and takes count nodes before the hidden filter
        /// runs. With count 5 and two hidden nodes in that window, three DTOs are returned. The
        /// default count of 0, or an id that is not found, yields nothing.
        /// </summary>
        public IEnumerable<ParagraphHtmlDTO> GetAllParagraphContents(string startParagraphId, int count = 0)
        {
            foreach (var paraNode in DocStruct.AllParagraphNodes.SkipWhile(p => p.ParagraphId != startParagraphId).Take(count))
            {
                var permissionSet = GetZonePermissionOrDefault(paraNode.ParagraphId);
                if (permissionSet != null && !permissionSet.HasDoReviewPermission && !permissionSet.HasCreateReviewPermission)
                    continue;
                yield return CreateParagraphHtmlDto(paraNode, permissionSet);
            }
        }

        /// <summary>
        /// Same paging rule as GetAllParagraphContents, limited to body paragraphs.
        /// </summary>
        public IEnumerable<ParagraphHtmlDTO> GetNormalParagraphContents(string startParagraphId, int count = 0)
        {
            foreach (var paraNode in DocStruct.NormalParagraphNodes.SkipWhile(p => p.ParagraphId != startParagraphId).Take(count))
            {
                var permissionSet = GetZonePermissionOrDefault(paraNode.ParagraphId);
                if (permissionSet != null && !permissionSet.HasDoReviewPermission && !permissionSet.HasCreateReviewPermission)
                    continue;
                yield return CreateParagraphHtmlDto(paraNode, permissionSet);
            }
        }

        /// <summary>
        /// Same paging rule as GetAllParagraphContents, limited to header and footer paragraphs.
        /// </summary>
        public IEnumerable<ParagraphHtmlDTO> GetHeaderFooterParagraphContents(string startParagraphId, int count = 0)
        {
            foreach (var paraNode in DocStruct.HeaderFooterParagraphNodes.SkipWhile(p => p.ParagraphId != startParagraphId).Take(count))
            {
                var permissionSet = GetZonePermissionOrDefault(paraNode.ParagraphId);
                if (permissionSet != null && !permissionSet.HasDoReviewPermission && !permissionSet.HasCreateReviewPermission)
                    continue;
                yield return CreateParagraphHtmlDto(paraNode, permissionSet);
            }
        }

        /// <summary>
        /// Repeated ids are collapsed, unknown ids are skipped silently, and hidden paragraphs are
        /// dropped, so the result can be shorter than the input.
        /// </summary>
        public IEnumerable<ParagraphHtmlDTO> GetSpecificParagraphContents(string[] paragraphIds)
        {
            foreach (var paragraphId in paragraphIds.Distinct())
            {
                if (DocStruct.IndexedParagraphNodesByParagraphId.TryGetValue(paragraphId, out var paraNode))
                {
                    var permissionSet = GetZonePermissionOrDefault(paraNode.ParagraphId);
                    if (permissionSet != null && !permissionSet.HasDoReviewPermission && !permissionSet.HasCreateReviewPermission)
                    {
                        continue;
                    }
                    yield return CreateParagraphHtmlDto(paraNode, permissionSet);
                }
            }
        }

        /// <summary>
        /// Returns the node's own rendered lines without comment replacement, zone classes or a
        /// permission check. Returns null for an unknown id.
        /// </summary>
        public string GetUnmodifiedParagraphContent(string paragraphId)
        {
            if (DocStruct.IndexedParagraphNodesByParagraphId.TryGetValue(paragraphId, out var paraNode))
            {
                return string.Join(string.Empty, paraNode.GetLinesForRendering());
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Dispatches on node kind. Paragraphs and tables, and page breaks, get dedicated
        /// renderers; every other node just renders its children.
        /// </summary>
        private IEnumerable<string> GetDocumentSkeletonForNode(WordTaraNode node, RenderingInfo renderingInfo)
        {
            if (node is WordTaraHtml) // This is paragraph or table
            {
                var htmlNode = node as WordTaraHtml;
                return GetDocumentSkeletonForParagraphAndHtml(htmlNode, renderingInfo);
            }
            if (node is WordTaraPage) // This is page break
            {
                var pageNode = node as WordTaraPage;
                return GetDocumentSkeletonForPage(pageNode, renderingInfo);
            }
            if (node is WordTaraFootnoteEndnote) // This is footnote or endnote
            {
                var footnoteNode = node as WordTaraFootnoteEndnote;
                // All() returns true on an empty sequence, so a footnote or endnote with no
                // paragraph nodes is omitted too. When no zones exist every permission is null,
                // and a footnote with paragraphs is never hidden.
                var isHidden = footnoteNode.ParagraphNodes.All(p =>
                {
                    var permissionSet = GetZonePermissionOrDefault(p.ParagraphId);
                    return permissionSet != null && !permissionSet.HasDoReviewPermission && !permissionSet.HasCreateReviewPermission;
                });

                if (isHidden)
                {
                    return Enumerable.Empty<string>();
                }
            }
            return GetDocumentSkeletonForChildNode(node, renderingInfo);
        }

        private IEnumerable<string> GetDocumentSkeletonForChildNode(WordTaraNode node, RenderingInfo renderingInfo)
        {
            foreach (var childNode in node.ChildTaraNodes)
            {
                foreach (var rendered in GetDocumentSkeletonForNode(childNode, renderingInfo))
                {
                    yield return rendered;
                }
            }
        }

        /// <summary>
        /// Emits nested wrappers in a fixed order: page container, page, section container, then
        /// header, body and footer, with each closed in reverse. The comment panel sits inside the
        /// page container, and the page break comes after it.
        /// </summary>
        private IEnumerable<string> GetDocumentSkeletonForPage(WordTaraPage pageNode, RenderingInfo renderingInfo)
        {
            // Incremented before any output, so the first page rendered sees PageCount 1.
            renderingInfo.PageCount++;

            var pageId = pageNode.PageId;
            var sectionId = pageNode.ParentSectionId;
            yield return WordDocumentRenderHelper.RenderTaraPageContainerStartTag(pageId, sectionId);
            //Renders real Tara Page /////////////////////////////////////////////
            yield return WordDocumentRenderHelper.RenderTaraPageStartTag(pageId, sectionId);

            // in case the first page cannot accommodate any paragraph, we need a div to save the document number and isFirst properties.
            if (renderingInfo.PageCount == 1)
            {

                yield return WordDocumentRenderHelper.RenderGeneralDivStartTag(pageId, sectionId);
                yield return WordDocumentRenderHelper.RenderGeneralDivEndTag(pageId, sectionId);
            }

            //Renders Section container tag
            yield return WordDocumentRenderHelper.RenderTaraPageSectionContainerStartTag(pageId, sectionId);

            var style = WordDocumentRenderHelper.GenerateWidthStyle(DocStruct, pageNode);
            // Only pages marked as real get header and footer placeholders. The body is always
            // emitted and uses the same width style.
            if (pageNode.IsRealPage)
            {
                yield return WordDocumentRenderHelper.RenderTaraPageHeaderStartTag(pageId, sectionId, style);
                yield return WordDocumentRenderHelper.RenderTaraPageHeaderEndTag(pageId, sectionId);
            }

            yield return WordDocumentRenderHelper.RenderTaraPageBodyStartTag(pageId, sectionId, style);

            // Recursion shares renderingInfo, so paragraph numbering continues across pages.
            foreach (var rendered in GetDocumentSkeletonForChildNode(pageNode, renderingInfo))
            {
                yield return rendered;
            }
            yield return WordDocumentRenderHelper.RenderTaraPageBodyEndTag(pageId, sectionId);

            if (pageNode.IsRealPage)
            {
                yield return WordDocumentRenderHelper.RenderTaraPageFooterStartTag(pageId, sectionId, style);
                yield return WordDocumentRenderHelper.RenderTaraPageFooterEndTag(pageId, sectionId);
            }

            //Mark the page to be non-selectable
            yield return WordDocumentRenderHelper.RenderTaraPageNonSelectableTag(pageId, sectionId);
            
            yield return WordDocumentRenderHelper.RenderTaraPageSectionContainerEndTag(pageId, sectionId);
            /////////// Renders Section container tag
            yield return WordDocumentRenderHelper.RenderTaraPageEndTag(pageId, sectionId);
            /////////////////////////////////////////////////////////////////////

            //Renders div block for comment panel.
            yield return WordDocumentRenderHelper.RenderCommentPanel(pageId, sectionId);
            yield return WordDocumentRenderHelper.RenderTaraPageContainerEndTag(pageId, sectionId);

            //Renders page break tag.
            yield return WordDocumentRenderHelper.RenderTaraPageBreakTag(pageId, sectionId);
        }

        /// <summary>
        /// Tables and other non-paragraph HTML nodes are always emitted as-is. Paragraphs pass the
        /// hidden check and are numbered before the content decision is made.
        /// </summary>
        private IEnumerable<string> GetDocumentSkeletonForParagraphAndHtml(WordTaraHtml htmlNode, RenderingInfo renderingInfo)
        {
            WordTaraParagraph paraNode = htmlNode as WordTaraParagraph;
            bool inPara = (paraNode != null);

            // Header/footer content is not included in the skeleton.
            if (htmlNode.IsInHeaderFooter)
            {
                // Header and footer content is delivered through GetSections instead.
                yield break;
            }
            if (inPara)
            {
                PermissionSet permissionSet = GetZonePermissionOrDefault(paraNode.ParagraphId);
                if (permissionSet != null && !permissionSet.HasDoReviewPermission && !permissionSet.HasCreateReviewPermission)
                    yield break;
                // Only visible body paragraphs advance the counter, so a hidden paragraph never
                // uses up one of the 50 first-load slots.
                renderingInfo.ParagraphCount++;
                var paraCounter = renderingInfo.ParagraphCount;
                var cssClasses = GetZoneCssClasses(paraNode.ParagraphId);

                // For example, the 50th visible paragraph is inlined with any comment replacement,
                // while the 51st is emitted without content, and the replacement lookup is skipped
                // for it.
                var includeParaContent = (paraCounter <= FirstLoadMaxParagraphInSkeleton);
                var contentsToReplace = includeParaContent ? GetParaContentsToReplace(paraNode.ParagraphId).ParagraphContent : null;
                foreach (var rendered in WordDocumentRenderHelper.RenderLoadedParagraph(paraNode, includeParaContent, contentsToReplace, cssClasses))
                {
                    yield return rendered;
                }
            }
            else
            {
                foreach (var line in htmlNode.GetLinesForRendering())
                {
                    yield return line;
                }
            }
        }

        /// <summary>
        /// Builds one DTO per header or footer. Its HtmlContent holds every visible node's HTML,
        /// each followed by a line break, while ParagraphContents carries per-paragraph metadata
        /// with the HTML moved out.
        /// </summary>
        private DocumentHeaderFooterDTO CreateDocumentHeaderFooterDto(WordTaraHeaderFooter headerFooterNode, int sectionId)
        {
            var headerFooter = new DocumentHeaderFooterDTO(sectionId);
            headerFooter.HFPosition = headerFooterNode.Position;
            headerFooter.HFType = headerFooterNode.Type;

            var paragraphs = new List<ParagraphHtmlDTO>();
            var htmlOnly = new StringBuilder();
            foreach (var htmlNode in headerFooterNode.HtmlNodes)
            {
                if (htmlNode is WordTaraParagraph)
                {
                    var paraNode = htmlNode as WordTaraParagraph;
                    PermissionSet permissionSet = GetZonePermissionOrDefault(paraNode.ParagraphId);
                    // Hidden header and footer paragraphs are left out of both the HTML and the
                    // paragraph list.
                    if (permissionSet != null && (!permissionSet.HasDoReviewPermission && !permissionSet.HasCreateReviewPermission))
                    {
                        continue;
                    }
                    var paraData = CreateParagraphHtmlDto(paraNode, permissionSet);

                    htmlOnly.Append(paraData.ParagraphContent);
                    htmlOnly.AppendLine();

                    // The HTML already went into HtmlContent above, so it is cleared here to avoid
                    // sending it twice.
                    paraData.ParagraphContent = null;
                    paragraphs.Add(paraData);
                }
                else
                {
                    foreach (var line in htmlNode.GetLinesForRendering())
                    {
                        htmlOnly.Append(line);
                    }
                    htmlOnly.AppendLine();
                }
            }

            headerFooter.ParagraphContents = paragraphs.ToArray();
            headerFooter.HtmlContent = htmlOnly.ToString();

            return headerFooter;
        }

        /// <summary>
        /// Builds the paragraph DTO from node flags. The zone permission DTO is set only when a
        /// permission set exists. The content uses comment-replaced HTML when
        /// GetParaContentsToReplace returns some; otherwise RenderLoadedParagraph produces it from
        /// the node.
        /// </summary>
        private ParagraphHtmlDTO CreateParagraphHtmlDto(WordTaraParagraph paraNode, PermissionSet permissions, bool generateParagraphContent = true)
        {
            var paraData = new ParagraphHtmlDTO
            {
                ParagraphId = paraNode.ParagraphId,
                SectionId = paraNode.ParentSectionId,
                PageId = paraNode.ParentPageId,
                HasNativeChangesOrComments = paraNode.HasNativeChangesOrComments,
                CanEdit = paraNode.CanEdit,
                CanDelete = paraNode.CanDelete,
                HasDuplicateDataSource = paraNode.HasDuplicateDataSource
            };
            if (permissions != null)
            {
                paraData.ParagraphZonePermissionDTO = permissions.ToParagraphZonePermissionDTO(IsReviewOwner);
            }
            if (generateParagraphContent)
            {
                var modifiedPara = GetParaContentsToReplace(paraNode.ParagraphId);
                paraData.ConflictingHeadCommentIds = modifiedPara.ConflictingHeadCommentIds;
                string cssClasses = GetZoneCssClasses(paraNode.ParagraphId);
                paraData.ParagraphContent = string.Join(string.Empty, WordDocumentRenderHelper.RenderLoadedParagraph(paraNode, true, modifiedPara.ParagraphContent, cssClasses));
            }
            // When the rendered HTML contains both the nonEditId and prNonDeletable markers,
            // CanEdit is forced to true whatever the node reported.
            if (paraData.ParagraphContent.Contains("nonEditId") && paraData.ParagraphContent.Contains("prNonDeletable"))
            {
                paraData.CanEdit = true;
            }
            return paraData;
        }

        /// <summary>
        /// Lookup order is exact paragraph id, then the "DefaultReviewZone" entry. Returns null for
        /// a blank id, when no zones are configured, or when neither key exists.
        /// </summary>
        private PermissionSet GetZonePermissionOrDefault(string paragraphId)
        {
            if (string.IsNullOrWhiteSpace(paragraphId) || ParagraphZonePermissions == null || ParagraphZonePermissions.Any() == false)
            {
                return null;
            }

            if (!ParagraphZonePermissions.TryGetValue(paragraphId, out PermissionSet zonePerm))
            {
                ParagraphZonePermissions.TryGetValue("DefaultReviewZone", out zonePerm);
            }
            return zonePerm;
        }

        /// <summary>
        /// Chooses the replacement HTML for a paragraph. If the details ask for current text, that
        /// text is rendered. Otherwise, if any comment group's first entry has type "P" and status
        /// "A" or "O", the marked-up text is rendered. In every other case the content is null,
        /// which tells callers to render the node itself.
        /// </summary>
        private RenderedParagraphContent GetParaContentsToReplace(string paragraphId)
        {
            if (Paragraphs.ContainsKey(paragraphId))
            {
                var paraData = Paragraphs[paragraphId];
                var details = paraData.ParagraphCommentDetails;
                if (details.ShouldRenderParagraphCurrentText)
                {
                    var paraBackgroundColor = GetBackgroundColorBasedOnEditZoneAndReviewZone(paragraphId);
                    // The rendered HTML is returned through htmlContent and then passed to
                    // RenderGeneralContent with the document's RootUrl before it is returned.
                    WordToHtml.RenderMarkupText(BlankDocument, details.CurrentText, DocumentMap, CustomFilter.WordCustomSelection, ColorMap, paraBackgroundColor, out string htmlContent);

                    //Append General Body
                    WordDocumentRenderHelper.RenderGeneralContent(ref htmlContent, this.DocStruct.RootUrl);
                    return new RenderedParagraphContent(htmlContent, details.ConflictingHeadCommentIds.ToArray());
                }
                else if (details.Comments.Any(c =>
                {
                    // Only the first element of each group is checked, so later entries in a group
                    // do not affect this choice.
                    var firstComment = c.First();
                    return (firstComment.CommentType == "P" && (firstComment.Status == "A" || firstComment.Status == "O"));
                }))
                {
                    var paraBackgroundColor = GetBackgroundColorBasedOnEditZoneAndReviewZone(paragraphId);

                    var success = WordToHtml.RenderMarkedUpText(BlankDocument, details, DocumentMap, CustomFilter.WordCustomSelection, ColorMap, paraBackgroundColor, out string htmlContent, false);

                    // A successful render that produced no HTML becomes a single space. Content is
                    // then non-null, so the paragraph still counts as replaced, and no conflicting
                    // comment ids are reported.
                    if (success && string.IsNullOrEmpty(htmlContent))
                    {
                        return new RenderedParagraphContent(" ", null);
                    }
                    //Append General Body
                    WordDocumentRenderHelper.RenderGeneralContent(ref htmlContent, this.DocStruct.RootUrl);
                    return new RenderedParagraphContent(htmlContent, details.ConflictingHeadCommentIds.ToArray());
                }
            }
            return new RenderedParagraphContent(null, null); //No comment to be rendered with the paragraph.
        }

        /// <summary>
        /// Returns "white" for every paragraph; the id does not affect the result.
        /// </summary>
        private string GetBackgroundColorBasedOnEditZoneAndReviewZone(string paragraphId)
        {
            return "white";
        }

        /// <summary>
        /// Returns a space-separated class list, or an empty string when no permission set applies.
        /// The hidden class takes priority over the author class; the viewer class applies only
        /// when change, comment and reply permissions are all missing.
        /// </summary>
        private string GetZoneCssClasses(string paragraphId)
        {
            List<string> cssClasses = new List<string>();
            var permissions = GetZonePermissionOrDefault(paragraphId);
            if (permissions != null)
            {
                // Paragraphs lacking both review permissions never reach here through the
                // rendering paths, so this branch covers zones that allow creating a review but
                // not doing one.
                if (!permissions.HasDoReviewPermission && permissions.HasCreateReviewPermission)
                {
                    cssClasses.Add(HiddenZoneCssClass);
                }
                else
                {
                    if (permissions.HasAuthorPermission)
                    {
                        cssClasses.Add(AuthorZoneCssClass);
                    }
                    else if (!permissions.HasChangePermission && !permissions.HasCommentPermission && !permissions.HasReplyPermission)
                    {
                        cssClasses.Add(ViewerZoneCssClass);
                    }
                }

            }
            return string.Join(" ",cssClasses);
        }

        /// <summary>
        /// Wraps one paragraph's comment details, the only data kept per entry in Paragraphs.
        /// </summary>
        public class ParagraphData
        {
            public CommentManager.ParagraphCommentDetails ParagraphCommentDetails { get; }

            public ParagraphData(CommentManager.ParagraphCommentDetails paragraphCommentDetails)
            {
                ParagraphCommentDetails = paragraphCommentDetails;
            }
        }

        /// <summary>
        /// Result of GetParaContentsToReplace. A null ParagraphContent means there is no
        /// replacement.
        /// </summary>
        private class RenderedParagraphContent
        {
            public string ParagraphContent { get; }
            public int[] ConflictingHeadCommentIds { get; }

            public RenderedParagraphContent(string paragraphContent, int[] conflictingHeadCommentIds)
            {
                ParagraphContent = paragraphContent;
                // Normalised to an empty array so callers can copy the ids without a null check.
                ConflictingHeadCommentIds = conflictingHeadCommentIds ?? new int[0];
            }
        }

        /// <summary>
        /// Mutable counters shared across one skeleton walk. PageCount drives the first-page marker
        /// div and ParagraphCount drives the first-load cut-off.
        /// </summary>
        private class RenderingInfo
        {
            public int PageCount { get; set; }
            public int ParagraphCount { get; set; }
        }
    }
}
