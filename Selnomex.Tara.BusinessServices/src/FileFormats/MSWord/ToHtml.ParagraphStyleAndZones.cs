/*
 * Rewrites self-closing elements with the "v:" and "o:" prefixes in a markup string into explicit
 * open/close pairs, and decides how each rendered paragraph is presented. The presentation covers
 * edit-zone colours, tooltip title and status flag, comment and conflict highlighting, the marker
 * and anchor at an edit zone's start, and the review-zone role flags. The paragraph methods take a
 * ParagraphFormat, set fields on it and return a ParagraphFormat. In XML mode the output goes into
 * the xml field as a highlight element; otherwise it goes into paragraphStyle properties.
 * GetParagraphStyle reads hasEditZoneLockPermission, which ProcessEditZone sets, so that flag
 * reflects the current paragraph only after ProcessEditZone has run on the same format. Shared
 * state is limited to the _bsMgr settings and services, the logger and the extremeLogging switch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.OracleClient;
using System.Globalization;

using log4net;

using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.Rendering;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord
{
    public partial class ToHtml
    {
        /// <summary>
        /// iText (aka Open Office XML SDK) requires that so-called "self-closing" elements
        /// such as <v:textbox/> be written in full, <v:textbox></v:textbox>.  Unfortunately
        /// at least one Word 2007 document contains << <v:textbox inset="0,0,0,0"/> >> necessitating
        /// this function to write the element the "long" way.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private static string FixSelfClosingTags(string s)
        {
            // On any exception the catch below logs the input and returns it unchanged, so a
            // failure leaves the line exactly as it came in rather than half-rewritten.
            try
            {
                int currPos = 0;
                // With no "<v:" or "<o:" anywhere, the input is returned as is and no builder is
                // allocated.
                int tagStart = FindElementStart(s, currPos);
                if (tagStart == -1)
                {
                    return s;
                }

                StringBuilder sb = new StringBuilder();

                State state = State.NAME;
                String name = null; // initialization to satisfy compiler
                // Copies everything before the tag plus its three-character prefix, so scanning
                // resumes on the first character after "<v:" or "<o:". The name taken later starts
                // at tagStart + 1, so it keeps the prefix, e.g. "v:textbox".
                sb.Append(s, currPos, tagStart - currPos + 3);
                currPos = tagStart + 3;

                while (true)
                {
                    // Input that ends inside an element is returned as copied so far. Every
                    // scanned character has already been appended, so no text is lost.
                    if (currPos == s.Length)
                    {
                        trace("end of string while in an element");
                        return sb.ToString();
                    }

                    char curr = s[currPos];

                    // Checked here as well as inside trace, so the costly format string with the
                    // whole builder is only built when extreme logging is on.
                    if (extremeLogging)
                    {
                        trace(string.Format("currPos {0} state={1} char=[{2}] sb=[{3}]", currPos, state.ToString(), curr, sb.ToString()));
                    }

                    switch (state)
                    {
                        // Letters, digits, '.', '-' and '_' extend the name. The first other
                        // character ends it: for "<v:textbox inset=...", the space gives name
                        // "v:textbox" and moves to ELEMENT. A '/' or '>' right after the name is
                        // handled directly.
                        case State.NAME:
                            if (!(char.IsLetterOrDigit(curr) ||
                                curr == '.' || curr == '-' ||
                                curr == '_'))
                            {
                                name = s.Substring(tagStart + 1, currPos - tagStart - 1);
                                trace("element name " + name);
                                if (curr == '/')
                                {
                                    state = State.SLASH;
                                }
                                else if (curr == '>')
                                {
                                    state = State.OUTSIDE;
                                }
                                else
                                {
                                    state = State.ELEMENT;
                                }
                            }
                            break;

                        // Quote characters switch to the quote states, so a '/' or '>' inside an
                        // attribute value such as inset="0,0,0,0" does not end or close the
                        // element.
                        case State.ELEMENT:
                            if (curr == '\'')
                            {
                                state = State.SINGLE_QUOTE;
                            }
                            else if (curr == '"')
                            {
                                state = State.DOUBLE_QUOTE;
                            }
                            else if (curr == '/')
                            {
                                state = State.SLASH;
                            }
                            else if (curr == '>')
                            {
                                state = State.OUTSIDE;
                            }
                            break;

                        case State.SINGLE_QUOTE:
                            if (curr == '\'')
                            {
                                state = State.ELEMENT;
                            }
                            break;

                        case State.DOUBLE_QUOTE:
                            if (curr == '"')
                            {
                                state = State.ELEMENT;
                            }
                            break;

                        // The '/' has already been appended. If '>' follows, that '/' is removed
                        // and "></" plus the name is added, then the shared append adds '>'.
                        // Trace: <v:textbox inset="0,0,0,0"/> becomes <v:textbox
                        // inset="0,0,0,0"></v:textbox>. A '/' not followed by '>' stays and
                        // scanning resumes as attributes.
                        case State.SLASH:
                            if (curr == '>')
                            {
                                sb.Length = sb.Length - 1;
                                sb.Append("></").Append(name);
                                state = State.OUTSIDE;
                            }
                            else
                            {
                                state = State.ELEMENT;
                            }
                            break;

                        // Jumps straight to the next tag start and copies the text in between in
                        // one step. The continue skips the shared append below, because that text
                        // is already copied. Closing tags such as "</v:shape>" never match, since
                        // the slash separates '<' from the prefix.
                        case State.OUTSIDE:
                            tagStart = FindElementStart(s, currPos);
                            if (tagStart == -1)
                            {
                                trace("no more tags found");
                                sb.Append(s.Substring(currPos));
                                return sb.ToString();
                            }
                            else
                            {
                                trace("element started at " + tagStart);
                                sb.Append(s, currPos, tagStart - currPos + 3);
                                currPos = tagStart + 3;
                                state = State.NAME;
                                continue;
                            }
                    }

                    // Each state except OUTSIDE copies the current character verbatim, so the
                    // output differs from the input only by the inserted closing tags.
                    sb.Append(curr);
                    ++currPos;
                }
            }
            catch (Exception ex)
            {
                log.Warn("Unexpected error in FixSelfClosingTags. line ignored: " + s, ex);
                return s;
            }
        }

        /// <summary>
        /// Returns the earliest index at or after i of either prefix, or -1 when neither occurs.
        /// Min is taken only when both are found, so a -1 never wins.
        /// </summary>
        private static int FindElementStart(String s, int i)
        {
            int a = s.IndexOf("<v:", i);
            int b = s.IndexOf("<o:", i);

            if (a == -1)
            {
                return b;
            }
            else if (b == -1)
            {
                return a;
            }
            else return Math.Min(a, b);
        }

        private static void trace(string s)
        {
            if (extremeLogging)
            {
                log.Debug(s);
            }
        }

        /// <summary>
        /// Lists the edit versions recorded for the zone. With type "1" it returns an empty string
        /// when any version exists, and otherwise the BSResource31 text for use as a tooltip. Any
        /// other type gives "true" or "false".
        /// </summary>
        private string CheckForAnyEditVersion(int editId, string type)
        {
          ListEditVersionDTO oListEditVersionDTO = new ListEditVersionDTO();
          oListEditVersionDTO.EditId = editId;
          oListEditVersionDTO.Descending = true;
          IList<EditVersionDTO> lstEditVersion = _bsMgr.ZoneManager.ListEditVersions(null, oListEditVersionDTO);

          bool blnResult = lstEditVersion.Any();

          if (blnResult)
          {
            if (type == "1") return string.Empty;
            else return "true";
          }
          else
          {
            if (type == "1") return App_GlobalResources.BSResource.BSResource31;
            else return "false";
          }
        }

        /// <summary>
        /// Returns early in every path. The first part, which runs only when showEdit is set, picks
        /// an edit colour, title and status flag from the zone's status and the lock permission set
        /// by ProcessEditZone. The second part applies highlight, conflict and comment colours and
        /// tooltips.
        /// </summary>
        public ParagraphFormat GetParagraphStyle(DocMarkUpParamsDTO docMarkupParamDto, CommentManager.ParagraphCommentDetails comments, int reviewID,
            string paragraphId, int documentId, bool highlightParagraph, bool showEdit, IList iListConflict, EditDTO edit, int currentSubjectId, string paragraphType,
          bool xmlMode, ParagraphFormat paragraphFormat)
        {
            // Status flag written to the xml highlight element. It starts as "N", becomes "P" for
            // in-progress statuses, and becomes "R" for status "P" when the zone already has edit
            // versions.
            string editFlag = "N";
            // White is used as the highlight background unless a conflict or the normal highlight
            // colour replaces it below.
            string highlightColour = "white";
            string editColour;
            int delay = _bsMgr.ToolTipsDelay;
            StringBuilder strHighlight = new StringBuilder();
            string strTitle = string.Empty;

            // Only an empty string defaults to type "B"; a null type is left as null.
            if (paragraphType == "") paragraphType = "B";

            bool blnInternalLink = false;
            if (showEdit)
            {
              if (edit != null)
              {
                if (paragraphFormat.hasEditZoneLockPermission)
                {

                  // Statuses "E", "G" and "L" are all treated as in progress, whatever the lock
                  // permission. The lock permission only chooses between the owner and
                  // other-contributor colours for the remaining statuses.
                  if (edit.EditInWordStatus == "E" || edit.EditInWordStatus == "G" || edit.EditInWordStatus == "L")
                  {
                    editColour = _bsMgr.EditZoneColor_InProgress;
                    strTitle = App_GlobalResources.BSResource.BSResource32;
                    editFlag = "P";
                  }
                  else
                  {
                    editColour = _bsMgr.EditZoneColor_OwnerContributor;
                    if (edit.EditInWordStatus == "P")
                    {
                      // An empty result means versions exist, so the zone shows BSResource33 with
                      // flag "R". Otherwise the title stays as the no-versions text and the flag
                      // stays "N".
                      strTitle = CheckForAnyEditVersion(edit.ObjectId, "1");
                      if (strTitle.Trim() == string.Empty)
                      {
                        strTitle = App_GlobalResources.BSResource.BSResource33;
                        editFlag = "R";
                      }
                    }
                    else
                    {
                      strTitle = App_GlobalResources.BSResource.BSResource34;
                      editFlag = "N";
                    }
                  }
                }
                else
                {
                  if (edit.EditInWordStatus == "E" || edit.EditInWordStatus == "G" || edit.EditInWordStatus == "L")
                  {
                    editColour = _bsMgr.EditZoneColor_InProgress;
                    strTitle = App_GlobalResources.BSResource.BSResource32;
                    editFlag = "P";
                  }
                  else
                  {
                    editColour = _bsMgr.EditZoneColor_OtherContributor;
                    if (edit.EditInWordStatus == "P")
                    {
                      strTitle = CheckForAnyEditVersion(edit.ObjectId, "1");
                      if (strTitle.Trim() == string.Empty)
                      {
                        strTitle = App_GlobalResources.BSResource.BSResource33;
                        editFlag = "R";
                      }
                    }
                    else
                    {
                      strTitle = App_GlobalResources.BSResource.BSResource34;
                      editFlag = "N";
                    }
                  }
                }

                // Offline and in-flight modes replace only the title; the colour and flag chosen
                // above are kept.
                if (_bsMgr.IsInOfflineMode())
                {
                  strTitle = App_GlobalResources.BSResource.BSResource308;// "Offline Mode";
                }
                else if (docMarkupParamDto.IsFlightMode)
                {
                  strTitle = App_GlobalResources.BSResource.BSResource328;//"In-flight Mode";
                }

              }
              else
              {
                // A paragraph with no edit zone still gets the other-contributor colour, an empty
                // title and flag "N".
                editColour = _bsMgr.EditZoneColor_OtherContributor;
                editFlag = "N";
              }

            bool blnHasComment = false;
            if (comments != null)
            {
              // Here the tooltip uses the normal delay. blnInternalLink records that it is already
              // set, so the highlight branches below do not overwrite it.
              if (comments.Comments.Count > 0 & highlightParagraph)
                {
                    paragraphFormat.paragraphStyle.onmouseover = CommentImages.MakeMouseOverTooltip(reviewID, documentId, paragraphId, "", delay);
                    blnInternalLink = true;
                    blnHasComment = true;
                }
            }             


            // Every showEdit paragraph returns here with the edit colour unless it is highlighted
            // and has comments. Only that case keeps the title and falls through to the highlight
            // logic.
            if (highlightParagraph==false || (highlightParagraph==true && blnHasComment==false))
            {
              strHighlight.Append(" Title='" + strTitle + "' style='text-decoration:none;cursor: pointer;color:black;background-color:" + editColour + "' ");
              if (xmlMode) paragraphFormat.xml = paragraphFormat.xml + "<highlight paragraphType=\"" + paragraphType + "\" color=\"black\" bgcolor=\"" + editColour + "\" status=\"" + editFlag + "\"/>";

              else
              {
                paragraphFormat.paragraphStyle.title = strTitle;
                
                paragraphFormat.paragraphStyle.text_decoration = "none";
                paragraphFormat.paragraphStyle.cursor = "pointer";
                paragraphFormat.paragraphStyle.color = "black";
                paragraphFormat.paragraphStyle.background_color = editColour;
              }
              return paragraphFormat;
            }
            else
            {
                paragraphFormat.paragraphStyle.title = strTitle;
            }
            }
            // This branch runs only when showEdit is false, because showEdit paragraphs reach this
            // point only if highlighted. It writes white with flag "N" in XML mode and sets no
            // background otherwise.
            if (!highlightParagraph)
            {
                if (xmlMode) paragraphFormat.xml = paragraphFormat.xml + "<highlight paragraphType=\"" + paragraphType + "\" color=\"black\" bgcolor=\"" + highlightColour + "\" status=\"" + editFlag + "\"/>";
                else
                {
                  paragraphFormat.paragraphStyle.color = "black";
                  paragraphFormat.paragraphStyle.cursor = "pointer";
                  paragraphFormat.paragraphStyle.text_decoration = "none";
                }
                return paragraphFormat;
                        }
            else
            {
                // Every tooltip created from here on uses the faster highlight delay. A tooltip
                // already set in the showEdit part keeps the normal delay.
                delay = _bsMgr.HighlightToolTipsDelay; //the tooltip for highlights display faster than the others
                // A conflict takes precedence over comment state. The paragraph gets the conflict
                // colour and a tooltip, unless a tooltip was already attached.
                if (iListConflict.Contains(paragraphId))
                {
                    highlightColour = _bsMgr.HighlightColor_Conflict;

                    if (blnInternalLink == false)
                        {
                            paragraphFormat.paragraphStyle.onmouseover = CommentImages.MakeMouseOverTooltip(reviewID, documentId, paragraphId, "", delay);
                        }
                    if (xmlMode) paragraphFormat.xml = paragraphFormat.xml + "<highlight paragraphType=\"" + paragraphType + "\" color=\"black\" bgcolor=\"" + highlightColour + "\" status=\"" + editFlag + "\"/>";
                    else
                    {
                      paragraphFormat.paragraphStyle.color = "black";
                      paragraphFormat.paragraphStyle.cursor = "pointer";
                      paragraphFormat.paragraphStyle.background_color = highlightColour;
                    }

                    return paragraphFormat;
                }

                // These two cases are reachable only without showEdit. They use white in XML mode;
                // with no comments list the style background is also set to white, while with an
                // empty list no background is set.
                if (comments == null)
                {
                    if (xmlMode) paragraphFormat.xml = paragraphFormat.xml + "<highlight paragraphType=\"" + paragraphType + "\" color=\"black\" bgcolor=\"" + highlightColour + "\" status=\"" + editFlag + "\"/>";
                    else
                    {
                      paragraphFormat.paragraphStyle.color = "black";
                      paragraphFormat.paragraphStyle.cursor = "pointer";
                      paragraphFormat.paragraphStyle.background_color = highlightColour;
                    }
                    return paragraphFormat;
                }

                if (comments.Comments.Count == 0)
                {
                    if (xmlMode) paragraphFormat.xml = paragraphFormat.xml + "<highlight paragraphType=\"" + paragraphType + "\" color=\"black\" bgcolor=\"" + highlightColour + "\" status=\"" + editFlag + "\"/>";
                    else
                    {
                      paragraphFormat.paragraphStyle.color = "black";
                      paragraphFormat.paragraphStyle.cursor = "pointer";

                    }
                    return paragraphFormat;
                }

                // The remaining case is a highlighted paragraph that has comments: the normal
                // highlight colour plus a tooltip if none exists yet.
                highlightColour = _bsMgr.HighlightColor_Normal;
                if (!blnInternalLink)
                {
                    paragraphFormat.paragraphStyle.onmouseover = CommentImages.MakeMouseOverTooltip(reviewID, documentId, paragraphId, "", delay);
                }

                if (xmlMode) paragraphFormat.xml = paragraphFormat.xml + "<highlight paragraphType=\"" + paragraphType + "\" color=\"black\" bgcolor=\"" + highlightColour + "\" status=\"" + editFlag + "\"/>";
                else
                {
                  paragraphFormat.paragraphStyle.color = "black";
                  paragraphFormat.paragraphStyle.cursor = "pointer";
                  paragraphFormat.paragraphStyle.background_color = highlightColour;
                }
                return paragraphFormat;
          }
        }
        /// <summary>
        /// Looks up the participant under the key "editId|subjectId", e.g. "42|7". When the zone is
        /// checked out it returns the participant's CheckOut right; otherwise it returns
        /// IsContributor. An unknown participant gives false. The checked-out query is made even
        /// when the lookup then fails.
        /// </summary>
        private bool hasEditzoneLockPermission(int editId, int subjectId, Dictionary<string, EditRoleDTO> iListEditParticipant)
        {
          bool isCheckedOut = _bsMgr.ZoneManager.IsZoneCheckedOut(null, editId);

          EditRoleDTO oEditPaticipant;
          if(iListEditParticipant.TryGetValue(editId + "|" + subjectId, out oEditPaticipant))
          {
            return isCheckedOut ? oEditPaticipant.CheckOut : oEditPaticipant.IsContributor;
          }

          return false;

        }
        /// <summary>
        /// Uses the same "editId|subjectId" key as hasEditzoneLockPermission but returns only the
        /// CheckOut flag, and false for an unknown participant.
        /// </summary>
        private bool isCheckOutUser(int editId, int subjectId, Dictionary<string, EditRoleDTO> iListEditParticipant)
        {
          
          EditRoleDTO oEditPaticipant;
          if (iListEditParticipant.TryGetValue(editId + "|" + subjectId, out oEditPaticipant))
          {
            return oEditPaticipant.CheckOut;
          }

          return false;

        }
        /// <summary>
        /// Styles a paragraph by its place in an edit zone, renders the start marker on the first
        /// paragraph of a zone, and records the parent id in processParagraphIds. That list belongs
        /// to the caller and grows across calls, so only the first paragraph seen under each parent
        /// can receive the anchor.
        /// </summary>
        private ParagraphFormat ProcessEditZone(Dictionary<string, EditDTO> iListEdit, Dictionary<string, EditRoleDTO> iListEditParticipant,
        string paragraphId, DocMarkUpParamsDTO docMarkupParamDto, int currentSubjectId, ArrayList processParagraphIds, ParagraphFormat paragraphFormat)
        {
            // Both flags are reset first, so a reused format never carries over a previous
            // paragraph's permissions.
            paragraphFormat.hasEditZoneLockPermission = false;
            paragraphFormat.isCheckOutUser = false;

            EditDTO oEditDTO;
            if (iListEdit != null && iListEdit.ContainsKey(paragraphId))
            {
              oEditDTO = iListEdit[paragraphId];
              // Zones not enabled for editing in Word leave the style untouched. The
              // null-conditional treats a null entry as not enabled.
              if (oEditDTO?.IsEditInWordEnabled == true)
              {
                paragraphFormat.editdto = oEditDTO;
                paragraphFormat.hasEditZoneLockPermission = hasEditzoneLockPermission(oEditDTO.ObjectId, currentSubjectId, iListEditParticipant);
                    paragraphFormat.isCheckOutUser = isCheckOutUser(oEditDTO.ObjectId, currentSubjectId, iListEditParticipant);
                string sParagraphId;
                // Strips the last segment of the start id, e.g. "1.1.1.a1" gives "1.1.1". An
                // undotted start id is used whole.
                if (oEditDTO.StartParagraphId.Contains("."))
                    {
                        sParagraphId = oEditDTO.StartParagraphId.Substring(0, oEditDTO.StartParagraphId.LastIndexOf(".")); //e.g pid = 1.1.1.a1
                    }
                else
                    {
                        sParagraphId = oEditDTO.StartParagraphId;
                    }

                    // The start paragraph, when the user holds the lock permission, gets gray
                    // text, the in-progress or owner colour, and the download-start rendering.
                    if (oEditDTO.StartParagraphId.Equals(paragraphId) && paragraphFormat.hasEditZoneLockPermission)
                    {                       
                        if (oEditDTO.EditInWordStatus == "E" || oEditDTO.EditInWordStatus == "G" || oEditDTO.EditInWordStatus == "L")
                        {
                          paragraphFormat.paragraphStyle.color = "gray";
                          paragraphFormat.paragraphStyle.background_color = _bsMgr.EditZoneColor_InProgress;
                          paragraphFormat.paragraphStyle.text_decoration = "none";
                             }
                        else
                        {
                          paragraphFormat.paragraphStyle.color = "gray";
                          paragraphFormat.paragraphStyle.background_color = _bsMgr.EditZoneColor_OwnerContributor;
                          paragraphFormat.paragraphStyle.text_decoration = "none";
                         
                        }

                        paragraphFormat= RenderDownloadEditStart(oEditDTO, currentSubjectId, docMarkupParamDto.XmlMode, paragraphFormat); 
                }
                else if (paragraphId.Contains(sParagraphId) && paragraphId.Contains("."))  //paragraphId.Contains(sParagraphId) to handle case like 4.4.2.1 instead of 4.4.2
                  {
                      string[] splitParagraphId = Common.Utils.SplitString(paragraphId, '.');
                      if (Common.Utils.IsNumeric(splitParagraphId[splitParagraphId.Length - 1]))
                      {
                          if (int.Parse(splitParagraphId[splitParagraphId.Length - 1]) == 1) //1 is if paragraph id =1.3.2.1 then we need only 1
                          {
                              if (oEditDTO.EditInWordStatus == "E" || oEditDTO.EditInWordStatus == "G" || oEditDTO.EditInWordStatus == "L")
                              {
                                  paragraphFormat.paragraphStyle.color = "grey";
                                  paragraphFormat.paragraphStyle.background_color = _bsMgr.EditZoneColor_InProgress;
                                  
                              }
                              else
                              {
                                  paragraphFormat.paragraphStyle.color = "grey";
                                  paragraphFormat.paragraphStyle.background_color = _bsMgr.EditZoneColor_OwnerContributor;
                                  
                              }

                              paragraphFormat= RenderDownloadEditStart(oEditDTO, currentSubjectId, docMarkupParamDto.XmlMode, paragraphFormat);
                        }
                      }
                      //else other subparagraphs ex:1.3.2.1.2      
                      else if (splitParagraphId[splitParagraphId.Length - 1].Contains("v") || splitParagraphId[splitParagraphId.Length - 1].Contains("V"))
                      {
                          // For a last segment containing 'v' or 'V', e.g. "1.3.2.1.v2", the
                          // segment before it decides. If that segment is 1, or the paragraph is
                          // the zone's start paragraph, it gets the start styling.
                          if (splitParagraphId.Length >= 2)
                          {
                              if (Common.Utils.IsNumeric(splitParagraphId[splitParagraphId.Length - 2]))
                              {
                                  if (int.Parse(splitParagraphId[splitParagraphId.Length - 2]) == 1 || oEditDTO.StartParagraphId == paragraphId)
                                  {
                                      if (oEditDTO.EditInWordStatus == "E" || oEditDTO.EditInWordStatus == "G" || oEditDTO.EditInWordStatus == "L")
                                      {
                                          paragraphFormat.paragraphStyle.color = "grey";
                                          paragraphFormat.paragraphStyle.background_color = _bsMgr.EditZoneColor_InProgress;
                                          paragraphFormat.paragraphStyle.text_decoration = "none";
                                      }
                                      else
                                      {
                                          paragraphFormat.paragraphStyle.color = "grey";
                                          paragraphFormat.paragraphStyle.background_color = _bsMgr.EditZoneColor_OwnerContributor;
                                          paragraphFormat.paragraphStyle.text_decoration = "none";
                                          
                                      }

                                      paragraphFormat= RenderDownloadEditStart(oEditDTO, currentSubjectId, docMarkupParamDto.XmlMode, paragraphFormat);
                                    }
                              }
                          }
                      }
                  }
                    else
                    {
                      // Here paragraphId is undotted or does not contain the truncated start id. A
                      // match with the start id therefore means an undotted start paragraph
                      // without lock permission, which still gets the marker.
                      if (oEditDTO.StartParagraphId.Equals(paragraphId))
                      {
                        if (oEditDTO.EditInWordStatus == "E" || oEditDTO.EditInWordStatus == "G" || oEditDTO.EditInWordStatus == "L")
                        {
                          paragraphFormat.paragraphStyle.color = "grey";
                          paragraphFormat.paragraphStyle.background_color = _bsMgr.EditZoneColor_InProgress;
                          paragraphFormat.paragraphStyle.text_decoration = "none";
                        }
                        else
                        {
                          paragraphFormat.paragraphStyle.color = "grey";
                          paragraphFormat.paragraphStyle.background_color = _bsMgr.EditZoneColor_OwnerContributor;
                          paragraphFormat.paragraphStyle.text_decoration = "none";
                        }

                        paragraphFormat= RenderDownloadEditStart(oEditDTO, currentSubjectId, docMarkupParamDto.XmlMode, paragraphFormat);

                }

                      else //in case arrierview
                      {
                      // Every other paragraph of an enabled zone in this branch has its download
                      // icon cleared. It gets the other-contributor colour unless the zone is in
                      // progress.
                      paragraphFormat.downloadIcon.src = "";
                      if (oEditDTO.EditInWordStatus == "E" || oEditDTO.EditInWordStatus == "G" || oEditDTO.EditInWordStatus == "L")
                          {
                            paragraphFormat.paragraphStyle.color = "grey";
                            paragraphFormat.paragraphStyle.background_color = _bsMgr.EditZoneColor_InProgress;
                            paragraphFormat.paragraphStyle.text_decoration = "none";
                          }
                          else
                          {
                            paragraphFormat.paragraphStyle.color = "grey";
                            paragraphFormat.paragraphStyle.background_color = _bsMgr.EditZoneColor_OtherContributor;
                            paragraphFormat.paragraphStyle.text_decoration = "none";
                             
                          }
                      
                    }
                }
            }
            }
            else
            {
              // A paragraph outside every edit zone is reset to black on white.
              paragraphFormat.paragraphStyle.color = "black";
              paragraphFormat.paragraphStyle.background_color = "white";
              paragraphFormat.paragraphStyle.text_decoration = "none";
              
            }
            // Runs for every dotted paragraph, whether or not it is in a zone. It derives a parent
            // id that groups sibling paragraphs, so the anchor is emitted once per group.
            if (paragraphId.Contains("."))
            {
                string[] splitParaId = Common.Utils.SplitString(paragraphId, '.'); //pid =  1.2.1.2.2a.v1V.25
                string sParaId = "";
                if (Common.Utils.IsNumeric(splitParaId[splitParaId.Length - 1]))
                {
                    sParaId = paragraphId.Substring(0, paragraphId.LastIndexOf("."));
                }
                else if (splitParaId[splitParaId.Length - 1].Contains("v") || splitParaId[splitParaId.Length - 1].Contains("V"))
                {
                    sParaId = paragraphId.Substring(0, paragraphId.LastIndexOf(".V", StringComparison.OrdinalIgnoreCase));
                    if (sParaId.LastIndexOf(".") > 0)
                    {
                        sParaId = sParaId.Substring(0, sParaId.LastIndexOf(".")); //pid = 1.2.1.2.2a
                    }
                }
                string paraId = sParaId;
                if (processParagraphIds.Contains(paraId))
                {
                    //already processed. nothing to do here
                }
                    else
                    {
                        processParagraphIds.Add(paraId);

                        if (iListEdit != null && iListEdit.ContainsKey(paragraphId))
                        {
                            EditDTO edit = iListEdit[paragraphId];
                            // The anchor, named "paragraph" plus the zone's start id, is written
                            // only in HTML mode and only for zones whose status is not "F".
                            if (edit.EditInWordStatus != "F")
                            {
                                if (!docMarkupParamDto.XmlMode)
                                {
                                    paragraphFormat.anchor = "<a name=\"paragraph" + edit.StartParagraphId + "\"></a>";
                                }
                                else
                                {
                                }
                            }
                        }
                    }
            }
            return paragraphFormat;
        }
        /// <summary>
        /// Sets exactly one of the five role flags. Null or empty means author. Otherwise a
        /// case-insensitive substring test is checked in the order author, reviewer, monitor,
        /// hidden, so "Co-Reviewer" gives reviewer and a role containing both "author" and
        /// "reviewer" gives author. Anything unmatched becomes viewer.
        /// </summary>
        private ParagraphFormat SetReviewZonePermission(string reviewZoneRole, ParagraphFormat paragraphFormat)
        {
            if (reviewZoneRole == "" || reviewZoneRole == null)
            {
              paragraphFormat.author = true;
              paragraphFormat.reviewer= false;
              paragraphFormat.viewer= false;
              paragraphFormat.monitor= false;
              paragraphFormat.hidden = false;
              return paragraphFormat;
            }

            if (reviewZoneRole.ToLower(CultureInfo.InvariantCulture).Contains("author"))
            {
              paragraphFormat.author = true;
              paragraphFormat.reviewer= false;
              paragraphFormat.viewer= false;
              paragraphFormat.monitor= false;
              paragraphFormat.hidden = false;
                }
            else if (reviewZoneRole.ToLower(CultureInfo.InvariantCulture).Contains("reviewer"))
            {
                    paragraphFormat.author = false;
                    paragraphFormat.reviewer = true;
                    paragraphFormat.viewer = false;
                    paragraphFormat.monitor = false;
                    paragraphFormat.hidden = false;
                }
                else if (reviewZoneRole.ToLower(CultureInfo.InvariantCulture).Contains("monitor"))
                {
                    paragraphFormat.author = false;
                    paragraphFormat.reviewer = false;
                    paragraphFormat.viewer = false;
                    paragraphFormat.monitor = true;
                    paragraphFormat.hidden = false;
                }
            else if (reviewZoneRole.ToLower(CultureInfo.InvariantCulture).Contains("hidden"))
            {
              paragraphFormat.author = false;
              paragraphFormat.reviewer= false;
              paragraphFormat.viewer= false;
              paragraphFormat.monitor= false;
              paragraphFormat.hidden = true;
                }
                else
                {
              paragraphFormat.author = false;
              paragraphFormat.reviewer= false;
              paragraphFormat.monitor= false;
              paragraphFormat.viewer = true;
              paragraphFormat.hidden = false;
            }
            return paragraphFormat;
          }
        /// <summary>
        /// Settles the role in two steps. The subject-wide role is applied first, then a
        /// review-zone entry keyed by this paragraph id, if any, replaces it completely, because
        /// SetReviewZonePermission rewrites all five flags.
        /// </summary>
        private ParagraphFormat CheckReviewZonePermission(DocMarkUpParamsDTO param, Dictionary<string, ExtendedEditRoleDTO> iListReviewZoneOfCurrentSubject, string paragraphId, int currentSubjectId,
          Dictionary<string, ParticipantDTO> iListParticipant, ParagraphFormat paragraphFormat)
        {
            string reviewZoneRole;
            // Participants are keyed by the subject id as a decimal string.
            if (iListParticipant.ContainsKey(currentSubjectId.ToString()))
            {
                ParticipantDTO participant = iListParticipant[currentSubjectId.ToString()];
                if (!string.IsNullOrEmpty(participant.ReviewZoneRole))
                {
                    reviewZoneRole = participant.ReviewZoneRole.ToLower(CultureInfo.InvariantCulture);
                }
                else
                {
                    // A participant with no explicit role becomes reviewer if they may comment or
                    // propose changes, and viewer otherwise.
                    if (param.HasCommentRight || param.HasProposeChangeRight)
                    {
                        reviewZoneRole = "reviewer".ToLower(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        reviewZoneRole = "viewer".ToLower(CultureInfo.InvariantCulture);
                    }
                  }
                }
                else
                {
                    // Non-participants use the document's default role. If that is null or empty,
                    // they are treated as author.
                    reviewZoneRole = param.DefaultReviewZoneRole;
                }

            paragraphFormat= SetReviewZonePermission(reviewZoneRole, paragraphFormat);

            ExtendedEditRoleDTO oReviewZoneDTO = null;
            if (iListReviewZoneOfCurrentSubject == null) return paragraphFormat;

            // A paragraph entry whose role is empty also yields author, since
            // SetReviewZonePermission maps empty to author.
            if (iListReviewZoneOfCurrentSubject.ContainsKey(paragraphId)) oReviewZoneDTO = iListReviewZoneOfCurrentSubject[paragraphId];

            if (oReviewZoneDTO != null)
            {
              return SetReviewZonePermission(oReviewZoneDTO.ReviewZoneRole, paragraphFormat);
            }

            return paragraphFormat;
        }
    }
}
