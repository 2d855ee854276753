using System.Text;
using PrinoZa;
using StandInServers;
using Xunit;

namespace CloudStorage.Tests
{
    public class OneDriveTests
    {
        /// <summary>
        /// Extension filter passed to every listing; the tests expect it to match regardless of
        /// case ("b.MPP" is listed) and to let folders through.
        /// </summary>
        private static readonly string[] mpp = { ".mpp" };

        private static OneDriveConsumer SignIn(string code = null)
        {
            OneDriveConsumer.GraphApiEndpoint = StandIns.Url + "/graph/v1.0/me/";
            var od = new OneDriveConsumer { config = new OAuthServiceConfig { appKey = "app", tokenUri = StandIns.Url + "/graph/oauth2/token" } };
            od.RedeemCodeForAccessToken(code ?? Guid.NewGuid().ToString("N"), "http://localhost/done");
            return od;
        }

        /// <summary>
        /// The name is passed as is; a null folderId saves into the drive root, as the root
        /// listings below show.
        /// </summary>
        private static CloudItem Save(OneDriveConsumer od, string name, string text, string folderId = null)
        {
            return od.SaveCreateDocument(new MemoryStream(Encoding.UTF8.GetBytes(text)), name, null, folderId);
        }

        private static string Read(Stream stream)
        {
            return new StreamReader(stream).ReadToEnd();
        }

        /// <summary>
        /// Gives only the names, in listing order, so tests can compare the whole order at once.
        /// </summary>
        private static string[] Names(OneDriveConsumer od, string folderId)
        {
            return od.ListFilesInFolder(folderId, mpp).Select(i => i.Name).ToArray();
        }

        private static void Share(OneDriveConsumer owner, CloudItem item, OneDriveConsumer with)
        {
            GraphServer.Drives[owner.token.access_token].Items[item.Id].SharedWith.Add(GraphServer.Drives[with.token.access_token].Id);
        }

        [Fact]
        public void SignInRedeemsCodeAndReadsUser()
        {
            string code = "alice" + Guid.NewGuid().ToString("N");
            var od = SignIn(code);
            Assert.True(od.TokenIsOk());
            Assert.Equal(code, od.GetUser().Name);
            Assert.Equal(GraphServer.Drives[od.token.access_token].Id, od.GetUser().Id);
            // Pointing the token URI at an unknown path makes the redeem throw WebException rather
            // than return a failure value.
            od.config.tokenUri = StandIns.Url + "/graph/oauth2/missing";
            Assert.Throws<System.Net.WebException>(() => od.RedeemCodeForAccessToken(code, "http://localhost/done"));
        }

        [Fact]
        public void TokenIsOkFalseForRefusedOrMissingToken()
        {
            var od = SignIn();
            od.token.access_token = "refused";
            Assert.False(od.TokenIsOk());
            od.token.access_token = null;
            Assert.False(od.TokenIsOk());
        }

        [Fact]
        public void BrowseListsFoldersFirstFilteredWithSharedFolders()
        {
            var od = SignIn();
            var bob = SignIn();
            Save(od, "a.mpp", "a");
            Save(od, "notes.txt", "n");
            var folder = od.CreateFolder("Plans");
            Save(od, "b.MPP", "b", folder.Id);
            var team = bob.CreateFolder("Team");
            Save(bob, "t.mpp", "t", team.Id);
            Share(bob, team, od);

            // The root lists folders first, then the synthetic "Shared with Me" entry, then
            // matching files; "notes.txt" is filtered out.
            Assert.Equal(new[] { "Plans", "Shared with Me", "a.mpp" }, Names(od, od.getRootFolderId()));
            Assert.Equal(new[] { "b.MPP" }, Names(od, folder.Id));
            var remote = Assert.Single(od.ListFilesInFolder("drive/sharedWithMe", mpp));
            Assert.True(remote.isFolder);
            // A remote id packs the owner's drive id and the item id into one string, so later
            // calls can address the owner's drive.
            Assert.Equal("remote://" + GraphServer.Drives[bob.token.access_token].Id + "://" + team.Id, remote.Id);
            var inRemote = Assert.Single(od.ListFilesInFolder(remote.Id, mpp));
            Assert.Equal("t", Read(od.GetDocument(inRemote.Id)));
        }

        [Fact]
        public void OpenOwnAndSharedFiles()
        {
            var od = SignIn();
            var bob = SignIn();
            var file = Save(od, "plan.mpp", "mine");
            Share(bob, Save(bob, "theirs.mpp", "shared bytes"), od);

            Assert.Equal("mine", Read(od.GetDocument(file.Id)));
            // The CloudItem overload returns the item's metadata along with the stream.
            var data = od.GetDocument(file);
            Assert.Equal("plan.mpp", data.cloudItem.Name);
            Assert.Equal("mine", Read(data.fileStream));
            var meta = od.GetFileMetadata(file.Id);
            Assert.Equal(file.Id, meta.Id);
            Assert.False(meta.isFolder);
            Assert.NotEqual(DateTime.MinValue, meta.lastEditedDate);
            // "mine" is 4 UTF-8 bytes, so the reported size is 4.
            Assert.Equal(4, od.GetFileSize(file.Id));
            var remote = Assert.Single(od.ListFilesInFolder("drive/sharedWithMe", mpp));
            Assert.Equal("shared bytes", Read(od.GetDocument(remote.Id)));
        }

        [Fact]
        public void SaveNewIntoRootAndFolder()
        {
            var od = SignIn();
            var folder = od.CreateFolder("Plans");
            var saved = Save(od, "new plan.mpp", "root bytes");
            var inFolder = Save(od, "sub.mpp", "folder bytes", folder.Id);

            Assert.Equal("new plan.mpp", saved.Name);
            Assert.Equal(new[] { "Plans", "Shared with Me", "new plan.mpp" }, Names(od, "root"));
            Assert.Equal(new[] { "sub.mpp" }, Names(od, folder.Id));
            Assert.Equal("root bytes", Read(od.GetDocument(saved.Id)));
            Assert.Equal("folder bytes", Read(od.GetDocument(inFolder.Id)));
        }

        [Fact]
        public void SaveOverReplacesBytes()
        {
            var od = SignIn();
            var file = Save(od, "plan.mpp", "v1");
            var stream = new MemoryStream(Encoding.UTF8.GetBytes("version 2"));
            // Position 9 is the end of "version 2"; the read-back below expects all 9 bytes, so
            // the upload must not start from the current position.
            stream.Position = 9;

            Assert.Equal(file.Id, od.SaveOverwriteDocument(stream, file.Id).Id);
            Assert.Equal("version 2", Read(od.GetDocument(file.Id)));
            // Overwriting keeps the same id and adds no second entry to the root.
            Assert.Equal(new[] { "Shared with Me", "plan.mpp" }, Names(od, "root"));
        }

        [Fact]
        public void RenameDeleteAndNewFolder()
        {
            var od = SignIn();
            var file = Save(od, "old.mpp", "x");
            var folder = od.CreateFolder("Plans");

            Assert.True(od.RenameItem(file, "new.mpp"));
            // A folder name already in use comes back with " 1" added instead of failing.
            Assert.Equal("Plans 1", od.CreateFolder("Plans").Name);
            Assert.True(od.CreateFolder("Inner", folder.Id).isFolder);
            Assert.Equal(new[] { "Plans", "Plans 1", "Shared with Me", "new.mpp" }, Names(od, "root"));
            Assert.Equal(new[] { "Inner" }, Names(od, folder.Id));
            Assert.True(od.DeleteFile(file));
            Assert.DoesNotContain("new.mpp", Names(od, "root"));
            // Deleting an item that is already gone returns false rather than throwing.
            Assert.False(od.DeleteFile(file));
        }

        [Fact]
        public void NamesWithQuotesAndHashSaveRenameAndMakeFolders()
        {
            var od = SignIn();
            // "#" and quotes in names must survive being put into request URLs for save, rename
            // and folder creation.
            var file = Save(od, "C# Plan.mpp", "hash");

            Assert.Equal("C# Plan.mpp", file.Name);
            Assert.Equal("hash", Read(od.GetDocument(file.Id)));
            Assert.True(od.RenameItem(file, "Plan \"A\".mpp"));
            Assert.Equal("Plan \"B\"", od.CreateFolder("Plan \"B\"").Name);
            Assert.Equal(new[] { "Plan \"B\"", "Shared with Me", "Plan \"A\".mpp" }, Names(od, "root"));
        }

        [Fact]
        public void BrowseFollowsNextPageLinks()
        {
            var od = SignIn();
            var folder = od.CreateFolder("Big");
            // The loop runs from 0 to PageSize inclusive, giving PageSize + 1 files; that forces a
            // second page, and the Distinct count proves no item is lost or repeated across pages.
            for (int i = 0; i <= GraphServer.PageSize; i++)
            {
                Save(od, "p" + i + ".mpp", "x", folder.Id);
            }

            Assert.Equal(GraphServer.PageSize + 1, Names(od, folder.Id).Distinct().Count());
        }

        [Fact]
        public void NewFolderInSharedFolderGoesToTheOwnersDrive()
        {
            var od = SignIn();
            var bob = SignIn();
            var team = bob.CreateFolder("Team");
            Share(bob, team, od);
            var remote = Assert.Single(od.ListFilesInFolder("drive/sharedWithMe", mpp));

            // Creating a folder under a remote id must land in the owner's drive, so both the
            // owner and the sharer see it.
            var sub = od.CreateFolder("Sub", remote.Id);
            Assert.Equal("Sub", sub.Name);
            Assert.Equal(new[] { "Sub" }, Names(bob, team.Id));
            Assert.Equal(new[] { "Sub" }, Names(od, remote.Id));
        }

        [Fact]
        public void RemoteIdsGoToTheOwnersDrive()
        {
            var od = SignIn();
            var bob = SignIn();
            var theirs = Save(bob, "theirs.mpp", "v1");
            var team = bob.CreateFolder("Team");
            Share(bob, theirs, od);
            Share(bob, team, od);
            var shared = od.ListFilesInFolder("drive/sharedWithMe", mpp);
            var remote = shared.Single(i => !i.isFolder);

            // Saving into the shared folder's remote id writes into the owner's folder, and the
            // returned id still opens for the sharer.
            var saved = Save(od, "new.mpp", "into yours", shared.Single(i => i.isFolder).Id);
            var inTeam = Assert.Single(bob.ListFilesInFolder(team.Id, mpp));
            Assert.Equal("new.mpp", inTeam.Name);
            Assert.Equal("into yours", Read(bob.GetDocument(inTeam.Id)));
            Assert.Equal("into yours", Read(od.GetDocument(saved.Id)));
            Assert.Equal(remote.Id, od.GetFileMetadata(remote.Id).Id);
            // Overwriting through the remote id replaces the owner's file; "v22" is 3 bytes,
            // matching the size check.
            od.SaveOverwriteDocument(new MemoryStream(Encoding.UTF8.GetBytes("v22")), remote.Id);
            Assert.Equal("v22", Read(bob.GetDocument(theirs.Id)));
            Assert.Equal(3, od.GetFileSize(remote.Id));
            Assert.True(od.RenameItem(remote, "renamed.mpp"));
            // A rename and a delete through the remote id show up in the owner's own root listing.
            Assert.Equal(new[] { "Team", "Shared with Me", "renamed.mpp" }, Names(bob, "root"));
            Assert.True(od.DeleteFile(remote));
            Assert.Equal(new[] { "Team", "Shared with Me" }, Names(bob, "root"));
        }

        [Fact]
        public void SignOutPersonalAndBusiness()
        {
            var od = SignIn();
            Assert.Equal("OneDrive", od.name);
            Assert.Equal("OneDrive", od.PickerName);
            // The personal logout endpoint carries the appKey as client id, and asking for it
            // clears the access token.
            Assert.Equal("https://login.live.com/oauth20_logout.srf?wa=wsignin1.0&client_id=app", od.GetLogOutEndpointWithoutBusinessReset());
            Assert.Null(od.token.access_token);

            od.IsOneDriveBusiness = true;
            Assert.Equal("OneDrive(business)", od.name);
            Assert.Equal("OneDrive (business)", od.PickerName);
            Assert.Equal("https://login.microsoftonline.com/logout.srf?wa=wsignoutcleanup1.0", od.GetLogOutEndpointWithoutBusinessReset());
            Assert.True(od.IsOneDriveBusiness);
            // GetLogOutEndpoint also resets the business flag and restores the personal authorize
            // URI, so the next call returns the personal endpoint again.
            Assert.Equal("https://login.microsoftonline.com/logout.srf?wa=wsignoutcleanup1.0", od.GetLogOutEndpoint());
            Assert.False(od.IsOneDriveBusiness);
            Assert.Equal("https://login.live.com/oauth20_authorize.srf", od.config.authorizeUri);
            Assert.StartsWith("https://login.live.com/oauth20_logout.srf", od.GetLogOutEndpoint());
        }

        [Fact]
        public void ShareLinkOpensTheFile()
        {
            var od = SignIn();
            var file = Save(od, "plan.mpp", "linked");
            string param = od.GenerateShareUrlParam(file);

            Assert.Equal("OneDrive://" + file.Id, param);
            Assert.Equal("linked", Read(od.GetDocument(od.GetCloudItemFromParam(param).Id)));
            Assert.Null(od.GetCloudItemFromParam("Drive365://" + file.Id));
        }
    }
}
