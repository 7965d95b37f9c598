/*
 * Node of a category tree, holding a level name, the delimited path from the root down to it, and
 * its child nodes.
 */
using System.Collections.Generic;

namespace Selnomex.Tara.BusinessServices.CommentCategory {
    public class CommentCategory {
        public string Name { get; set; }
        public string FullPath { get; set; }
        public List<CommentCategory> CommentCategories { get; set; } = new List<CommentCategory>();
    }
}
