/*
 * Holds per-culture branding read from a web-extensions XML document and returns the logo or
 * login-page entry for the current culture. Load must run before the getters. It takes each child
 * of webExtensions whose name starts with "branding", derives a lowercase culture key from the
 * text after the first dot, and stores one record per key. The getters walk the culture ancestry
 * from Utils.ListCultureAncestry in reverse order and use the first key that has a record.
 */
using System.Collections.Generic;
using System.Xml;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.TaraWeb.Code
{
	public class SimpleBranding
	{
		class SingleCultulreBranding
		{
			public TaraWebExtensionEntryDTO logo;
			public TaraWebExtensionEntryDTO loginPage;
		}

		/// <summary>
		/// Keys are lowercase culture names; an element named just "branding" is stored under the
		/// empty key.
		/// </summary>
		Dictionary<string, SingleCultulreBranding> _allCultureBranding =
			new Dictionary<string, SingleCultulreBranding>();

		const string REBRAND_LOGO = "logo";
		const string REBRAND_LOGIN_PAGE = "loginpage";

		public void Load(XmlDocument domTaraWebExtension)
		{
			foreach(XmlNode node in domTaraWebExtension.SelectNodes("webExtensions/*[starts-with(name(),'branding')]"))
			{
				string culture = GetCultureFromNodeName(node.Name);
				// Keys are compared after lowercasing, so "branding.EN" followed by "branding.en"
				// also throws here.
				if(_allCultureBranding.ContainsKey(culture))
				{
					throw new TaraException("web extensions contains duplicate branding for culture \"" + culture + "\"");
				}

				SingleCultulreBranding brandingForCulture = GetBrandingForCulture(node);
				_allCultureBranding[culture] = brandingForCulture;
			}
		}

		SingleCultulreBranding GetBrandingForCulture(XmlNode node)
		{
			SingleCultulreBranding ret = new SingleCultulreBranding();
			// A missing child element is passed as null, so that field of the record ends up null.
			ret.logo = getTaraWebExtensionsBranding((XmlElement)node.SelectSingleNode(REBRAND_LOGO), REBRAND_LOGO);
			ret.loginPage = getTaraWebExtensionsBranding((XmlElement)node.SelectSingleNode(REBRAND_LOGIN_PAGE), REBRAND_LOGIN_PAGE);
			return ret;
		}

		string GetCultureFromNodeName(string s)
		{
			// Example: "branding.fr-CA" gives "fr-ca", "branding.a.b" gives "a.b", and "branding"
			// with no dot gives "".
			int i = s.IndexOf(".");
			if (-1 == i)
			{
				return "";
			}
			return s.Substring(i + 1).ToLower();
		}

		public TaraWebExtensionEntryDTO GetLogoForCurrentCulture()
		{
			SingleCultulreBranding brandingForCurrentCulture = GetBrandingForCurrentCulture();
			if(null == brandingForCurrentCulture)
			{
				// Null means no culture in the ancestry has branding; a record can also exist with
				// a null logo.
				return null;
			}
			return brandingForCurrentCulture.logo;
		}

		public TaraWebExtensionEntryDTO GetLoginPageForCurrentCulture()
		{
			SingleCultulreBranding brandingForCurrentCulture = GetBrandingForCurrentCulture();
			if(null == brandingForCurrentCulture)
			{
				return null;
			}
			return brandingForCurrentCulture.loginPage;
		}

		SingleCultulreBranding GetBrandingForCurrentCulture()
		{
			List<string> cultures = Utils.ListCultureAncestry();
			// The ancestry list is reversed, so its last entry is tried first; each name is
			// lowercased to match the keys stored by Load.
			cultures.Reverse();
			foreach(var culture in cultures)
			{
				var cult = culture.ToLower();
				if(_allCultureBranding.ContainsKey(cult))
				{
					return _allCultureBranding[cult];
				}
			}

			return null;
		}

		/// <summary>
		/// Returns an entry only when it carries content, otherwise null. For the logo, an "a"
		/// child must exist, but the whole inner XML of the element is stored. For the login page,
		/// the inner XML of the title and boilerplate children is stored, and either one being
		/// non-empty is enough. Any other rebrand value yields null.
		/// </summary>
		public TaraWebExtensionEntryDTO getTaraWebExtensionsBranding(XmlElement controlElement, string rebrand)
		{
			if (controlElement == null)
				return null;
			bool hasValue = false;
			TaraWebExtensionEntryDTO taraWebExtensionEntryDTO = new TaraWebExtensionEntryDTO();
			taraWebExtensionEntryDTO.controlElement = controlElement;
			XmlNode aiNode;

			//if rebrand = logo
			if (rebrand == REBRAND_LOGO)
			{
				aiNode = controlElement.SelectSingleNode("a");
				if (null != aiNode)
				{
					taraWebExtensionEntryDTO.rebrandLogo = controlElement.InnerXml.ToString();
					hasValue = !(Utils.StringIsEmpty(taraWebExtensionEntryDTO.rebrandLogo));
				}
			}

			//if rebrand = login_page
			if (rebrand == REBRAND_LOGIN_PAGE)
			{
				aiNode = controlElement.SelectSingleNode("title");
				if (null != aiNode)
				{
					taraWebExtensionEntryDTO.screenTitle = aiNode.InnerXml.ToString();
					hasValue = !(Utils.StringIsEmpty(taraWebExtensionEntryDTO.screenTitle));
				}

				aiNode = controlElement.SelectSingleNode("boilerplate");
				if (null != aiNode)
				{
					taraWebExtensionEntryDTO.rebrandLoginPage = aiNode.InnerXml.ToString();
					// A non-empty title already counts as content, so an empty boilerplate does
					// not undo it.
					if (hasValue == false)
					{
						hasValue = !(Utils.StringIsEmpty(taraWebExtensionEntryDTO.rebrandLoginPage));
					}
				}
			}

			if (hasValue == true)
				return taraWebExtensionEntryDTO;
			else
				return null;
		}

	}
}
