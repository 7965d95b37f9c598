/*
 * Sends a stored document to the browser as a file download. It loads the document record for the
 * given document and review, then sets the response content type and an attachment
 * Content-Disposition built from the stored file name. Finally it has the business service write
 * the original-format contents straight into the response output stream.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BSInterface = Selnomex.Tara.BSInterface;
using DTOs = Selnomex.Tara.BSInterface.DTOs;
using Common = Selnomex.Tara.Common;
using Shared = Selnomex.Tara.Shared;
using FileFormats = Selnomex.Tara.Shared.FileFormats;
using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.Tara.TaraWeb.Review
{
	public class LoadAttachment : Selnomex.Tara.TaraWeb.Code.TaraPage
	{
		protected Selnomex.Tara.TaraWeb.Code.ReviewController _controller;
		protected DTOs.DocumentDTO _document;
		protected int _documentId;
		protected int _reviewId;
		protected string _vid;
		protected HtmlForm form1;

		/// <summary>
		///		Generate output
		/// </summary>
		protected  override void PageLoadEvent(object sender, EventArgs e)
		{
			DisableNewWizardBrand = true;

			// Unlike reviewid and vid, documentid is required: a missing or non-numeric value
			// makes int.Parse throw.
			_documentId = int.Parse(Request["documentid"]);
			_reviewId = Common.Utils.ParseOptionalInt(Request["reviewid"], 0);
			_vid = Common.Utils.ParseOptionalString(Request["vid"], "");
			_document = _bsMgr.GetDocument(_loginContext, _documentId, _reviewId);
			_controller = ReviewController.Get(Session, _vid);
			DTOs.DocMarkUpParamsDTO _paramsDto = new Selnomex.Tara.BSInterface.DTOs.DocMarkUpParamsDTO();
			_paramsDto.DocumentId = _document.ObjectId;
			_paramsDto.ReviewId = _reviewId;
			_paramsDto.OrigFormat = true;	
			
			Response.ContentType = _document.ContentType;
			String contValue = WebUtils.MakeContentDispositionFilename(Request, _document.FileName);
			Response.AddHeader("Content-Disposition", "attachment; " + contValue);
			System.IO.Stream outStream = Response.OutputStream;    
			_bsMgr.GetDocumentContents(_loginContext, _paramsDto, outStream);

			outStream.Close();

			// Ending the response stops the page from rendering any markup after the streamed file
			// bytes.
			Response.End();
		}
	}
}
