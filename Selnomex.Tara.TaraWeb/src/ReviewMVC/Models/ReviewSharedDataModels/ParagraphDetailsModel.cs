/*
 * Layout model for paragraph details, with feature flags and comment status codes as key and value
 * string pairs.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class ParagraphDetailsModel : LayoutModel
    {
        public bool CommentNumberEnabled { get; set; }
        public bool AgreeDisagreeEnabled { get; set; }
        public bool DebugMode { get; set; }
        public bool IsOfflineMode { get; set; }        
        public IEnumerable<KeyValuePair<string, string>> CommentStatusCodes { get; set; }
    }
}
