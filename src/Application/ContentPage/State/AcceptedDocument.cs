/*
 * Describes a document the visitor accepted, with its entered data, version and signed flag, and
 * maps it to AcceptedDocumentDto for the outgoing visitor DTO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zalsaRel.SignInApp.WebApi.Dto.Backend.VisitorInfo;

namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.State
{
    public class AcceptedDocument
    {
        public int Id { get; set; }
        public Guid Uid { get; set; }
        public IEnumerable<AcceptedData> Data { get; set; } = new List<AcceptedData>(0);

        public string VersionUid { get; set; }

        public bool IsSigned { get; set; }

        /// <summary>
        /// Data is mapped lazily through AcceptedData.ToAcceptedDataDto; a Data set to null gives
        /// null in the DTO, while the default empty list gives an empty sequence.
        /// </summary>
        public static AcceptedDocumentDto ToAcceptedDocumentDto(AcceptedDocument document)
        {
            return new AcceptedDocumentDto
            {
                Id = document.Id,
                Uid = document.Uid,
                VersionUid = document.VersionUid,
                Data = document.Data?.Select(AcceptedData.ToAcceptedDataDto),
                IsSigned = document.IsSigned
            };
        }
    }
}
