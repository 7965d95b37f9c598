using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace AuthLib.TaraWS
{
    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public enum FeedbackTypeList
    {
        None,

        Rating,

        Bullet,
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public enum FormulaType
    {
        NONE,

        STANDALONE,

        MASTER,

        REFERENCE,
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public enum ObjectType
    {
        REVIEW,

        SUBJECT,

        WORKGROUP,

        REVIEWTYPE,

        USERTYPE,
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public enum OfflineReviewCommentSyncError
    {
        NONE = 0,

        PARAGRAPH_ID_NOT_FOUND = 1,

        EDITZONE_ERROR = 2,

        REVIEWZONE_ERROR = 3,
    }
}
