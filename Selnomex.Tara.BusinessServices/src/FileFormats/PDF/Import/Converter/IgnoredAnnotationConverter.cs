/*
 * Handles annotation types that are not imported: Convert disregards all its arguments and returns
 * an Ignored result tagged with the type name given at construction, which the importer then
 * filters out.
 */
using iTextSharp.text.pdf;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.Converter
{
	public class IgnoredAnnotationConverter : IPdfAnnotationToCommentDtoConverter
	{
		private readonly string _pdfAnnotationType;

		public IgnoredAnnotationConverter(string pdfAnnotationType)
		{
			_pdfAnnotationType = pdfAnnotationType;
		}

		public PdfAnnotationConversionResult Convert(PdfReader reader, int reviewId, int documentId, string commentCategory, ModernPdfPage pdfPageData, PdfDictionary annotation)
		{
			return PdfAnnotationConversionResult.Ignored(_pdfAnnotationType);
		}
	}
}
