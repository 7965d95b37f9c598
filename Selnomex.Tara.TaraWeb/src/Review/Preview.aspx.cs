/*
 * Checks that the signed-in subject may preview a document in a review, and records the document,
 * review and participant ids on the page. PageLoadEvent reads both ids from the request and then
 * looks up the subject's participant record. A subject with no record is let through only if it
 * holds the DOREVIEW right; otherwise a permission-denied TaraUserException is thrown.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Participants;
using static Selnomex.Tara.BSInterface.Authorization;
using Selnomex.Tara.Common;
using Resources;
using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.Tara.TaraWeb.Review
{
  public class Preview: TaraPage
  {
    protected int _documentId;
    protected int _reviewId;
    protected int _participantId;

    protected System.Web.UI.WebControls.Label Label1;
    protected override void PageLoadEvent(object sender, System.EventArgs e)
    {
      DisableNewWizardBrand = true;
      // Int32.Parse throws when either parameter is missing or not numeric, so documentid and
      // reviewid must both be in the request.
      _documentId = Int32.Parse(Request["documentid"]);
      _reviewId = Int32.Parse(Request["reviewid"]);
      ParticipantDTO participantDTO = _bsMgr.GetParticipant(_loginContext, _reviewId, _loginContext.SubjectId, false);    
      
      if (participantDTO == null)
      {
        if (!_bsMgr.HasParticipantRight(_loginContext, _reviewId, _loginContext.SubjectId, 0, "DOREVIEW"))
        {
          throw new TaraUserException(TaraUserExceptionCode.SecurityPermissionDenied,
            Resources.LoadDocument.ExMsg1, Resources.LoadDocument.ExMsg2 + _loginContext.SubjectId + Resources.LoadDocument.ExMsg3 + _reviewId);
        }
      }

     // A subject admitted only through the DOREVIEW right has no participant record, so its
     // participant id is 0.
     _participantId = participantDTO != null ? participantDTO.ObjectId : 0;

    }
    #region Web Form Designer generated code
    override protected void OnInit(System.EventArgs e)
    {
      //
      // CODEGEN: This call is required by the ASP.NET Web Form Designer.
      //
      InitializeComponent();
      base.OnInit(e);
    }
    
    /// <summary>
    ///		Required method for Designer support - do not modify
    ///		the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
    }
    #endregion
  }
}
