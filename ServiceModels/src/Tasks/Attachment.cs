using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;

namespace Service.Models.Tasks
{
    /// <summary>
    /// Документ для вложения. Для 5.11 соответствует Service.Models.Tasks.Attachment
    /// </summary>
    public class Attachment
    {
        /// <summary>
        /// Источник 
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Имя документа
        /// </summary>
        [MaxLength(255)]
        public string Name 
        {
            get 
            {
                // The name is derived from FileName only once and then cached. A later change to
                // FileName does not update Name unless Name is reset to null or empty.
                if (string.IsNullOrEmpty(this._name))
                {
                    var extension = this.FileExtension;
                    // With no extension the trimmed FileName is used, which stays null when
                    // FileName is null. Otherwise a trailing extension is removed, so "report.pdf"
                    // becomes "report" and "a.pdf.pdf" becomes "a.pdf".
                    this._name = string.IsNullOrEmpty(extension)
                        ? this.FileName?.Trim()
                        : (this.FileName.EndsWith(extension) ? this.FileName.Remove(this.FileName.Length - extension.Length) : this.FileName).Trim();
                }

                return this._name;
            }
            set => this._name = value;
        }

        /// <summary>
        /// Расширение файла
        /// </summary>
        [MaxLength(32)]
        public string FileExtension 
        {
            get 
            {
                if (string.IsNullOrEmpty(this._fileExtension)) 
                {
                    // Path.GetExtension keeps the dot, so "report.pdf" gives ".pdf". It returns an
                    // empty string when there is no extension, and null when FileName is null.
                    this._fileExtension = Path.GetExtension(this.FileName);
                }

                return this._fileExtension;
            }
            set => this._fileExtension = value;
        }

        private string _name;
        private string _fileExtension;

        /// <summary>
        /// Имя файла
        /// </summary>
        [MaxLength(255)]
        [Required]
        public string FileName { get; set; }

        public long Type { get; set; }

        public long Res { get; set; }

        public byte[] Content { get; set; }

        /// <summary>
        /// The class mirrors the B_PCAB20A.sPayCab__* fields one to one, so names and types here
        /// must stay in step with that record when it is mapped.
        /// </summary>
        public byte[] Sketch { get; set; }

        private long _size;

        public long Size 
        {
            get 
            {
                // A size of 0 counts as "not set". It is taken from Content.Length once and
                // cached, so a later change of Content keeps the old size.
                if (this._size == 0 && this.Content != null)
                {
                    this._size = this.Content.Length;
                }

                return this._size;
            }
            set => this._size = value;
        }

        public List<AttachmentLink> Links { get; set; }
    }
}
