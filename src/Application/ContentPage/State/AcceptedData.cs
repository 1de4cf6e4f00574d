/*
 * Holds one data entry of an accepted document (id, label, type and items) and copies it into the
 * AcceptedDataDto shape used inside AcceptedDocumentDto.
 */
#nullable enable
using System.Collections.Generic;
using System.Linq;
using zalsaRel.SignInApp.WebApi.Dto.Backend.VisitorInfo;

namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.State
{
    public class AcceptedData
    {
        public int? Id { get; set; }
        public string? Label { get; set; }
        public DataType Type { get; set; }
        public IEnumerable<DataItem>? Items { get; set; }

        /// <summary>
        /// Items are projected lazily with Select, so each DataItemDto is built only when the DTO
        /// is enumerated; null Items stays null rather than becoming empty.
        /// </summary>
        public static AcceptedDataDto ToAcceptedDataDto(AcceptedData data)
        {
            return new AcceptedDataDto
            {
                Id = data.Id,
                Label = data.Label,
                Type = data.Type,
                Items = data.Items?.Select(item => new DataItemDto
                {
                    Id = item.Id,
                    Label = item.Label,
                    Value = item.Value
                })
            };
        }
    }
}
