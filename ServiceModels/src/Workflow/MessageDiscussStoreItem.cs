/*
 * MessageDiscussStoreItem pairs an Rcd with a list of MessageDiscuss comments and packs both into
 * a StoreItem tagged MessageDiscussWorkflow. MessageDiscuss is one comment with its author, parent
 * comment and text.
 */
using Core.Common;
using static Core.Common.JSON;
using Service.Models.Profile;
using System;
using System.Collections.Generic;

namespace Service.Models.Workflow
{
    public class MessageDiscussStoreItem
    {
        public MessageDiscussStoreItem() { }
        public MessageDiscussStoreItem(long rcd, List<MessageDiscuss> messages)
        {
            Rcd = rcd;
            Data = messages;
        }
        public long Rcd { get; set; }
        public List<MessageDiscuss> Data { get; set; }

        #region StoreInterface
        private long _idData;
        public long idData
        {
            // Falls back to Rcd, so new MessageDiscussStoreItem(42, messages) gets ID 42 on first
            // read.
            get { if (_idData == 0) _idData = Rcd; return _idData; }
            set { _idData = value; }
        }

        [Ignore]
        public StoreItem Item => new StoreItem() { data = JSON.Serialize(this), ID = idData, RTYPE = StoreType.MessageDiscussWorkflow };
        #endregion
    }

    public class MessageDiscuss: IEquatable<MessageDiscuss>
    {
        public MessageDiscuss() { }

        public long Id { get; set; }
        public int TypeDocumentId { get; set; }
        public long DocumentId { get; set; }
        public long ParrentCommentId { get; set; }
        public string ParentUserName { get; set; }
        public long AuthorId { get; set; }
        public string UserName { get; set; }
        public DateTime CommentDataTime { get; set; }
        public string CommentText { get; set; }
        /// <summary>
        /// Compares Id only and reads other.Id directly, so two comments with Id 3 are equal
        /// whatever their text. List Contains and IndexOf use this method through
        /// EqualityComparer&lt;T&gt;.Default.
        /// </summary>
        public bool Equals(MessageDiscuss other)
        {
            return Id == other.Id;
        }
    }
}
