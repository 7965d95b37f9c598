/*
 * Builds jQuery selector text by chaining immutable steps: each method returns a new JQuery whose
 * Query is the old one with a fragment appended, so one instance can serve as a prefix for several
 * branches. The fragments appear in the order the calls are made. Wrap passes the selector to
 * JavaScript.Create, which puts it inside $("..."). ToString and both implicit conversions go
 * through Wrap, so converting to string gives that call, not the bare selector.
 */
namespace Selnomex.Tara.Shared.ExpressionBuilders
{
    public class JQuery
    {
        /// <summary>
        /// Get() leaves this null, and C# concatenation treats null as empty, so
        /// Get().Element("div") gives "div".
        /// </summary>
        public string Query { get; private set; }

        private JQuery() { }

        public static JQuery Get()
        {
            return new JQuery();
        }

        public static JQuery Get(string selector)
        {
            return new JQuery { Query = selector };
        }

        #region element

        /// <summary>
        /// The tag is appended with no separator, so it belongs at the start or right after
        /// HasChild or HasDescendant, e.g. Element("div").HasClass("x") gives "div.x".
        /// </summary>
        public JQuery Element(string tagName)
        {
            return new JQuery { Query = Query + tagName };
        }

        public JQuery ElementId(string id)
        {
            return new JQuery { Query = Query + @"#" + id };
        }

        #endregion

        #region attribute

        public JQuery HasAttributeEqualsTo(string attributeName, string attributeValue, bool addQuotes = true)
        {
            return HasAttribute(attributeName, attributeValue, addQuotes);
        }

        public JQuery HasAttributeStartsWith(string attributeName, string attributeValue, bool addQuotes = true)
        {
            return HasAttribute(attributeName, attributeValue, addQuotes, "^=");
        }

        public JQuery HasAttributeEndsWith(string attributeName, string attributeValue, bool addQuotes = true)
        {
            return HasAttribute(attributeName, attributeValue, addQuotes, "$=");
        }

        /// <summary>
        /// Shared by the three public attribute methods, e.g. ("id", "btn", true, "^=") gives
        /// "[id^='btn']", and addQuotes false gives "[id^=btn]".
        /// </summary>
        private JQuery HasAttribute(string attributeName, string attributeValue, bool addQuotes = true, string operatorSign = "=")
        {
            var quote = addQuotes ? @"'" : string.Empty;
            return new JQuery { Query = Query + @"[" + attributeName + operatorSign + quote + attributeValue + quote + @"]" };
        }

        #endregion
        
        #region selector

        /// <summary>
        /// Only a combinator; an element or filter step must follow.
        /// </summary>
        public JQuery HasChild()
        {
            return new JQuery { Query = Query + " > " };
        }

        public JQuery HasDescendant()
        {
            return new JQuery { Query = Query + " " };
        }

        public JQuery HasClass(string className)
        {
            return new JQuery { Query = Query + @"." + className };
        }

        public JQuery HasData(string dataAttributeName)
        {
            return new JQuery { Query = Query + @":data(" + dataAttributeName + ")" };
        }

        public JQuery HasText(string text)
        {
            // Backslashes are doubled before apostrophes are escaped, so the backslash added for
            // an apostrophe is not doubled again: "it's" becomes :contains('it\'s'). Null counts
            // as empty text.
            var escaped = (text ?? string.Empty).Replace(@"\", @"\\").Replace(@"'", @"\'");
            return new JQuery { Query = Query + @":contains('" + escaped + "')" };
        }

        public JQuery IsVisible()
        {
            return new JQuery { Query = Query + @":visible" };
        }

        public JQuery IsEnabled()
        {
            return new JQuery { Query = Query + ":enabled" };
        }

        public JQuery IsSelected()
        {
            return new JQuery { Query = Query + ":selected" };
        }

        public JQuery First()
        {
            return new JQuery { Query = Query + ":first" };
        }

        public JQuery Last()
        {
            return new JQuery { Query = Query + ":last" };
        }

        #endregion

        public JavaScript Wrap()
        {
            return JavaScript.Create(this);
        }

        /// <summary>
        /// Get("#a").ToString() gives $("#a"); use Query for the bare selector.
        /// </summary>
        public override string ToString()
        {
            return Wrap().ToString();
        }

        public static implicit operator string(JQuery jQuery)
        {
            return jQuery.ToString();
        }

        public static implicit operator JavaScript(JQuery jQuery)
        {
            return jQuery.Wrap();
        }
    }
}
