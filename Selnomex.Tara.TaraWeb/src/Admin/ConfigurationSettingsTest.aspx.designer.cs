namespace Selnomex.Tara.TaraWeb.Admin
{
    public partial class ConfigurationSettingsTest
    {
        protected global::Selnomex.Tara.TaraWeb.Code.TagBlock.TagBlock TagBlock1;
        protected global::Selnomex.Tara.TaraWeb.Code.TagBlock.StyleTag StyleTag1;
        protected global::Selnomex.Tara.TaraWeb.Code.TagBlock.StyleTag StyleTag2;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lblConfigurationSettingsTest;
        protected global::System.Web.UI.WebControls.Panel pnConfigurationSettingsTest;
        protected global::System.Web.UI.WebControls.Label lblConfigurationSettingsTestInstruction;
        protected global::System.Web.UI.WebControls.Label lblObjectType;
        protected global::System.Web.UI.WebControls.TextBox txtBoxObjectType;
        protected global::System.Web.UI.WebControls.Label lblObjectId;
        protected global::System.Web.UI.WebControls.TextBox txtBoxObjectId;
        protected global::System.Web.UI.WebControls.Label lblEntryName;
        protected global::System.Web.UI.WebControls.TextBox txtBoxEntryName;
        protected global::System.Web.UI.WebControls.LinkButton btnGo;
        protected global::System.Web.UI.WebControls.Panel pnResult;
        protected global::System.Web.UI.WebControls.Label lblResult;
        protected global::System.Web.UI.HtmlControls.HtmlTable tblResult;
        protected global::System.Web.UI.WebControls.Label lblActualObjectType;
        protected global::System.Web.UI.WebControls.Label lblActualObjectTypeValue;
        protected global::System.Web.UI.WebControls.Label lblActualObjectId;
        protected global::System.Web.UI.WebControls.Label lblActualObjectIdValue;
        protected global::System.Web.UI.WebControls.Label lblLineage;
        protected global::System.Web.UI.WebControls.Label lblLineageValue;
        protected global::System.Web.UI.WebControls.Label lblAllowOverride;
        protected global::System.Web.UI.WebControls.Label lblAllowOverrideValue;
        protected global::System.Web.UI.WebControls.Label lblStringParam1;
        protected global::System.Web.UI.WebControls.Label lblStringParam1Value;
        protected global::System.Web.UI.WebControls.Label lblIntParam1;
        protected global::System.Web.UI.WebControls.Label lblIntParam1Value;
        protected global::System.Web.UI.WebControls.Label lblIsInherited;
        protected global::System.Web.UI.WebControls.Label lblIsInheritedValue;
        protected global::System.Web.UI.WebControls.Label lblAllowChange;
        protected global::System.Web.UI.WebControls.Label lblAllowChangeValue;
    }
}
