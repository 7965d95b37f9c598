/*
 * Chooses a review strategy for the document being opened and defines the parameter bag passed
 * through review rendering. The current document is the one matching RenderParams.DocumentId, or
 * else the first document. Word-family formats get WordReviewStrategy. PDF gets
 * ModernPdfReviewStrategy with a new PdfBookmarkHelper, but only when the new UI is requested or
 * the document has a PccGuid. Every other case throws NotSupportedException.
 */
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.FileFormats.PDF;
using Selnomex.Tara.Shared.FileFormats;
using Selnomex.Tara.Shared.FileFormats.Pdf;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;
using System;
using System.Collections.Generic;
using System.Linq;
using NavigationModel = Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels.NavigationModel;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Code.Reviews
{
	public class ReviewStrategiesManager : IReviewStrategiesManager
	{
		public IReviewStrategy SelectStrategy(ReviewParams reviewParams)
		{
			DocumentDTO currentDocument;
			if (reviewParams.DocumentDtos != null && reviewParams.DocumentDtos.Any())
			{
				// First with a predicate throws InvalidOperationException when no document matches
				// the requested id.
				if (reviewParams.RenderParams != null && reviewParams.RenderParams.DocumentId.HasValue)
					currentDocument = reviewParams.DocumentDtos.First(d => d.ObjectId == reviewParams.RenderParams.DocumentId);
				else
					currentDocument = reviewParams.DocumentDtos.First();
			}
			else
			{
				throw new ArgumentException("ReviewParams.DocumentDtos cannot be null or empty.");
			}

			switch (currentDocument.FormatName)
			{
				case FileFormatDTO.Names.MSWord:
				case FileFormatDTO.Names.MSWordDocm:
				case FileFormatDTO.Names.MSWordDocx:
				case FileFormatDTO.Names.MSWordDot:
				case FileFormatDTO.Names.MSWordDotm:
				case FileFormatDTO.Names.MSWordDotx:
				case FileFormatDTO.Names.MSWordRtf:
					return new WordReviewStrategy();

				case FileFormatDTO.Names.PDF:
					// A PDF with neither the new-UI flag nor a PccGuid is rejected just like an
					// unsupported format.
					if (reviewParams.SwitchToNewUI || !string.IsNullOrEmpty(currentDocument.PccGuid))
						return new ModernPdfReviewStrategy(new PdfBookmarkHelper());
					else
						throw new NotSupportedException("New interface does not currently support this format.");

				default:
					throw new NotSupportedException("New interface does not currently support this format.");
			}
		}
	}

	/// <summary>
	/// Render parameters, configuration, documents and the review DTO are set only through the
	/// constructors. The three-argument constructor leaves ReviewDto null. The flags and strings
	/// can be set afterwards.
	/// </summary>
	public class ReviewParams
	{
		public ReviewParams(DocumentHtmlRenderingParamsDTO renderParams, ConfigModel configModel, IEnumerable<DocumentDTO> documentDtos)
		{
			RenderParams = renderParams;
			ConfigModel = configModel;
			DocumentDtos = documentDtos;
		}

		public ReviewParams(DocumentHtmlRenderingParamsDTO renderParams, ConfigModel configModel, IEnumerable<DocumentDTO> documentDtos, ReviewDTO reviewDto)
		{
			RenderParams = renderParams;
			ConfigModel = configModel;
			DocumentDtos = documentDtos;
			ReviewDto = reviewDto;
		}

		public string VId
		{
			get;
			set;
		}

		public bool SwitchToNewUI
		{
			get;
			set;
		}

		public bool DebugMode
		{
			get;
			set;
		}
		public string Mode
		{
			get;
			set;
		}
		public string ExitMode
		{
			get;
			set;
		}

		/// <summary>
		/// Private setter, but CreateReviewModel still changes its DocumentId in place.
		/// </summary>
		public DocumentHtmlRenderingParamsDTO RenderParams { get; private set; }
		public ConfigModel ConfigModel { get; private set; }
		public IEnumerable<DocumentDTO> DocumentDtos { get; private set; }
		public string RegionalLanguage { get; set; }

		public ReviewDTO ReviewDto { get; private set; }
	}
}
