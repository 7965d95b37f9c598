/*
 * Imports annotations from the PDF stream in an import context as comments on a review document.
 * ImportComments copies the stream into a fresh temp directory, sets up a file logger there, and
 * checks the PDF against the document's loaded page data. The page count and every page size must
 * match, or the result is IncompatiblePdf and nothing is converted. Each annotation goes through a
 * converter from the factory; ignored ones are dropped, and the rest are mapped to detailed
 * results, with successful conversions saved one by one. The temp directory is deleted only when
 * results exist and none has an unexpected exception.
 */
using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.Converter;
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.TextSelection;
using Selnomex.Tara.BusinessServices.App_GlobalResources;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

using iTextSharp.text;
using iTextSharp.text.pdf;

using PdfReader = iTextSharp.text.pdf.PdfReader;
using TaraException = Selnomex.Tara.Common.TaraUserException;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Import
{
	public class PdfCommentsImporter : IPdfCommentsImporter
	{
		private readonly BSManager _bsMgr;
		private readonly IIoHelper _ioHelper;
		private readonly PdfAnnotationToCommentDtoConverterFactory _converterFactory;

		public PdfCommentsImporter(BSInterface.BSInterface bsInterface, IIoHelper ioHelper)
		{
			_bsMgr = (BSManager) bsInterface;
			_ioHelper = ioHelper;
			_converterFactory = new PdfAnnotationToCommentDtoConverterFactory();
		}

		/// <summary>
		/// Statuses counted in the summary log; Processed is zero, so its count is the total number
		/// of results.
		/// </summary>
		private static readonly PdfCommentImportDetailedResult.ImportStatus[] InterestedStatusesInSummary = {
			PdfCommentImportDetailedResult.ImportStatus.Processed,
			PdfCommentImportDetailedResult.ImportStatus.Imported,
			PdfCommentImportDetailedResult.ImportStatus.Substituted,
			PdfCommentImportDetailedResult.ImportStatus.UnexpectedException,
		};

		public PdfCommentsImportResults ImportComments(PdfCommentImportContext context)
		{
			var tempFolder = PrepareTempDirectory();
			context.CreateFileLogger(tempFolder, $"import_{context.ReviewId}_{context.DocumentId}.txt", _bsMgr.AppDir + "/data/log");
			context.LogInfo("Begin importing PDF annotations");
			context.LogToFile($"Review: {context.ReviewId}, Document: {context.DocumentId}");
			context.LogToFile("Copying import PDF to " + tempFolder);
			string tempPdfFile = CopyPdfToTempFolder(context, tempFolder);
			context.LogToFile("Importing comments from " + tempPdfFile);
			var importResults = ImportComments(context, tempPdfFile);
			// DetailedResults is null only when validation failed, which logs "No annotation
			// imported" with an empty count list.
			LogImportSummary(context, importResults.DetailedResults,
				importResults.DetailedResults == null ? "No annotation imported" : "Done importing PDF annotations");
			// After an incompatible PDF or any unexpected exception, the folder and the copied PDF
			// are kept for inspection and the folder path is logged.
			if (importResults.DetailedResults != null && !importResults.DetailedResults.Any(x => x.IsUnexpectedException))
			{
				context.LogDebug("Deleting temporary directory");
				// The copied PDF's directory is the temp folder created above.
				_ioHelper.DeleteDirectorySilent(Path.GetDirectoryName(tempPdfFile));
			}
			else
			{
				context.LogInfo("Detailed log information can be found in " + tempFolder);
			}

			return importResults;
		}

		private static void LogImportSummary(PdfCommentImportContext context, IEnumerable<PdfCommentImportDetailedResult> results, string message)
		{
			// For three saved results, one of them substituted, this logs "3 Processed, 3
			// Imported, 1 Substituted, 0 UnexpectedException".
			IEnumerable<string> stats = results != null ? InterestedStatusesInSummary.Select(s => $"{results.Count(x => x.Status.HasFlag(s))} {s}") : new string[0];
			context.LogInfo(message + ": " + string.Join(", ", stats));
		}

		private string PrepareTempDirectory()
		{
			var tempFolder = _bsMgr.GetTempFilename("importpdf", "dir").Replace("/", "\\");
			_ioHelper.CreateDirectory(tempFolder);
			return tempFolder;
		}

		private string CopyPdfToTempFolder(PdfCommentImportContext context, string tempDir)
		{
			var inputFile = $"src_{context.ReviewId}_{context.DocumentId}.pdf";
			var tempPdfFile = Path.Combine(tempDir, inputFile);
			_ioHelper.CopyFile(context.InputStream, tempPdfFile);
			return tempPdfFile;
		}

		private PdfCommentsImportResults ImportComments(PdfCommentImportContext context, string inputFilename)
		{
			context.LogToFile("Opening PDF file " + inputFilename);
			var reader = new PdfReader(inputFilename);
			try
			{
				context.LogToFile("Loading pdf pages data");
				var modernPdfTextReader = new ModernPdfTextReader(_bsMgr);
				// Pages are looked up below by keys 0 to page count minus one, while each page's
				// own Number is the value passed to the reader.
				var modernPDFPagesData = modernPdfTextReader.LoadPages(context.DocumentId);
				if (!ValidateImportedPdf(reader, modernPDFPagesData, context))
				{
					return new PdfCommentsImportResults { ImportStatus = Status.IncompatiblePdf };
				}

				context.LogToFile($"Total pages: {modernPDFPagesData.Count}");
				// ToArray runs the lazy pipeline, conversion and saving alike, before the finally
				// closes the reader; a bare sequence would only be enumerated after Close.
				return new PdfCommentsImportResults
				{
					DetailedResults = ImportCommentsFromPdf(reader, context, modernPDFPagesData).ToArray(),
					ImportStatus = Status.Success
				};
			}
			finally
			{
				reader.Close();
			}
		}

		private static bool ValidateImportedPdf(PdfReader reader, IReadOnlyDictionary<int, ModernPdfPage> pages, PdfCommentImportContext context)
		{
			// The page count is checked first, and a count mismatch skips the size check.
			return ValidatePageTotal(reader.NumberOfPages, pages.Count, context) && ValidatePageSize(reader, pages, context);
		}

		private static bool ValidatePageTotal(int importedTotalPages, int loadedTotalPages, PdfCommentImportContext context)
		{
			if (importedTotalPages == loadedTotalPages)
			{
				return true;
			}

			context.LogError($"PDF total pages does not match. Expected {loadedTotalPages} but was {importedTotalPages}.");
			return false;
		}

		private static bool ValidatePageSize(PdfReader reader, IReadOnlyDictionary<int, ModernPdfPage> pages, PdfCommentImportContext context)
		{
			// Only the first page whose width or height differs under EqualsTo is reported.
			var mismatch = pages.Values
				.Select(pp => Tuple.Create(pp, reader.GetPageSize(pp.Number)))
				.FirstOrDefault(x => !x.Item1.Height.EqualsTo(x.Item2.Height) || !x.Item1.Width.EqualsTo(x.Item2.Width));
			if (mismatch == null) return true;
			context.LogError($"PDF page size does not match: Page #{mismatch.Item1.Number}. Expected ({mismatch.Item1.Width}x{mismatch.Item1.Height}) but was ({mismatch.Item2.Width}x{mismatch.Item2.Height})");
			return false;
		}

		private IEnumerable<PdfCommentImportDetailedResult> ImportCommentsFromPdf(PdfReader reader, PdfCommentImportContext context, IReadOnlyDictionary<int, ModernPdfPage> pages)
		{
			foreach (var conversionResult in ConvertAnnotationsInPdfReader(reader, context, pages))
			{
				// Ignored results are filtered out per page, so none should reach this point.
				Debug.Assert(!conversionResult.IsIgnored);
				var importResult = MapConversionResultToImportResult(conversionResult);
				// Only converted annotations are saved; failed conversions are logged together
				// with their exception, and unsupported ones without an exception are simply
				// returned.
				if (conversionResult.Success)
				{
					SaveComment(context, importResult, conversionResult.CommentDto);
					if (conversionResult.IsSubstituted)
					{
						context.LogToFile($"{importResult}");
					}
				}
				else if (conversionResult.Exception != null)
				{
					context.LogToFile($"{importResult}",conversionResult.Exception);
				}

				// This is an iterator, so each comment is saved as the caller enumerates its
				// result.
				yield return importResult;
			}
		}

		private IEnumerable<PdfAnnotationConversionResult> ConvertAnnotationsInPdfReader(PdfReader reader, PdfCommentImportContext context, IReadOnlyDictionary<int, ModernPdfPage> pages)
		{
			// Pages are processed in order, and each page's results are collected eagerly inside
			// ConvertAnnotationsInPdfPage.
			return Enumerable.Range(0, reader.NumberOfPages).SelectMany(pageNumber => ConvertAnnotationsInPdfPage(reader, context, pages[pageNumber]));
		}

		private IEnumerable<PdfAnnotationConversionResult> ConvertAnnotationsInPdfPage(PdfReader reader, PdfCommentImportContext context, ModernPdfPage pageData)
		{
			var logInfo = $"[Page {pageData.Number}]";
			context.LogToFile(logInfo + "Extracting annotations from page");
			var page = reader.GetPageN(pageData.Number);
			var annotations = page.GetAsArray(PdfName.Annots);
			// A page without an Annots array yields no results instead of failing.
			if (annotations == null)
			{
				context.LogToFile(logInfo + "No annotation found");
				return Enumerable.Empty<PdfAnnotationConversionResult>();
			}

			var results = Enumerable.Range(0, annotations.Size)
				.Select(i => ConvertAnnotation(reader, annotations, annotations.GetAsDict(i), context, pageData))
				.Where(r => !r.IsIgnored)
				.Select((r, i) =>
				{
					r.PageNumber = pageData.Number;
					r.IndexInPage = i;
					return r;
				});
			// Materialising once lets the count be logged without running the converters a second
			// time.
			var conversionResults = results.ToArray();
			context.LogToFile($"{logInfo}{conversionResults.Length} annotation(s) extracted");
			return conversionResults;
		}

		private PdfAnnotationConversionResult ConvertAnnotation(PdfReader reader, PdfArray annotations, PdfDictionary annotation,
			PdfCommentImportContext context, ModernPdfPage pageData)
		{
			// Any exception from picking or running a converter becomes an Error result, so one
			// bad annotation does not stop the page.
			try
			{
				var converter = _converterFactory.CreateConverter(annotations, annotation);
				return converter.Convert(reader, context.ReviewId, context.DocumentId, context.CommentCategory, pageData, annotation);
			}
			catch (Exception ex)
			{
				return PdfAnnotationConversionResult.Error(ex);
			}
		}

		private void SaveComment(PdfCommentImportContext context, PdfCommentImportDetailedResult importResult, CommentDTO commentDto)
		{
			try
			{
				_bsMgr.SaveComment(context.LoginContext, commentDto, false);
				importResult.Success = true;
			}
			catch (TaraException e) when (e.ExceptionCode == TaraUserExceptionCode.ErrDuplicateComment)
			{
				importResult.Success = false;
				importResult.Message = BSResource.BSResource117;
				context.LogDebug($"{importResult}", e);
			}
			catch (Exception e)
			{
				importResult.Success = false;
				importResult.IsUnexpectedException = true;
				importResult.Message = BSResource.ImportAnnotation_UnexpectedException;
				context.LogToFile($"{importResult}", e);
			}
		}

		private static PdfCommentImportDetailedResult MapConversionResultToImportResult(PdfAnnotationConversionResult conversionResult)
		{
			var result = new PdfCommentImportDetailedResult
			{
				PageNumber = conversionResult.PageNumber,
				Index = conversionResult.IndexInPage,
				IsSupported = conversionResult.Success,
				IsSubstituted = conversionResult.IsSubstituted,
				OriginalType = conversionResult.PdfAnnotationType,
				ImportedType = conversionResult.ModernPdfAnnotationType,
				CommentText = conversionResult.CommentDto?.CommentText,
				Message = GetConversionMessage(conversionResult.IndexInPage, conversionResult),
				IsUnexpectedException = conversionResult.Exception != null,
			};
			return result;
		}

		private static string GetConversionMessage(int index, PdfAnnotationConversionResult result)
		{
			if (result.Success)
			{
				// A successful conversion gets a message only when substituted, naming the index
				// and the original and resulting types.
				return result.IsSubstituted ? string.Format(BSResource.ImportAnnotation_IsSubstituted, index, result.PdfAnnotationType, result.ModernPdfAnnotationType) : null;
			}

			// A failure without an exception counts as an unsupported type, while one with an
			// exception gets the generic conversion-error message.
			return result.Exception == null ? string.Format(BSResource.ImportAnnotation_NotSupported, index, result.PdfAnnotationType) : BSResource.ImportAnnotation_UnexpectedConversionError;
		}
	}
}
