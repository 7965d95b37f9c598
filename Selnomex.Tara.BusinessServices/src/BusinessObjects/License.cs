/*
 * License holds a product license as named fields plus lists of user limits and features, and
 * converts it to and from a LicenseDetails XML document. SaveToXml serializes the twelve parameter
 * fields, the limits and the features, stamps the version and signs the result when given a
 * private key. LoadFromXml checks the root element and version, optionally verifies the signature,
 * and copies everything back. LoadFromDb either builds a default evaluation license when
 * LicenseXml is null or loads the stored XML. PermissionLimits turns the user limits into a lookup
 * built once on first read.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Selnomex.Tara.BusinessServices.DataAccess;
using System;
using Selnomex.Tara.Common;
using Selnomex.Tara.BusinessServices.Licensing;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.Shared;
using log4net;
using System.Xml.Serialization;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
	public class License : BusinessObject
	{
		/// <summary>
		/// SaveToXml writes this into the LicenseVersion attribute as major.minor, so the default
		/// gives "7.2". LoadFromXml compares against the literal "7.2", not this property, so any
		/// other value here produces XML this class will not load back.
		/// </summary>
		public Version Version { get; set; } = new Version("7.2");
		
		public const string LICENSE_TYPE_ACTIVE = "Active";
		public const string LICENSE_TYPE_NAMED = "Named";
		
		public const string LICENSE_LEVEL_STANDARD = "Standard";
		public const string LICENSE_LEVEL_ENHANCED = "Enhanced";
		public const string LICENSE_LEVEL_POWER    = "Power";
        public const string LICENSE_LEVEL_COMPOSE = "Compose";

        private const string LICENSE_FEATURE_TABLET = "Tablet";
		private const string LICENSE_FEATURE_SIMPLE_DELEGATION = "SimpleDelegation";
		private const string LICENSE_FEATURE_MANAGERIAL_DELEGATION = "ManagerialDelegation";
        private Subject _ownerSubject;
		/// <summary>
		/// LoadFromXml replaces this whole list when the XML carries user limits, and
		/// PermissionLimits reads it only once.
		/// </summary>
		private List<UserLimit> _userLimits;
		private List<Feature> _features;
		/// <summary>
		/// Lazily built cache of LicenseType, then Level, to LimitValue. It is never reset, so user
		/// limits loaded after the first read are not reflected.
		/// </summary>
		private Dictionary<string, Dictionary<string, int>> _permissionLimits;

		private const string PROP_SERVER_MODE             = "ServerMode";
		private const string PROP_HOSTNAME                = "HostName";
		private const string PROP_SYSADMIN_LOGIN_ONLY     = "SysadminLoginOnly";
		private const string PROP_UPGRADE_EXPIRY_DATE     = "UpgradeExpiryDate";
		private const string PROP_EVALUATION_MESSAGE      = "EvaluationMessage";
		private const string PROP_CREATE_USERNAME         = "CreateUserName";
		private const string PROP_CREATE_DATE             = "CreateDate";
		private const string PROP_MAX_USERS               = "MaxUsers";
		private const string PROP_LICENSE_XML             = "LicenseXml";
		private const string PROP_WORKGROUP_ID            = "WorkgroupId";
		private const string PROP_EXPIRY_PURGE_PERIOD     = "ExpiryPurgePeriod";
		

		/// <summary>
		/// Name-to-field lookup built from _parameterFields in the constructor. LoadFromXml uses it
		/// to choose how each parameter value is parsed.
		/// </summary>
		private Dictionary<string, FieldInfo> _parameterFieldsDict;
		/// <summary>
		/// The parameters that travel in the XML Parameters list, in output order. MaxUsers,
		/// LicenseXml and OwnerId are not among them, so SaveToXml does not write them as
		/// parameters.
		/// </summary>
		private FieldInfo[] _parameterFields = 
		{
			new FieldInfo(PROP_SERVER_MODE, FieldInfo.FieldTypes.STRING),
			new FieldInfo(PROP_HOSTNAME, FieldInfo.FieldTypes.STRING),
			new FieldInfo(PROP_SYSADMIN_LOGIN_ONLY, FieldInfo.FieldTypes.BOOL),
			new FieldInfo(PROP_UPGRADE_EXPIRY_DATE, FieldInfo.FieldTypes.DATETIME),
			new FieldInfo("CustomerName", FieldInfo.FieldTypes.STRING),
			new FieldInfo("EndDate", FieldInfo.FieldTypes.DATETIME),
			new FieldInfo("Evaluation", FieldInfo.FieldTypes.BOOL),
			new FieldInfo(PROP_EVALUATION_MESSAGE, FieldInfo.FieldTypes.STRING),
			new FieldInfo(PROP_CREATE_USERNAME, FieldInfo.FieldTypes.STRING),
			new FieldInfo(PROP_CREATE_DATE, FieldInfo.FieldTypes.DATETIME),
			new FieldInfo(PROP_WORKGROUP_ID, FieldInfo.FieldTypes.INT),
			new FieldInfo(PROP_EXPIRY_PURGE_PERIOD, FieldInfo.FieldTypes.INT)
		};

        public License()
		{
			_parameterFieldsDict = new Dictionary<string, FieldInfo>();
			foreach (FieldInfo fi in _parameterFields)
			{
				// Indexer assignment means a repeated field name keeps the last entry instead of
				// throwing.
				_parameterFieldsDict[fi.FieldName] = fi;
			}
			_userLimits = new List<UserLimit>();
			_features = new List<Feature>();
		}

		public string CustomerName
		{
			get { return getProperty("CustomerName");}
			set { setProperty("CustomerName", value);}
		}

		public int OwnerId
		{
			get { return getIntProperty("OwnerId");}
			set { setProperty("OwnerId", value); }
		}

		public DateTime EndDate
		{
			get { return getDateTimeProperty("EndDate");}
			set { setProperty("EndDate", value);}
		}
		
		public bool Evaluation
		{
			get { return getBoolProperty("Evaluation");}
			set { setProperty("Evaluation", value);}
		}
		
		public string EvaluationMessage
		{
			get { return getProperty(PROP_EVALUATION_MESSAGE);}
			set { setProperty(PROP_EVALUATION_MESSAGE, value);}
		}

		public string ServerMode
		{
			get { return getProperty(PROP_SERVER_MODE);}
			set { setProperty(PROP_SERVER_MODE, value);}
		}
		
		public string HostName
		{
			get { return getProperty(PROP_HOSTNAME);}
			set { setProperty(PROP_HOSTNAME, value);}
		}
		
		public Boolean IsSysadminLoginOnly
		{
			get { return getBoolProperty(PROP_SYSADMIN_LOGIN_ONLY);}
			set { setProperty(PROP_SYSADMIN_LOGIN_ONLY, value);}
		}
		
		public DateTime UpgradeExpiryDate
		{
			get { return getDateTimeProperty(PROP_UPGRADE_EXPIRY_DATE);}
			set { setProperty(PROP_UPGRADE_EXPIRY_DATE, value);}
		}
		
		public string CreateUserName
		{
			get { return getProperty(PROP_CREATE_USERNAME);}
			set { setProperty(PROP_CREATE_USERNAME, value);}
		}
		
		public DateTime CreateDate
		{
			get { return getDateTimeProperty(PROP_CREATE_DATE);}
			set { setProperty(PROP_CREATE_DATE, value);}
		}
		
		/// <summary>
		/// Not a serialized parameter. LoadFromDb uses it only as the Power-level limit of a newly
		/// built license.
		/// </summary>
		public int MaxUsers
		{
			get { return getIntProperty(PROP_MAX_USERS);}
			set { setProperty(PROP_MAX_USERS, value);}
		}
		
		public string LicenseXml
		{
			get { return getProperty(PROP_LICENSE_XML);}
			set { setProperty(PROP_LICENSE_XML, value);}
		}


        public Subject OwnerSubject
        {
            get { return _ownerSubject;}
            set { _ownerSubject = value;}
        }


		public XmlElement SaveToXml(string privateKey)
		{
			LicenseDetails licDetail = new LicenseDetails();
			licDetail.Features = _features;
			licDetail.UserLimits = _userLimits;
			licDetail.Parameters = new List<LicenseParameter>();
			// Each parameter is turned into text by its declared type: bools as lowercase
			// "true"/"false", dates through SharedUtils.FormatDateInternal, ints via ToString, and
			// strings as stored.
			foreach (FieldInfo fi in _parameterFields)
			{
				LicenseParameter lp = new LicenseParameter();
				licDetail.Parameters.Add(lp);
				lp.ParameterName = fi.FieldName;
				if (fi.FieldType == FieldInfo.FieldTypes.BOOL)
				{
					// bool.ToString gives "True"/"False", and lowering it matches the "true" text
					// that LoadFromDb writes. bool.Parse on load accepts either case.
					lp.ParameterValue = getBoolProperty(lp.ParameterName).ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
				}
				else if (fi.FieldType == FieldInfo.FieldTypes.DATETIME)
				{
					lp.ParameterValue = SharedUtils.FormatDateInternal(getDateTimeProperty(lp.ParameterName));
				}
				else if (fi.FieldType == FieldInfo.FieldTypes.INT)
				{
					lp.ParameterValue = getIntProperty(lp.ParameterName).ToString();
				}
				else
				{	
					lp.ParameterValue = getProperty(lp.ParameterName);
				}
			}

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null));
			XmlSerializer xmlSer = new XmlSerializer(typeof(LicenseDetails));
			// The serializer writes straight into the document through its navigator, after the
			// XML declaration already appended.
			using (XmlWriter xW = xmlDoc.CreateNavigator().AppendChild())
			{
				xmlSer.Serialize(xW, licDetail, null);
			}
			
			// Drops whatever attributes the serializer put on the root element, such as its
			// namespace declarations, so LicenseVersion ends up as the only root attribute.
			xmlDoc.DocumentElement.RemoveAllAttributes();
			xmlDoc.DocumentElement.SetAttribute("LicenseVersion", $"{Version.Major}.{Version.Minor}");
			
			// Only generate signature if we have a private key
			if (privateKey != null) 
				XmlUtils.GenerateSignature(xmlDoc, privateKey);	
		
			// Returns the root element, which still belongs to xmlDoc, so placing it in another
			// document needs ImportNode.
			return xmlDoc.DocumentElement;
		}

		/// <summary>
		/// Returns true for a newly built license, and otherwise the signature result of
		/// LoadFromXml. In both cases the fields are loaded before it returns.
		/// </summary>
		public bool LoadFromDb(string hostname, string upgradeExpiryDate, string publicKey)
		{
			XmlDocument xmlDoc = new XmlDocument();
			// With no stored XML, an evaluation license is assembled by hand from these values.
			// Server mode is "corporate", with the given host name and upgrade expiry date and the
			// current CustomerName and EndDate. Evaluation is true and CreateDate is
			// DateTime.MinValue. Named limits are Standard 0, Enhanced 0 and Power MaxUsers, so
			// MaxUsers 25 gives a Power limit of 25. The Tablet, SimpleDelegation and
			// ManagerialDelegation features are set to "true".
			if (LicenseXml == null)
			{
				// CREATE NEW LICENSE	  				
				XmlElement licenseDetailsEl = xmlDoc.CreateElement("LicenseDetails");
				licenseDetailsEl.SetAttribute("LicenseVersion", "7.2");
				xmlDoc.AppendChild(licenseDetailsEl);

				// Only nine of the twelve parameters are written here. SysadminLoginOnly,
				// WorkgroupId and ExpiryPurgePeriod are left out, so LoadFromXml leaves those
				// properties as they were.
				XmlElement paramsEl  = xmlDoc.CreateElement("Parameters");
					
				XmlElement paramEl = xmlDoc.CreateElement("LicenseParameter");
				paramEl.SetAttribute("ParameterName", PROP_SERVER_MODE);
				paramEl.SetAttribute("ParameterValue", "corporate");
				paramsEl.AppendChild(paramEl);

				paramEl = xmlDoc.CreateElement("LicenseParameter");
				paramEl.SetAttribute("ParameterName", PROP_HOSTNAME);
				paramEl.SetAttribute("ParameterValue", hostname);
				paramsEl.AppendChild(paramEl);

				paramEl = xmlDoc.CreateElement("LicenseParameter");
				paramEl.SetAttribute("ParameterName", PROP_UPGRADE_EXPIRY_DATE);
				paramEl.SetAttribute("ParameterValue", upgradeExpiryDate);
				paramsEl.AppendChild(paramEl);

				paramEl = xmlDoc.CreateElement("LicenseParameter");
				paramEl.SetAttribute("ParameterName", "CustomerName");
				paramEl.SetAttribute("ParameterValue", CustomerName);
				paramsEl.AppendChild(paramEl);

				paramEl = xmlDoc.CreateElement("LicenseParameter");
				paramEl.SetAttribute("ParameterName", "EndDate");
				paramEl.SetAttribute("ParameterValue", SharedUtils.FormatDateInternal(EndDate));
				paramsEl.AppendChild(paramEl);

				paramEl = xmlDoc.CreateElement("LicenseParameter");
				paramEl.SetAttribute("ParameterName", "Evaluation");
				paramEl.SetAttribute("ParameterValue", "true");
				paramsEl.AppendChild(paramEl);

				paramEl = xmlDoc.CreateElement("LicenseParameter");
				paramEl.SetAttribute("ParameterName", PROP_EVALUATION_MESSAGE);
				paramEl.SetAttribute("ParameterValue", "For Evaluation Purposes Only");
				paramsEl.AppendChild(paramEl);

				paramEl = xmlDoc.CreateElement("LicenseParameter");
				paramEl.SetAttribute("ParameterName", PROP_CREATE_USERNAME);
				paramEl.SetAttribute("ParameterValue", "subs");
				paramsEl.AppendChild(paramEl);

				paramEl = xmlDoc.CreateElement("LicenseParameter");
				paramEl.SetAttribute("ParameterName", PROP_CREATE_DATE);
				paramEl.SetAttribute("ParameterValue", SharedUtils.FormatDateInternal(DateTime.MinValue));
				paramsEl.AppendChild(paramEl);
				
				licenseDetailsEl.AppendChild(paramsEl);

				XmlElement userLimitsEl = xmlDoc.CreateElement("UserLimits");
				licenseDetailsEl.AppendChild(userLimitsEl);
				
				XmlElement userLimitEl = xmlDoc.CreateElement("UserLimit");
				userLimitEl.SetAttribute("LicenseType", LICENSE_TYPE_NAMED);
				userLimitEl.SetAttribute("Level", LICENSE_LEVEL_STANDARD);
				userLimitEl.SetAttribute("LimitValue", Convert.ToString(0));
				userLimitsEl.AppendChild(userLimitEl);
				
				userLimitEl = xmlDoc.CreateElement("UserLimit");
				userLimitEl.SetAttribute("LicenseType", LICENSE_TYPE_NAMED);
				userLimitEl.SetAttribute("Level", LICENSE_LEVEL_ENHANCED);
				userLimitEl.SetAttribute("LimitValue", Convert.ToString(0));
				userLimitsEl.AppendChild(userLimitEl);

				userLimitEl = xmlDoc.CreateElement("UserLimit");
				userLimitEl.SetAttribute("LicenseType", LICENSE_TYPE_NAMED);
				userLimitEl.SetAttribute("Level", LICENSE_LEVEL_POWER);
				userLimitEl.SetAttribute("LimitValue", Convert.ToString(MaxUsers));
				userLimitsEl.AppendChild(userLimitEl);
				
				XmlElement featuresEl = xmlDoc.CreateElement("Features");
				licenseDetailsEl.AppendChild(featuresEl);

				XmlElement featureEl = xmlDoc.CreateElement("Feature");
				featureEl.SetAttribute("FeatureName", LICENSE_FEATURE_TABLET);
				featureEl.SetAttribute("FeatureParams", (true).ToString().ToLower(CultureInfo.InvariantCulture));
				featuresEl.AppendChild(featureEl);	

				featureEl = xmlDoc.CreateElement("Feature");
				featureEl.SetAttribute("FeatureName", LICENSE_FEATURE_SIMPLE_DELEGATION);
				featureEl.SetAttribute("FeatureParams", (true).ToString().ToLower(CultureInfo.InvariantCulture));
				featuresEl.AppendChild(featureEl);

				featureEl = xmlDoc.CreateElement("Feature");
				featureEl.SetAttribute("FeatureName", LICENSE_FEATURE_MANAGERIAL_DELEGATION);
				featureEl.SetAttribute("FeatureParams", (true).ToString().ToLower(CultureInfo.InvariantCulture));
				featuresEl.AppendChild(featureEl);

				// An empty Signature element is added but never checked, because the load below
				// passes a null public key. With no key, LoadFromXml reports valid, so its result
				// is not needed.
				XmlElement signatureEl = xmlDoc.CreateElement("Signature");
				licenseDetailsEl.AppendChild(signatureEl);

				LoadFromXml(xmlDoc, null);
				return true;
			}
			else
			{
				// LoadXml throws on malformed stored XML, and nothing here catches it.
				xmlDoc.LoadXml(LicenseXml);
				if (!LoadFromXml(xmlDoc, publicKey))
				{
					return false;
				}
				else
				{
					// Reached only when the stored XML loaded and its signature verified.
					XmlNode xmlNode = xmlDoc.SelectSingleNode("LicenseDetails/Parameters/LicenseParameter[@ParameterName = 'ServerMode']");
					xmlNode.Attributes[1].Value = "corporate";
					xmlNode = xmlDoc.SelectSingleNode("LicenseDetails/Parameters/LicenseParameter[@ParameterName = 'HostName']");
					xmlNode.Attributes[1].Value = hostname;
					xmlNode = xmlDoc.SelectSingleNode("LicenseDetails/Parameters/LicenseParameter[@ParameterName = 'UpgradeExpiryDate']");
					xmlNode.Attributes[1].Value = upgradeExpiryDate;
					return true;
				}
			}
		}

		/// <summary>
		/// Throws TaraException for a wrong root name or for a LicenseVersion other than "7.2".
		/// Otherwise it returns the signature check result, or true when publicKey is null.
		/// </summary>
		public bool LoadFromXml(XmlDocument xmlDoc, string publicKey)
		{
			XmlDocument doc = new XmlDocument();
			// Works on a copy of the caller's root element in a new document, so the caller's
			// document itself is not handed to the verifier or reader.
			doc.AppendChild(doc.ImportNode(xmlDoc.DocumentElement, true));

			if (doc.DocumentElement.Name != "LicenseDetails")
			{
				throw new TaraException(BSResource.BSResource12);
			}

			string licenseVersion = doc.DocumentElement.GetAttribute("LicenseVersion");
			if (licenseVersion != "7.2")
			{
				throw new TaraException(string.Format(BSResource.BSResource13, "7.2", licenseVersion));
			}

			bool valid;
			if (publicKey != null)
			{
				valid = XmlUtils.VerifySignature(doc, publicKey);
			}
			else
			{
				valid = true;
			}

			XmlSerializer xmlSer = new XmlSerializer(typeof(LicenseDetails));
			LicenseDetails licDetail;
			using (XmlReader xR = new XmlNodeReader(doc))
			{
				licDetail = (LicenseDetails)xmlSer.Deserialize(xR);
			}

			// The properties and lists are applied whether or not the signature verified; only the
			// return value carries that result. If the XML has no user limits or no features, the
			// current lists are kept.
			_userLimits = licDetail.UserLimits ?? _userLimits;
			_features = licDetail.Features ?? _features;
			foreach (LicenseParameter lp in licDetail.Parameters)
			{
				// A parameter name not in _parameterFields throws KeyNotFoundException. INT
				// parameters fall through to the last branch and are stored as their text.
				FieldInfo fi = _parameterFieldsDict[lp.ParameterName];
				if (fi.FieldType == FieldInfo.FieldTypes.BOOL)
				{
					// bool.Parse accepts "true"/"false" in any letter case and throws on any other
					// text.
					setProperty(lp.ParameterName, bool.Parse(lp.ParameterValue));
				}
				else if (fi.FieldType == FieldInfo.FieldTypes.DATETIME)
				{
					setProperty(lp.ParameterName, SharedUtils.ParseDateInternal(lp.ParameterValue));
				}
				else
				{
					setProperty(lp.ParameterName, lp.ParameterValue);
				}
			}
			return valid;
		}
		
		/// <summary>
		/// Returns the live list, so changes made by callers show up in the next SaveToXml.
		/// </summary>
		public List<UserLimit> UserLimits
		{
			get {return _userLimits;}
		}

		public List<Feature> Features
		{
			get {return _features;}
		}

		public Dictionary<string, Dictionary<string, int>> PermissionLimits
		{
			get 
			{
				// Checked once outside and once inside the lock, so only the first reader builds
				// the dictionary and later reads take no lock.
				if (_permissionLimits == null)
				{
					lock (this)
					{
						if (_permissionLimits == null)
						{
							_permissionLimits = new Dictionary<string, Dictionary<string, int>>();
							foreach (UserLimit ul in _userLimits)
							{
								if (!_permissionLimits.ContainsKey(ul.LicenseType))
								{
									_permissionLimits[ul.LicenseType] = new Dictionary<string, int>();
								}
								// A repeated LicenseType/Level pair keeps the last LimitValue. For
								// example, Named/Power 5 followed by Named/Power 10 leaves 10.
								_permissionLimits[ul.LicenseType][ul.Level] = ul.LimitValue;
							}
						}
					}
				}
				return _permissionLimits;
			}
		}

		/// <summary>
		/// Hides any inherited WorkgroupId member and reads the same named property that the
		/// WorkgroupId XML parameter fills.
		/// </summary>
		public new int WorkgroupId
		{
			get { return getIntProperty(PROP_WORKGROUP_ID);}
			set { setProperty(PROP_WORKGROUP_ID, value);}
		}
		
		public int ExpiryPurgePeriod
		{
			get { return getIntProperty(PROP_EXPIRY_PURGE_PERIOD);}
			set { setProperty(PROP_EXPIRY_PURGE_PERIOD, value);}
		}

		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
	}
}
