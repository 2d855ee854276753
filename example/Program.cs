// The library's one short example: connects a SharepointConsumer to the site given on the command line
// (Online signs in through the site server's token endpoint, Server with the current Windows credentials),
// saves a small file into the Documents library and lists that library sorted as the file picker sorts it.
// dotnet run --project example -- http://127.0.0.1:5080/sites/demo
using System.Text;
using PrinoZa;

var site = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/sites/demo";
var sp = new SharepointConsumer();
if (!sp.SetAuthorizeUri(site))
{
    Console.WriteLine("No SharePoint site at " + site);
    return 1;
}
if (sp.IsSharepointServer)
{
    sp.SetCredentials();
}
else
{
    sp.config.tokenUri = new Uri(site).GetLeftPart(UriPartial.Authority) + "/common/oauth2/token";
    sp.config.appKey = "example";
    sp.config.appSecret = "example";
    sp.RedeemCodeForAccessToken("example-code", "http://localhost/", site);
}
if (!sp.TokenIsOk())
{
    Console.WriteLine("Sign-in refused by " + site);
    return 1;
}
Console.WriteLine("Connected to \"" + sp.SiteTitle + "\" (" + sp.Version + ")");

var documents = sp.ListFilesInFolder(sp.getRootFolderId(), CloudUtils.GetExtensions(false)).First(l => l.Name == "Documents");
var saved = sp.SaveCreateDocument(new MemoryStream(Encoding.UTF8.GetBytes("Hello from the example")), "Example.mpp", null, documents.Id);
Console.WriteLine("Saved " + saved.Id);

var items = sp.ListFilesInFolder(documents.Id, CloudUtils.GetExtensions(false));
CloudUtils.ApplySort(ref items, CloudUtils.GetCloudDefaultSortingLogic(CloudUtils.CloudStorage.SharePoint));
foreach (var item in items)
{
    Console.WriteLine((item.isFolder ? "[folder] " : "         ") + item.Name + "  " + item.lastEdited);
}
return 0;
