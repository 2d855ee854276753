/*
 * Plain data holders passed between a storage consumer and its callers: an item's identity, path,
 * kind flags, version and last edit, a user, a file's metadata bundled with its content stream,
 * and an empty collaborator type.
 */
using System;
using System.IO;

namespace PrinoZa
{
    public class CloudItem
    {
        public string Id { get; set; }
        public string UniqueId { get; set; }
        public string Name { get; set; }
        public string FullPath { get; set; }
        public bool isFolder { get; set; }
        public bool isTaskList { get; set; }
        public bool isDivisionFolder { get; set; }
        /// <summary>
        /// Holds the name of the consumer the item belongs to; GetCloudItemFromParam fills it from
        /// the share parameter's prefix.
        /// </summary>
        public string cloudConsumer { get; set; }
        public string fileVersion { get; set; }
        public string lastEdited { get; set; }
        public DateTime lastEditedDate { get; set; }
        public string lastEditor { get; set; }
    }

    public class UserData
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string email { get; set; }
    }

    public class CloudFileData
    {
        public CloudItem cloudItem { get; set; }
        public Stream fileStream { get; set; }
    }

    public class CloudFileCollaborator
    {
    }
}
