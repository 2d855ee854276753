/*
 * Static helpers for a cloud file browser that sort item lists with folders ahead of files, cycle
 * the sort order when a column header is clicked, pick a default order for each storage service,
 * search item names, choose allowed file extensions and check new names for rejected characters.
 * GetNewSortingLogic works through the two private helpers, which map a sort to its column and
 * flip its direction. The only shared state is two character sets that are built once and only
 * read by the name validators.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Collections.Generic;

namespace PrinoZa
{
    public class CloudUtils
    {
        /// <summary>
        /// The platform's invalid file-name characters plus extra punctuation. The set includes
        /// '.', so any dot in a file name, including the one before an extension, is reported
        /// unless originalName already contains a dot.
        /// </summary>
        private static string invalidInFileNames = new string(Path.GetInvalidFileNameChars()) + ".'°^!§$%&/()=?´`+*#,;:";
        /// <summary>
        /// '.' is not added here, so dots pass folder validation; the Box-only '.' and '..' names
        /// are rejected separately in ValidateFolderName.
        /// </summary>
        private static string invalidInFolderNames = new string(Path.GetInvalidPathChars()) + "'°^!§$%&/()=?´`+*#,;:";

        /// <summary>
        /// Each value pairs a column with a direction; GetHeaderFromSortingLogic recovers the
        /// column and GetSortingLogicToggle flips the direction.
        /// </summary>
        public enum SortingLogic
        {
            NameAsc,
            DateDesc,
            DateAsc,
            NameDesc
        }

        public enum ColumnHeaders
        {
            Name,
            DateModified
        }

        public enum CloudStorage
        {
            Box,
            Dropbox,
            OneDrive,
            GoogleDrive,
            SharePoint,
            BaseCamp,
            Drive365,
            ProjectOnline
        }

        public enum FileExtensions
        {
            All,
            Mp,
            JustMpp,
            Xml,
            AllButCsv
        }

        /// <summary>
        /// Folders and files are sorted by the same key and direction, and the two groups are then
        /// joined with folders first.
        /// </summary>
        public static void ApplySort(ref List<CloudItem> originalContent, SortingLogic newSort)
        {
            // Separate folders and files, since folders are always listed before files
            IEnumerable<CloudItem> justFolders = from item in originalContent where item.isFolder select item;
            // Except yields distinct elements under CloudItem's equality, so a file that appears
            // twice in the input appears once in the result.
            IEnumerable<CloudItem> justFiles = originalContent.Except(justFolders);

            // A value outside the four cases leaves both groups in their input order.
            switch (newSort)
            {
                case SortingLogic.NameAsc:
                    justFolders = justFolders.OrderBy(i => i.Name);
                    justFiles = justFiles.OrderBy(i => i.Name);
                    break;
                case SortingLogic.DateDesc:
                    justFolders = justFolders.OrderByDescending(i => i.lastEditedDate);
                    justFiles = justFiles.OrderByDescending(i => i.lastEditedDate);
                    break;
                case SortingLogic.NameDesc:
                    justFolders = justFolders.OrderByDescending(i => i.Name);
                    justFiles = justFiles.OrderByDescending(i => i.Name);
                    break;
                case SortingLogic.DateAsc:
                    justFolders = justFolders.OrderBy(i => i.lastEditedDate);
                    justFiles = justFiles.OrderBy(i => i.lastEditedDate);
                    break;
            }

            // Because the parameter is passed by ref, the caller's variable now points at this new
            // list, while any other reference to the old list keeps the old order.
            originalContent = new List<CloudItem>();
            originalContent.AddRange(justFolders);
            originalContent.AddRange(justFiles);
        }

        /// <summary>
        /// Clicking the other column starts that column's default direction, and clicking the
        /// current column flips the direction. For example, DateDesc plus a Name click gives
        /// NameAsc, and NameAsc plus a Name click falls through to the toggle and gives NameDesc.
        /// </summary>
        public static SortingLogic GetNewSortingLogic(SortingLogic oldLogic, ColumnHeaders clickedHeader)
        {
            switch (clickedHeader)
            {
                case ColumnHeaders.Name:
                    if (GetHeaderFromSortingLogic(oldLogic) == ColumnHeaders.DateModified)
                        return SortingLogic.NameAsc;
                    break;
                case ColumnHeaders.DateModified:
                    if (GetHeaderFromSortingLogic(oldLogic) == ColumnHeaders.Name)
                        return SortingLogic.DateDesc;
                    break;
            }
            return GetSortingLogicToggle(oldLogic);
        }

        /// <summary>
        /// Services that are not listed, such as Box or OneDrive, default to name ascending.
        /// </summary>
        public static SortingLogic GetCloudDefaultSortingLogic(CloudStorage cloud)
        {
            switch (cloud)
            {
                case CloudStorage.GoogleDrive:
                case CloudStorage.BaseCamp:
                case CloudStorage.Drive365:
                    return SortingLogic.DateDesc;
                case CloudStorage.Dropbox:
                    return SortingLogic.DateAsc;
                default:
                    return SortingLogic.NameAsc;
            }
        }

        /// <summary>
        /// Any key other than "name" in any letter case maps to a date sort, so ("Modified", false)
        /// gives DateDesc. A null key throws when ToLowerInvariant is called.
        /// </summary>
        public static SortingLogic GetSortingLogicFromKeyAndDirection(string key, bool ascending)
        {
            if (key.ToLowerInvariant() == "name")
            {
                return ascending ? SortingLogic.NameAsc : SortingLogic.NameDesc;
            }
            else
            {
                return ascending ? SortingLogic.DateAsc : SortingLogic.DateDesc;
            }
        }

        private static ColumnHeaders GetHeaderFromSortingLogic(SortingLogic slog)
        {
            switch (slog)
            {
                case SortingLogic.NameAsc:
                case SortingLogic.NameDesc:
                    return ColumnHeaders.Name;
                case SortingLogic.DateDesc:
                case SortingLogic.DateAsc:
                    return ColumnHeaders.DateModified;
                default:
                    // This is only reached by values cast from outside the enum, since all four
                    // named values are handled.
                    throw new Exception("Header could not be identified for the given sorting logic!");
            }
        }
        private static SortingLogic GetSortingLogicToggle(SortingLogic slog)
        {
            switch (slog)
            {
                case SortingLogic.NameAsc:
                    return SortingLogic.NameDesc;
                case SortingLogic.NameDesc:
                    return SortingLogic.NameAsc;
                case SortingLogic.DateAsc:
                    return SortingLogic.DateDesc;
                case SortingLogic.DateDesc:
                    return SortingLogic.DateAsc;
                default:
                    throw new Exception("Sorting logic toggle could not be identified for the given sorting logic!");
            }
        }

        /// <summary>
        /// Returns the indexes of the content corresponding to a search fragment.
        /// </summary>
        public static LinkedList<int> GetSearchMatchingIndexes(List<CloudItem> originalContent, string searchFragment, bool reverse = false)
        {
            // A linked list because we'll do lots of Add()s
            LinkedList<int> indexes = new LinkedList<int>();
            // The counter advances for every item, matching or not, so the returned indexes are
            // positions in originalContent.
            int currentIndex = 0;
            foreach (CloudItem i in originalContent)
            {
                // A null item or a null Name makes the ?. chain yield null, and null >= 0 is
                // false, so that item is skipped. An empty fragment gives IndexOf 0, so every item
                // with a name matches.
                if (i?.Name?.IndexOf(searchFragment, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    // With reverse, AddFirst builds descending order: matches at 1, 4 and 7 come
                    // back as 7, 4, 1.
                    if (reverse)
                        indexes.AddFirst(currentIndex);
                    else
                        indexes.AddLast(currentIndex);
                }
                currentIndex++;
            }
            return indexes;
        }

        /// <summary>
        /// saveMode wins first, then subproject mode, then config mode. For example, saveMode false
        /// with both dashboard flags true yields the Mp set, and saveMode with config mode yields
        /// only ".xml".
        /// </summary>
        public static string[] GetExtensions(bool saveMode, bool dashboardConfigMode = false, bool dashboardSubprojectMode = false)
        {
            if (saveMode)
                return GetExtensions(dashboardConfigMode ? FileExtensions.Xml : FileExtensions.JustMpp);
            else if (dashboardSubprojectMode)
                return GetExtensions(FileExtensions.Mp);
            else if (dashboardConfigMode)
                return GetExtensions(FileExtensions.Xml);
            else
                return GetExtensions(FileExtensions.All);
        }

        public static string[] GetExtensions(FileExtensions ext)
        {
            switch (ext)
            {
                case FileExtensions.All:
                    return new string[] { ".mpp", ".mpx", ".xml", ".xlsx", ".xls", ".csv" };
                case FileExtensions.AllButCsv:
                    return new string[] { ".mpp", ".mpx", ".xml" };
                case FileExtensions.Mp:
                    return new string[] { ".mpp", ".mpx" };
                case FileExtensions.Xml:
                    return new string[] { ".xml" };
                case FileExtensions.JustMpp:
                // JustMpp and any value outside the enum share this branch.
                default:
                    return new string[] { ".mpp" };
            }
        }

        /// <summary>
        /// This agrees with the single extension that GetExtensions(true, dashboardConfigMode)
        /// returns.
        /// </summary>
        public static string GetSaveExtension(bool dashboardConfigMode = false) => dashboardConfigMode ? ".xml" : ".mpp";

        /// <summary>
        /// Only items of the same kind are compared, so a file and a folder may share a name. The
        /// first match in list order is returned, and null means no clash. The comparison is
        /// case-insensitive unless caseSensitive is set.
        /// </summary>
        public static CloudItem GetNameDuplicateItem(string name, List<CloudItem> currentLevelContents, bool isFolder, bool caseSensitive = false)
        {
            foreach (CloudItem i in currentLevelContents)
            {
                if (i.isFolder == isFolder && i.Name.Equals(name, caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return null;
        }

        /// <summary>
        /// Offending characters are collected in order of appearance, repeats included, separated
        /// by spaces: "a:b?c:" gives ": ? :" and returns false. True means no character was
        /// reported.
        /// </summary>
        public static bool ValidateFileName(string name, out string invalidChars, string originalName = null)
        {
            invalidChars = string.Empty;
            StringBuilder sbInvalid = new StringBuilder(invalidChars);
            foreach (char c in name)
            {
                string cAsString = c.ToString();
                if (invalidInFileNames.Contains(cAsString))
                {
                    // Exception in the edit box validator: Allow characters that exist in the original name
                    if (originalName != null && originalName.Contains(cAsString))
                        continue;
                    // The separator is written only once something has been collected, so the list
                    // never starts with a space.
                    if (sbInvalid.ToString() != string.Empty)
                        sbInvalid.Append(" ");
                    sbInvalid.Append(cAsString);
                }
            }
            invalidChars = sbInvalid.ToString();
            return invalidChars.Equals(string.Empty);
        }

        /// <summary>
        /// The same scan as ValidateFileName but with the folder set. When the Box reserved-name
        /// check fails first, reservedName is true and invalidChars stays empty, which tells the
        /// caller which message applies.
        /// </summary>
        public static bool ValidateFolderName(string name, CloudStorageConsumer consumer, out string invalidChars, out bool reservedName, string originalName = null)
        {
            reservedName = false;
            invalidChars = string.Empty;
            StringBuilder sbInvalid = new StringBuilder(invalidChars);
            // A null consumer does not match this type test, so only the character scan runs.
            if (consumer is BoxConsumer)
            {
                // Box doesn't allow . and .. as folder names
                if (name.Equals(".") || name.Equals(".."))
                {
                    reservedName = true;
                    return false;
                }
            }
            foreach (char c in name)
            {
                string cAsString = c.ToString();
                if (invalidInFolderNames.Contains(cAsString))
                {
                    // Exception in the edit box validator: Allow characters that exist in the original name
                    if (originalName != null && originalName.Contains(cAsString))
                        continue;
                    if (sbInvalid.ToString() != string.Empty)
                        sbInvalid.Append(" ");
                    sbInvalid.Append(cAsString);
                }
            }
            invalidChars = sbInvalid.ToString();
            return invalidChars.Equals(string.Empty);
        }

        internal static DateTime GetLastEditedDate(string lastEdited)
        {
            DateTime parsedDate = DateTime.MinValue;
            // When parsing fails, including on null, TryParse sets the out value to its default,
            // so the result is DateTime.MinValue. Parsing follows the current culture.
            DateTime.TryParse(lastEdited, out parsedDate);
            return parsedDate;
        }

        /// <summary>
        /// The lookup is case-insensitive and covers every CloudStorage member, with two spellings
        /// for OneDrive. An unknown name throws, and a null name throws from ToLowerInvariant.
        /// </summary>
        public static CloudStorage GetCloudStorageTypeFromCloudName(string cloudName)
        {
            switch (cloudName.ToLowerInvariant())
            {
                case "dropbox":
                    return CloudStorage.Dropbox;
                case "box":
                    return CloudStorage.Box;
                case "googledrive":
                    return CloudStorage.GoogleDrive;
                case "onedrive":
                case "onedrive(business)":
                    return CloudStorage.OneDrive;
                case "sharepoint":
                    return CloudStorage.SharePoint;
                case "projectonline":
                    return CloudStorage.ProjectOnline;
                case "drive365":
                    return CloudStorage.Drive365;
                case "basecamp":
                    return CloudStorage.BaseCamp;
                default:
                    throw new Exception("Invalid cloud storage name!");
            }
        }
    }
}
