namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.MarkupBurners
{
    using System.Xml.Serialization;

    /// <summary>
    ///     Represents the details for an annotation.
    /// </summary>
    public class Annotation
    {
        /// <summary>
        ///     Gets or sets the unique ID for the annotation.
        /// </summary>
        [XmlAttribute(AttributeName = "uid")]
        public string Uid { get; set; }

        /// <summary>
        ///     Gets or sets the draw type of the comment.
        /// </summary>
        [XmlAttribute(AttributeName = "drawType")]
        public string DrawType { get; set; }

        /// <summary>
        ///     Gets or sets the x offset as a percent value relative to the image
        /// being annotated.
        /// </summary>
        [XmlAttribute(AttributeName = "x_percent")]
        public double XPercentage { get; set; }

        /// <summary>
        ///     Gets or sets the y offset as a percent value relative to the image
        /// being annotated.
        /// </summary>
        [XmlAttribute(AttributeName = "y_percent")]
        public double YPercentage { get; set; }

        /// <summary>
        ///     Gets or sets the height of the cropped area as a percent value
        /// relative to the image being annotated.
        /// </summary>
        [XmlAttribute(AttributeName = "height_percent")]
        public double HeightPercentage { get; set; }

        /// <summary>
        ///     Gets or sets the width of the cropped area as a percent value
        /// relaitive to the image being annotated.
        /// </summary>
        [XmlAttribute(AttributeName = "width_percent")]
        public double WidthPercentage { get; set; }

        /// <summary>
        ///     Gets or sets the comment category code.
        /// </summary>
        [XmlIgnore]
        public string CommentCategory { get; set; }
    }
}
