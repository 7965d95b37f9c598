/*
 * Holds the XML-serialized settings for a server: admin login, document-type-to-action mappings,
 * default role, exit points, checkin options and embed-review switches. XmlSerializer attributes
 * set the element shape.
 */
using Selnomex.Tara.BSInterface.DTOs;
using System;
namespace Selnomex.Tara.SystemConnectorCommon
{
    public class DocTypeMapping
    {
        public string DocType;
        public string Action;
    }

    /// <summary>
	/// Exit points available for custom server configurations
	/// </summary>
    public class ExitPoints
    {
        /// <summary>
        /// Each exit point list is written as an outer element named after the field, with one
        /// inner element of the same name for each string.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItem("GetDocument", typeof(string))]
        public string[] GetDocument;

        [System.Xml.Serialization.XmlArrayItem("AddParticipant", typeof(string))]
        public string[] AddParticipant;

        [System.Xml.Serialization.XmlArrayItem("CloseoutReview", typeof(string))]
        public string[] CloseoutReview;

        [System.Xml.Serialization.XmlArrayItem("Login", typeof(string))]
        public string[] Login;
    }

    public class BaseServerConfiguration
    {
        public ServerAdmin ServerAdmin;
        public DocTypeMapping[] DocTypeMapping;
        public string DefaultRole;

        /// <summary>
        /// IsNullable makes a null ExitPoints element be written with xsi:nil instead of being left
        /// out.
        /// </summary>
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public ExitPoints ExitPoints;
        /// <summary>
        /// Each array item is written as a CheckinOptions element.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItem("CheckinOptions", typeof(CheckinOptionDTO))]
        public CheckinOptionDTO[] CheckinOptions;
        public string[] AlwaysGet;

        //added bool values to control embed review feature setting
        public bool EmbedReview;
        public bool EmbedReviewUserSetting;
    }
}
