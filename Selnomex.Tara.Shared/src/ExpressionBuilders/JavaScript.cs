/*
 * Builds a jQuery call chain as script text. Create(JQuery) starts it with $("selector") from the
 * selector's Query, and Create(string) starts from raw script. Each other method returns a new
 * instance with one call or property appended, so results are immutable and can be chained, e.g.
 * Get("#a").Wrap().Text() gives $("#a").text(). ToString returns Script as it is.
 */
namespace Selnomex.Tara.Shared.ExpressionBuilders
{
    public class JavaScript
    {
        public string Script { get; private set; }

        private JavaScript() { }

        public static JavaScript Create(JQuery jQuery)
        {
            return new JavaScript { Script = @"$(""" + jQuery.Query + @""")" };
        }

        public static JavaScript Create(string script)
        {
            return new JavaScript { Script = script };
        }

        public JavaScript Attribute(string attrName)
        {
            return new JavaScript { Script = Script + @".attr('" + attrName + @"')" };
        }

        public JavaScript Text()
        {
            return new JavaScript { Script = Script + ".text()" };
        }

        public JavaScript Focus()
        {
            return new JavaScript { Script = Script + ".focus()" };
        }

        /// <summary>
        /// Uses the other builder's bare Query, not its wrapped $() form, placed in single quotes.
        /// </summary>
        public JavaScript Closest(JQuery jQuery)
        {
            return new JavaScript { Script = Script + ".closest('" + jQuery.Query + "')" };
        }

        public JavaScript AddClass(string className)
        {
            return new JavaScript { Script = Script + ".addClass('" + className + "')" };
        }

        public JavaScript RemoveClass(string className)
        {
            return new JavaScript { Script = Script + ".removeClass('" + className + "')" };
        }

        /// <summary>
        /// A property, so no parentheses are added; the result stands for a number rather than a
        /// jQuery object.
        /// </summary>
        public JavaScript GetLength()
        {
            return new JavaScript { Script = Script + ".length" };
        }

        public override string ToString()
        {
            return Script;
        }

        public static implicit operator string(JavaScript javascript)
        {
            return javascript.ToString();
        }
    }
}
