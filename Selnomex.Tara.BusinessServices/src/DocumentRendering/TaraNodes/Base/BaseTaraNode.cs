/*
 * Base for Tara XML nodes: each is an XElement in the "solratia:tara" namespace whose properties
 * keep their values as unnamespaced attributes on the element itself.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Selnomex.Tara.BusinessServices.DocumentRendering.Readers;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Shared.FileFormats;

namespace Selnomex.Tara.BusinessServices.DocumentRendering.TaraNodes.Base
{
    public abstract class BaseTaraNode : XElement
    {
        public static readonly XNamespace TaraNamespace = "solratia:tara";

        protected BaseTaraNode(XName fullName) : base(fullName)
        {
        }

        /// <summary>
        /// CallerMemberName names the attribute after the calling member, so the property
        /// ParagraphId reads attribute "ParagraphId". A missing attribute yields null.
        /// </summary>
        protected string GetAttributeValue([CallerMemberName] string attributeName = "")
        {
            var attribute = this.Attribute(attributeName);

            if (attribute != null)
            {
                return attribute.Value;
            }

            return null;
        }

        /// <summary>
        /// Adds the attribute when it is absent and overwrites it otherwise. A null value throws
        /// ArgumentNullException in either branch.
        /// </summary>
        protected void SetAttributeValue(string value, [CallerMemberName] string attributeName = "")
        {
            var attribute = this.Attribute(attributeName);
            if (attribute == null)
            {
                attribute = new XAttribute(attributeName, value);
                this.Add(attribute);
            }
            else
            {
                attribute.SetValue(value);
            }
        }

        /// <summary>
        /// Deletes the attribute named after the caller and does nothing when that attribute is
        /// absent.
        /// </summary>
        protected void RemoveAttribute(string value, [CallerMemberName] string attributeName = "")
        {
            var attribute = this.Attribute(attributeName);
            if (attribute != null)
            {
                attribute.Remove();
            }
        }
    }
}
