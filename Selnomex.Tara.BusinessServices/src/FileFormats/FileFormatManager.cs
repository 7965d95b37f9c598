/*
 * Reads an XML file-format configuration once, at construction, turning each fileFormat element
 * into a FileFormatDTO and creating and initializing one adapter for it by reflection. A format
 * copies an earlier-declared parent (Default when none is named) through a clone, and its own
 * elements then override or extend the copied settings. Name, extension and content-type lookups
 * go through the FileFormatList built at the end of loading. Adapters come from a name-keyed
 * hashtable. Fixed name lists for Word, Excel and PowerPoint formats support family membership
 * checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Selnomex.Tara.BusinessServices.FileStorage;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;

using Selnomex.Tara.Shared;


namespace Selnomex.Tara.BusinessServices.FileFormats
{
	public class FileFormatManager : IFileFormatManager
	{
		private BSManager _bsMgr;
		/// <summary>
		/// Stays null when the parameterless constructor is used, so lookups through it then throw
		/// unless overridden.
		/// </summary>
		private FileFormatList _ffList;

		// formatName => BSFileFormatAdapter
		private Hashtable _ffAdapters;

		public FileFormatManager(BSManager bsMgr)
		{
			_bsMgr = bsMgr;
			// The path is ConfigDir + "/Resources/" + the setting value, e.g. "C:/cfg" and
			// "formats.xml" give "C:/cfg/Resources/formats.xml".
			String configFilename = _bsMgr.ConfigDir + "/Resources/" + _bsMgr.GetConfig("Tara.FileFormats.Config");
			LoadConfig(configFilename);
		}

		/// <summary>
		/// Loads no configuration; _ffList and _ffAdapters stay null.
		/// </summary>
		public FileFormatManager()
		{
		}

		/// <summary>
		/// Used by unit tests in .NET.
		/// </summary>
		/// <param name="configFileName">Config file</param>
		protected FileFormatManager(string configFileName, BSManager bsMgr)
		{
			this._bsMgr = bsMgr;
			LoadConfig(configFileName);
		}

		public FileFormatList FileFormatList
		{
			get { return _ffList; }
		}

		/// <summary>
		/// Returns the File Format that is most likely indentifies the specified
		/// file name.
		/// </summary>
		public FileFormatDTO GuessFormat(String fileExtension, String contentType)
		{
			return _ffList.GuessFormat(fileExtension, contentType, false);
		}

		public virtual FileFormatDTO GetFormat(string formatName)
		{
			return _ffList.GetFormat(formatName);
		}

		public FileFormatDTO[] ListFileFormats()
		{
			return _ffList.AllFormats;
		}

		public string GetFileExtension(string formatName, string fileName)
		{
			return _ffList.GetFileExtension(formatName, fileName);
		}

		public bool CanGetParagraphText(String formatName)
		{
			return GetFormat(formatName).CanGetParagraphText;
		}

        public virtual List<string> ModernUISupportedFileFormats
        {
            get {
                // ToList copies the Word names into a new list, so adding "PDF" leaves the shared
                // Word list unchanged.
                var list = ListOfMSWordBaseFileFormats.ToList();
                list.Add("PDF");
                return list;
            }
        }

		/// <summary>
		/// Copies the Word format names into a new array on every access.
		/// </summary>
		public static String[] ListOfMSWordBaseFileFormats => FileFormatList.MsWordSupportedFormatNames.ToArray();

		public List<String> ListOfMSExcelBaseFileFormats
		{
			get{
				// A new list is built on each access, so a caller that modifies it does not affect
				// later calls.
				List<String> lstReturnValue = new List<String>{"MSExcel", "MSExcelXlsx", "MSExcelXlsm", "MSExcelXltx", "MSExcelXltm", "MSExcelXlam",
                                                                "MSExcelXlsb","MSExcelXlt"};
				return lstReturnValue;
			}
		}

		public List<String> ListOfMSPowerPointBaseFileFormats
		{
			get{
				List<String> lstReturnValue = new List<String>{"PowerPoint", "PowerPointX", "PowerPointT", "PowerPointS",
                                                                "PowerPointM", "PowerPointTX", "PowerPointTM", "PowerPointSX","PowerPointSM"};
				return lstReturnValue;
			}
		}

		public bool IsMSWordBaseFileFormat(string fileFormatName)
		{
			// Contains uses exact, case-sensitive string equality, so "msword" does not match a
			// name spelled with different case.
			return ListOfMSWordBaseFileFormats.Contains(fileFormatName);
		}

		public bool IsMSExcelBaseFileFormat(string fileFormatName)
		{
			return this.ListOfMSExcelBaseFileFormats.Contains(fileFormatName);
		}

		public bool IsMSPowerPointBaseFileFormat(string fileFormatName)
		{
			return this.ListOfMSPowerPointBaseFileFormats.Contains(fileFormatName);
		}


        public virtual BSFileFormatAdapter GetFileFormatAdapter(String formatName)
        {
            // The Hashtable indexer returns null for an unknown name rather than throwing, and
            // casting null succeeds, so callers receive null.
            return (BSFileFormatAdapter)_ffAdapters[formatName];
        }


        /// <summary>
        /// Returns the same adapter instance as GetFileFormatAdapter, and likewise null for an
        /// unknown name.
        /// </summary>
        public virtual IReviewDocumentPreparer GetReviewDocumentPreparer(string formatName) => GetFileFormatAdapter(formatName);

        internal string[] GetFileFormatNames()
		{
			// Names come out in Hashtable enumeration order, not configuration order.
			String[] result = new String[_ffAdapters.Keys.Count];
			_ffAdapters.Keys.CopyTo(result, 0);
			return result;
		}

		private void LoadConfig(String filename)
		{
			// formatList keeps configuration order for the final FileFormatList, while
			// cachedFormats lets later formats find their parent by name.
			ArrayList formatList = new ArrayList();
			// format name => BSInterface.FileFormatDTO
			Hashtable cachedFormats = new Hashtable();

			// format name => BSFileFormatAdapter
			_ffAdapters = new Hashtable();
			XmlDocument configDoc = new XmlDocument();
			configDoc.Load(filename);
			// Only top-level fileFormats elements are read; the XML declaration, comments and
			// other nodes are skipped.
			foreach (XmlNode configNode in configDoc.ChildNodes)
			{
				if (configNode.NodeType != XmlNodeType.Element || !configNode.Name.Equals("fileFormats"))
					continue;
				foreach (XmlNode formatNode in configNode.ChildNodes)
				{
					if (formatNode.NodeType != XmlNodeType.Element || !formatNode.Name.Equals("fileFormat"))
						continue;
					string formatName = formatNode.Attributes["name"].Value;
					FileFormatDTO format;
					// Default starts from a fresh DTO and inherits nothing; its own property
					// elements are applied below like any other format's.
					if (formatName.Equals("Default"))
					{
						format = new FileFormatDTO();
					}
					else
					{
						String inherits = ((XmlElement) formatNode).GetAttribute("inherits");
						// GetAttribute returns an empty string when the attribute is missing, so a
						// format without inherits gets Default as its parent.
						if (string.IsNullOrEmpty(inherits))
						{
							inherits = "Default";
						}
						FileFormatDTO inheritsFormat = (FileFormatDTO) cachedFormats[inherits];
						// The parent must be declared earlier in the file. A forward reference, or
						// any format placed before Default, aborts loading with an error naming
						// both the format and its parent.
						if (inheritsFormat == null)
						{
							throw new TaraException(Selnomex.Tara.BusinessServices.App_GlobalResources.BSResource.BSResource35 + formatName + Selnomex.Tara.BusinessServices.App_GlobalResources.BSResource.BSResource36 + inherits);
						}

						// CustomProperties are detached during the clone because XmlElement nodes
						// are not copied by it. The parent array is then restored and the child
						// gets its own array holding the same elements, so appending to the child
						// leaves the parent's array unchanged. A parent with no customProperties
						// leaves the child's array null.
						XmlElement[] cp = inheritsFormat.CustomProperties;
						inheritsFormat.CustomProperties = null;
						format = (FileFormatDTO) SharedUtils.Clone(inheritsFormat);
						inheritsFormat.CustomProperties = cp;
						if (cp != null)
						{
							format.CustomProperties = new XmlElement[cp.Length];
							cp.CopyTo(format.CustomProperties, 0);
						}
					}
					// Set after cloning so the child does not keep its parent's name.
					format.FormatName = formatName;
					// These lists start empty for every format, and their contents replace the
					// cloned arrays at the end, so extensions and content types are never
					// inherited. DefaultFileExtension and DefaultContentType do carry over unless
					// overridden.
					ArrayList fileExtensionList = new ArrayList();
					ArrayList contentTypeList = new ArrayList();
					ArrayList defaultFormatFileExtList = new ArrayList();
					ArrayList defaultFormatContentTypeList = new ArrayList();
					foreach (XmlNode propertyNode in formatNode.ChildNodes)
					{
						if (!(propertyNode.NodeType == XmlNodeType.Element))
							continue;
						XmlElement propertyEl = (XmlElement) propertyNode;
						String name = propertyEl.Name;
						String value = propertyEl.GetAttribute("value");
						if (name.Equals("fileExtension"))
						{
							fileExtensionList.Add(value);
							if (Utils.ParseOptionalBool(propertyEl.GetAttribute("default"), false))
							{
								// If several extensions are flagged default, the last one in the
								// file wins.
								format.DefaultFileExtension = value;
							}
							if (Utils.ParseOptionalBool(propertyEl.GetAttribute("defaultFormat"), false))
							{
								defaultFormatFileExtList.Add(value);
							}
						}
						else if (name.Equals("contentType"))
						{
							contentTypeList.Add(value);
							if (Utils.ParseOptionalBool(propertyEl.GetAttribute("default"), false))
							{
								format.DefaultContentType = value;
							}
							if (Utils.ParseOptionalBool(propertyEl.GetAttribute("defaultFormat"), false))
							{
								defaultFormatContentTypeList.Add(value);
							}
						}
						else if (name.Equals("reviewDownload"))
						{
							// Each flag takes the format's current, possibly inherited, value as
							// its fallback, so an omitted attribute keeps that value.
							format.ReviewDownloadUseDirect = Utils.ParseOptionalBool(propertyEl.GetAttribute("directDownload"), format.ReviewDownloadUseDirect);
							format.ReviewDownloadBlankTarget = Utils.ParseOptionalBool(propertyEl.GetAttribute("openblank"), format.ReviewDownloadBlankTarget);
							format.ReviewDownloadUseAttachment = Utils.ParseOptionalBool(propertyEl.GetAttribute("attachment"), format.ReviewDownloadUseAttachment);
							format.ReviewDownloadIsHtml = Utils.ParseOptionalBool(propertyEl.GetAttribute("isHtml"), format.ReviewDownloadIsHtml);
						}
						else if (name.Equals("otherDownload"))
						{
							format.OtherDownloadUseDirect = Utils.ParseOptionalBool(propertyEl.GetAttribute("directDownload"), format.OtherDownloadUseDirect);
							format.OtherDownloadBlankTarget = Utils.ParseOptionalBool(propertyEl.GetAttribute("openblank"), format.OtherDownloadBlankTarget);
							format.OtherDownloadUseAttachment = Utils.ParseOptionalBool(propertyEl.GetAttribute("attachment"), format.OtherDownloadUseAttachment);
							format.OtherDownloadIsHtml = Utils.ParseOptionalBool(propertyEl.GetAttribute("isHtml"), format.OtherDownloadIsHtml);
						}
						else if (propertyEl.Name.Equals("viewModes"))
						{
							// View modes merge with the inherited ones. If the parent has "text"
							// and "print" and the child lists "print" with a new displayName plus
							// "raw", the result is text, the updated print, then raw.
							ArrayList viewModeList;
							if (format.ViewModes == null)
							{
								viewModeList = new ArrayList();
							}
							else
							{
								viewModeList = new ArrayList(format.ViewModes);
							}
							foreach (XmlNode viewModeNode in propertyNode.ChildNodes)
							{
								if (!(viewModeNode.NodeType == XmlNodeType.Element))
									continue;
								XmlElement viewModeEl = (XmlElement) viewModeNode;
								String viewModeName = viewModeEl.Name;
								if (viewModeEl.Name.Equals("viewMode"))
								{
									FileFormatViewModeDTO viewMode;
									String viewModeNameValue = Utils.ParseOptionalString(viewModeEl.GetAttribute("name"), "");
									bool existingViewMode = false;
									// Every entry with a matching name is updated, and an
									// attribute left out keeps the entry's existing value.
									for (int i = 1; i <= viewModeList.Count; i++)
									{
										viewMode = (FileFormatViewModeDTO) viewModeList[i - 1];
										if (viewMode.Name == viewModeNameValue)
										{
											existingViewMode = true;
											viewMode.DisplayName = Utils.ParseOptionalString(viewModeEl.GetAttribute("displayName"), viewMode.DisplayName);
											viewMode.Frameset = Utils.ParseOptionalString(viewModeEl.GetAttribute("frameset"), viewMode.Frameset);
											viewMode.Description = Utils.ParseOptionalString(viewModeEl.GetAttribute("description"), viewMode.Description);
											viewModeList[i - 1] = viewMode;
										}
									}
									if (!existingViewMode)
									{
										viewMode = new FileFormatViewModeDTO();
										// A new view mode gets an empty string for each attribute
										// that is left out.
										viewMode.Name = Utils.ParseOptionalString(viewModeEl.GetAttribute("name"), "");
										viewMode.DisplayName = Utils.ParseOptionalString(viewModeEl.GetAttribute("displayName"), "");
										viewMode.Frameset = Utils.ParseOptionalString(viewModeEl.GetAttribute("frameset"), "");
										viewMode.Description = Utils.ParseOptionalString(viewModeEl.GetAttribute("description"), "");
										viewModeList.Add(viewMode);
									}
								}
							}
							format.ViewModes = (FileFormatViewModeDTO[]) viewModeList.ToArray(typeof(FileFormatViewModeDTO));
						}
						else if (propertyEl.Name.Equals("bsAdapter"))
						{
							format.BSAdapterClass = propertyEl.GetAttribute("class");
						}
						else if (propertyEl.Name.Equals("webAdapter"))
						{
							format.WebAdapterClass = propertyEl.GetAttribute("class");
						}
						else if (name.Equals("supportsDocumentMap"))
						{
							// Boolean.Parse accepts only "true" or "false" (any case, surrounding
							// whitespace allowed). Any other value, including the empty string
							// from a missing value attribute, throws FormatException and stops
							// loading.
							format.SupportsDocumentMap = Boolean.Parse(value);
						}
						else if (name.Equals("supportsRichTextEditing"))
						{
							format.SupportsRichTextEditing = Boolean.Parse(value);
						}
						else if (name.Equals("supportsCollaborativeEditing"))
						{
							format.SupportsCollaborativeEditing = Boolean.Parse(value);
						}
						else if (name.Equals("supportsHeadings"))
						{
							format.SupportsHeadings = Boolean.Parse(value);
						}
						else if (name.Equals("supportsParagraphIds"))
						{
							format.SupportsParagraphIds = Boolean.Parse(value);
						}
						else if (name.Equals("supportsFeedback"))
						{
							format.SupportsFeedback = Boolean.Parse(value);
						}
						else if (name.Equals("numericParagraphIds"))
						{
							format.NumericParagraphIds = Boolean.Parse(value);
						}
						else if (name.Equals("browserPlugin"))
						{
							format.BrowserPlugin = Boolean.Parse(value);
							
						}
						else if (name.Equals("canGetParagraphText"))
						{
							format.CanGetParagraphText = Boolean.Parse(value);
						}
						else if (name.Equals("requiresPreparation"))
						{
							format.RequiresPreparation = Boolean.Parse(value);
						}
						else if (name.Equals("implementsReconcileDownload"))
						{
							format.ImplementsReconcileDownload = Boolean.Parse(value);
						}
						else if (name.Equals("implementsOfflineDownload"))
						{
							format.ImplementsOfflineDownload = Boolean.Parse(value);
						}
						else if (name.Equals("implementsCompare"))
						{
							format.ImplementsCompare = Boolean.Parse(value);
						}
						else if (name.Equals("isImage"))
						{
							format.IsImage = Boolean.Parse(value);
						}
						else if (name.Equals("isEmbeddedPackage"))
						{
							format.IsEmbeddedPackage = Boolean.Parse(value);
						}
						else if (name.Equals("skipOleConversion"))
						{
							format.SkipOleConversion = Boolean.Parse(value);
						}
						else if (name.Equals("wrappedAsZipFile"))
						{
							format.WrappedAsZipFile = Boolean.Parse(value);
						}
						else if (name.Equals("useDefaultIcon"))
						{
							format.UseDefaultIcon = Boolean.Parse(value);
							// The icon name is only set when the flag is true, with "Default.ico"
							// as its fallback; a false value leaves any inherited IconFileName in
							// place.
							if (format.UseDefaultIcon)
							{
								format.IconFileName = Utils.ParseOptionalString(propertyEl.GetAttribute("iconFileName"), "Default.ico");
							}
						}
						else if (name.Equals("reconcileReportTemplate"))
						{
							format.ReconcileReportTemplate = value;
						}
						else if (name.Equals("extraJavascript"))
						{
							format.ExtraJavascript = value;
						}
						else if (name.Equals("commentSelector"))
						{
							format.CommentSelector = value;
						}
						else if (name.Equals("customProperties"))
						{
							// Each customProperties element is kept whole. Appending builds a new
							// array one longer, so the parent's array stays unchanged.
							if (format.CustomProperties == null)
							{
								format.CustomProperties = new XmlElement[] {propertyEl};
							}
							else
							{
								XmlElement[] copy = format.CustomProperties;
								format.CustomProperties = new XmlElement[copy.Length + 1];
								copy.CopyTo(format.CustomProperties, 0);
								format.CustomProperties[copy.Length] = propertyEl;
							}
						}
						else
						{
							// Any unrecognized property element name aborts loading the whole
							// configuration.
							throw new TaraException(Selnomex.Tara.BusinessServices.App_GlobalResources.BSResource.BSResource37 + name);
						}
					}

					format.FileExtensions = (string[]) fileExtensionList.ToArray(typeof(string));
					format.ContentTypes = (string[]) contentTypeList.ToArray(typeof(string));
					format.DefaultFormatContentTypes = (string[]) defaultFormatContentTypeList.ToArray(typeof(string));
					format.DefaultFormatFileExtensions = (string[]) defaultFormatFileExtList.ToArray(typeof(string));

					// Finalize the file format configuration record
					formatList.Add(format);
					// Registered only after all of its properties are applied, so later children
					// inherit complete settings. A repeated name replaces the cached entry and the
					// adapter, but formatList keeps both entries.
					cachedFormats[format.FormatName] = format;

					// BSAdapterClass may be inherited from the parent. An unresolvable type name
					// throws because throwOnError is true, and the class needs a public
					// parameterless constructor. Init then supplies the manager and the finished
					// format.
					BSFileFormatAdapter adapter = (BSFileFormatAdapter) Activator.CreateInstance(Type.GetType(format.BSAdapterClass, true));
					adapter.Init(_bsMgr, format);
					_ffAdapters[format.FormatName] = adapter;
				}
			}
			// Built once, after every format has loaded, in configuration order.
			_ffList = new FileFormatList((FileFormatDTO[]) formatList.ToArray(typeof(FileFormatDTO)));
		}
	}
}
