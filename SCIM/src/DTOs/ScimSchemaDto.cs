/*
 * Describes SCIM schemas and their attributes for discovery. A schema has an id, name, description
 * and attribute list. Each attribute carries its type, cardinality, mutability, return and
 * uniqueness settings, plus nested sub-attributes.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace SCIM.DTOs
{
    public class ScimSchemaDto
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// The list is get-only and pre-created, so attributes are added to it rather than
        /// assigned; the same holds for the three lists on ScimAttributeDto.
        /// </summary>
        public IList<ScimAttributeDto> Attributes { get; } = new List<ScimAttributeDto>();
    }

    public class ScimAttributeDto
    {
        /// <summary>
        /// With the app's StringEnumConverter, these enums serialize as camel-case names rather
        /// than numbers, for example DateTime as "dateTime" and ReadOnly as "readOnly".
        /// </summary>
        public enum ScimAttributeTypeEnum
        {
            String = 0,
            Boolean = 1,
            Decimal = 2,
            Integer = 3,
            DateTime = 4,
            Reference = 5,
            Complex = 6
        }

        public enum ScimAttributeMutabilityEnum
        {
            ReadOnly = 0,
            ReadWrite = 1,
            Immutable = 2,
            WriteOnly = 3
        }

        public enum ScimAttributeReturnedEnum
        {
            Always = 0,
            Never = 1,
            Default = 2,
            Request = 3
        }

        public enum ScimAttributeUniquenessEnum
        {
            None = 0,
            Server = 1,
            Global = 2
        }

        public string Name { get; set; }
        public ScimAttributeTypeEnum Type { get; set; }
        public bool MultiValued { get; set; }
        public string Description { get; set; }
        public bool Required { get; set; }
        public List<string> CanonicalValues { get; } = new List<string>();
        public bool CaseExact { get; set; }
        public ScimAttributeMutabilityEnum Mutability { get; set; }
        public ScimAttributeReturnedEnum Returned { get; set; }
        public ScimAttributeUniquenessEnum Uniqueness { get; set; }
        /// <summary>
        /// Each sub-attribute is a full ScimAttributeDto, so nesting can go to any depth.
        /// </summary>
        public List<ScimAttributeDto> SubAttributes { get; } = new List<ScimAttributeDto>();
        public List<string> ReferenceTypes { get; } = new List<string>();
    }
}
