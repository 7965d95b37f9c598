namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.WordControls
{
    using HtmlAgilityPack;
    using log4net;
    using Selnomex.Tara.BusinessServices.DocumentRendering.DocumentStructure.MsWord;
    using Selnomex.Tara.BusinessServices.DocumentRendering.DocumentStructure.MsWord.Providers;
    using Selnomex.Tara.BusinessServices.DocumentRendering.TaraNodes.MsWord.DocumentStructure;
    using Selnomex.Tara.BSInterface;
    using Selnomex.Tara.BSInterface.DTOs;
    using Selnomex.Tara.BusinessServices.FileStorage;
    using Selnomex.Tara.Common;
    using Selnomex.Tara.Shared.FileFormats.MSWord;
    using Selnomex.Tara.Shared.XmlDiff;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml;
    using System.Xml.Linq;

    public class WordControlChangeTracker
    {
        /// <summary>
        /// It contains all controls in the document and their modified status
        // [<Control ID in Word Control> <WordControlChanges>]
        // e.g., "13783728": {
        //            ParagraphIds: ["7.5", "7.V2.3", "8"]),
        //            IsModified: true
        // }
        // The contents in <SDT ID="13783728"></SDT>
        //     aaa
        //     <SPAN ID="40.3.2">bbb</SPAN> -> Paragraph ID = 7.5
        //     <SPAN ID="40.3.2">ccc</SPAN> -> Paragraph ID = 7.V2.3
        //     ddd
        //     <SPAN ID="p3cNk2vt-10.2.2">eee</SPAN> -> Paragraph ID = 8
        // </SDT>
        /// </summary>
        private const string WordNamespace = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        private const string TaraNamespace = "solratia:tara";

        private static readonly Regex WordControlStartTagRegex = CreateRegex(@"<(div|span) id=""(?<id>[^\""]+)"" [^>]+ class=""(prNonDeletable|mceNonEditable)"">");
        private static readonly Regex TypeAttrRegex = CreateRegex(@"data-type=""(?<type>[\d]+)""");

        public LoginContext LoginContext { get; private set; }

        public ICommentManager CommentManager { get; private set; }

        public IWordDocumentStructureProvider WordDocProvider { get; private set; }

        public IFileStore FileStore { get; private set; }

        public ILog Log { get; private set; }

        public WordControlChangeTracker(LoginContext loginContext, ICommentManager commentManager, IWordDocumentStructureProvider wordDocProvider, IFileStore fileStore, ILog log)
        {
            LoginContext = loginContext;
            CommentManager = commentManager;
            WordDocProvider = wordDocProvider;
            FileStore = fileStore;
            Log = log;
        }

        public IEnumerable<WordControlDTO> GetChanges(int reviewId, int documentId, int modificationCount)
        {
            var docStructure = GetDocumentStructure(reviewId, documentId, modificationCount);
            BuildReferences(
                docStructure,
                out var controlsContainMultipleParagraphs, out var controlsWithinSingleParagraph);

            // Find modified status of all controls
            var listCommentParamsDto = CreateListCommentsParameters(reviewId, documentId);
            var comments = GetComments(listCommentParamsDto);
            // Multi-paragraph controls are marked by paragraph membership alone. Single-paragraph
            // controls use the diff check, so edits next to a control do not count.
            UpdateControlsAsModified(controlsContainMultipleParagraphs, comments, false, true);
            UpdateControlsAsModified(controlsWithinSingleParagraph, comments, true, false);

            // Get control details (Title, Tag) each control
            IDictionary<string, WordControlDetails> details = GetWordControlDetails(documentId, modificationCount);

            // A control id found in both dictionaries is emitted twice. Ids with no entry in the
            // details map are dropped by ToWordControlDto.
            var controlChanges = controlsContainMultipleParagraphs.Values.Concat(controlsWithinSingleParagraph.Values);
            return ToWordControlDto(controlChanges, details).OrderBy(x => x.Tag);
        }

        // The syntax to find all controls in word document:
        // <SPAN class="mceNonEditable" data-type="6" id="PpSKYGbA-12.2.31.1">1</SPAN>
        // <DIV class="mceNonEditable" data-type="7664" id="QxB1fLca-12.2.149">//section[@id = "P6DFSEuc-38.V2.2"]</DIV>
        private IWordDocumentStructure GetDocumentStructure(int reviewId, int documentId, int modificationCount)
        {
            return WordDocProvider.GetWordDocumentStructure(reviewId, documentId, modificationCount, "/");
        }

        // Find the list of paragraphs that contain <SPAN> and <DIV> that will be or has been modified at the time of finding the document structure.
        // At time of finding the document structure:
        // - Findings and Conclusions in the Audit document
        // - Published Zones contents in the Commenting
        private void BuildReferences(IWordDocumentStructure docStructure, out Dictionary<string, WordControlChanges> controlsContainMultipleParagraphs, out Dictionary<string, WordControlChanges> controlsWithinSingleParagraph)
        {
            controlsContainMultipleParagraphs = new Dictionary<string, WordControlChanges>();
            controlsWithinSingleParagraph = new Dictionary<string, WordControlChanges>();

            var queue = new Queue<WordTaraNode>(docStructure.BodyNode.DescendantTaraNodes);
            List<WordControlChanges> currentContainMultipleControl = new List<WordControlChanges>();

            while (queue.Count > 0)
            {
                var node = queue.Dequeue();

                if (node is WordTaraHtml taraHtml)
                {
                    var paragraph = node as WordTaraParagraph;
                    bool isInSingleParagraph = paragraph != null;

                    // Only paragraph nodes are tied to the currently open multi-paragraph
                    // controls. Non-paragraph HTML nodes only open or close controls.
                    if (isInSingleParagraph && currentContainMultipleControl.Any())
                    {
                        // Associate current paragraph to multiple controls in
                        // e.g., Assume the document structure is as follow:
                        // <SDT ID="control-1">
                        //   para-2
                        //   <SPAN ID="control-2">text 3 </SPAN>
                        //   <SPAN ID="control-2">text 4</SPAN>
                        //   para-5
                        // </SDT>
                        // <SDT ID="ontrol-6">
                        //   <SPAN ID="control-7">text 8</SPAN>
                        //   <SPAN ID="control-7">text 9</SPAN>
                        // </SDT>
                        //
                        // When the above logic is executed with para-2, nothing happened.
                        // When the logic reads para-2's children, the control-1 and control-2 are added in list of containing multiple paragraphs.
                        // When above logic read para-5, the control-1 and control-2 will associate with para=5.
                        // Note the para-5 is not included in any HTML Tara nodes
                        foreach (var control in currentContainMultipleControl)
                        {
                            control.ParagraphIds.Add(paragraph.ParagraphId);
                        }
                    }

                    var firstLine = taraHtml.Lines.FirstOrDefault();
                    // A leading closing-div line on a non-paragraph node ends the most recently
                    // opened multi-paragraph controls, one per closing-div line, last in first
                    // out.
                    if (!isInSingleParagraph
                        && !string.IsNullOrEmpty(firstLine)
                        && IsDivClosingLine(firstLine)
                        )
                    {
                        // After processing children, remove <SDT ID="control-"> from the stack as it has ended.
                        //
                        // E.g., Assume the document structure is as follow:
                        // <SDT ID="control-1">
                        //   para-2
                        //   <SPAN ID="control-2">text 3 </SPAN>
                        //   para-4
                        //   <SPAN ID="control-5">text 6</SPAN>
                        //   para-7
                        //   <SPAN ID="control-8">text 9</SPAN>
                        //   para-10
                        // </SDT>
                        //
                        // When above logic read control-5, the current state of currentContainMultipleControl = [control-1, control-2], hence [para-4] is added.
                        // When above logic read control-8, the current state of currentContainMultipleControl = [control-1, control-2, control-5], hence [para-4, para-7] are added.
                        // When above logic read para-10 is then executed to remove the first 3 controls as all of them will End with para-10.

                        var closeDivCount = taraHtml.Lines.Count(l => IsDivClosingLine(l));

                        // If there is <div></div> inside, then even though it is the last control in the parent, it is not be taken in account as well.
                        if (currentContainMultipleControl.Any() && (closeDivCount <= currentContainMultipleControl.Count))
                        {
                            while (closeDivCount != 0)
                            {
                                currentContainMultipleControl.RemoveAt(currentContainMultipleControl.Count - 1);
                                closeDivCount--;
                            }
                        }
                    }

                    // The closing step runs before the scan for start tags, so a node that closes
                    // controls and opens new ones never pops the controls it just opened.
                    foreach (var line in taraHtml.Lines)
                    {
                        foreach (Match match in WordControlStartTagRegex.Matches(line))
                        {
                            var id = match.Groups["id"].Value;
                            var str = match.Value;

                            // A missing or unparseable data-type falls back to ContentTypesToShow,
                            // so such a control is still tracked.
                            var type = GetRegexGroupMatch(
                                TypeAttrRegex,
                                str, "type",
                                v => (NonEditableContentType)Enum.Parse(typeof(NonEditableContentType), v),
                                NonEditableContentType.ContentTypesToShow);

                            if (NonEditableContentType.ContentTypesToShow.HasFlag(type))
                            {
                                var obj = CreateWordControlChanges(id);
                                if (isInSingleParagraph)
                                {
                                    // The same control id can appear in several paragraphs. The
                                    // first entry is kept, and each later paragraph id is appended
                                    // to it.
                                    if (!controlsWithinSingleParagraph.ContainsKey(obj.Id))
                                    {
                                        controlsWithinSingleParagraph.Add(obj.Id, obj);
                                    }

                                    obj = controlsWithinSingleParagraph[obj.Id];
                                    obj.ParagraphIds.Add(paragraph.ParagraphId);
                                }
                                else
                                {
                                    if (!controlsContainMultipleParagraphs.ContainsKey(obj.Id))
                                    {
                                        controlsContainMultipleParagraphs.Add(obj.Id, obj);
                                    }
                                    
                                    obj = controlsContainMultipleParagraphs[obj.Id];
                                    // The same instance can be pushed again when its start tag
                                    // repeats. Each push needs its own closing line to be removed.
                                    currentContainMultipleControl.Add(obj);
                                }
                            }
                        }
                    }
                }
            }
        }

        private bool IsDivClosingLine(string line)
        {
            return line.Equals("</div>", StringComparison.OrdinalIgnoreCase) 
                || line.Equals("</td></div>", StringComparison.OrdinalIgnoreCase)
                || line.Equals("</a></div>", StringComparison.OrdinalIgnoreCase);
        }

        // Only retrieve proposed changes and comments since Obiter Dictum can not be applied on control
        private Dictionary<string, CommentDTO[]> GetComments(ListCommentParamsDTO listCommentParamsDto)
        {
            var comments = CommentManager.ListComments(LoginContext, listCommentParamsDto);
            // Comments are keyed by paragraph id, and all modification checks look them up per
            // paragraph.
            return comments.GroupBy(c => c.ParagraphId).ToDictionary(g => g.Key, g => g.ToArray());
        }

        private bool HasChangesUsingDiffMerge(Dictionary<string, CommentDTO[]> proposeChanges, WordControlChanges control)
        {
            // The method below will identify if the O/A-propose changes are in fact modifying the Word Control.
            // To illustrate, the following scenario, assuming below text without O/A-propose changes:
            //
            // ~~~xml
            // <div class="mceNonEditable" data-type="2" id="44da75f4-1caf-4159-91b3-1b77705ce9b6">
            //     <span id="44da75f4-1caf-4159-91b3-1b77705ce9b6-content">
            //         Campus Director
            //     </span>
            // </div>.
            // ~~~
            //
            // The following O/A-propose changes will be applied.
            // No modifications made to control, only on text right after.
            //
            // ~~~xml
            // <div class="mceNonEditable" data-type="2" id="44da75f4-1caf-4159-91b3-1b77705ce9b6">
            //     <span id="44da75f4-1caf-4159-91b3-1b77705ce9b6-content">
            //         Campus Director
            //     </span>.
            // </div>
            // ~~~
            //
            // The following O/A-propose changes will only be valid if the control has been modified or markParentParagraphAsModified set to true.
            // Control has been modified.
            //
            // ~~~xml
            // <div class="mceNonEditable" data-type="2" id="44da75f4-1caf-4159-91b3-1b77705ce9b6">
            //     <span id="44da75f4-1caf-4159-91b3-1b77705ce9b6-content">
            //         Campus Director -> Campus Directors
            //     </span>
            // </div>.
            // ~~~
            foreach (var paragraphId in control.ParagraphIds)
            if (proposeChanges.TryGetValue(paragraphId, out CommentDTO[] cs))
            {
                foreach (var c in cs.Where(x => x.CommentType == "P" && IsProposeChangeAndCommentModified(x.Status)))
                {
                    var controlIds = GetModifiedControls(c.OriginalText, c.ParagraphText);
                    if (controlIds.Contains(control.Id))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private IEnumerable<string> GetModifiedControls(string originalText, string newText)
        {
            // Identical text yields no ids, and the merge is skipped.
            if (originalText == newText)
                yield break;

            var originalNode = MergeModule.StringToXmlNode(originalText, true);
            var mergeModule = new MergeModule(originalNode);
            MergeModule.MergeChanges(mergeModule, newText, 1, true);

            // get the Xml of the diffed node
            var diffXmlNode = mergeModule.Result;
            var diffHtmlDoc = XDocument.Load(new XmlNodeReader(diffXmlNode));

            // Every inserted or deleted element marks the control spans that enclose it or sit
            // inside it. The same id can be returned more than once.
            foreach (var element in diffHtmlDoc.Descendants().Where(e => e.Name.LocalName.Equals("del", StringComparison.OrdinalIgnoreCase) || e.Name.LocalName.Equals("ins", StringComparison.OrdinalIgnoreCase)))
            {
                // Only span controls are matched here, so div controls are never reported by the
                // diff.
                foreach (var control in element.Ancestors().Concat(element.Descendants())
                    .Where(e =>
                        e.Name.LocalName.Equals("span", StringComparison.OrdinalIgnoreCase)
                        && ((e.Attribute("class")?.Value.Equals("mceNonEditable", StringComparison.OrdinalIgnoreCase) ?? false)
                        || (e.Attribute("class")?.Value.Equals("prNonDeletable", StringComparison.OrdinalIgnoreCase) ?? false))
                    )
                )
                {
                    // A control span without an id yields an empty string, which matches no
                    // control.
                    var id = control.Attribute("id")?.Value ?? string.Empty;
                    yield return id;
                }
            }
        }

        private T GetRegexGroupMatch<T>(Regex regex, string text, string groupName, Func<string, T> conversion, T defaultValue)
        {
            // Any failure in matching or conversion, such as a parse error on a missing group,
            // returns the default.
            try
            {
                return conversion(regex.Match(text).Groups[groupName].Value);
            }
            catch
            {
                return defaultValue;
            }
        }

        public static Regex CreateRegex(string regex)
        {
            return new Regex(
                regex,
                RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);
        }

        private WordControlChanges CreateWordControlChanges(string id)
        {
            return new WordControlChanges()
            {
                Id = id,
                IsModified = false,
                ParagraphIds = new List<string>()
            };
        }

        // Onies with Title and Tag containing value are retrieved
        private IDictionary<string, WordControlDetails> GetWordControlDetails(int documentId, int modificationCount)
        {
            IDictionary<string, WordControlDetails> details = new Dictionary<string, WordControlDetails>();

            // Deleted - 0
            // Inserted - 1
            // Map - 3
            // Urls - 4
            // Template - 8
            using (var data = FileStore.GetFile(documentId, "map", "3", modificationCount))
            {
                XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
                doc.Load(data);

                var namespaceManager = new XmlNamespaceManager(doc.NameTable);
                namespaceManager.AddNamespace("w", WordNamespace);
                namespaceManager.AddNamespace("tara", TaraNamespace);

                // Each direct child of the root is read as one control entry. Entries with an
                // empty tag, or a type outside ContentTypesToShow, are left out.
                XmlNodeList allSDTs = doc.DocumentElement.ChildNodes;
                foreach (XmlNode sdt in allSDTs)
                {
                    var idNode = sdt.SelectSingleNode("./w:customXmlPr/w:attr[@w:name = 'id']", namespaceManager);
                    var idVal = idNode?.Attributes["w:val"]?.Value;

                    var typeNode = sdt.SelectSingleNode("./w:customXmlPr/w:attr[@w:name = 'type']", namespaceManager);
                    var typeVal = typeNode?.Attributes["w:val"]?.Value;

                    var titleNode = sdt.SelectSingleNode("./w:sdt/w:sdtPr/w:alias", namespaceManager);
                    var titleVal = titleNode?.Attributes["w:val"]?.Value ?? string.Empty;

                    var tagNode = sdt.SelectSingleNode("./w:sdt/w:sdtPr/w:tag", namespaceManager);
                    var tagVal = tagNode?.Attributes["w:val"]?.Value;

                    var idValWord = sdt.SelectSingleNode("./w:sdt/w:sdtPr/w:id", namespaceManager)?.Attributes["w:val"]?.Value;

                    if (!string.IsNullOrEmpty(tagVal) && Enum.TryParse(typeVal, out NonEditableContentType type) && NonEditableContentType.ContentTypesToShow.HasFlag(type))
                    {
                        // A later entry with the same id overwrites an earlier one. A null id
                        // would throw here.
                        details[idVal] = new WordControlDetails()
                        {
                            Title = titleVal,
                            Tag = tagVal,
                            WordControlId = idValWord
                        };
                    }
                }

                return details;
            }
        }

        private bool IsInPublishedZone(string paragraphId)
        {
            // Paragraph ids with a ".V" segment, such as "7.V2.3", belong to published zones and
            // always count as modified.
            return paragraphId.Contains(".V");
        }

        private IList<WordControlDTO> ToWordControlDto(IEnumerable<WordControlChanges> controlChanges, IDictionary<string, WordControlDetails> controlDetails)
        {
            List<WordControlDTO> wordControlDto = new List<WordControlDTO>();

            foreach (var control in controlChanges)
            {
                if (controlDetails.TryGetValue(control.Id, out WordControlDetails details))
                {
                    wordControlDto.Add(new WordControlDTO()
                    {
                        Title = details.Title,
                        Tag = details.Tag,
                        IsModified = control.IsModified,
                        WordControlId = details.WordControlId,
                    });
                }
            }

            return wordControlDto;
        }

        private void UpdateControlsAsModified(Dictionary<string, WordControlChanges> wordControls, Dictionary<string, CommentDTO[]> comments, bool checkChangesUsingDiffMerge = false, bool markParentParagraphsAsModified = false)
        {
            // Filter out unrelated WordControlChanges in which the word control is not related to a comment
            var wordControlsHavingComments = wordControls
                .Where(wc => wc.Value.ParagraphIds.Any(pid => comments.ContainsKey(pid) || IsInPublishedZone(pid)))
                .ToDictionary(wc => wc.Key, wc => wc.Value);

            foreach (var control in wordControlsHavingComments.Values)
            {
                // Controls already marked are skipped. The checks are ordered cheapest first, and
                // evaluation stops at the first true result.
                if (control.IsModified) continue;

                if (HasZoneChanges(control) ||
                    // Control is modified if only comment is entered.
                    // All paragraph comments will be inside either <span> or <div> tags. There is no other way to differentiate
                    // changes done in inside paragraph that contains control (like in Heading section)
                    HasParagraphComment(control, comments) ||
                    HasProposeChanges(control, comments, checkChangesUsingDiffMerge) ||
                    HasImportedCommentChanges(control, comments, markParentParagraphsAsModified) ||
                    HasPartialSelection(control, comments, markParentParagraphsAsModified)
                )
                {
                    control.IsModified = true;
                }
            }
        }

        private bool HasZoneChanges(WordControlChanges control) => !control.IsModified && control.ParagraphIds.Any(paraId => IsInPublishedZone(paraId));

        private bool HasParagraphComment(WordControlChanges control, Dictionary<string, CommentDTO[]> comments)
        {
            // Control is modified if only comment is entered.
            // All paragraph comments will be inside either <span> or <div> tags. There is no other way to differentiate
            // changes done in inside paragraph that contains control (like in Heading section)
            var paragraphComments = comments
                .Where(x => x.Value.Any(comment =>
                    comment.CommentType == "C"
                    && !IsImportedComment(comment)
                    && !IsPartialSelection(comment)
                    && IncludeOnlyControlText(comment.OriginalText)
                    && IsProposeChangeAndCommentModified(comment.Status)))
                .ToDictionary(x => x.Key, x => x.Value);
            return !control.IsModified && control.ParagraphIds.Any(paraId => paragraphComments.ContainsKey(paraId));
        }

        private bool IncludeOnlyControlText(string originalText)
        {
            if (string.IsNullOrEmpty(originalText)) return false;

            HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(originalText);
            // This assumes the original text holds a div. With no div, divNode is null and the
            // call throws.
            HtmlAgilityPack.HtmlNode divNode = doc.DocumentNode.SelectSingleNode("//div");

            // An empty div makes All return true, so such a comment counts as control-only.
            return divNode.ChildNodes.All(x => IsControlSpan(x.Attributes["class"]?.Value ?? string.Empty));
        }

        private bool HasProposeChanges(WordControlChanges control, Dictionary<string, CommentDTO[]> comments, bool checkChangesUsingDiffMerge)
        {
            // Control is modified if only proposed changes is entered.
            var onlyProposeChanges = comments
                .Where(x => x.Value.Any(comment =>
                    comment.CommentType == "P"
                    && !IsImportedComment(comment)
                    && IsProposeChangeAndCommentModified(comment.Status)))
                .ToDictionary(x => x.Key, x => x.Value);

            if (onlyProposeChanges.Any())
            {
                if (checkChangesUsingDiffMerge)
                {
                    return HasChangesUsingDiffMerge(onlyProposeChanges, control);
                }
                else
                {
                    // Without the diff check, any pending or accepted proposal in one of the
                    // control's paragraphs marks it.
                    return !control.IsModified && control.ParagraphIds.Any(paraId => onlyProposeChanges.ContainsKey(paraId));
                }
            }

            return false;
        }

        private bool HasImportedCommentChanges(WordControlChanges control, Dictionary<string, CommentDTO[]> comments, bool markParentParagraphsAsModified)
        {
            // If there is changes done by Imported Comment, always check if the changed text is inside the control
            // Also, check if there is modification either in the ownCommentStatus of Imported Comment, or
            // if there is other paragraph comment in child node that can possibly change the Control comment
            var onlyImportedComments = comments.Where(x => control.ParagraphIds.Contains(x.Key) && x.Value.Any(comment =>
            IsImportedComment(comment) &&
            ((IsImportedCommentModified(comment.Status) || comment.TotalAgree + comment.TotalDisagree > 0) ||
            comments.Values.SelectMany(y => y).Any(z => z.ParentCommentId == comment.ObjectId))))
            .ToDictionary(x => x.Key, x => x.Value);

            if (onlyImportedComments.Any())
            {
                if (markParentParagraphsAsModified)
                {
                    return !control.IsModified && control.ParagraphIds.Any(paraId => onlyImportedComments.ContainsKey(paraId));
                }
                else
                {
                    // Per-control checks: a partial selection is matched by character range, and
                    // other comments by diffing original against current text.
                    foreach (var commentDto in onlyImportedComments.Values.SelectMany(x => x))
                    {
                        if (IsPartialSelection(commentDto))
                        {
                            if (GetControlIdsInPartialSelection(commentDto).Contains(control.Id))
                                return true;
                        }
                        else
                        {
                            if (GetModifiedControls(commentDto.OriginalText, commentDto.ParagraphText).Contains(control.Id))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        private bool HasPartialSelection(WordControlChanges control, Dictionary<string, CommentDTO[]> comments, bool markParentParagraphsAsModified)
        {
            // Control is modified if a comment is entered on a partial selection.
            var onlyPartialSelection = comments
                .Where(x => x.Value.Any(comment =>
                    comment.CommentType == "C"
                    && !IsImportedComment(comment)
                    && IsPartialSelection(comment)
                    && IsProposeChangeAndCommentModified(comment.Status)))
                .ToDictionary(x => x.Key, x => x.Value);

            if (onlyPartialSelection.Any())
            {
                Log.Info($"[PartialSelection] Start getting list of controls in partial selection.");
                if (markParentParagraphsAsModified)
                {
                    Log.Info($"[PartialSelection] Finished getting list of controls in partial selection.");
                    return !control.IsModified && control.ParagraphIds.Any(paraId => onlyPartialSelection.ContainsKey(paraId));
                }
                else
                {
                    foreach (var commentDto in onlyPartialSelection.Values.SelectMany(x => x))
                    {
                        // The status is checked again because the filter above only needs one
                        // matching comment per paragraph. Other comments in that paragraph may
                        // have any status.
                        if (IsProposeChangeAndCommentModified(commentDto.Status) && GetControlIdsInPartialSelection(commentDto).Contains(control.Id))
                        {
                            Log.Info($"[PartialSelection] Finished getting list of controls in partial selection.");
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        private IEnumerable<string> GetControlIdsInPartialSelection(CommentDTO comment)
        {
            var partialSelectionControls = new List<string>();

            if (!IsPartialSelection(comment))
            {
                return partialSelectionControls;
            }

            // Locations that fail to parse yield no controls.
            if (Utils.TryParsePartialSelectionFromLocation(comment.Location, out int selectedTextStartLocation, out int selectedTextLength))
            {
                var doc = new HtmlAgilityPack.HtmlDocument();
                doc.LoadHtml(comment.OriginalText);
                var divNode = doc.DocumentNode.SelectSingleNode("//div");
                HtmlAgilityPack.HtmlNodeCollection spanNodes = divNode.ChildNodes;
                GetListOfControlsInPartialSelection(partialSelectionControls, spanNodes, selectedTextStartLocation, selectedTextLength);
            }

            return partialSelectionControls;
        }

        private void GetListOfControlsInPartialSelection(
            IList<string> partialSelectionControls,
            HtmlNodeCollection spanNodes,
            int selectedTextStartLocation,
            int selectedTextLength)
        {
            foreach (var spanNode in spanNodes)
            {
                var controlId = spanNode.Attributes["id"]?.Value;
                var spanText = spanNode.InnerText;
                var spanTextLen = spanText.Length;
                // True when the selection ends inside this span; e.g. span length 10, start 3,
                // length 5 gives 10 >= 8.
                var selectRemainsWithinCurrentSpan = (spanTextLen >= selectedTextStartLocation + selectedTextLength);

                // Spans that end at or before the selection start are skipped, and their length is
                // taken off the start offset. E.g. a 6-char span with start 8 leaves start 2 for
                // the next span.
                if (spanTextLen <= selectedTextStartLocation)
                {
                    selectedTextStartLocation -= spanText.Length;
                    continue;
                }
                else if (spanNode.ChildNodes.Any(n => IsControlSpan(n.Attributes["class"]?.Value ?? string.Empty)))
                {
                    if (selectRemainsWithinCurrentSpan && !string.IsNullOrEmpty(controlId))
                    {
                        partialSelectionControls.Add(controlId);
                    }
                    Log.Info($"[PartialSelection] {controlId} contains child controls. Start reading it recursively.");
                    GetListOfControlsInPartialSelection(partialSelectionControls, spanNode.ChildNodes, selectedTextStartLocation, selectedTextLength);
                }
                else
                {
                    if (selectRemainsWithinCurrentSpan)
                    {
                        if (!string.IsNullOrEmpty(controlId))
                        {
                            partialSelectionControls.Add(controlId);
                        }
                        // The selection ends inside this span, so no later sibling can be part of
                        // it.
                        break;
                    }
                    else
                    {
                        // The selection runs past this span. The characters used up here come off
                        // the remaining length, and the next span is read from its start. E.g.
                        // span length 10, start 7, length 6 leaves length 3 at start 0.
                        var remainsOfSpanLength = spanTextLen - selectedTextStartLocation;
                        selectedTextLength = (selectedTextLength - remainsOfSpanLength);
                        selectedTextStartLocation = 0;
                    }
                }
            }
        }

        // Only Proposed Changes and Comments are included
        private ListCommentParamsDTO CreateListCommentsParameters(int reviewId, int documentId)
        {
            ListCommentParamsDTO listCommentParamsDto = new ListCommentParamsDTO();
            listCommentParamsDto.ReviewId = reviewId;
            listCommentParamsDto.DocumentId = documentId;
            // Only proposed changes (P) and comments (C) are listed. Like counts are needed for
            // the agree and disagree check on imported comments.
            listCommentParamsDto.CommentTypes = new string[] { "P", "C" };
            listCommentParamsDto.IncludeCommentLikeCount = true;

            return listCommentParamsDto;
        }

        private bool IsControlSpan(string spanClass) => spanClass.Equals("mceNonEditable", StringComparison.OrdinalIgnoreCase) || spanClass.Equals("prNonDeletable", StringComparison.OrdinalIgnoreCase);

        private bool IsPartialSelection(CommentDTO comment) => !string.IsNullOrEmpty(comment.Location);

        /// <summary>
        /// Imported comments are identified only by SubjectId -2.
        /// </summary>
        private bool IsImportedComment(CommentDTO comment) => comment.SubjectId == Authentication.ImportedCommentSubjectId;

        private bool IsImportedCommentModified(string status) => status.Equals("A", StringComparison.OrdinalIgnoreCase)
            || status.Equals("W", StringComparison.OrdinalIgnoreCase)
            || status.Equals("R", StringComparison.OrdinalIgnoreCase)
            || status.Equals("C", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Only pending (O) or accepted (A) items count as changes.
        /// </summary>
        private bool IsProposeChangeAndCommentModified(string status) => status.Equals("O", StringComparison.OrdinalIgnoreCase) || status.Equals("A", StringComparison.OrdinalIgnoreCase);// Pending (O), Accepted (A)
    }
}
