/*
 * Builds XPath expression text immutably: each step returns a new XPath with Expression extended,
 * and the null Expression left by Get() counts as empty. Path steps add separators or axes, and
 * predicate steps add a bracketed filter to the last step. Example:
 * Get().Any().Element("div").HasClass("x").First() gives //div[contains(concat(' ',
 * normalize-space(@class), ' '), ' x ')][1]. ToString returns Expression as it is.
 */
namespace Selnomex.Tara.Shared.ExpressionBuilders
{
    public class XPath
    {
        public string Expression { get; private set; }

        private XPath() { }

        public static XPath Get()
        {
            return new XPath();
        }

        public static XPath Get(string expression)
        {
            return new XPath { Expression = expression };
        }

        /// <summary>
        /// Any followed by Element("a") gives "//a".
        /// </summary>
        public XPath Any()
        {
            return new XPath { Expression = Expression + @"//" };
        }

        public XPath Element(string tagName)
        {
            return new XPath { Expression = Expression + tagName };
        }

        public XPath ElementId(string id)
        {
            return new XPath { Expression = Expression + @"[@id='" + id + @"']" };
        }

        public XPath HasAttribute(string attributeName, string attributeValue, bool addQuotes = true)
        {
            var quote = addQuotes ? @"'" : string.Empty;
            return new XPath { Expression = Expression + @"[@" + attributeName + "=" + quote + attributeValue + quote + @"]" };
        }

        /// <summary>
        /// The axis methods below add no separator, so Has() goes between an element and an axis,
        /// e.g. Any().Element("div").Has().Children("span") gives //div/child::span.
        /// </summary>
        public XPath Has()
        {
            return new XPath { Expression = Expression + @"/" };
        }

        public XPath Children(string tagName)
        {
            return new XPath { Expression = Expression + @"child::" + tagName };
        }

        public XPath Children()
        {
            return new XPath { Expression = Expression + @"child::*" };
        }

        public XPath Parent()
        {
            return new XPath { Expression = Expression + @".." };
        }

        public XPath Ancestors(string tagName)
        {
            return new XPath { Expression = Expression + @"ancestor::" + tagName };
        }

        public XPath Ancestors()
        {
            return new XPath { Expression = Expression + @"ancestor::*" };
        }

        public XPath Descendants(string tagName)
        {
            return new XPath { Expression = Expression + @"descendant::" + tagName };
        }

        public XPath Descendants()
        {
            return new XPath { Expression = Expression + @"descendant::*" };
        }

        /// <summary>
        /// The class value is space-normalised and padded on both sides, so a name matches only as
        /// a whole token: " btn-x " does not contain " btn ".
        /// </summary>
        public XPath HasClass(string className)
        {
            return new XPath { Expression = Expression + @"[contains(concat(' ', normalize-space(@class), ' '), ' " + className + @" ')]" };
        }

        public XPath HasText(string text)
        {
            // XPath has no escape inside a literal, so text with an apostrophe is quoted with
            // double quotes instead.
            var quote = text != null && text.Contains("'") ? "\"" : "'";
            return new XPath { Expression = Expression + @"[contains(text(), " + quote + text + quote + @")]" };
        }

        /// <summary>
        /// Positions are 1-based, so Nth(1) gives the same text as First(). The predicate applies
        /// per parent; Wrap().First() gives (//div)[1], the first match in the whole result.
        /// </summary>
        public XPath First()
        {
            return new XPath { Expression = Expression + @"[1]" };
        }

        public XPath Nth(int n)
        {
            return new XPath { Expression = string.Format("{0}[{1}]", Expression, n) };
        }

        public XPath Last()
        {
            return new XPath { Expression = Expression + @"[last()]" };
        }

        public XPath GetText()
        {
            return new XPath { Expression = @"(" + Expression + ").Text" };
        }

        /// <summary>
        /// Parentheses let a following predicate index the whole result set.
        /// </summary>
        public XPath Wrap()
        {
            return new XPath { Expression = @"(" + Expression + @")" };
        }

        public override string ToString()
        {
            return Expression;
        }

        public static implicit operator string(XPath xPath)
        {
            return xPath.ToString();
        }
    }
}
