/*
 * Four lowercase PDF review type codes, one of them a separate "default" value.
 */
namespace Selnomex.Tara.BSInterface {
  public class PdfReviewTypes {
    public const string PDF_REVIEW_TYPE_PLUGIN = "plugin";
    public const string PDF_REVIEW_TYPE_IMAGE = "image";
    public const string PDF_REVIEW_TYPE_OLCPLUGIN = "olcplugin";
    public const string PDF_REVIEW_TYPE_DEFAULT = "default";
  }
}
