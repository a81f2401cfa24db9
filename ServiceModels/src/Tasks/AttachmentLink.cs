using System.ComponentModel.DataAnnotations;

namespace Service.Models.Tasks
{
    /// <summary>
    /// A link ties an attachment to one record by its table number (DocumentType) and record Id.
    /// One attachment can have several links.
    /// </summary>
    public class AttachmentLink
    {
        /// <summary>
        /// Номер таблицы, к записи который прикреплен документ
        /// </summary>
        [Required]
        public long DocumentType { get; set; }

        /// <summary>
        /// Идентификатор записи, к которой прикреплен документ
        /// </summary>
        [Required]
        public long Id { get; set; }

        /// <summary>
        /// Reserv and Res are passed through unchanged. AttachmentId refers to Attachment.Id.
        /// </summary>
        public long Reserv { get; set; }

        public long AttachmentId { get; set; }

        public long Res { get; set; }

        /// <summary>
        /// Сетевой сегмент владельца
        /// </summary>
        public long Bookmark { get; set; }
    }
}
