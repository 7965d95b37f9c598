/*
 * Writes a JavaScript snippet that creates the nested object path named by a dotted base name,
 * then assigns each resource string onto it. For base name A.B and resource Title, it emits guards
 * that create A (with var) and A.B when undefined. It then emits A.B.Title = followed by the
 * quoted value.
 */
#pragma warning disable 1591

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Code.Localization
{
    using System.Linq;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Class to produce the template output
    /// </summary>
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.TextTemplating", "15.0.0.0")]
    public class JavascriptResourceTemplate : JavascriptResourceTemplateBase
    {
#line hidden

        /// <summary>
        /// Create the template output
        /// </summary>
        public virtual string TransformText()
        {
            this.Write("\r\n\r\n\r\n");
 
    string cumulativeNamespace = ""; 
    bool isFirstNamespace = true; 

			this.Write("\r\n");
 // Each pass extends the dotted path by one segment, so every prefix is guarded before deeper
 // members are assigned.
 foreach(string ns in _namespaces) {
    cumulativeNamespace = string.IsNullOrEmpty(cumulativeNamespace)?
        ns : string.Format("{0}.{1}", cumulativeNamespace, ns);

			this.Write("\r\n   if (typeof ");
			this.Write(this.ToStringHelper.ToStringWithCulture(cumulativeNamespace));
			this.Write(" == \'undefined\') {\r\n   ");
 // Only the outermost name is declared with var; inner ones are properties of an object that
 // already exists.
 if(isFirstNamespace) { 
			this.Write("\t\tvar \r\n   ");
 } 
			this.Write("   ");
			this.Write(this.ToStringHelper.ToStringWithCulture(cumulativeNamespace));
			this.Write(" = {};             \r\n}\r\n\r\n");

            isFirstNamespace = false;
 } 

			this.Write("\r\n");
 foreach(KeyValuePair<string,string> resource in _resources) {
			this.Write("      ");
			this.Write(this.ToStringHelper.ToStringWithCulture(_baseName));
			this.Write(".");
			this.Write(this.ToStringHelper.ToStringWithCulture(resource.Key));
			this.Write(" = ");
			// Values are quoted for JavaScript, but keys are written raw, so they must already be
			// valid identifiers.
			this.Write(this.ToStringHelper.ToStringWithCulture(Common.Utils.QuoteForJavascript(resource.Value)));
			this.Write(" ;\r\n");
 } 
            return this.GenerationEnvironment.ToString();
        }
        
		Dictionary<string,string> _resources = null;
		public JavascriptResourceTemplate(string baseName, Dictionary<string,string> resources) {
			_baseName = baseName;
			_resources = resources;
			_namespaces = baseName.Split('.').ToList();
		}
		
		private string _baseName;
		private List<string> _namespaces;	
    }
}

#pragma warning restore 1591
