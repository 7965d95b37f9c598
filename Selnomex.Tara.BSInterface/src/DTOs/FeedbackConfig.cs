/*
 * Describes the feedback setup: an on/off switch and a list of feedback types. Each type carries
 * its adapters, render templates, styles, reply and like options, a length limit, a group type and
 * optional rating choices. FeedbackOptionDTO is one of those rating choices, with its name, title,
 * description and color.
 */
using System;
using System.Collections.Generic;

namespace Selnomex.Tara.BSInterface.DTOs
{        
    [Serializable]
    public class FeedbackConfigDTO
    {
        public bool IsFeebackEnabled;
        public FeedbackDTO Feedback;
    }

    [Serializable]
    public class FeedbackDTO
    {
        public FeedbackTypeDTO[] ListOfFeedbackTypeDTO;
    }

    public class FeedbackOptionDTO
    {
        public string Name;
        public string Title;
        public string Description;
        public string Color;
    }

    public class FeedbackTypeDTO
    {
        public string Name;
        public string Inherits;
        public string BsAdapter;
        public string WebAdapter;
        public string AjaxRefreshHandler;
        public string WordRenderXSL;
        public string ReconReportRenderXSL;
        public string TriggerStyle;
        public string Style;
        public string TableStyle;
		public string ParagraphStyle;
        public bool AllowReply;
        public int MaxLength;
        public bool EnableLike;
        public FeedbackTypeList GroupType;
        public List<FeedbackOptionDTO> Ratings;
        public string WordMLOutputStyle;
        public string WordMLNumberingOutputStyle;
    }
}
