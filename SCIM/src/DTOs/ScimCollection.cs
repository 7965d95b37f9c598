/*
 * Builds a SCIM list response that either wraps a whole list or cuts one page out of it. Schemas,
 * total, start index, page size and items serialize in that fixed order.
 */
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;

namespace SCIM.DTOs
{
    public class ScimCollection<TDto> : ScimDto
    {
        private const string Schema = "urn:ietf:params:scim:api:messages:2.0:ListResponse";
        /// <summary>
        /// A value of -1 means no total was fixed, so TotalResults falls back to the current item
        /// count.
        /// </summary>
        private readonly int _totalResults = -1;
        private List<TDto> _dtos;

        public ScimCollection() : base(Schema)
        {
            _dtos = new List<TDto>();
        }

        public ScimCollection(List<TDto> dtos) : base(Schema)
        {
            _dtos = dtos;
        }

        /// <summary>
        /// startIndex is 1-based. For example, with 10 items, startIndex 3 and count 5, 8 items
        /// remain from the start, so 5 items (indexes 2 to 6) are kept and the total stays 10. A
        /// count of -1 or above 8 keeps all 8. A startIndex below 1 or past the end makes GetRange
        /// throw.
        /// </summary>
        public ScimCollection(List<TDto> dtos, int startIndex, int count) : base(Schema)
        {
            _totalResults = dtos.Count;
            ItemsPerPage = (count > -1 && count <= dtos.Count - (startIndex - 1)) ? count : dtos.Count - (startIndex - 1);
            StartIndex = startIndex;
            dtos = dtos.GetRange(startIndex - 1, (count > -1 && count <= dtos.Count - (startIndex - 1)) ? count : dtos.Count - (startIndex - 1));
            _dtos = dtos;
        }

        [JsonProperty(Order = 2)]
        public int TotalResults => _totalResults > -1 ? _totalResults : _dtos.Count;

        [JsonProperty(Order = 3)]
        public int StartIndex { get; set; }

        [JsonProperty(Order = 4)]
        public int ItemsPerPage { get; set; }

        [JsonProperty(Order = 5, PropertyName = "Resources")]
        public IEnumerable<TDto> Resources => _dtos;

        /// <summary>
        /// Creates the list on demand, because the list constructor may have been handed null.
        /// </summary>
        public void Add(TDto dto)
        {
            if (_dtos == null)
            {
                _dtos = new List<TDto>();
            }

            _dtos.Add(dto);
        }
    }
}
