using System;
using System.Collections.Generic;
using System.IO;

namespace PrinoZa
{
    public abstract class CloudStorageConsumer
    {
        private string _name;

        public OAuthServiceConfig config;
        public OAuthToken token;

        public virtual string name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public virtual string PickerName
        {
            get
            {
                return name;
            }
        }

        public abstract List<CloudItem> ListFilesInFolder(string folderId, IEnumerable<string> fileExtensions);

        public abstract List<CloudItem> ListAllFiles(IEnumerable<string> fileExtensions);

        public abstract bool TokenIsOk();

        public abstract string getRootFolderId();

        public abstract Stream GetDocument(string fileId);

        /// <summary>
        /// Makes two separate calls through the abstract id overloads, metadata first and then
        /// content, so both are looked up again by Id and nothing else from the passed item is
        /// used.
        /// </summary>
        public virtual CloudFileData GetDocument(CloudItem item)
        {
            return new CloudFileData()
            {
                cloudItem = GetFileMetadata(item.Id),
                fileStream = GetDocument(item.Id)
            };
        }

        public abstract int GetFileSize(string fileId);

        public abstract CloudItem GetFileMetadata(string fileId);

        public abstract CloudItem SaveCreateDocument(Stream content, string fileName, string contentType = null, string folderId = null);

        public abstract CloudItem SaveOverwriteDocument(Stream content, string fileId, string contentType = null);

        public abstract bool DeleteFile(CloudItem item);

        public abstract bool RenameItem(CloudItem item, string newName);

        public abstract CloudItem CreateFolder(string folderName, string folderId = null);

        public abstract UserData GetUser();

        public abstract string GetLogOutEndpoint();

        public abstract bool HasPermissionToEditFile(string fileId);

        public abstract List<CloudFileCollaborator> GetFileCollaborators(string fileId);

        public abstract bool GrantCollaboratorAccess(string fileId, List<CloudFileCollaborator> list);

        public virtual string GenerateShareUrlParam(CloudItem item)
        {
            return name + "://" + item.Id;
        }

        public virtual CloudItem GetCloudItemFromParam(string urlParam)
        {
            if (urlParam.StartsWith(name + "://"))
            {
                return new CloudItem()
                {
                    cloudConsumer = name,
                    Id = urlParam.Substring(name.Length + 3)
                };
            }
            return null;
        }
    }

    // Only CloudUtils.ValidateFolderName tests for it: no Box client is part of this library.
    public abstract class BoxConsumer : CloudStorageConsumer
    {
    }
}
