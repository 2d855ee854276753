/*
 * Tests Drive365Consumer end to end against the server at StandIns.Url, whose static
 * Drive365Server.Files, keyed by email, the tests also read and change directly. Most tests use
 * their own email, so listings see only their own files. The tests cover login and subscription
 * checks, browsing with extension filters and division folders, reading through the sync and async
 * paths, saving and overwriting, renaming, deleting, share links and faults for unknown ids.
 */
using System.Reflection;
using System.ServiceModel;
using PrinoZa;
using StandInServers;
using UPSClient_PCL;
using Xunit;

namespace CloudStorage.Tests
{
    public class Drive365Tests
    {
        public Drive365Tests()
        {
            Drive365Consumer.ServiceBaseAddress = StandIns.Url + "/";
        }

        /// <summary>
        /// Sets credentials with a fixed token; the flag selects the beta service, which is off
        /// unless asked for.
        /// </summary>
        private static Drive365Consumer Consumer(string email, bool useBetaService = false)
        {
            return new Drive365Consumer(useBetaService) { Credentials = new Drive365Consumer.Drive365Credentials { Email = email, Token = "token" } };
        }

        /// <summary>
        /// Saves without a folder id; the division test shows such a file listed under the root
        /// folder.
        /// </summary>
        private static CloudItem Save(Drive365Consumer consumer, string name, params byte[] content)
        {
            return consumer.SaveCreateDocument(new MemoryStream(content), name);
        }

        /// <summary>
        /// Setting credentials is enough for IsLoggedIn, but every subscription check fails because
        /// the server refuses the subscription; SignOut clears both the credentials and
        /// SubscriptionResponse.
        /// </summary>
        [Fact]
        public void SubscriptionIsRefusedAndSignOutForgetsCredentials()
        {
            var consumer = Consumer("d1@example.com");
            Assert.True(consumer.IsLoggedIn());
            Assert.False(consumer.TokenIsOk());
            Assert.False(consumer.IsBusinessOk());
            Assert.False(consumer.IsViewerOk());
            Assert.False(consumer.IsEditorOk());
            consumer.SignOut();
            Assert.False(consumer.IsLoggedIn());
            Assert.Null(consumer.SubscriptionResponse);
        }

        /// <summary>
        /// The filter ".MPP" keeps plan.mpp despite the case difference and drops notes.txt; each
        /// listed item records "Drive365" as its consumer.
        /// </summary>
        [Fact]
        public void BrowseListsTheFolderFilteredByExtension()
        {
            var consumer = Consumer("d2@example.com");
            var root = consumer.getRootFolderId();
            consumer.SaveCreateDocument(new MemoryStream(new byte[] { 1 }), "plan.mpp", null, root);
            consumer.SaveCreateDocument(new MemoryStream(new byte[] { 2 }), "notes.txt", null, root);
            var item = Assert.Single(consumer.ListFilesInFolder(root, new[] { ".MPP" }));
            Assert.Equal("plan.mpp", item.Name);
            Assert.Equal("Drive365", item.cloudConsumer);
        }

        /// <summary>
        /// The same file is read through the id, async and item overloads, and the three metadata
        /// calls must agree on name, UniqueId and lastEditedDate.
        /// </summary>
        [Fact]
        public async Task OpenByRestBySoapWhenRestFailsAndAsync()
        {
            var consumer = Consumer("d3@example.com");
            var item = Save(consumer, "open.mpp", 1, 2, 3);
            Assert.Equal(new byte[] { 1, 2, 3 }, Drive365Consumer.ReadFully(consumer.GetDocument(item.Id)));
            Assert.Equal(new byte[] { 1, 2, 3 }, Drive365Consumer.ReadFully(await consumer.GetDocumentAsync(item.Id)));
            var data = consumer.GetDocument(item);
            Assert.Equal("open.mpp", data.cloudItem.Name);
            Assert.Equal(new byte[] { 1, 2, 3 }, Drive365Consumer.ReadFully(data.fileStream));
            Assert.Equal("open.mpp", consumer.GetFileMetadata(item.Id).Name);
            Assert.Equal(item.UniqueId, (await consumer.GetFileMetadataAsync(item.Id)).UniqueId);
            Assert.Equal(item.lastEditedDate, (await consumer.GetFileMetadataReportsDataService(item.Id)).lastEditedDate);
            // Once REST fails for the stored file, the async download throws HttpRequestException,
            // while the sync GetDocument below still returns the bytes, so it doesn't depend on
            // REST alone.
            Drive365Server.Files["d3@example.com"].Single().RestFails = true;
            await Assert.ThrowsAsync<HttpRequestException>(() => consumer.GetDocumentAsync(item.Id));
            Assert.Equal(new byte[] { 1, 2, 3 }, Drive365Consumer.ReadFully(consumer.GetDocument(item.Id)));
        }

        /// <summary>
        /// Built with the two-flag constructor, the consumer must still save and download through
        /// the async path.
        /// </summary>
        [Fact]
        public async Task LocalBetaServiceDownloadsFromTheBetaService()
        {
            var consumer = new Drive365Consumer(false, true) { Credentials = new Drive365Consumer.Drive365Credentials { Email = "d3@example.com", Token = "token" } };
            var item = Save(consumer, "beta.mpp", 4, 5);
            Assert.Equal(new byte[] { 4, 5 }, Drive365Consumer.ReadFully(await consumer.GetDocumentAsync(item.Id)));
        }

        /// <summary>
        /// A new file starts at version "1", and overwriting by id raises it to "2" and replaces
        /// the content.
        /// </summary>
        [Fact]
        public void SaveNewThenSaveOverOnTheBetaService()
        {
            var consumer = Consumer("d4@example.com", true);
            var created = Save(consumer, "save.mpp", 1);
            Assert.Equal("1", created.fileVersion);
            var saved = consumer.SaveOverwriteDocument(new MemoryStream(new byte[] { 9, 8 }), created.Id);
            Assert.Equal("2", saved.fileVersion);
            Assert.Equal(new byte[] { 9, 8 }, Drive365Consumer.ReadFully(consumer.GetDocument(created.Id)));
        }

        /// <summary>
        /// Rename and delete both report success with true; the root listing ends up empty because
        /// no other test uses d5.
        /// </summary>
        [Fact]
        public void RenameThenDelete()
        {
            var consumer = Consumer("d5@example.com");
            var item = Save(consumer, "old.mpp", 1);
            Assert.True(consumer.RenameItem(item, "new.mpp"));
            Assert.Equal("new.mpp", consumer.GetFileMetadata(item.Id).Name);
            Assert.True(consumer.DeleteFile(item));
            Assert.Empty(consumer.ListFilesInFolder(consumer.getRootFolderId(), new[] { ".mpp" }));
        }

        /// <summary>
        /// The log-out endpoint is a fixed address, not built from ServiceBaseAddress, and name and
        /// PickerName both equal "Drive365".
        /// </summary>
        [Fact]
        public void UserLogOutEndpointAndNames()
        {
            var consumer = Consumer("d6@example.com");
            Assert.Equal("d6@example.com", consumer.GetUser().email);
            Assert.Equal("https://www.docservice.example/ups/Account/SignOutAccount", consumer.GetLogOutEndpoint());
            Assert.Equal("Drive365", consumer.name);
            Assert.Equal("Drive365", consumer.PickerName);
        }

        [Fact]
        public void ShareLinkGivesBackTheFile()
        {
            var consumer = Consumer("b1@example.com");
            var item = Save(consumer, "shared.mpp", 1);
            var param = consumer.GenerateShareUrlParam(item);
            Assert.Equal("Drive365://" + item.Id, param);
            Assert.Equal("shared.mpp", consumer.GetDocument(consumer.GetCloudItemFromParam(param)).cloudItem.Name);
            Assert.Null(consumer.GetCloudItemFromParam("OneDrive://" + item.Id));
        }

        /// <summary>
        /// The fault arrives wrapped in TargetInvocationException, as from a call made by
        /// reflection; IsType requires exactly FaultException, not a generic subclass.
        /// </summary>
        [Fact]
        public void UnknownFileIsASoapFault()
        {
            var consumer = Consumer("d3@example.com");
            Assert.IsType<FaultException>(Assert.Throws<TargetInvocationException>(() => consumer.GetDocument("missing")).InnerException);
            Assert.IsType<FaultException>(Assert.Throws<TargetInvocationException>(() => consumer.GetFileMetadata("missing")).InnerException);
        }

        /// <summary>
        /// Each flag needs the matching type, status Active and a finish date still ahead, so
        /// Expired or a date one day past fails. IsSubscriptionValid is the OR of the three,
        /// IsBusinessSubscription checks only for type PMO, and a null response fails both.
        /// </summary>
        [Theory]
        [InlineData("HPU", "Active", 1, true, false, false)]
        [InlineData("PVU", "Active", 1, false, true, false)]
        [InlineData("PMO", "Active", 1, false, false, true)]
        [InlineData("PMO", "Expired", 1, false, false, false)]
        [InlineData("HPU", "Active", -1, false, false, false)]
        [InlineData(null, "Active", 1, false, false, false)]
        public void SubscriptionRules(string type, string status, int days, bool editor, bool viewer, bool business)
        {
            // No credentials are set: these checks read only the response they are given and need
            // no server.
            var consumer = new Drive365Consumer();
            var response = new SubscriptionResponse { SubscriptionType = type, SubscriptionStatus = status, FinishDate = DateTime.Now.AddDays(days) };
            Assert.Equal(editor, consumer.IsEditorSubscriptionValid(response));
            Assert.Equal(viewer, consumer.IsAdvViewerSubscriptionValid(response));
            Assert.Equal(business, consumer.IsBusinessSubscriptionValid(response));
            Assert.Equal(editor || viewer || business, consumer.IsSubscriptionValid(response));
            Assert.Equal(type == "PMO", consumer.IsBusinessSubscription(response));
            Assert.False(consumer.IsSubscriptionValid(null) || consumer.IsBusinessSubscription(null));
        }

        /// <summary>
        /// With a PMO response whose organization folder is the listed folder, divisions come
        /// first, in the order added, then files. A division without FolderId gets an id built from
        /// "##DIV##", its Id and Name, and lists empty; one with FolderId lists that folder.
        /// Setting the response by hand is what makes IsBusinessOk true here.
        /// </summary>
        [Fact]
        public void BusinessSubscriptionListsDivisionFoldersFirst()
        {
            var consumer = Consumer("div@example.com");
            var root = consumer.getRootFolderId();
            Save(consumer, "org.mpp", 1);
            consumer.SaveCreateDocument(new MemoryStream(new byte[] { 2 }), "ops.mpp", null, "folder-ops");
            consumer.SubscriptionResponse = new SubscriptionResponse { SubscriptionType = "PMO", SubscriptionStatus = "Active", FinishDate = DateTime.Now.AddDays(1), Drive365OrganizationFolderId = root };
            consumer.SubscriptionResponse.Divisions.Add(new DivisionInformation { Id = "7", Name = "Sales" });
            consumer.SubscriptionResponse.Divisions.Add(new DivisionInformation { Id = "8", Name = "Ops", FolderId = "folder-ops" });
            var items = consumer.ListFilesInFolder(root, new[] { ".mpp" });
            Assert.Equal(new[] { "Sales", "Ops", "org.mpp" }, items.Select(i => i.Name));
            Assert.True(items[0].isFolder && items[0].isDivisionFolder);
            Assert.Equal("##DIV##7##Sales", items[0].Id);
            Assert.Empty(consumer.ListFilesInFolder(items[0].Id, new[] { ".mpp" }));
            Assert.Equal("ops.mpp", Assert.Single(consumer.ListFilesInFolder(items[1].Id, new[] { ".mpp" })).Name);
            Assert.True(consumer.IsBusinessOk());
        }
    }
}
