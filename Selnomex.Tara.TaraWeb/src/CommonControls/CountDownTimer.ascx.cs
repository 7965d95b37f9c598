/*
 * Copies the review's countdown settings and the login context id into hidden fields on every
 * load, so client-side code in the page can read them. The public properties are read only inside
 * Page_Load, so the hosting page must set them before the Load stage to take effect.
 */
using System;
using System.Web.UI.WebControls;
using Selnomex.Tara.TaraWeb.Code;
using System.Globalization;

namespace Selnomex.Tara.TaraWeb.CommonControls
{
    public class CountDownTimer : TaraControlLoggedin
    {
        protected Panel pnCountDownTimer;
        protected Code.TagBlock.TagBlock TagBlock1;
        protected Code.TagBlock.StyleTag StyleTag1;
        protected Code.TagBlock.ScriptTag ScriptTag6;
        protected Code.TagBlock.ScriptTag ScriptTag1;
        protected Code.TagBlock.ScriptTag ScriptTag2;
        protected Code.TagBlock.ScriptTag ScriptTag3;
        protected Code.TagBlock.ScriptTag ScriptTag4;
        protected Code.TagBlock.ScriptTag ScriptTag5;
        protected Code.TagBlock.ScriptTag ScriptTag7;
        protected HiddenField hdnLoginContextId;
        protected HiddenField hdnReviewId;
        protected HiddenField hdnDefaultDueDateTotalSeconds;
        protected HiddenField hdnCountDownTimerRefreshPeriod;
        protected HiddenField hdnReviewStatus;
        protected HiddenField hdnRegionalLanguage;
        protected HiddenField hdnShowCountDownTimer;
        protected HiddenField hdnLangCountDownTimerOverdue;

        public int ReviewId { get; set; }
        public double DefaultDueDateTotalSeconds { get; set; }
        public int CountDownTimerRefreshPeriod { get; set; }
        public string ReviewStatus { get; set; }
        public bool ShowCountDownTimer { get; set; }
        public string RegionalLanguage { get; set; }

		protected void Page_Load(object sender, EventArgs e)
		{
            hdnLoginContextId.Value = Owner.LoginContext.ContextId.ToString();
            hdnReviewId.Value = ReviewId.ToString();
            // The invariant culture keeps a dot as the decimal separator whatever the user's
            // culture, so 1234.5 is written as "1234.5" and never "1234,5".
            hdnDefaultDueDateTotalSeconds.Value = DefaultDueDateTotalSeconds.ToString(CultureInfo.InvariantCulture);
            // Zero, which is also the value when the property was never set, falls back to
            // "60000". Any other value is written as it stands.
            if (CountDownTimerRefreshPeriod == 0) hdnCountDownTimerRefreshPeriod.Value = "60000"; else hdnCountDownTimerRefreshPeriod.Value = CountDownTimerRefreshPeriod.ToString();
            // bool.ToString yields "True" or "False", so this stores "true" or "false".
            hdnShowCountDownTimer.Value = ShowCountDownTimer.ToString().ToLower(CultureInfo.InvariantCulture);
            hdnRegionalLanguage.Value = RegionalLanguage;
            hdnReviewStatus.Value = ReviewStatus;
		}
	}
}
