using System;
using System.Reflection;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using System.Xml;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;

namespace Selnomex.Tara.TaraWeb.Code
{
    /**
     * This converter is useful for arbitrary classes whose fields should be
     * "flattened" out to XML elements.  It currently handles:
     *     int
     *     bool
     *     float
     *     string
     *     DateTime
     */
    public class DTOToXml
    {
        private AppManager _appMgr;
        private LoginContext _loginContext;

        /// <summary>
        /// Login context decides date display format in ConvertToString.
        /// </summary>
        public DTOToXml(AppManager appMgr, LoginContext loginContext)
        {
            _appMgr = appMgr;
            _loginContext = loginContext;
        }

        /**
         * Serializes the fields of a CommentDTO as an XML element.  Fields include:
         * - all integer, string fields
         * - CreateDateISO8601 and UpdateDateISO8601.  (These are the original CreateDate
         *   and UpdateDate fields converted to ISO8601 format.)
         * - excludes the SubjectDTO field, which should be post-processed separately.
         */
        public XmlElement Serialize(CommentDTO obj, XmlDocument doc, String elementName)
        {
            DTOWrapperContext dtoWrapperCtx = new DTOWrapperContext(_loginContext, _appMgr);

            XmlElement element = this.Serialize((object)obj, doc, elementName);
            // The generic pass writes SubjectDTO as an empty attribute, because ConvertToString
            // maps null to "".
            element.RemoveAttribute("SubjectDTO");
            element.SetAttribute("CreateDateISO8601", Utils.FormatDateISO8601(obj.CreateDate));
            element.SetAttribute("UpdateDateISO8601", Utils.FormatDateISO8601(obj.UpdateDate));
            element.SetAttribute("ParagraphTextMarkup",
                CommentDTOWrapper.GetParagraphTextMarkup(obj, dtoWrapperCtx));

            return element;
        }

        /**
         * Serializes the fields of a SubjectDTO as an XML element.  Fields include:
         * - all integer, string fields, 
         * - FullName
         * - Initials
         */
        public XmlElement Serialize(SubjectDTO obj, XmlDocument doc, String elementName)
        {
            XmlElement element = this.Serialize((object)obj, doc, elementName);
            // Added on top of the generic fields, derived from FullName.
            element.SetAttribute("Initials", SharedUtils.GetInitials(obj.FullName));

            return (element);
        }

        /**
         * Generic method that serializes an arbitrary object to an XML element.
         */
        public XmlElement Serialize(object obj, XmlDocument doc, String elementName)
        {
            XmlElement element = doc.CreateElement(elementName);
            // Only public instance fields are read; properties are ignored.
            foreach (FieldInfo fi in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {

                String s = ConvertToString(fi.GetValue(obj));
                // Unsupported types return null and are skipped, but null values become an empty
                // attribute.
                if (s != null)
                {
                    element.SetAttribute(fi.Name, s);
                }
            }

            return element;
        }

        private String ConvertToString(Object obj)
		{
			if (obj == null)
			{
				return "";
			}
            else if (obj is DateTime)
            {
                // DateTime is formatted for display per login context, not in a fixed format.
                return _appMgr.FormatDateForDisplay(_loginContext, (DateTime) obj, true);
            }
			else if (obj is string || obj is int || obj is float || obj is bool)
			{
				return obj.ToString();
			}

			return null;
		}
    }
}
