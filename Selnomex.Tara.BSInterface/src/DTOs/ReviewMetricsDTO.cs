using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace Selnomex.Tara.BSInterface.DTOs
{
    /// <summary>
    /// The class ReviewMetricsDTO is the data transfer object for internal usage. 
    /// </summary>
    [XmlInclude(typeof(NullDefinition))]
    [XmlInclude(typeof(StringDefinition))]
    [XmlInclude(typeof(IntegerDefinition))]
    [XmlInclude(typeof(SelectionsDefinition))]
    [Serializable]
    public class ReviewMetricsDTO
    {
        /// <summary>
        /// Metric setup for one workgroup; Definition holds the type-specific validation rules.
        /// </summary>
        public int ObjectId { get; set; }
        public int Sequence { get; set; }
        public int WorkgroupId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsMandatory { get; set; }
        public ReviewMetricsType Type { get; set; }
        public ReviewMetricsDefinition Definition { get; set; }
    }

    /// <summary>
    /// Purpose: defines the metrics configuration so that review clients can build the appropriate UI for users to enter metrics values. 
    /// Can define other new class to represent definition for other data types.
    /// NOTE: use [XmlInclude] to include new type for serialization. XmlSerializer is used to convert object to string.
    /// </summary>
    [Serializable]
    public abstract class ReviewMetricsDefinition
    {
        /// <summary>
        /// Purpose: 
        /// 1) validate an input value using the type's definition, could be integer validation, string length validation
        /// 2) set the out param errorType base on the validation result
        /// </summary>
        public abstract bool Validate(string input, out ReviewMetricsErrorType errorType);

        /// <summary>
        /// Purpose: this method helps to place the boring initial config loading into one place, making the code cleaner.
        /// Call this method in the subclass' constructor with an xml string as parameter, and use the returned object to set the appropriate properties.
        /// </summary>
        protected object LoadConfig(string config)
        {
            using (var stringReader = new StringReader(config))
            {
                var serializer = new XmlSerializer(GetType());
                return serializer.Deserialize(stringReader);
            }
        }

        public virtual string Serialize()
        {
            // An empty namespace entry and an omitted declaration keep the stored XML to the bare
            // element, e.g. "<StringDefinition><MaxLength>10</MaxLength></StringDefinition>".
            var ns = new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty });
            var settings = new XmlWriterSettings
            {
                Indent = false,
                OmitXmlDeclaration = true
            };
            using (var stringWriter = new StringWriter())
            {
                using (var writer = XmlWriter.Create(stringWriter, settings))
                {
                    var serializer = new XmlSerializer(GetType());
                    serializer.Serialize(writer, this, ns);
                    // Read while the writer is still open; XmlWriter can buffer output, so text
                    // written last may be missing from this string until the writer is flushed or
                    // disposed.
                    return stringWriter.ToString();
                }
            }
        }
    }

    /// <summary>
    /// the obvious, for safe initialization
    /// </summary>
    [Serializable]
    public class NullDefinition : ReviewMetricsDefinition
    {
        /// <summary>
        /// Has no configuration to store, so it gives an empty string instead of XML.
        /// </summary>
        public override string Serialize()
        {
            return "";
        }

        /// <summary>
        /// Every input is rejected, so a metric that still has no real definition never passes
        /// validation.
        /// </summary>
        public override bool Validate(string input, out ReviewMetricsErrorType errorType)
        {
            errorType = ReviewMetricsErrorType.BadInput;
            return false;
        }
    }

    /// <summary>
    /// Purpose: defines the maximum length of the string
    /// </summary>
    [Serializable]
    public class StringDefinition : ReviewMetricsDefinition
    {
        public StringDefinition()
        {

        }

        public StringDefinition(string config)
        {
            // The config constructors copy values from the deserialized instance; when that is not
            // the expected type, the defaults stay.
            if (!(LoadConfig(config) is StringDefinition instance))
            {
                return;
            }
            MaxLength = instance.MaxLength;
        }

        /// <summary>
        /// With the default of 0, any non-empty string counts as too long.
        /// </summary>
        public int MaxLength { get; set; }

        public override bool Validate(string input, out ReviewMetricsErrorType errorType)
        {            
            // A null value passes; a value of exactly MaxLength characters passes.
            if (input != null && input.Length > MaxLength)
            {
                errorType = ReviewMetricsErrorType.TooLong;
                return false;
            }
            errorType = ReviewMetricsErrorType.Valid;
            return true; 
        }
    }

    /// <summary>
    /// Purpose: defines the minimum and/or maximum value of the integer
    /// </summary>
    [Serializable]
    public class IntegerDefinition : ReviewMetricsDefinition
    {
        public IntegerDefinition()
        {

        }

        public IntegerDefinition(string config)
        {
            if (!(LoadConfig(config) is IntegerDefinition instance))
            {
                return;
            }
            MaxValue = instance.MaxValue;
            MinValue = instance.MinValue;
        }

        public int? MaxValue { get; set; }

        public int? MinValue { get; set; }

        public override bool Validate(string input, out ReviewMetricsErrorType errorType)
        {
            // Either bound may be absent. With MinValue 1 and MaxValue 5, "0" and "6" are
            // OutOfRange and "3" is Valid.
            if (int.TryParse(input, out var intValue))
            {
                if (MinValue.HasValue && intValue < MinValue.Value)
                {
                    errorType = ReviewMetricsErrorType.OutOfRange;
                    return false;
                }
                if (MaxValue.HasValue && intValue > MaxValue.Value)
                {
                    errorType = ReviewMetricsErrorType.OutOfRange;
                    return false;
                }
            }
            else if (!string.IsNullOrEmpty(input))
            {
                errorType = ReviewMetricsErrorType.BadInput;
                return false;
            }

            errorType = ReviewMetricsErrorType.Valid;
            return true;
        }
    }

    /// <summary>
    /// Purpose: define the valid value base on options that pre-defined in the Selections property
    /// </summary>
    [Serializable]
    public class SelectionsDefinition : ReviewMetricsDefinition
    {
        public SelectionsDefinition()
        {

        }

        public SelectionsDefinition(string config)
        {
            if (!(LoadConfig(config) is SelectionsDefinition instance))
            {
                return;
            }
            // Copies into a new array; a missing list stays null.
            Selections = instance.Selections?.ToArray();
        }

        /// <summary>
        /// NOTE: Use XmlArray() and XmlArrayItem() to provide a better xml formatting when serializing using XmlSerializer.
        /// </summary>
        [XmlArray("Selections"), XmlArrayItem("Item")]
        public string[] Selections { get; set; }

        public override bool Validate(string input, out ReviewMetricsErrorType errorType)
        {
            // Exact, case-sensitive match. When Selections is null, any non-empty input throws
            // here.
            if (!string.IsNullOrEmpty(input) && !Selections.Contains(input))
            {
                errorType = ReviewMetricsErrorType.BadInput;
                return false;
            }
            errorType = ReviewMetricsErrorType.Valid;
            return true; 
        }
    }

    /// <summary>
    /// The contribution of this class' additional properties are ReviewId, ReviewMetricsId and MetricsValue
    /// </summary>
    [Serializable]
    public class ReviewMetricsValueDTO : ReviewMetricsDTO
    {
        public int ReviewId { get; set; }
        public int ReviewMetricsId { get; set; }
        public string MetricsValue { get; set; }

        /// <summary>
        /// Throws when Definition is null; use NullDefinition to get a safe rejection instead.
        /// </summary>
        public bool IsValidByDefinition(out ReviewMetricsErrorType errorType)
        {
            return Definition.Validate(MetricsValue, out errorType);
        }
    }
}
