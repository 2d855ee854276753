using System.Net;
using System.Text;
using PrinoZa;
using StandInServers;
using Xunit;

namespace CloudStorage.Tests
{
    public class SharePointTests
    {
        private static readonly string[] mpp = { ".mpp" };

        internal static SharepointConsumer SignIn(string site, string server = null)
        {
            var sp = new SharepointConsumer();
            sp.SetAuthorizeUri((server ?? StandIns.Url) + "/sites/" + site);
            if (server == null)
            {
                sp.SetCredentials(SharePointServer.IssueToken());
            }
            else
            {
                sp.SetCredentials("user", "password", "domain");
            }
            return sp;
        }

        private static Stream Text(string text) => new MemoryStream(Encoding.UTF8.GetBytes(text));

        private static string Read(Stream stream) => new StreamReader(stream).ReadToEnd();

        private static CloudItem Documents(SharepointConsumer sp) => sp.ListFilesInFolder(sp.getRootFolderId(), mpp).Single(l => l.Name == "Documents");

        [Fact]
        public void ConnectSignsInWithEachFormAndClearsARefusedSignIn()
        {
            var sp = new SharepointConsumer();
            Assert.True(sp.SetAuthorizeUri(StandIns.Url + "/sites/connect"));
            Assert.False(sp.TokenIsOk());
            sp.config.tokenUri = StandIns.Url + "/common/oauth2/token";
            sp.config.appKey = "app";
            sp.config.appSecret = "secret";
            // The third argument is the site to sign in to; after the redeem, SiteTitle is that
            // site's name.
            sp.RedeemCodeForAccessToken("code", "http://localhost/back", StandIns.Url + "/sites/connect");
            Assert.True(sp.TokenIsOk());
            Assert.Equal("connect", sp.SiteTitle);
            Assert.Equal("Megan Bowen", sp.GetUser().Name);
            sp.config.tokenUri = StandIns.Url + "/common/oauth2/missing";
            // A missing token path throws WebException rather than returning a failure value.
            Assert.Throws<WebException>(() => sp.RedeemCodeForAccessToken("code", "http://localhost/back", StandIns.Url + "/sites/other"));

            sp.SetCredentials("not-issued");
            Assert.False(sp.TokenIsOk());
            Assert.Null(sp.token.access_token);
            sp.SetCredentials("SPOIDCRL=" + SharePointServer.IssueToken(), new Uri(StandIns.Url));
            Assert.True(sp.TokenIsOk());
            sp.SetCredentials(new Cookie("FedAuth", SharePointServer.IssueToken()) { Domain = "127.0.0.1" }, null);
            Assert.True(sp.TokenIsOk());
            sp.SetCredentials(new Cookie("FedAuth", "not-issued") { Domain = "127.0.0.1" }, null);
            Assert.False(sp.TokenIsOk());
            Assert.Null(sp.FedAuth);

            var server = new SharepointConsumer();
            server.SetAuthorizeUri(StandIns.Server2019Url + "/sites/connect");
            Assert.False(server.TokenIsOk());
            server.SetCredentials();
            Assert.True(server.TokenIsOk());
            server.SetCredentials(new NetworkCredential("user", "password"));
            Assert.True(server.TokenIsOk());
        }

        [Theory]
        [InlineData("Online", SharepointConsumer.Versions.Online)]
        [InlineData("2013", SharepointConsumer.Versions.Server2013)]
        [InlineData("2016", SharepointConsumer.Versions.Server2016)]
        [InlineData("2019", SharepointConsumer.Versions.Server2019)]
        public void VersionComesFromTheHeaderAndTheLandingPage(string which, SharepointConsumer.Versions version)
        {
            var url = which == "Online" ? StandIns.Url : which == "2013" ? StandIns.Server2013Url : which == "2016" ? StandIns.Server2016Url : StandIns.Server2019Url;
            var sp = new SharepointConsumer();
            Assert.True(sp.SetAuthorizeUri(url + "/sites/version"));
            Assert.Equal(version, sp.Version);
            Assert.Equal(which != "Online", sp.IsSharepointServer);
            // Port 1 cannot be reached, so setting the URI fails and the version falls back to NA.
            Assert.False(sp.SetAuthorizeUri("http://127.0.0.1:1/sites/version"));
            Assert.Equal(SharepointConsumer.Versions.NA, sp.Version);
        }

        [Fact]
        public void BrowseListsLibrariesThenFoldersFirstAndFilteredFiles()
        {
            var sp = SignIn("browse");
            var libraries = sp.ListFilesInFolder(sp.getRootFolderId(), mpp);
            // The site root lists its libraries as folders, in the order "Documents", then "Site
            // Assets".
            Assert.Equal(new[] { "Documents", "Site Assets" }, libraries.Select(l => l.Name));
            Assert.All(libraries, l => Assert.True(l.isFolder));
            var docs = libraries[0];
            sp.SaveCreateDocument(Text("plan"), "Plan.mpp", null, docs.Id);
            sp.SaveCreateDocument(Text("note"), "Note.txt", null, docs.Id);
            sp.CreateFolder("Zeta", docs.Id);

            var items = sp.ListFilesInFolder(docs.Id, mpp);
            // Folders come before files, and "Note.txt" is filtered out by the extension list.
            Assert.Equal(new[] { "Zeta", "Plan.mpp" }, items.Select(i => i.Name));
            Assert.True(items[0].isFolder);
            Assert.Equal(StandIns.Url + "/sites/browse/Shared Documents/Plan.mpp", items[1].Id);
            Assert.Equal("Megan Bowen", items[1].lastEditor);
            sp.SaveCreateDocument(Text("inner"), "Inner.mpp", null, items[0].Id);
            Assert.Equal(StandIns.Url + "/sites/browse/Shared Documents/Zeta/Inner.mpp", sp.ListFilesInFolder(items[0].Id, mpp).Single().Id);
            // A folder named like the site itself must still yield the correct file path.
            var named = sp.CreateFolder("browse", docs.Id);
            sp.SaveCreateDocument(Text("named"), "Named.mpp", null, named.Id);
            Assert.Equal(StandIns.Url + "/sites/browse/Shared Documents/browse/Named.mpp", sp.ListFilesInFolder(named.Id, mpp).Single().Id);
        }

        [Fact]
        public void OpenReadsAFileWithATokenACookieAndServerCredentials()
        {
            var sp = SignIn("open");
            var file = sp.SaveCreateDocument(Text("hello"), "Open.mpp", null, Documents(sp).Id);
            Assert.Equal("hello", Read(sp.GetDocument(file.Id)));
            var data = sp.GetDocument(file);
            Assert.Equal("Open.mpp", data.cloudItem.Name);
            Assert.Equal("hello", Read(data.fileStream));
            // "hello" is 5 UTF-8 bytes.
            Assert.Equal(5, sp.GetFileSize(file.Id));
            Assert.True(sp.HasPermissionToEditFile(file.Id));

            var cookie = new SharepointConsumer();
            cookie.SetAuthorizeUri(StandIns.Url + "/sites/open");
            cookie.SetCredentials("SPOIDCRL=" + SharePointServer.IssueToken(), new Uri(StandIns.Url));
            Assert.Equal("hello", Read(cookie.GetDocument(file.Id)));
            // A consumer signed in with a cookie sees the same file version as the token consumer.
            Assert.Equal(file.fileVersion, cookie.GetFileMetadata(file.Id).fileVersion);

            var server = SignIn("open", StandIns.Server2016Url);
            var onServer = server.SaveCreateDocument(Text("on server"), "Open.mpp", null, Documents(server).Id);
            Assert.Equal("on server", Read(server.GetDocument(onServer.Id)));
        }

        [Fact]
        public void SaveCreatesInALibraryAndASubfolderAndSavesOver()
        {
            var sp = SignIn("save");
            var docs = Documents(sp);
            var file = sp.SaveCreateDocument(Text("one"), "Save.mpp", null, docs.Id);
            Assert.Equal(StandIns.Url + "/sites/save/Shared Documents/Save.mpp", file.Id);
            var folder = sp.CreateFolder("Sub", docs.Id);
            var inner = sp.SaveCreateDocument(Text("inner"), "Ann's plan.mpp", null, folder.Id);
            Assert.Equal(StandIns.Url + "/sites/save/Shared Documents/Sub/Ann's plan.mpp", inner.Id);
            Assert.Equal("inner", Read(sp.GetDocument(inner.Id)));

            var saved = sp.SaveOverwriteDocument(Text("two"), file.Id);
            // Saving over a file must change its version.
            Assert.NotEqual(file.fileVersion, saved.fileVersion);
            Assert.Equal("two", Read(sp.GetDocument(file.Id)));

            var server = SignIn("save", StandIns.Server2013Url);
            var onServer = server.SaveCreateDocument(Text("one"), "Save.mpp", null, Documents(server).Id);
            server.SaveOverwriteDocument(Text("three"), onServer.Id);
            Assert.Equal("three", Read(server.GetDocument(onServer.Id)));
        }

        [Fact]
        public void DeleteRemovesAFileAndCreateFolderMakesOne()
        {
            var sp = SignIn("delete");
            var docs = Documents(sp);
            var file = sp.SaveCreateDocument(Text("gone"), "Gone.mpp", null, docs.Id);
            var folder = sp.CreateFolder("Kept", docs.Id);
            Assert.True(folder.isFolder);
            Assert.Equal("Kept", folder.Name);
            // Creating a folder with the name of an existing file throws WebException.
            Assert.Throws<WebException>(() => sp.CreateFolder("Gone.mpp", docs.Id));
            Assert.True(sp.DeleteFile(file));
            Assert.Equal(new[] { "Kept" }, sp.ListFilesInFolder(docs.Id, mpp).Select(i => i.Name));
            // Deleting a file that is already gone returns false rather than throwing.
            Assert.False(sp.DeleteFile(file));
        }

        [Fact]
        public void ShareLinkOpensOnTheSameServerAndDropsTheSignInForAnother()
        {
            var sp = SignIn("share");
            var file = sp.SaveCreateDocument(Text("shared"), "Shared.mpp", null, Documents(sp).Id);
            var param = sp.GenerateShareUrlParam(file);
            var reader = SignIn("share");
            Assert.Equal("shared", Read(reader.GetDocument(reader.GetCloudItemFromParam(param)).fileStream));

            var server = SignIn("share", StandIns.Server2016Url);
            var onServer = server.SaveCreateDocument(Text("elsewhere"), "Shared.mpp", null, Documents(server).Id);
            // Resolving a share parameter from another server switches the consumer to that
            // server: the token is cleared and the version becomes Server2016, so it must sign in
            // again before opening.
            var item = sp.GetCloudItemFromParam(server.GenerateShareUrlParam(onServer));
            Assert.Null(sp.token.access_token);
            Assert.Equal(SharepointConsumer.Versions.Server2016, sp.Version);
            sp.SetCredentials("user", "password");
            Assert.Equal("elsewhere", Read(sp.GetDocument(item.Id)));
        }

        [Fact]
        public void LogOutClearsTheSignIn()
        {
            var sp = SignIn("logout");
            // Taking the log out endpoint clears both the token and the authorize URI.
            Assert.StartsWith("https://login.microsoftonline.com/logout.srf", sp.GetLogOutEndpoint());
            Assert.Null(sp.token.access_token);
            Assert.Null(sp.config.authorizeUri);
        }
    }
}
