/*
 * Maps the columns of a metrics record onto typed properties and builds the DTO itself instead of
 * going through the base conversion. The new() constraint is what lets GetDto create a TDto
 * directly. The stored Type then picks which definition class reads the raw Definition text, so
 * Type and Definition must agree for the DTO to describe the metric correctly.
 */
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    /// <summary>
    /// Shared fields for metric definitions and metric values. The DTO is built by hand, with
    /// Definition parsed according to Type.
    /// </summary>
    public abstract class ReviewMetricsBase<TDto> : BusinessObject where TDto: ReviewMetricsDTO, new()
    {
        protected ReviewMetricsBase()
        {
            _dtoType = typeof(TDto);
        }

        public int WorkgroupId
        {
            get => getIntProperty("WorkgroupId");
            set => setProperty("WorkgroupId", value);
        }

        public int Sequence
        {
            get => getIntProperty("Sequence");
            set => setProperty("Sequence", value);
        }

        public string Name
        {
            get => getProperty("Name");
            set => setProperty("Name", value);
        }

        public string Description
        {
            get => getProperty("Description");
            set => setProperty("Description", value);
        }

        public bool IsMandatory
        {
            get => getBoolProperty("IsMandatory");
            set => setProperty("IsMandatory", value);
        }

        public ReviewMetricsType Type
        {
            // Stored as an int; unknown values fall through to NullDefinition in GetDto.
            get => (ReviewMetricsType)getIntProperty("Type");
            set => setProperty("Type", (int)value);
        }

        public string Definition
        {
            get => getProperty("Definition");
            set => setProperty("Definition", value);
        }

        /// <summary>
        /// base.GetDto is not called here, so the DTO holds only the seven fields set in the
        /// initializer plus Definition. Any property added to this class must be copied here by
        /// hand or it will not reach the DTO.
        /// </summary>
        public override object GetDto()
        {
            var result = new TDto
            {
                ObjectId = ObjectId,
                Sequence = Sequence,
                WorkgroupId = WorkgroupId,
                Name = Name,
                Description = Description,
                IsMandatory = IsMandatory,
                Type = Type
            };

            // Each case passes the raw Definition string to a parsing class. For example, a record
            // whose Type is Integer gets an IntegerDefinition built from its Definition text. Type
            // is matched on its enum value, so changing the stored int changes which parser runs.
            switch (Type)
            {
                case ReviewMetricsType.String:
                    result.Definition = new StringDefinition(Definition);
                    break;
                case ReviewMetricsType.Integer:
                    result.Definition = new IntegerDefinition(Definition);
                    break;
                case ReviewMetricsType.Selection:
                    result.Definition = new SelectionsDefinition(Definition);
                    break;
                default:
                    result.Definition = new NullDefinition();
                    break;
            }

            return result;
        }
    }
}
