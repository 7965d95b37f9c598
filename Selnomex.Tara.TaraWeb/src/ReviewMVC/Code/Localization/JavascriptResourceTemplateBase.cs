using System;
using System.Globalization;
using System.Text;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Code.Localization
{
    /// <summary>
    /// Base of the text template: collects the written text and turns values into text with the
    /// invariant culture.
    /// </summary>
    public class JavascriptResourceTemplateBase
    {
        private StringBuilder _generationEnvironment;
        private readonly ToStringInstanceHelper _toStringHelper = new ToStringInstanceHelper();

        protected StringBuilder GenerationEnvironment
        {
            get { return _generationEnvironment ?? (_generationEnvironment = new StringBuilder()); }
        }

        public ToStringInstanceHelper ToStringHelper
        {
            get { return _toStringHelper; }
        }

        public void Write(string textToAppend)
        {
            if (!string.IsNullOrEmpty(textToAppend))
            {
                GenerationEnvironment.Append(textToAppend);
            }
        }

        public class ToStringInstanceHelper
        {
            /// <summary>
            /// A value with a ToString(IFormatProvider) is written with the invariant culture, any
            /// other with its plain ToString.
            /// </summary>
            public string ToStringWithCulture(object objectToConvert)
            {
                if (objectToConvert == null)
                {
                    throw new ArgumentNullException("objectToConvert");
                }
                var formattable = objectToConvert as IFormattable;
                return formattable != null
                    ? formattable.ToString(null, CultureInfo.InvariantCulture)
                    : objectToConvert.ToString();
            }
        }
    }
}
