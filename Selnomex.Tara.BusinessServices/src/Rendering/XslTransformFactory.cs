using System.Collections.Generic;
using System.Xml.Xsl;

namespace Selnomex.Tara.BusinessServices.Rendering
{
    /// <summary>
    /// Cache class for XSLT templates
    /// </summary>
    public class XslTransformFactory
    {
        // XSLT template cache - stores the XSLT files by file name
        // (as transforms are thread-safe, read-only one instance is fine and only needs to be loaded once)
        readonly Dictionary<string, XslCompiledTransform> _transforms = new Dictionary<string, XslCompiledTransform>();

        /// <summary>
        /// Returns the compiled transform for a template, loading it on first use.
        /// </summary>
        public XslCompiledTransform GetXslTransform(string templateName)
        {
            // Note: this function must be thread-safe
            lock (_transforms)
            {
                XslCompiledTransform xform;
                // The whole lookup and load runs under the lock, so two threads asking for a new
                // template never compile it twice, but a slow load blocks every other lookup.
                if (_transforms.ContainsKey(templateName))
                {
                    xform = _transforms[templateName];
                }
                else
                {
                    xform = new XslCompiledTransform();
                    // XsltSettings(true, false) enables the document() function and disables
                    // embedded script; the resolver lets templates load relative includes and
                    // documents.
                    xform.Load(templateName, new XsltSettings(true, false), new System.Xml.XmlUrlResolver());

                    // Only a successful Load is cached, so a template that fails to load is
                    // retried on the next call.
                    _transforms[templateName] = xform;
                }

                // Return the renderer for the template that has just been found or created
                return xform;
            }
        }
    }
}
