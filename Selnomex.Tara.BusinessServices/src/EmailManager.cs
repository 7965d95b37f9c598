/*
 * Builds and sends templated emails over SMTP. The constructor reads SMTP host, port, credentials,
 * SSL mode, template folder and root URL from configuration once, and CreateEmailMessageObject
 * turns them into a configured SmtpClient. SendEmail picks a template name from workgroup or
 * review configuration and finds the matching XSL file by system connector and culture. It then
 * turns the parameter Hashtable into an XML document and transforms it into a result whose header,
 * body and htmlbody elements fill the MailMessage. At the start of each send, GetSystemSuffixes
 * stores a suffix list in _fromSystemSuffixes; EmailFromSystem later reads that list to set the
 * fromsystem XSLT parameter and the From address.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Mail;
using System.Net.Sockets;
using System.Net;
using System.IO;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Text;
using System.Xml.Serialization;
using Selnomex.Tara.Common;
using log4net;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices {
	/**
	 * This class is responsible for sending emails out, most likely via SMTP.
	 */
	public class EmailManager {

		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		
		/// <summary>
		/// Joined to the email type to form the configuration key that names a template file, so
		/// type "Other" reads the entry "EmailTemplateOther".
		/// </summary>
		private const string EmailTemplateConfigEntryPrefix = "EmailTemplate";

		private string _templateDir;
		private string _rootUrl;
		
		private string _smtpServer;
		private int _smtpPort;
		private string _smtpUserName;
		private string _smtpPassword;
		private string _sslType;
		private bool _requireSsl;

		/// <summary>
		/// Suffix list for the current send: set by GetSystemSuffixes at the start of SendEmail and
		/// read by EmailFromSystem. It is null when nothing is configured for the chosen object.
		/// </summary>
		private IList _fromSystemSuffixes;		
		
		private BSManager _bsMgr;

		/// <summary>
		/// Leaves every field unset; with _smtpServer null, SendEmail logs and returns without
		/// sending.
		/// </summary>
		public EmailManager() 
		{
		}

		/// <summary>Initialize the email manager</summary>
		public EmailManager(BSManager bsMgr) {
            _bsMgr = bsMgr;
            _templateDir = _bsMgr.ResolvePathInConfig(_bsMgr.GetConfig("Tara.Email.TemplateDir"));
            _smtpServer = _bsMgr.ConfigManager.GetConfig("Tara.Email.SMTPHost");
            // The port defaults to 25 when it is not configured; a non-numeric value makes
            // Int32.Parse throw FormatException, and the constructor fails.
            _smtpPort = Int32.Parse(_bsMgr.ConfigManager.GetConfigOrDefault("Tara.Email.SMTPPort", "25"));
            _smtpUserName = _bsMgr.ConfigManager.GetConfig("Tara.Email.SMTPUser");
            string enc = _bsMgr.ConfigManager.GetConfig("Tara.Email.SMTPPassword");
            // A configured password starting with "AQ" is passed through Utils.SymDecrypt; any
            // other value is used as the plain password.
            _smtpPassword = enc.StartsWith("AQ") ? Utils.SymDecrypt(enc, "SMTP_PASSWORD_KEY_PLACEHOLDER") : enc;
            _sslType = _bsMgr.ConfigManager.GetConfigOrDefault("Tara.Email.SMTPSSL", ""); // can be blank or "STARTTLS" or "SMTPS"
			// Only a flag is kept: UseSsl maps STARTTLS and SMTPS alike to true, so both end up as
			// EnableSsl on the client.
			_requireSsl = this.UseSsl(_sslType);
            _rootUrl = _bsMgr.GetConfig("Tara.Email.RootUrl");
		}
		
		/// <summary>
		/// Returns a new client on each call; SendEmail disposes it with a using block, so any
		/// other caller must dispose it itself.
		/// </summary>
		public SmtpClient CreateEmailMessageObject() {
			SmtpClient result = new SmtpClient();
			ConfigureEmailMessageObject(result);
			return result;
		}

		public void ConfigureEmailMessageObject(SmtpClient client)
		{
			client.Host = _smtpServer;
			client.Port = _smtpPort;
			// Explicit credentials are set only when a user name is configured; otherwise the
			// client's credential settings stay as they were.
			if (!(String.IsNullOrEmpty(_smtpUserName)))
			{
				client.UseDefaultCredentials = false;
				client.Credentials = new System.Net.NetworkCredential(_smtpUserName, _smtpPassword);
			}
			// EnableSsl is only ever set to true here and never reset, so a client passed in with
			// SSL already on keeps it.
			if (_requireSsl)
			{
				client.EnableSsl = true;
			}
		}

		private bool UseSsl(string sslType)
		{
			bool result = false;
			if (!(string.IsNullOrWhiteSpace(sslType)))
			{
                // The comparison ignores case through the invariant culture, so "StartTLS" and
                // "SMTPS" match; any other non-blank value, such as "TLS", gives false.
                switch (sslType.ToLower(CultureInfo.InvariantCulture))
				{
					case "starttls":
					case "smtps":
						result = true;
						break;
				}
			}
			return result;
		}

		private bool UseImplicitSsl(string sslType)
		{
			bool result = false;
			if (!(string.IsNullOrWhiteSpace(sslType)))
			{
                switch (sslType.ToLower(CultureInfo.InvariantCulture))
				{
					case "smtps":
						result = true;
						break;
				}
			}
			return result;
		}
		
		public void SendGeneralEmail(string senderSystemConnectorName, string emailType, string senderEmail, string senderName, string emailTo, string textblock1, string textblock2, string textblock3) {
			// A missing sender falls back to the root workgroup's SystemMailAddress setting, and
			// the display name is then replaced by the fixed system name, even if one was passed
			// in.
			if (String.IsNullOrEmpty(senderEmail)) {
				 Selnomex.Tara.BSInterface.DTOs.ConfigDTO configDto = _bsMgr.ConfigManager.GetConfiguration(null, null, ObjectType.WORKGROUP, BSInterface.Workgroups.ROOT_WORKGROUP_ID, "SystemMailAddress");
				 if (configDto != null) {
					senderEmail = configDto.StringParam1;
					senderName = "SelleTra system";
				}
			}
			
			// A missing recipient falls back to the same root workgroup address, so with both
			// empty the mail goes from the system address to itself.
			if (String.IsNullOrEmpty(emailTo)) {
				 Selnomex.Tara.BSInterface.DTOs.ConfigDTO configDto = _bsMgr.ConfigManager.GetConfiguration(null, null, ObjectType.WORKGROUP, BSInterface.Workgroups.ROOT_WORKGROUP_ID, "SystemMailAddress");
				 if (configDto != null) {
					emailTo = configDto.StringParam1;
				}
			}
			
			// Mail is sent only when both addresses are known after the fallbacks; the keys below
			// become attributes of the Parameters element built by MakeParameterDocument.
			if (!String.IsNullOrEmpty(senderEmail) && !String.IsNullOrEmpty(emailTo)) {
				// these parameters are used in XSL files for Other and Invitation emails
				// be aware of it if andy updates made
				Hashtable parameters = new Hashtable();
				parameters["textblock1"] = textblock1;
				parameters["textblock2"] = textblock2;
				parameters["textblock3"] = textblock3;
				parameters["From"] = senderEmail;
				parameters["sendername"] = senderName;
				parameters["emailto"] = emailTo;

				parameters["currenttime"] = System.DateTime.Now.ToString(); // do not use this, it is just for a fix.

				// launch our own email
				SendEmail(senderSystemConnectorName, emailType, parameters, null, null);
			}
			else if (String.IsNullOrEmpty(senderEmail)){
				 // When both addresses are still empty, this sender check is tested first, so only
				 // EmailSenderNotDefined is thrown.
				 throw new TaraUserException(TaraUserExceptionCode.EmailSenderNotDefined, "Sender Name for email in not defined.", "senderSystemConnectorName: " + senderSystemConnectorName + ", emailType: " + emailType + ", senderEmail: " + senderEmail + ", senderName: " + senderName + ", emailTo: " + emailTo + ", textblock1: " + textblock1 + ", textblock2: " + textblock2 + ", textblock3: " + textblock3 ); 				
			}
			else if (String.IsNullOrEmpty(emailTo)){
				 throw new TaraUserException(TaraUserExceptionCode.EmailToNotDefined, "EmailTo for email in not defined.", "senderSystemConnectorName: " + senderSystemConnectorName + ", emailType: " + emailType + ", senderEmail: " + senderEmail + ", senderName: " + senderName + ", emailTo: " + emailTo + ", textblock1: " + textblock1 + ", textblock2: " + textblock2 + ", textblock3: " + textblock3 ); 				
			}
		}
		
		/// <summary>
		/// Sends a plain, untemplated message from and to the root workgroup's SystemMailAddress,
		/// using the same SMTP settings as the other sends; any failure from Send propagates to the
		/// caller.
		/// </summary>
		public void SendTestEmail() {
			SmtpClient smtpClient = CreateEmailMessageObject();
			MailMessage mail = new MailMessage();
			 Selnomex.Tara.BSInterface.DTOs.ConfigDTO configDto = _bsMgr.ConfigManager.GetConfiguration(null, null, ObjectType.WORKGROUP, BSInterface.Workgroups.ROOT_WORKGROUP_ID, "SystemMailAddress");
			
			mail.To.Add(configDto.StringParam1);
			mail.From = new MailAddress(configDto.StringParam1);
			mail.Subject = "Test Email Sent:" + System.DateTime.Now.ToShortDateString();
			mail.Body = "Test Email Sent:" + System.DateTime.Now.ToString();
			smtpClient.Send(mail);
		}

		// The Parameters are used in the template
		public virtual void SendEmail(string senderSystemConnectorName, string emailType, Hashtable parameters, FileContentDTO[] attachments, Hashtable extraEmailHeaders) {
			// some times we call this without initializing the smtpServer, especially during global initialization (such as on startup, or in a test).			
			if (string.IsNullOrEmpty(_smtpServer)) {
				// Without a host nothing is sent and no exception is raised, so a caller cannot
				// tell from the call that the email was skipped.
				log.Info("SendEmail: email type " + emailType + " not processed because smtp server name not configured");
				return;
			}

			// The recipient's culture name, or an empty string when there is no Recipient, is
			// applied to the thread for the whole send. The using block disposes the switcher when
			// the send finishes or throws.
			using (CultureSwitch switcher = CultureSwitch.SetThreadCulture(GetRecipientCulture(parameters), this._bsMgr.CultureManager.CultureConfig)) {

				using (SmtpClient smtpClient = CreateEmailMessageObject()) {
					using (MailMessage mail = new MailMessage()) {
						string systemMailAddress;
						string abuseMailAddress;						
						
						// The suffixes must be loaded here, before EmailFromSystem is called
						// further down, because that method reads this field.
						_fromSystemSuffixes = GetSystemSuffixes(emailType, parameters);

						string emailTemplateFileName = string.Empty;
						
						// The template name is chosen in three steps. First comes the sender's
						// home workgroup setting; then the first Review parameter with its own
						// setting overrides it; the root workgroup is used only if the name is
						// still empty. Example: a sender workgroup naming A and a review naming B
						// gives B.
						Subject sendingUser = parameters["Sender"] as Subject;
						if (sendingUser != null) {
							Selnomex.Tara.BSInterface.DTOs.ConfigDTO sendersDto = _bsMgr.ConfigManager.GetConfiguration(null, null, ObjectType.WORKGROUP, sendingUser.HomeWorkgroupId, EmailTemplateConfigEntryPrefix + emailType);
							if (sendersDto != null) {
								log.Debug(String.Format("Found sender's workgroup email template: {0}", sendersDto.StringParam1));
								emailTemplateFileName = sendersDto.StringParam1;
							}
						}
						
						// The loop stops at the first Review value that has a setting; values of
						// other types are skipped.
						foreach (DictionaryEntry dictEntry in parameters)
						{
							if (dictEntry.Value is Review)
							{
								Selnomex.Tara.BSInterface.DTOs.ConfigDTO reviewDto = _bsMgr.ConfigManager.GetConfiguration(null, null, ObjectType.REVIEW, ((Review)dictEntry.Value).ObjectId, EmailTemplateConfigEntryPrefix + emailType);
								if (reviewDto != null) {
									log.Debug(String.Format("Found review's workgroup email template: {0}", reviewDto.StringParam1));
									emailTemplateFileName = reviewDto.StringParam1;
									break;
								}								
							}
						}

						if (String.IsNullOrEmpty(emailTemplateFileName)) {
							Selnomex.Tara.BSInterface.DTOs.ConfigDTO templateDto = _bsMgr.ConfigManager.GetConfiguration(null, null, ObjectType.WORKGROUP, BSInterface.Workgroups.ROOT_WORKGROUP_ID, EmailTemplateConfigEntryPrefix + emailType);
							if (templateDto != null)
							{
								log.Debug(String.Format("Found root workgroup's email template: {0}", templateDto.StringParam1));
								emailTemplateFileName = templateDto.StringParam1;
							}
						}

						// Throws TaraException when no file exists for any connector and culture
						// combination, before anything is sent.
						string emailTemplateFile = LocateEmailTemplate(senderSystemConnectorName, emailTemplateFileName);
						XmlDocument parameterDocument = this.MakeParameterDocument(emailType, parameters);
						XslCompiledTransform transform = new XslCompiledTransform();
						transform.Load(emailTemplateFile);

						XmlDocument resultDocument = new XmlDocument();
						XPathNavigator navigator = resultDocument.CreateNavigator();
						// The transform writes straight into resultDocument through this writer;
						// closing it below completes the document before its nodes are read.
						XmlWriter writer = navigator.AppendChild();

						XsltArgumentList args = new XsltArgumentList();
						// fromsystem is true only when suffixes are configured and the Recipient
						// parameter's address matches one of them. A missing Recipient gives an
						// empty address, which still matches a "*" entry.
						if (_fromSystemSuffixes != null && _fromSystemSuffixes.Count > 0) {
							if (EmailFromSystem(GetRecipientEmail(parameters))) {
								args.AddParam("fromsystem", "", true);
							}
							else {
								args.AddParam("fromsystem", "", false);
							}
						}
						else {
							args.AddParam("fromsystem", "", false);
						}
						transform.Transform((IXPathNavigable)parameterDocument, args, writer);
						writer.Close();

						string smtpBody = null;
						string smtpHtmlBody = null;
						// Only direct children of the result root are read. Header children set
						// the addresses and subject from trimmed text, body supplies the plain
						// text with normalized line endings, and htmlbody is kept as raw markup;
						// unknown element names are ignored.
						foreach (XmlNode topnode in resultDocument.DocumentElement.ChildNodes) {
							if (topnode.Name.Equals("header")) {
								foreach (XmlNode node in topnode.ChildNodes) {
									string emailValue = node.InnerText.Trim();
									if (node.Name.Equals("to")) {
										mail.To.Add(emailValue);
									}
									else if (node.Name.Equals("from")) {
										mail.From = new MailAddress(emailValue);
									}
									else if (node.Name.Equals("cc")) {
										mail.CC.Add(emailValue);
									}
									else if (node.Name.Equals("bcc")) {
										mail.Bcc.Add(emailValue);
									}
									else if (node.Name.Equals("subject")) {
										mail.Subject = emailValue;
									}
								}
							}
							else if (topnode.Name.Equals("body")) {
								smtpBody = ProcessLineEndings(topnode.InnerText);
							}
							else if (topnode.Name.Equals("htmlbody")) {
								smtpHtmlBody = topnode.InnerXml;
							}
						}

						// if email is sent to ourselves, set from as well
						if (EmailFromSystem((mail.To[0]).Address) && emailType != "Support") {
							GetMailAddresses(emailType, parameters, out systemMailAddress, out abuseMailAddress);
							mail.From = new MailAddress(systemMailAddress);
						}
						
						// With an htmlbody, both a plain and an HTML alternate view are added and
						// Body stays unset; otherwise the plain text becomes the body.
						if (smtpHtmlBody != null) {
							mail.AlternateViews.Add(AlternateView.CreateAlternateViewFromString(smtpBody));
							mail.AlternateViews.Add(AlternateView.CreateAlternateViewFromString(smtpHtmlBody, new System.Net.Mime.ContentType(System.Net.Mime.MediaTypeNames.Text.Html)));							
						} else {
							mail.Body = smtpBody;
						}
						
						if (extraEmailHeaders != null) {
							foreach (string key in extraEmailHeaders.Keys) {
								// Values are cast to string, so a header value of any other type
								// throws InvalidCastException.
								mail.Headers.Add(key, (string)extraEmailHeaders[key]);
							}
						}

						// Set the transfer encoding first, because it silently
						// trashes any encoding setting.
						string textEncoding = _bsMgr.GetConfig("Tara.Text.Encoding");
						// A blank Tara.Text.Encoding sends the body as quoted-printable ASCII. A
						// configured name sets both body and header encodings, and an unknown name
						// makes Encoding.GetEncoding throw before sending.
						if (String.IsNullOrWhiteSpace(textEncoding)) {
							mail.BodyTransferEncoding = System.Net.Mime.TransferEncoding.QuotedPrintable;
							mail.BodyEncoding = Encoding.ASCII;
						}
						else {
							mail.BodyEncoding = Encoding.GetEncoding(textEncoding);
							mail.HeadersEncoding = Encoding.GetEncoding(textEncoding);
						}

						if (attachments != null && attachments.Length > 0) {
							foreach (FileContentDTO attachment in attachments) {
								// Each attachment's bytes are wrapped in a MemoryStream and named
								// and typed from the DTO; the streams are released when the using
								// block disposes the message.
								mail.Attachments.Add(
									new Attachment(new MemoryStream(attachment.Data), attachment.FileName, attachment.ContentType));
							}
						}

						smtpClient.Send(mail);
						log.Info(String.Format("Sent email to {0} from {1} ", mail.To, mail.From));
					}
				}
			}
		}

		/// <summary>Locate the email template file, using the culture to find
		/// the most specific file available, and the sender's
		/// system_connector_name to find a sender-customized file if present.
		/// </summary>
		private string LocateEmailTemplate(string senderSystemConnectorName, string emailTemplateFileName) {
			log.Debug("Locating email template " + emailTemplateFileName);
			// This list is going to be ordered from most generic to most specific.
			List<string> culturesToTry = Utils.ListCultureAncestry();
			// We want to reverse it so that the search can progress from most specific to most generic.
			culturesToTry.Reverse();			
			// Prepend the empty string for backwards-compatibility if nothing has been configured.
			List<string> connectorPaths = new List<string>();
			// The empty connector path stands for the template folder itself and stays last,
			// because a connector folder is inserted in front of it.
			connectorPaths.Add("");
			if (!String.IsNullOrEmpty(senderSystemConnectorName)){
				 Selnomex.Tara.BSInterface.DTOs.SystemConnectorDTO scDto = this._bsMgr.GetSystemConnectorDTO(senderSystemConnectorName);
				if (scDto != null) {
					// If the connector lookup returns null, only the template folder itself is
					// searched.
					connectorPaths.Insert(0, "/" + scDto.ConnectorName);
					log.Debug("Using system connector with a name of " + scDto.ConnectorName + " to load emails");
				}
			}
			// The search runs connector first, then culture. For connector X and an ancestry of
			// en-GB, en and the empty culture, it tries X/Name.en-GB.xsl, X/Name.en.xsl and
			// X/Name.xsl, then the same three names directly under the template folder; the first
			// existing file wins.
			foreach (string connector in connectorPaths) {
				foreach (string culture in culturesToTry) {
					// The empty culture adds no culture part, which gives the plain Name.xsl file.
					string culturePath = (culture == "") ? ("") : ("." + culture);
					// At present, the filename is constructed to include the type of the report and the culture, e.g. SignatureRemindEmail.en-GB.xsl
					string locateFile = _templateDir + connector + "/" + emailTemplateFileName + culturePath + ".xsl";
					if (File.Exists(locateFile)) {
						log.Debug("Found: " + locateFile);
						return locateFile;
					} else {
						log.Debug("  Not found: " + locateFile);
					}
				}
			}
			throw new TaraException("No email template could be found for filename " + emailTemplateFileName);
		}
		
		private string GetRecipientCulture(Hashtable parameters) {
			// A Recipient entry that is not a Subject makes this cast throw; a missing key gives
			// null and so an empty culture name.
			Subject recipient = (Subject)parameters["Recipient"];
			if (recipient != null) {
				return ((recipient.CultureName != null) ? (recipient.CultureName) : (string.Empty));
			} else {
				return string.Empty;
			}
		}
		
		/// <summary>
		/// Same lookup as GetRecipientCulture but for the address; it is used only to compute the
		/// fromsystem XSLT parameter.
		/// </summary>
		private string GetRecipientEmail(Hashtable parameters) {
			Subject recipient = (Subject)parameters["Recipient"];
			if (recipient != null) {
				return ((recipient.MailAddress != null) ? (recipient.MailAddress) : (string.Empty));
			} else {
				return string.Empty;
			}
		}

		/// <summary>
		/// The output is a TaraEmailParams root holding a Config element (RootUrl,
		/// SystemMailAddress, AbuseMailAddress) and a Parameters element with one attribute per
		/// string parameter. Object, XML and Hashtable parameters become further child elements of
		/// the root; null values and values of any other type are left out.
		/// </summary>
		private XmlDocument MakeParameterDocument(string emailType, Hashtable parameters) {
			string systemMailAddress;
			string abuseMailAddress;

			GetMailAddresses(emailType, parameters, out systemMailAddress, out abuseMailAddress);
			
			XmlDocument xdoc = new XmlDocument();
			XmlElement rootElement = xdoc.CreateElement("TaraEmailParams");
			xdoc.AppendChild(rootElement);
			XmlElement configElement = xdoc.CreateElement("Config");
			rootElement.AppendChild(configElement);
			configElement.SetAttribute("RootUrl", _rootUrl);
			configElement.SetAttribute("SystemMailAddress", systemMailAddress);
			configElement.SetAttribute("AbuseMailAddress", abuseMailAddress);
			
			XmlElement paramsElement = xdoc.CreateElement("Parameters");
			rootElement.AppendChild(paramsElement);
			foreach (DictionaryEntry dictEntry in parameters) {
				if (dictEntry.Value is BusinessObject) {
					BusinessObject bo = (BusinessObject)dictEntry.Value;
					if (bo != null) {
						// The business object builds the element with the parameter key as its
						// name, and it is added beside Parameters, not inside it.
						XmlElement objectElement = bo.GetAsXml(xdoc, (string)dictEntry.Key);
						rootElement.AppendChild(objectElement);
					}
				} else if (dictEntry.Value is string) {
					// String keys must be valid XML attribute names, or SetAttribute throws.
					paramsElement.SetAttribute((string)dictEntry.Key, (string)dictEntry.Value);
				}  else if (dictEntry.Value is XmlElement) {
					rootElement.AppendChild(xdoc.ImportNode((XmlElement)dictEntry.Value, true));
				}  else if (dictEntry.Value is System.Xml.Linq.XElement) {
					XmlDocumentFragment workspacesFragment = xdoc.CreateDocumentFragment();
					// The XElement is serialized and reparsed into this document, because a LINQ
					// element cannot be appended to an XmlDocument directly.
					workspacesFragment.InnerXml = dictEntry.Value.ToString();
					rootElement.AppendChild(workspacesFragment);
				} else if (dictEntry.Value is Hashtable) {
					Hashtable hash = (Hashtable)dictEntry.Value;		
					// A nested Hashtable becomes one element named by its key, with one attribute
					// per entry holding the value's ToString; a null entry value throws here.
					XmlElement xmlElem = xdoc.CreateElement((string)dictEntry.Key);
					foreach (var key in hash.Keys) {
						xmlElem.SetAttribute((string)key, hash[key].ToString());
					}
					rootElement.AppendChild(xmlElem);
				}
			}
			return xdoc;
		}

		/// <summary>
		/// Chooses the object whose FromSystemSuffixes setting applies: the SubReview for
		/// MasterReviewDelete, otherwise the Review parameter if present, else the Recipient. With
		/// both Review and Recipient present, the review's setting is used. When no object id is
		/// found, or the setting is empty, it returns null and no address counts as a system
		/// address.
		/// </summary>
		private IList GetSystemSuffixes(string emailType, Hashtable parameters) {
			int objectId = 0;
			ObjectType objectType = ObjectType.SUBJECT;
							
			switch (emailType) {
				case "MasterReviewDelete":
					objectType = ObjectType.REVIEW;
					Review subReview = parameters["SubReview"] as Review;
					if (subReview != null) {
						objectId = subReview.ObjectId;
					}
					break;
				default:
					if (parameters.ContainsKey("Review")) {
						objectType = ObjectType.REVIEW;
					Review review = parameters["Review"] as Review;
						if (review != null) {
							objectId = review.ObjectId;
						}
					} 
					else if (parameters.ContainsKey("Recipient")) {
						objectType = ObjectType.SUBJECT;
						Subject subject = parameters["Recipient"] as Subject;
						if (subject != null) {
							objectId = subject.ObjectId;
						}
					}
					break;
			}
			
			IList suffixes = null;
			if (objectId != 0) {
				 Selnomex.Tara.BSInterface.DTOs.ConfigDTO suffixDto = _bsMgr.ConfigManager.GetConfiguration(null, null, objectType, objectId, "FromSystemSuffixes");
				if (suffixDto != null && !String.IsNullOrEmpty(suffixDto.StringParam1)) {
					// The setting is split on ';', so "a;b" gives two suffixes.
					suffixes = Utils.SplitString(suffixDto.StringParam1, ';');
				}
			}
			return suffixes;
		}

		/// <summary>
		/// Chooses the object the same way as GetSystemSuffixes; both outputs default to empty
		/// strings when no object is found or a setting is missing.
		/// </summary>
		private void GetMailAddresses(string emailType, Hashtable parameters, out string systemMailAddress, out string abuseMailAddress) {
			int objectId = 0;
			ObjectType objectType = ObjectType.SUBJECT;
							
			switch (emailType) {
				case "MasterReviewDelete":
					objectType = ObjectType.REVIEW;
					Review subReview = parameters["SubReview"] as Review;
					if (subReview != null) {
						objectId = subReview.ObjectId;
					}
					break;
				default:
					if (parameters.ContainsKey("Review")) {
						objectType = ObjectType.REVIEW;
					Review review = parameters["Review"] as Review;
						if (review != null) {
							objectId = review.ObjectId;
						}
					} 
					else if (parameters.ContainsKey("Recipient")) {
						objectType = ObjectType.SUBJECT;
						Subject subject = parameters["Recipient"] as Subject;
						if (subject != null) {
							objectId = subject.ObjectId;
						}
					}
					break;
			}
			
			systemMailAddress = "";
			abuseMailAddress = "";
			if (objectId != 0) {
				 Selnomex.Tara.BSInterface.DTOs.ConfigDTO systemDto = _bsMgr.ConfigManager.GetConfiguration(null, null, objectType, objectId, "SystemMailAddress");
				if (systemDto != null) {
					systemMailAddress = systemDto.StringParam1;
				}
				 Selnomex.Tara.BSInterface.DTOs.ConfigDTO abuseDto = _bsMgr.ConfigManager.GetConfiguration(null, null, objectType, objectId, "AbuseMailAddress");
				if (abuseDto != null) {
					abuseMailAddress = abuseDto.StringParam1;
				}

			}
		}

		/// <summary>
		/// An address counts as a system address when it ends with any stored suffix, or whenever
		/// the list holds "*"; the suffix match is case-sensitive.
		/// </summary>
		private bool EmailFromSystem(string addr) {
			if (_fromSystemSuffixes != null) {
				foreach (string suffix in _fromSystemSuffixes) {

					if (addr.EndsWith(suffix) || suffix == "*") {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Normalizes all line endings to CRLF. For example, "a\r\nb\rc\n" becomes "a\nb\nc\n" and
		/// then "a\r\nb\r\nc\r\n"; collapsing CRLF first keeps existing pairs from doubling.
		/// </summary>
		private string ProcessLineEndings(string s) {
			s = s.Replace("\r\n", "\n"); // process existing \r\n, e.g. when the email sent by the application has been fed back into the macro as a reply												
			s = s.Replace("\r", "\n"); // convert stray \r to a regular \n										
			s = s.Replace("\n", "\r\n"); // replace classic \n with a windows-style \r\n						
			return s;
		}
	}
}
