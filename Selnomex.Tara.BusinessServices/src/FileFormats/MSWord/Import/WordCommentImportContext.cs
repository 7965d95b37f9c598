/*
 * Carries everything one Word comment import needs: the ids and category stamped on each comment,
 * the extract filter, the subject ids that mentions may refer to, and the WordML and HTML files
 * that get rewritten in place.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.Extractors;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import
{
  public class WordCommentImportContext
  {
    public LoginContext LoginContext { get; set; }
    public int ReviewId { get; set; }
    public int DocumentId { get; set; }
    public WordExtractFilter ExtractFilter { get; set; }
    public SubjectDTO OwnerSubject { get; set; }
    public int[] PermissibleSubjectIds { get; set; }
    public string CommentCategory { get; set; }
    public string WordMlFilePath { get; set; }
    public string Html1FilePath { get; set; }
    public ToHtml ToHtml { get; set; }
    public string NbspReplacementEntity { get; set; }
  }
}
