/*
 * Extends the comment DTO with what only the Word import needs: the HTML nodes behind each comment
 * or tracked change, Word's own comment ids, and replies.
 */
using HtmlAgilityPack;
using Newtonsoft.Json;
using Selnomex.Tara.BSInterface.DTOs;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Xml.Serialization;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import
{
  public class ImportCommentDto : CommentDTO
  {
    /// <summary>
    /// The ignore attributes keep these node lists out of serialized output, including the JSON
    /// logged when storing fails.
    /// </summary>
    [XmlIgnore]
    [ScriptIgnore]
    [JsonIgnore]
    public List<HtmlNode> CommentsHtmlNodes { get; } = new List<HtmlNode>();

    [XmlIgnore]
    [ScriptIgnore]
    [JsonIgnore]
    public List<HtmlNode> TrackChangesHtmlNodes { get; } = new List<HtmlNode>();

    public string WordCommentId { get; set; }

    public string WordParentCommentId { get; set; }

    [XmlIgnore]
    [ScriptIgnore]
    [JsonIgnore]
    public List<ImportCommentDto> Replies { get; } = new List<ImportCommentDto>();

    /// <summary>
    /// Yields this comment first, then its direct replies only.
    /// </summary>
    [XmlIgnore]
    [ScriptIgnore]
    [JsonIgnore]
    public IEnumerable<ImportCommentDto> SelfAndReplies
    {
      get
      {
        yield return this;
        foreach (ImportCommentDto reply in this.Replies)
          yield return reply;
      }
    }

    public string OriginalTextWithCommentRanges { get; set; }
  }
}
