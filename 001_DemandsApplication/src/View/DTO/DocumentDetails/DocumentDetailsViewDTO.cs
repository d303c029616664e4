/*
 * Aggregates a document with its signature slots grouped by kind, implementation tasks, note
 * sticker, available commands and queries, discussion counters, tags, diff and editor profile.
 * Commands are typed as the abstract DocumentCommandViewDTO, so each entry is a concrete command
 * subclass whose Type names its domain command. The constructor creates every list and the tags
 * object, while Document, NoteSticker, Diff and EditorProfile stay null until assigned.
 */
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Diff;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Signatures;
using Demands.Application.View.DTO.User;
using System;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.DocumentDetails
{
    public class DocumentDetailsViewDTO : ViewDTO
    {
        public DocumentViewDTO Document { get; set; }

        /// <summary>
        /// The six slot lists share the base slot type, so any of them can hold any slot subclass;
        /// nothing here checks which kind of slot goes into which list.
        /// </summary>
        public List<BaseSignatureSlotViewDTO> Approvement { get; set; }

        public List<BaseSignatureSlotViewDTO> Acquaintance { get; set; }

        public List<BaseSignatureSlotViewDTO> PersonalAcquaintance { get; set; }

        public List<BaseSignatureSlotViewDTO> Implementation { get; set; }

        public List<BaseSignatureSlotViewDTO> Empowerment { get; set; }

        public List<BaseSignatureSlotViewDTO> Preapprovement { get; set; }

        public List<ImplementationTaskViewDTO> ImplementationTasks { get; set; }

        public NoteStickerViewDTO NoteSticker { get; set; }

        /// <summary>
        /// Each entry is serialized according to its declared element type unless the serializer is
        /// configured for polymorphism, so subclass-only fields may need that setting to appear in
        /// output.
        /// </summary>
        public List<DocumentCommandViewDTO> Commands { get; set; }
        
        public List<DocumentQueryViewDTO> Queries { get; set; }

        public bool CanPrototype { get; set; }

        /// <summary>
        /// The three discussion counters are plain ints that default to zero.
        /// </summary>
        public int UnreadDiscussionMessagesCount { get; set; }

        public int DiscussionMessagesCount { get; set; }

        public int DiscussionMessagesAttachmentsCount { get; set; }

        public bool CanSendDiscussionMessage { get; set; }

        public DocumentTagsViewDTO Tags { get; set; }

        public Guid ProfileId { get; set; }

        public List<SignatureSlotListType> SignatureSlotListTypes { get; set; }

        public DocumentDiffViewDTO Diff { get; set; }

        public ProfileViewDTO EditorProfile { get; set; }

        public bool ShowScratchViewer { get; set; }

        public bool OpenScratchViewer { get; set; }

        public DocumentDetailsViewDTO()
        {
            Approvement = new List<BaseSignatureSlotViewDTO>();
            Preapprovement = new List<BaseSignatureSlotViewDTO>();
            Acquaintance = new List<BaseSignatureSlotViewDTO>();
            Preapprovement = new List<BaseSignatureSlotViewDTO>();
            PersonalAcquaintance = new List<BaseSignatureSlotViewDTO>();
            Implementation = new List<BaseSignatureSlotViewDTO>();
            Empowerment = new List<BaseSignatureSlotViewDTO>();
            Commands = new List<DocumentCommandViewDTO>();
            // Tags starts with an empty value list, and its add and remove commands are null.
            Tags = new DocumentTagsViewDTO();
            SignatureSlotListTypes = new List<SignatureSlotListType>();
            Queries = new List<DocumentQueryViewDTO>();
            ImplementationTasks = new List<ImplementationTaskViewDTO>();
        }
    }
}
