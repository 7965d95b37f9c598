/*
 * Shows and saves one user's review preferences on an ASP.NET settings page. Each request builds a
 * ConfigDtoHelper whose Lazy entries fetch each configuration entry from _bsMgr at most once.
 * LoadPageView then decides which rows are visible from permissions and AllowChange flags. On the
 * first request only, LoadUserSettings fills the controls. Ok, Apply or the master page's save
 * request runs the refresh-interval check and then SaveOptions, which writes back only the entries
 * whose value changed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Configs;
using static Selnomex.Tara.BSInterface.ServerInfo;
using static Selnomex.Tara.BSInterface.SystemConnector;

using Selnomex.Tara.Common;

using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.Tara.TaraWeb.Admin
{
	public partial class UserSettings : TaraPage
	{

		/// <summary>
		/// Created anew by Initialize on every request, so values cached in its Lazy entries live
		/// only for one request.
		/// </summary>
		private ConfigDtoHelper _configDtoHelper;
		/// <summary>
		/// Recomputed on every request by LoadPageView; LoadDefaultNavigationSetting reads it to
		/// replace a stored "bookmark" choice.
		/// </summary>
		private bool _allowBookmark = false;
		private bool _pdfImageReview = false;
		private bool _embedReview = false;
		protected bool _isTabletModeAllowed = false;
		/// <summary>
		/// Set only inside LoadPdfImageReviewSetting, which runs on the first request alone, so it
		/// stays false on postbacks.
		/// </summary>
		protected bool _pluginPDFOfflineUpload = false;
		/// <summary>
		/// True only when the query value "caller" is exactly "OpenWindow"; set in LoadPageView.
		/// </summary>
		protected bool _inPopupWindow = false;

		/// <summary>
		/// Rows checked by ShowNoSetting; if none of them is visible, the page shows the "nothing
		/// to change" row instead of the buttons.
		/// </summary>
		private IEnumerable<Control> _allSettingRows;

		/// <summary>
		/// Assigned only in SaveOptions, from the session and the "vid" request value; it is null
		/// when none is found.
		/// </summary>
		ReviewController _reviewController;

		/// <summary>
		/// Initialize must come first because every later step reads _configDtoHelper. On postbacks
		/// LoadUserSettings is skipped, so the controls keep the values posted back rather than
		/// being reset from storage.
		/// </summary>
		protected override void PageLoadEvent(object sender, EventArgs e)
		{
			Initialize();
			LoadPageSettings();
			LoadPageView();

			if (!IsPostBack)
			{
				LoadUserSettings();
			}
		}

		/// <summary>
		/// Hooks the master page's save request so that a save triggered from the master goes
		/// through the same validation and save path as the Apply link.
		/// </summary>
		protected override void OnInitComplete(EventArgs e)
		{
			((UserSettingsMaster)Master).EventPageChanging_RequestSave += new EventHandler(MasterPageRequestSaveSettings);

			base.OnInitComplete(e);
		}

		private void MasterPageRequestSaveSettings(object sender, EventArgs e)
		{
			lnk_Apply_Click(sender, e);
		}

		/// <summary>
		/// Unlike Apply, this leaves the master's dirty flag and the interval message untouched
		/// and, in a popup, registers a script that closes the window.
		/// </summary>
		protected void lnk_Ok_Click(object sender, EventArgs e)
		{
			if (!IsValid || !IsValidRefreshInterval())
			{
				return;
			}

			SaveOptions();

			lbl_Message.Visible = true;

			// Close the window and reload the review page if the caller is the opened window.
			if ((Request["caller"] == "OpenWindow"))
			{
				ClientScript.RegisterClientScriptBlock(this.GetType(), "clientScript", "<script>window.close();</script>");
			}

		}

		/// <summary>
		/// Clears the master's dirty flag only after a successful save; on failed validation the
		/// method returns early and the flag stays set.
		/// </summary>
		protected void lnk_Apply_Click(object sender, EventArgs e)
		{
			if (!IsValid || !IsValidRefreshInterval())
			{
				return;
			}

			SaveOptions();

			lbl_Message.Visible = true;
			lbl_RefreshIntervalMsg.Visible = false;
			((UserSettingsMaster)Master).SetDirtyFlag(false);
		}

		/// <summary>
		/// Unchecking stores the text "-1", the same value LoadAutoRefreshSetting reads as "off".
		/// Checking again replaces "-1" with the root workgroup interval: if the root IntParam1 is
		/// 30, the box shows "30".
		/// </summary>
		protected void chk_AutoRefresh_CheckedChanged(object sender, EventArgs e)
		{
			var chkSetting = (CheckBox)sender;

			if (!chkSetting.Checked)
			{
				txt_AutoRefreshInterval.Visible = false;
				txt_AutoRefreshInterval.Text = "-1";
				LabelInterval.Visible = false;
			}
			else
			{
				txt_AutoRefreshInterval.Visible = true;
				LabelInterval.Visible = true;
				if (txt_AutoRefreshInterval.Text == "-1")
				{
					txt_AutoRefreshInterval.Text = _configDtoHelper.RootWorkgroupAutoRefresh.Value.IntParam1.ToString();
				}
			}

			lbl_RefreshIntervalMsg.Visible = false;

			((UserSettingsMaster)Master).SetDirtyFlag(true);
		}

		/// <summary>
		/// Lists the rows ShowNoSetting inspects; a row that should count toward "something can be
		/// changed" has to be added here.
		/// </summary>
		private void Initialize()
		{
			_configDtoHelper = new ConfigDtoHelper(_bsMgr, _loginContext);

			_allSettingRows = new[] {
				tr_CommentLocation, tr_DefaultNavigation, tr_DefaultTrack, tr_DefaultView, tr_embedreview,
				tr_HighlightParagraph, tr_inlineEditing, tr_pdfReview, tr_ShowPageBorder, td_AutoRefresh, td_QuickAccept
			};
		}

		private void LoadPageSettings()
		{
			AdjustMasterPageHeaderTabs();

			_isTabletModeAllowed = _appMgr.IsTabletModeAllowed(_loginContext);
			SetTabletLabel();
		}

		/// <summary>
		/// Sets the visibility of the rows from the permission and AllowChange checks on every
		/// request, postbacks included. SaveOptions relies on that visibility to decide which
		/// controls to save.
		/// </summary>
		private void LoadPageView()
		{
			_allowBookmark = _loginContext.UserTypeRuntimePermission.GL_USE_BOOKMARK && _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.WORKGROUP, _loginContext.WorkgroupDTO.ObjectId, "AllowBookmark");
			// Without the permission and the workgroup configuration, the "bookmark" navigation
			// item stays listed but cannot be chosen.
			if (!_allowBookmark)
			{
				ddl_defaultNavigation.Items.FindByValue("bookmark").Enabled = false;
			}

			tr_inlineEditing.Visible = _configDtoHelper.InlineEditing.Value.AllowChange;

			_pdfImageReview = !_bsMgr.IsInOfflineMode() && AllowPdfReview();
			tr_pdfReview.Visible = _pdfImageReview;

			_embedReview = !_bsMgr.IsInOfflineMode() && _bsMgr.EmbedReviewCanBeOverridden(_loginContext, _loginContext.SubjectExtSourceDTO.ExtSource);
			tr_embedreview.Visible = _embedReview;

			tr_DefaultTrack.Visible = _configDtoHelper.DefaultTrack.Value.AllowChange;
			tr_CommentLocation.Visible = _configDtoHelper.CommentLocation.Value.AllowChange;
			tr_HighlightParagraph.Visible = _configDtoHelper.HighlightParagraph.Value.AllowChange;
			// A missing ShowPageBorders entry hides its row, yet LoadShowPageBordersSetting still
			// checks the box in that case.
			tr_ShowPageBorder.Visible = _configDtoHelper.ShowPageBorders.Value != null && _configDtoHelper.ShowPageBorders.Value.AllowChange;

			// Request[] looks in more than the query string. Only the exact text "OpenWindow"
			// shows the Close and Save links; AdjustMasterPageHeaderTabs compares the lowercased
			// query value instead.
			String callerType = Request["caller"];
			if (callerType == null)
			{
				li_Close.Visible = false;
				li_Save.Visible = false;
			}
			else
			{
				if (callerType == "OpenWindow")
				{
					li_Close.Visible = true;
					li_Save.Visible = true;
					_inPopupWindow = true;
				}
				else
				{
					li_Close.Visible = false;
					li_Save.Visible = false;
				}
			}

		}

		/// <summary>
		/// Runs only on the first request. The loaders also set the visibility of the auto-refresh,
		/// quick-accept, default-navigation and default-view rows, so ShowNoSetting has to run
		/// after all of them.
		/// </summary>
		private void LoadUserSettings()
		{
			// Set the name in whose behalf the user is logged in.
			lit_FullName.Text = LoginContext.SubjectDTO.FullName;

			LoadAutoRefreshSetting();
			LoadInlineEditingSetting();
			LoadQuickAcceptSetting();
			LoadHighlightParagraphSetting();
			LoadCommentLocationSetting();
			LoadDefaultNavigationSetting();
			LoadDefaultTrackingSetting();
			LoadDefaultViewSetting();
			LoadPdfImageReviewSetting();
			LoadEmbedReviewSetting();
			LoadShowPageBordersSetting();

			ShowNoSetting();
		}

		private void LoadAutoRefreshSetting()
		{
			ConfigDTO setting = _configDtoHelper.AutoRefresh.Value;
			td_AutoRefresh.Visible = setting.AllowChange;
			if (td_AutoRefresh.Visible)
			{
				// -1 means auto refresh is off, so any other stored value checks the box and is
				// shown as the interval.
				chk_AutoRefresh.Checked = setting.IntParam1 == -1 ? false : true;
				txt_AutoRefreshInterval.Text = setting.IntParam1.ToString();
				txt_AutoRefreshInterval.Visible = chk_AutoRefresh.Checked;
				LabelInterval.Visible = chk_AutoRefresh.Checked;
			}
		}

		private void LoadInlineEditingSetting()
		{
			if (_configDtoHelper.InlineEditing.Value.AllowChange)
			{
				ddl_InlineEditing.SelectedValue = _configDtoHelper.InlineEditing.Value.StringParam1;
			}
		}

		private void LoadQuickAcceptSetting()
		{
			ConfigDTO setting = _configDtoHelper.QuickAccept.Value;
			td_QuickAccept.Visible = setting.AllowChange;

			if (td_QuickAccept.Visible)
			{
				// Rebuild quick accept mode list to add description
				cbo_QuickAccept.Items.Clear();
				// Items are cleared and added again so the list shows the entries with
				// descriptions from AppManager before the stored value is selected.
				foreach (ListItem item in AppManager.QuickAcceptModeWithDesscription)
				{
					cbo_QuickAccept.Items.Add(item);
				}

				cbo_QuickAccept.SelectedValue = setting.StringParam1;
			}
		}

		private void LoadHighlightParagraphSetting()
		{
			chk_HighlightParagraph.Checked = _configDtoHelper.HighlightParagraph.Value.IsIntParam1True;
		}

		private void LoadCommentLocationSetting()
		{
			// An entry with no string value falls back to "popup".
			ddl_commentlocation.SelectedValue = _configDtoHelper.CommentLocation.Value.StringParam1 ?? "popup";
		}

		private void LoadDefaultNavigationSetting()
		{
			ConfigDTO setting = _configDtoHelper.DefaultNavigation.Value;
			// A missing entry still shows the row and selects "contents"; SaveOptions then creates
			// the entry when the page is saved.
			tr_DefaultNavigation.Visible = setting == null || setting.AllowChange;

			if (setting == null || string.IsNullOrEmpty(setting.StringParam1))
			{
				ddl_defaultNavigation.SelectedValue = "contents";
			}
			else
			{
				// A stored "bookmark" that the user may no longer use is shown as "comment" rather
				// than selecting the item that LoadPageView disabled.
				if (!_allowBookmark && setting.StringParam1 == "bookmark")
				{
					ddl_defaultNavigation.SelectedValue = "comment";
				}
				else
				{
					ddl_defaultNavigation.SelectedValue = setting.StringParam1;
				}
			}
		}

		private void LoadDefaultTrackingSetting()
		{
			// Without the track-changes permission the list is locked on "open", whatever is
			// stored.
			if (!_loginContext.UserTypeRuntimePermission.RT_TRACK_CHANGES)
			{
				ddl_defaultTrack.Enabled = false;
				ddl_defaultTrack.SelectedValue = "open";
			}
			else
			{
				ConfigDTO defaultTrack = _configDtoHelper.DefaultTrack.Value;
				ddl_defaultTrack.SelectedValue = Utils.StringIsEmpty(defaultTrack.StringParam1) ? "open" : defaultTrack.StringParam1;
			}
		}

		private void LoadDefaultViewSetting()
		{
			var defaultViewSettings = _configDtoHelper.DefaultView.Value;
			tr_DefaultView.Visible = defaultViewSettings == null || defaultViewSettings.AllowChange;

			// Without the page-layout permission the list is locked on "normal"; a missing entry
			// or value also falls back to "normal".
			if (!_loginContext.UserTypeRuntimePermission.RT_PAGE_LAYOUT)
			{
				ddl_defaultView.Enabled = false;
				ddl_defaultView.SelectedValue = "normal";
			}
			else
			{
				if (defaultViewSettings == null || defaultViewSettings.StringParam1 == null)
					ddl_defaultView.SelectedValue = "normal";
				else
					ddl_defaultView.SelectedValue = defaultViewSettings.StringParam1.ToString();
			}
		}

		/// <summary>
		/// Runs only when the PDF review row is shown. With _pdfImageReview true, GetPdfReview
		/// cannot return null here, because both depend on the same AllowChange flag.
		/// </summary>
		private void LoadPdfImageReviewSetting()
		{
			if (!this._pdfImageReview)
			{
				return;
			}

			// Plugin in Offline upload
			string pluginCompatibility = _appMgr.GetWebConfig("Tara.PDF.PluginCompatibility");
			// A result of zero or more from CompareVersionStrings enables offline upload;
			// otherwise the list item at index 2 is removed before the stored value is matched.
			if (Utils.CompareVersionStrings(pluginCompatibility, "4.1.0") >= 0)
			{
				_pluginPDFOfflineUpload = true;
			}
			if (!_pluginPDFOfflineUpload)
			{
				ddl_AcrobatePlugin.Items.RemoveAt(2);
			}

			// Acrobat PDF Review (image or PDF plugin)
			var val = GetPdfReview();
			string strVal = val != null ? val.StringParam1 : string.Empty;
			strVal = strVal.ToLower(CultureInfo.InvariantCulture);

			// The stored value is lowercased before the lookup; any value not found in the list,
			// including an empty one, selects "image".
			if (ddl_AcrobatePlugin.Items.FindByValue(strVal) != null)
			{
				ddl_AcrobatePlugin.SelectedValue = strVal;
			}
			else
			{
				ddl_AcrobatePlugin.SelectedValue = "image";
			}
		}

		private void LoadEmbedReviewSetting()
		{
			if (_embedReview)
			{
				// The inner assignment sets the embed radio from the stored flag, and the outer
				// one sets its pair to the opposite, so exactly one of the two is checked.
				rdo_DontEmbedReview.Checked = !(rdo_EmbedReview.Checked = _configDtoHelper.EmbedReview.Value.IsIntParam1True);
			}
		}

		private void LoadShowPageBordersSetting()
		{
			// A missing entry counts as "show borders".
			chk_ShowPageBorders.Checked = _configDtoHelper.ShowPageBorders.Value == null || _configDtoHelper.ShowPageBorders.Value.IsIntParam1True;
		}

		/// <summary>
		/// Hides Apply and Ok when no row in _allSettingRows is visible. For example, if every
		/// AllowChange flag is false and the optional PDF and embed rows are off, only
		/// tr_NothingToChange is shown.
		/// </summary>
		private void ShowNoSetting()
		{
			if (_allSettingRows.Any(x => x.Visible))
			{
				return;
			}

			tr_NothingToChange.Visible = true;
			lnk_Apply.Visible = false;
			lnk_Ok.Visible = false;
		}

		/// <summary>
		/// Any casing of "openwindow" in the query string keeps the master's top tabs; every other
		/// caller, and no caller at all, hides them.
		/// </summary>
		private void AdjustMasterPageHeaderTabs()
		{
			((UserSettingsMaster)Master).SetToSelleTra();
			String callerType = string.Empty;
			if (Request.QueryString["caller"] != null)
			{
				callerType = Request.QueryString["caller"].ToLower(CultureInfo.InvariantCulture);
			}

			if (callerType != "openwindow")
			{
				((UserSettingsMaster)Master).HideTopTabs();
			}
		}

		private void SetTabletLabel()
		{
			// show tablet mode
			if (_isTabletModeAllowed)
			{
				lbl_TabletNotice_CommentPanel.Visible = true;
				lbl_TabletNotice_PdfViewer.Visible = true;
				lbl_TabletNotice_InlineEditing.Visible = true;
			}
			else
			{
				lbl_TabletNotice_CommentPanel.Visible = false;
				lbl_TabletNotice_PdfViewer.Visible = false;
				lbl_TabletNotice_InlineEditing.Visible = false;
			}
		}

		/// <summary>
		/// Save option control
		/// </summary>
		private void SaveOptions()
		{
			// The controller is fetched before saving so its cached preferences can be reloaded
			// once the writes finish.
			var versionId = Request["vid"];
			_reviewController = ReviewController.Get(Session, versionId);

			// Auto Refresh
			ConfigDTO configAutoRefresh = _configDtoHelper.AutoRefresh.Value;
			// Every block below follows the same rule: the entry is written through
			// SetSingleConfiguration only when the user may change it and the new value differs.
			// The DTO cached in the helper is changed in place, so later reads in the same request
			// see the new value.
			if (configAutoRefresh.AllowChange)
			{
				int value = -1;
				if (chk_AutoRefresh.Checked)
				{
					// An unchecked box saves -1. A checked box saves the typed number: text "60"
					// against a stored 30 writes 60, while an equal value skips the write.
					value = (Convert.ToInt32(txt_AutoRefreshInterval.Text));
				}
				if (value != configAutoRefresh.IntParam1)
				{
					configAutoRefresh.IntParam1 = value;
					_bsMgr.SetSingleConfiguration(_loginContext, configAutoRefresh);
				}
			}

			// Quick Review Accept Mode
			if (td_QuickAccept.Visible)
			{
				ConfigDTO configQuickAccept = _configDtoHelper.QuickAccept.Value;
				if (configQuickAccept.AllowChange && configQuickAccept.StringParam1 != cbo_QuickAccept.SelectedValue)
				{
					configQuickAccept.StringParam1 = cbo_QuickAccept.SelectedValue;
					_bsMgr.SetSingleConfiguration(_loginContext, configQuickAccept);
				}
			}

			// Highlight Paragraph
			ConfigDTO configHighLightParagraph = _configDtoHelper.HighlightParagraph.Value;
			if (configHighLightParagraph.AllowChange && chk_HighlightParagraph.Checked != configHighLightParagraph.IsIntParam1True)
			{
				configHighLightParagraph.IntParam1 = chk_HighlightParagraph.Checked ? 1 : 0;
				_bsMgr.SetSingleConfiguration(_loginContext, configHighLightParagraph);
			}

			// Comment Panel Location
			ConfigDTO configCommentPlaceLoc = _configDtoHelper.CommentLocation.Value;
			// The comparison lowercases both sides with the invariant culture and treats a null
			// stored value as empty, so a change only in letter case is not saved.
			if (configCommentPlaceLoc.AllowChange && (ddl_commentlocation.SelectedValue.ToLower(CultureInfo.InvariantCulture) != (configCommentPlaceLoc.StringParam1 ?? string.Empty).ToLower(CultureInfo.InvariantCulture)))
			{
				configCommentPlaceLoc.StringParam1 = ddl_commentlocation.SelectedValue;
				_bsMgr.SetSingleConfiguration(_loginContext, configCommentPlaceLoc);
			}

			// Default View ("Normal" or "Split")
			ConfigDTO configDefaultView = _configDtoHelper.DefaultView.Value;
			if ((configDefaultView == null || configDefaultView.AllowChange))
			{
				if (configDefaultView == null)
				{
					// A missing entry is created for the subject under the same entry name that
					// ConfigDtoHelper reads, so the next load finds it.
					configDefaultView = new ConfigDTO
					{
						EntryName = "DefaultView",
						RefObjectId = _loginContext.SubjectId,
						RefObjectType = ObjectType.SUBJECT.ToString()
					};
				}

				if (ddl_defaultView.SelectedValue.ToLower(CultureInfo.InvariantCulture) != (configDefaultView.StringParam1 ?? string.Empty).ToLower(CultureInfo.InvariantCulture))
				{
					configDefaultView.StringParam1 = ddl_defaultView.SelectedValue;
					_bsMgr.SetSingleConfiguration(_loginContext, configDefaultView);
				}
			}

			// Default Track ("Open" or "Closed")
			ConfigDTO configDefaultTrack = _configDtoHelper.DefaultTrack.Value;
			if (configDefaultTrack.AllowChange && ddl_defaultTrack.SelectedValue.ToLower(CultureInfo.InvariantCulture) != (configDefaultTrack.StringParam1 ?? string.Empty).ToLower(CultureInfo.InvariantCulture))
			{
				configDefaultTrack.StringParam1 = ddl_defaultTrack.SelectedValue;
				_bsMgr.SetSingleConfiguration(_loginContext, configDefaultTrack);
			}

            // Default Navigation view (contents[default], comment panel, bookmark)
            ConfigDTO configDefaultNavigation = _configDtoHelper.DefaultNavigation.Value;
			if ((configDefaultNavigation == null || configDefaultNavigation.AllowChange))
			{
				if (configDefaultNavigation == null)
				{
					// Created under "ReviewDefaultNavigation", the name the helper's
					// DefaultNavigation entry reads.
					configDefaultNavigation = new ConfigDTO
					{
						EntryName = "ReviewDefaultNavigation",
						RefObjectId = _loginContext.SubjectId,
						RefObjectType = ObjectType.SUBJECT.ToString()
					};
				}

				if (ddl_defaultNavigation.SelectedValue.ToLower(CultureInfo.InvariantCulture) != (configDefaultNavigation.StringParam1 ?? string.Empty).ToLower(CultureInfo.InvariantCulture))
				{
					configDefaultNavigation.StringParam1 = ddl_defaultNavigation.SelectedValue;

                    _bsMgr.SetSingleConfiguration(_loginContext, configDefaultNavigation);
				}
			}

			// Pdf Plugin
			if (tr_pdfReview.Visible)
			{
				ConfigDTO configPdfReview = _configDtoHelper.PdfReview.Value;
				if (configPdfReview.AllowChange && ddl_AcrobatePlugin.SelectedValue.ToLower(CultureInfo.InvariantCulture) != configPdfReview.StringParam1.ToLower(CultureInfo.InvariantCulture))
				{
					// The plugin choice is stored lowercased, matching how
					// LoadPdfImageReviewSetting lowercases it before looking it up.
					configPdfReview.StringParam1 = ddl_AcrobatePlugin.SelectedValue.ToLower(CultureInfo.InvariantCulture);
					_bsMgr.SetSingleConfiguration(_loginContext, configPdfReview);
				}
			}

			// Inline Editing
			if (tr_inlineEditing.Visible)
			{
				if (_configDtoHelper.InlineEditing.Value.AllowChange && ddl_InlineEditing.SelectedValue.ToLower(CultureInfo.InvariantCulture) != _configDtoHelper.InlineEditing.Value.StringParam1.ToLower(CultureInfo.InvariantCulture))
				{
					_configDtoHelper.InlineEditing.Value.StringParam1 = ddl_InlineEditing.SelectedValue;
					_bsMgr.SetSingleConfiguration(_loginContext, _configDtoHelper.InlineEditing.Value);
				}
			}

			// Embed Review
			if (tr_embedreview.Visible)
			{
				ConfigDTO configEmbedReview = _configDtoHelper.EmbedReview.Value;
				// There is no AllowChange check here; whether it is shown depends on the row's
				// visibility, which LoadPageView takes from EmbedReviewCanBeOverridden outside
				// offline mode. The stored value is 1 for embed and 0 otherwise.
				if (configEmbedReview.IntParam1 != (rdo_EmbedReview.Checked ? 1 : 0))
				{
					configEmbedReview.IntParam1 = rdo_EmbedReview.Checked ? 1 : 0;
					_bsMgr.SetSingleConfiguration(_loginContext, configEmbedReview);
				}
			}

			// Show page borders
			ConfigDTO configShowPageBorders = _configDtoHelper.ShowPageBorders.Value;
			if (configShowPageBorders != null && configShowPageBorders.AllowChange && configShowPageBorders.IntParam1 != (chk_ShowPageBorders.Checked ? 1 : 0))
			{
				configShowPageBorders.IntParam1 = chk_ShowPageBorders.Checked ? 1 : 0;
				_bsMgr.SetSingleConfiguration(_loginContext, configShowPageBorders);
			}

			// reload preference if review controller exist
			if (_reviewController != null)
			{
				// Reloads the preferences held by the review controller so an open review picks up
				// the saved values.
				_reviewController.LoadUserPreference();
			}
		}

		/// <summary>
		/// Checks only when the auto-refresh row is shown. A checked interval below the root
		/// workgroup's minimum is replaced by that minimum and rejected. With a minimum of 30,
		/// typing 10 shows the error with "30" appended, sets the box to "30" and returns false, so
		/// nothing is saved until the user submits again.
		/// </summary>
		protected bool IsValidRefreshInterval()
		{
			if (td_AutoRefresh.Visible)
			{
				if (!Utils.IsNumeric(txt_AutoRefreshInterval.Text))
				{
					lbl_RefreshIntervalMsg.Text = Resources.UserWarnings.NumericFieldError;
					lbl_RefreshIntervalMsg.Visible = true;
					txt_AutoRefreshInterval.Focus();
					return false;
				}

				lbl_RefreshIntervalMsg.Visible = false;

				var rootConfigAutoRefresh = _configDtoHelper.RootWorkgroupAutoRefresh.Value;
				if (chk_AutoRefresh.Checked && Convert.ToInt32(txt_AutoRefreshInterval.Text) < rootConfigAutoRefresh.IntParam1)
				{
					lbl_RefreshIntervalMsg.Text = Resources.UserWarnings.RefreshIntervalError + rootConfigAutoRefresh.IntParam1;
					lbl_RefreshIntervalMsg.Visible = true;
					txt_AutoRefreshInterval.Text = rootConfigAutoRefresh.IntParam1.ToString();
					txt_AutoRefreshInterval.Focus();
					return false;
				}
			}

			return true;
		}

		private bool AllowPdfReview()
		{
			return _configDtoHelper.PdfReview.Value.AllowChange;
		}

		/// <summary>
		/// Returns the subject's PDF review entry only when it may be changed, otherwise null.
		/// </summary>
		private ConfigDTO GetPdfReview()
		{
			var pdfReview = _configDtoHelper.PdfReview.Value;
			return pdfReview.AllowChange ? _configDtoHelper.PdfReview.Value : null;
		}

		#region " Class Internal Use"

		#region " ConfigDtoHelper "

		/// <summary>
		/// Holds one Lazy per configuration entry, so each entry is read from _bsMgr only when
		/// first used and the same DTO instance is shared by loading, validating and saving within
		/// a request.
		/// </summary>
		private class ConfigDtoHelper
		{
			private readonly BSInterface.BSInterface _bsMgr;
			private readonly LoginContext _loginContext;

			public ConfigDtoHelper(BSInterface.BSInterface bsMgr, LoginContext loginContext)
			{
				_bsMgr = bsMgr;
				_loginContext = loginContext;

				// All entries except RootWorkgroupAutoRefresh are read for the logged-in subject.
				AutoRefresh = new Lazy<ConfigDTO>(() => _bsMgr.GetConfiguration(_loginContext, ObjectType.SUBJECT, _loginContext.SubjectId, "AutoRefresh"));
				// Read for the root workgroup; its IntParam1 is both the default interval offered
				// when auto refresh is switched on and the lowest interval IsValidRefreshInterval
				// accepts.
				RootWorkgroupAutoRefresh = new Lazy<ConfigDTO>(() => _bsMgr.GetConfiguration(_loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "AutoRefresh"));
				HighlightParagraph = new Lazy<ConfigDTO>(() => _bsMgr.GetConfiguration(_loginContext, ObjectType.SUBJECT, _loginContext.SubjectId, "HighlightParagraph"));
				CommentLocation = new Lazy<ConfigDTO>(() => _bsMgr.GetConfiguration(_loginContext, ObjectType.SUBJECT, _loginContext.SubjectId, "CommentLocation"));
				DefaultView = new Lazy<ConfigDTO>(() => _bsMgr.GetConfiguration(_loginContext, ObjectType.SUBJECT, _loginContext.SubjectId, "DefaultView"));
				DefaultTrack = new Lazy<ConfigDTO>(() => _bsMgr.GetConfiguration(_loginContext, ObjectType.SUBJECT, _loginContext.SubjectId, "DefaultTrack"));
				EmbedReview = new Lazy<ConfigDTO>(() => _bsMgr.GetConfiguration(_loginContext, ObjectType.SUBJECT, _loginContext.SubjectId, "EmbedReview"));
				ShowPageBorders = new Lazy<ConfigDTO>(() => _bsMgr.GetConfiguration(_loginContext, ObjectType.SUBJECT, _loginContext.SubjectId, "ShowPageBorders"));
				InlineEditing = new Lazy<ConfigDTO>(() => _bsMgr.GetConfiguration(_loginContext, ObjectType.SUBJECT, _loginContext.SubjectId, "InlineEditing"));
				// The PdfReview entry is stored under the name "AllowPdfReview"; its AllowChange
				// flag decides whether the PDF review row appears at all.
				PdfReview = new Lazy<ConfigDTO>(() => _bsMgr.GetConfiguration(_loginContext, ObjectType.SUBJECT, _loginContext.SubjectId, "AllowPdfReview"));
				QuickAccept = new Lazy<ConfigDTO>(() => _bsMgr.GetConfiguration(_loginContext, ObjectType.SUBJECT, _loginContext.SubjectId, "QuickAccept"));
                DefaultNavigation = new Lazy<ConfigDTO>(() => _bsMgr.GetConfiguration(_loginContext, ObjectType.SUBJECT, _loginContext.SubjectId, "ReviewDefaultNavigation"));
            }

			/// <summary>
			/// Each property is assigned once in the constructor; reading Value runs the fetch on
			/// first access and returns the cached DTO afterwards.
			/// </summary>
			public Lazy<ConfigDTO> AutoRefresh { get; private set; }

			public Lazy<ConfigDTO> RootWorkgroupAutoRefresh { get; private set; }

			public Lazy<ConfigDTO> HighlightParagraph { get; private set; }

			public Lazy<ConfigDTO> CommentLocation { get; private set; }

			public Lazy<ConfigDTO> DefaultView { get; private set; }

			public Lazy<ConfigDTO> DefaultTrack { get; private set; }

			public Lazy<ConfigDTO> EmbedReview { get; private set; }

			public Lazy<ConfigDTO> ShowPageBorders { get; private set; }

			public Lazy<ConfigDTO> InlineEditing { get; private set; }

			public Lazy<ConfigDTO> PdfReview { get; private set; }

			public Lazy<ConfigDTO> QuickAccept { get; private set; }

            public Lazy<ConfigDTO> DefaultNavigation { get; private set; }
        }
		#endregion

		#endregion
		#region " Web Form Designer Generated Code "

		//This call is required by the ASP.NET Web Form Designer.
		[System.Diagnostics.DebuggerStepThrough()]
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This method call is required by the ASP.NET Web Form Designer
			// Do not modify it using the code editor.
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
