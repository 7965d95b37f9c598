/*
 * Answers alert polling requests and leaves the outcome in _alertType and _alertMessage. Without a
 * login context, only a logged-out marker is set. A "poll" request first reloads the
 * application-wide alert list when it is stale or missing. It then appends the text of each alert
 * not yet recorded in the session list "MsgHistoryArray", records that alert there and keeps the
 * external session alive. An "expired" request reads that same session list, looks each alert up
 * again and joins the texts whose date window contains the current time.
 */
using System;

using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.TaraWeb.Services
{
    public class AlertPoll : TaraPublicPage
    {
        protected string _alertMessage;
        protected string _alertType;

        private object PollLock = new object();
        protected System.Collections.IList _alertMessages;
        protected Selnomex.Tara.BSInterface.LoginContext _loginContext;

        protected override void PageLoadEvent(object sender, EventArgs e)
        {

            _loginContext = SessionUtils.GetLoginContext(Session);

            if (_loginContext == null)
            {
                // No alert lookup or keep-alive runs when there is no login context.
                _alertType = "~loggedout~";
            }
            else
            {
                string alertType = Request["type"];

                if (alertType == "poll")
                {
                    _alertType = "~poll~";

                    // use ArrayList to controll the Alert Show Message History
                    CompareAlertMessageByArrayList();

                    _bsMgr.KeepAliveExternalSession(_loginContext);

                }
                else if (alertType == "expired")
                {
                    GetExpiredMessage();
                    _alertType = "~expired~";
                }
            }

        }

        private void GetExpiredMessage()
        {
            // controller the Alert show message history
            if (this.Page.Session["MsgHistoryArray"] != null)
            {
                // Starts empty, so the result is an empty string when no alert is in its window;
                // without a session list the field stays unset.
                _alertMessage = "";
                foreach (SettingsDTO SetDto in (System.Collections.IList)this.Page.Session["MsgHistoryArray"])
                {
                    // Only the identifying fields are copied, so the dates and text checked below
                    // come from the lookup's result, not from what the poll stored.
                    SettingsDTO dto = new SettingsDTO();
                    dto.ObjectId = SetDto.ObjectId;
                    dto.RefObjectType = SetDto.RefObjectType;
                    dto.RefObjectId = SetDto.RefObjectId;
                    dto.EntryName = SetDto.EntryName;

                    SettingsDTO setDto = _appMgr.AlertManager.GetAlertMessage(
                        _bsMgr, _loginContext, dto);

                    if (setDto != null)
                    {
                        // Both bounds are strict: an alert whose DateParam1 equals the current
                        // time is left out, as is one already past DateParam2.
                        if (setDto.DateParam1 < DateTime.Now && setDto.DateParam2 > DateTime.Now)
                        {
                            _alertMessage = _alertMessage + setDto.TextParam1.ToString() + "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;";
                        }
                    }
                }
            }
        }

        private void CompareAlertMessageByArrayList()
        {
            bool blnShowMessage;

            System.Collections.IList MsgHistoryArray = new System.Collections.ArrayList();

            if (this.Page.Session["MsgHistoryArray"] != null)
            {
                MsgHistoryArray = (System.Collections.IList)this.Page.Session["MsgHistoryArray"];
            }

            // Example: with an interval of 60 and a refresh 90 seconds ago, the list is reloaded;
            // at 30 seconds with a list present, the cached list is reused.
            TimeSpan elapsedTime = DateTime.Now.Subtract(_appMgr.LastAlertMessagePollList);

            if (elapsedTime.TotalSeconds > _appMgr.AlertPollInterval || _appMgr.AlertMessagePollList == null)
            {
                lock (PollLock)
                {
                    // get All Message  from DB to Local Mananger
                    _appMgr.AlertMessagePollList = _appMgr.AlertManager.GetAlertList(_bsMgr, _loginContext);
                    _appMgr.LastAlertMessagePollList = DateTime.Now;
                }
            }

            _alertMessage = "";
            foreach (SettingsDTO setDto in _appMgr.AlertMessagePollList)
            {
                blnShowMessage = false;

                // controller the Alert show message history
                if (this.Page.Session["MsgHistoryArray"] != null)
                {
                    foreach (SettingsDTO SetDto in (System.Collections.IList)this.Page.Session["MsgHistoryArray"])
                    {
                        // Alerts are matched by ObjectId alone, so an alert already shown in this
                        // session is not repeated, even if its text changed.
                        if (SetDto.ObjectId == setDto.ObjectId)
                        {
                            blnShowMessage = true;
                            break;
                        }
                    }
                }
                if (!blnShowMessage)
                {
                    _alertMessage = _alertMessage + setDto.TextParam1.ToString() + "<p>";
                    // The inner loop has finished before this Add, so the session list is not
                    // changed while it is being enumerated; storing it back creates the session
                    // entry on the first new alert.
                    MsgHistoryArray.Add(setDto);
                    this.Page.Session["MsgHistoryArray"] = MsgHistoryArray;
                }
            }

        }
    }
}
