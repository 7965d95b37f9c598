/*
 * Values passed to the HTML transform as template parameters.
 */
namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Preparation.Transformation
{
  public class Docx2HtmlSettings
  {
    public int DocumentId { get; set; }
    public int ModificationCount { get; set; }
  }
}
