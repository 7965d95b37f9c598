/*
 * Turns flat delimited category strings into a tree of CommentCategory nodes and renders that tree
 * as nested HTML list items. Parse merges shared prefixes case-insensitively under a hidden root
 * node and returns only that root's children. ParseAsHtml walks those top-level nodes, and
 * ParseInnerHtml recurses into their children. GenerateStartTag builds each encoded opening tag,
 * which the callers later close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.BusinessServices.CommentCategory {
    public class CommentCategoryParser {

        public string Delimiter { get; }

        public CommentCategoryParser(string delimiter) {
            Delimiter = delimiter;
        }

        public CommentCategory[] Parse(IEnumerable<string> commentCategories) {
            // Throwaway root node whose children are the result, so null or empty input yields an
            // empty array.
            var result = new CommentCategory();

            if (commentCategories != null) {
                var delimiter = Delimiter;
                var normalizedCategories = commentCategories
                    .Select(c => StringUtils.NormalizeWhiteSpace(c, delimiter));
                foreach (var category in normalizedCategories) {
                    var categoryArray = category.Split(new[] { delimiter }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()).ToArray();

					var currentNode = result;
                    var fullPath = string.Empty;
                    foreach (var level in categoryArray) {
                        // FullPath is built from this input's own spelling of each level. For
                        // example, with delimiter "/", inputs "A/B" then "a/C" give one node "A"
                        // whose children have FullPath "A/B" and "a/C".
                        fullPath += fullPath == string.Empty ? level : delimiter + level;
                        // The case-insensitive lookup merges levels that differ only in case, and
                        // the first spelling seen becomes the node's Name.
                        var childNode = currentNode.CommentCategories.FirstOrDefault(
                            x => string.Equals(x.Name, level, StringComparison.InvariantCultureIgnoreCase)
                        );
                        if (childNode == null) {
                            childNode = new CommentCategory() {
                                Name = level,
                                FullPath = fullPath
                            };
                            currentNode.CommentCategories.Add(childNode);
                        }

                        currentNode = childNode;
                    }
                }
            }

            return result.CommentCategories.ToArray();
        }

        public string ParseAsHtml(IEnumerable<string> commentCategories) {

            var tree = Parse(commentCategories);
            var html = new StringBuilder();

            // Each opening tag is left open so that nested lists land inside the item before its
            // closing </li>.
            foreach (var category in tree) {
                var startTag = GenerateStartTag(category.Name, category.FullPath);
                html.Append(startTag);
                ParseInnerHtml(html, category);
                html.Append("</li>");
            }

            return html.ToString();
        }

        private void ParseInnerHtml(StringBuilder html, CommentCategory category) {
            if (category.CommentCategories.Any()) {

                // A nested <ul> is emitted only when the node has children, so leaves render as a
                // bare <li>…</li>.
                html.Append("<ul>");
                foreach (var subcategory in category.CommentCategories) {
                    var startTag = GenerateStartTag(subcategory.Name, subcategory.FullPath);
                    html.Append(startTag);
                    ParseInnerHtml(html, subcategory);
                    html.Append("</li>");
                }
                html.Append("</ul>");
            }
        }

        /// <summary>
        /// Both values are HTML-encoded, so name "A&amp;B" renders as "A&amp;amp;B". The tag is
        /// returned unclosed, and the caller appends any children and the closing &lt;/li&gt;.
        /// </summary>
        public string GenerateStartTag(string name, string fullPath) {
            // the value attribute in the HTML tag for (Blank) should not have full path
            fullPath = SharedUtils.IsBlankCategory(name) ? "" : HttpUtility.HtmlEncode(fullPath);
            name = HttpUtility.HtmlEncode(name);
            return $"<li data-dropdown-value=\"{fullPath}\">{name}";
        }
    }
}
