/*
 * Unit tests for the static CloudUtils helpers that sort, search, pick extensions, check names,
 * find duplicates and map cloud names; using static lets them be called unqualified. Most tests
 * share the Listing items (two folders and two files with distinct dates), so each expected order
 * or index follows from those names and dates.
 */
using PrinoZa;
using Xunit;
using static PrinoZa.CloudUtils;

namespace CloudStorage.Tests
{
    public class CloudUtilsTests
    {
        /// <summary>
        /// Builds a new list on each call, so ApplySort reordering it through ref in one case
        /// leaves the others untouched; the order b.mpp, Zeta, a.mpp, Alpha fixes the indexes 0 to
        /// 3 that the search and duplicate tests expect.
        /// </summary>
        private static List<CloudItem> Listing()
        {
            return new List<CloudItem>
            {
                new CloudItem { Name = "b.mpp", lastEditedDate = new DateTime(2024, 1, 3) },
                new CloudItem { Name = "Zeta", isFolder = true, lastEditedDate = new DateTime(2024, 1, 1) },
                new CloudItem { Name = "a.mpp", lastEditedDate = new DateTime(2024, 1, 2) },
                new CloudItem { Name = "Alpha", isFolder = true, lastEditedDate = new DateTime(2024, 1, 4) }
            };
        }

        /// <summary>
        /// In every row the folders Alpha and Zeta come before the files, and the logic orders only
        /// within each group; for example DateDesc puts Alpha (Jan 4) before Zeta (Jan 1) and b.mpp
        /// (Jan 3) before a.mpp (Jan 2).
        /// </summary>
        [Theory]
        [InlineData(SortingLogic.NameAsc, "Alpha,Zeta,a.mpp,b.mpp")]
        [InlineData(SortingLogic.NameDesc, "Zeta,Alpha,b.mpp,a.mpp")]
        [InlineData(SortingLogic.DateDesc, "Alpha,Zeta,b.mpp,a.mpp")]
        [InlineData(SortingLogic.DateAsc, "Zeta,Alpha,a.mpp,b.mpp")]
        public void ApplySortListsFoldersBeforeFiles(SortingLogic logic, string expected)
        {
            var items = Listing();
            ApplySort(ref items, logic);
            Assert.Equal(expected, string.Join(",", items.Select(i => i.Name)));
        }

        /// <summary>
        /// Picking the current column flips its direction, while picking the other column starts at
        /// Date descending or Name ascending. The key string is matched ignoring case, and true
        /// means ascending.
        /// </summary>
        [Fact]
        public void SortingLogicTogglesOnTheSameColumnAndSwitchesOnAnother()
        {
            Assert.Equal(SortingLogic.NameDesc, GetNewSortingLogic(SortingLogic.NameAsc, ColumnHeaders.Name));
            Assert.Equal(SortingLogic.DateAsc, GetNewSortingLogic(SortingLogic.DateDesc, ColumnHeaders.DateModified));
            Assert.Equal(SortingLogic.DateDesc, GetNewSortingLogic(SortingLogic.NameDesc, ColumnHeaders.DateModified));
            Assert.Equal(SortingLogic.NameAsc, GetNewSortingLogic(SortingLogic.DateAsc, ColumnHeaders.Name));
            Assert.Equal(SortingLogic.DateDesc, GetCloudDefaultSortingLogic(CloudUtils.CloudStorage.Drive365));
            Assert.Equal(SortingLogic.DateAsc, GetCloudDefaultSortingLogic(CloudUtils.CloudStorage.Dropbox));
            Assert.Equal(SortingLogic.NameAsc, GetCloudDefaultSortingLogic(CloudUtils.CloudStorage.OneDrive));
            Assert.Equal(SortingLogic.NameDesc, GetSortingLogicFromKeyAndDirection("NAME", false));
            Assert.Equal(SortingLogic.DateAsc, GetSortingLogicFromKeyAndDirection("date", true));
        }

        /// <summary>
        /// ".MPP" matches b.mpp (0) and a.mpp (2) ignoring case; with the reverse flag, "a" gives
        /// the matching indexes in descending order: Alpha 3, a.mpp 2, Zeta 1.
        /// </summary>
        [Fact]
        public void SearchFindsMatchesIgnoringCaseInOrderOrReversed()
        {
            var items = Listing();
            // Adds an item with no name at index 4, which must match neither query and must not
            // make the search fail.
            items.Add(new CloudItem());
            Assert.Equal(new[] { 0, 2 }, GetSearchMatchingIndexes(items, ".MPP"));
            Assert.Equal(new[] { 3, 2, 1 }, GetSearchMatchingIndexes(items, "a", true));
        }

        /// <summary>
        /// The bool overload gives a different list for each combination of flags, from one entry
        /// up to six when the only flag passed is false; AllButCsv gives three, and
        /// GetSaveExtension switches from .mpp to .xml with true.
        /// </summary>
        [Fact]
        public void ExtensionsFollowTheMode()
        {
            Assert.Equal(new[] { ".mpp" }, GetExtensions(true));
            Assert.Equal(new[] { ".xml" }, GetExtensions(true, true));
            Assert.Equal(new[] { ".mpp", ".mpx" }, GetExtensions(false, true, true));
            Assert.Equal(new[] { ".xml" }, GetExtensions(false, true));
            Assert.Equal(6, GetExtensions(false).Length);
            Assert.Equal(new[] { ".mpp", ".mpx", ".xml" }, GetExtensions(FileExtensions.AllButCsv));
            Assert.Equal(".mpp", GetSaveExtension());
            Assert.Equal(".xml", GetSaveExtension(true));
        }

        /// <summary>
        /// Invalid characters are reported space-separated in the order they occur, and the dot
        /// counts too. A character is accepted when the original name passed last also contains it,
        /// as "(" in "plan (1)" or "#" in "b#"; ".." passes as a folder name and is not reserved.
        /// </summary>
        [Fact]
        public void NameChecksReportInvalidCharactersUnlessTheOriginalHasThem()
        {
            Assert.True(ValidateFileName("plan 1", out string invalid));
            Assert.False(ValidateFileName("pl:an?.mpp", out invalid));
            Assert.Equal(": ? .", invalid);
            Assert.True(ValidateFileName("plan (2)", out invalid, "plan (1)"));

            var consumer = new OneDriveConsumer();
            Assert.True(ValidateFolderName("..", consumer, out invalid, out bool reserved));
            Assert.False(reserved);
            Assert.False(ValidateFolderName("a/b#", consumer, out invalid, out reserved));
            Assert.Equal("/ #", invalid);
            Assert.True(ValidateFolderName("a#", consumer, out invalid, out reserved, "b#"));
        }

        /// <summary>
        /// The third argument selects folders, so "Zeta" with false finds nothing; the fourth makes
        /// the match case-sensitive, so "zeta" no longer finds the folder Zeta.
        /// </summary>
        [Fact]
        public void DuplicateNamesMatchByKindAndOptionallyByCase()
        {
            var items = Listing();
            Assert.Same(items[1], GetNameDuplicateItem("zeta", items, true));
            Assert.Null(GetNameDuplicateItem("zeta", items, true, true));
            Assert.Null(GetNameDuplicateItem("Zeta", items, false));
        }

        /// <summary>
        /// Assert.Throws needs exactly System.Exception, not a subclass, so an unknown name must
        /// raise the base type.
        /// </summary>
        [Fact]
        public void CloudNamesMapToTheirStorageAndUnknownNamesFail()
        {
            Assert.Equal(CloudUtils.CloudStorage.OneDrive, GetCloudStorageTypeFromCloudName("OneDrive(business)"));
            Assert.Equal(CloudUtils.CloudStorage.ProjectOnline, GetCloudStorageTypeFromCloudName("ProjectOnline"));
            Assert.Equal(CloudUtils.CloudStorage.Drive365, GetCloudStorageTypeFromCloudName("Drive365"));
            Assert.Equal("Invalid cloud storage name!", Assert.Throws<Exception>(() => GetCloudStorageTypeFromCloudName("Dropbox2")).Message);
        }
    }
}
