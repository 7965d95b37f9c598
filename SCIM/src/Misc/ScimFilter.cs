/*
 * Parses a simple SCIM filter of the form field, operator, value into three parts, and lists the
 * operator codes as constants.
 */
using System;

namespace SCIM.Misc
{
    public class ScimFilter
    {
        public const string Contains = "co";
        public const string Equals = "eq";
        public const string NotEqual = "ne";
        public const string StartsWith = "sw";
        public const string EndsWith = "ew";
        public const string Present = "pr";
        public const string GreaterThan = "gt";
        public const string GreaterThanOrEqual = "ge";
        public const string LessThan = "lt";
        public const string LessThanOrEqual = "le";
        public const string None = "NONE";

        /// <summary>
        /// Operator "NONE" marks that no filter was given.
        /// </summary>
        public ScimFilter()
        {
            Operator = None;
        }

        /// <summary>
        /// Splits on the first two spaces only, so 'userName eq "John Smith"' gives field
        /// "username", operator "eq" and value John Smith with the quotes removed. Field and
        /// operator are lowercased, but the value keeps its case. Blank input leaves all three
        /// properties null. Fewer than three parts throws ScimFilterException. A value of *, quoted
        /// or not, becomes empty.
        /// </summary>
        public ScimFilter(string filter)
        {
            if (string.IsNullOrWhiteSpace(filter))
            {
                return;
            }

            var parts = filter.Split(new[] {' '}, 3);

            if (parts.Length != 3)
            {
                throw new ScimFilterException("Filter is invalid");
            }

            Field = parts[0].ToLower();
            Operator = parts[1].ToLower();
            Value = parts[2];

            if (Value.StartsWith("\"") && Value.EndsWith("\""))
            {
                Value = Value.Substring(1, Value.Length - 2);
            }

            if (Value == "*")
            {
                Value = string.Empty;
            }
        }

        public string Field { get; private set; }

        public string Operator { get; private set; }

        public string Value { get; }
    }
}
