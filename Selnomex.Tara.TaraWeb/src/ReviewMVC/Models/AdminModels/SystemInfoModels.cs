namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.AdminModels
{
    public class SystemInfoViewModel
    {
        /// <summary>
        /// Set when the user is licensed for PleaseCompose but not for SelleTra.
        /// </summary>
        public bool ToShowLicenseWarning { get; set; }
    }

    public class AssemblyInfoApiModel
    {
        public string AssemblyName { get; set; }

        public string Version { get; set; }

        public string FullName { get; set; }
    }

    public class SystemConnectorApiModel
    {
        public string ConnectorName { get; set; }

        /// <summary>
        /// The login sources as "name 'value'" pairs joined by commas.
        /// </summary>
        public string LoginSources { get; set; }
    }
}
