using PrinoZa;
using Velvario.MPPPCL.Mpp;
using Xunit;
using MPPTask = Velvario.MPPPCL.Mpp.Task;

namespace CloudStorage.Tests
{
    public class SharePointTaskListTests
    {
        private static MPPFile Plan(params string[] extra)
        {
            var plan = new MPPFile(null, true, null, false, false);
            MPPTask Add(string name, MPPTask parent)
            {
                var task = plan.addTask();
                task.Name = name;
                task.ParentTask = parent;
                task.OutlineLevel = parent == null ? 1 : 2;
                task.Start = new MPPDate(plan, new DateTime(2025, 3, 3, 8, 0, 0));
                task.Finish = new MPPDate(plan, new DateTime(2025, 3, 7, 17, 0, 0));
                return task;
            }
            var build = Add("Build", null);
            build.Summary = new MPPBool(plan, true);
            var design = Add("Design", build);
            design.NotesText = "Sketch first";
            var make = Add("Make", build);
            make.Work = new MPPWork(plan, TimeSpan.FromHours(16));
            // The link is recorded as both predecessor and successor, so both directions are
            // present before saving.
            make.addPredecessor(design, plan);
            design.addSuccessor(make, plan);
            var alex = plan.addResource();
            alex.Name = "Alex Wilber";
            alex.addResourceAssignment(make.addResourceAssignment(alex));
            // Extra names become top-level tasks after the fixed three, so a larger plan exercises
            // paging.
            foreach (var name in extra)
            {
                Add(name, null);
            }
            return plan;
        }

        private static Stream Saved(MPPFile plan)
        {
            var stream = new MemoryStream();
            plan.SaveMPP(stream);
            return stream;
        }

        private static MPPFile Open(SharepointConsumer sp, string url)
        {
            var plan = new MPPFile(null, true, null, false, false);
            Assert.NotNull(sp.OpenTaskList(url, plan));
            return plan;
        }

        [Fact]
        public void SavedPlanComesBackFromItsTaskListAndSavesOver()
        {
            var sp = SharePointTests.SignIn("tasks");
            // Creating a list takes both the serialized bytes and the in-memory plan.
            var list = sp.SaveCreateTaskList(Saved(Plan()), "Sprint Board", Plan());
            // The returned id is the list URL with the raw title, while opening is tested with the
            // space escaped as %20.
            Assert.Equal(StandIns.Url + "/sites/tasks/Lists/Sprint Board", list.Id);
            string url = StandIns.Url + "/sites/tasks/Lists/Sprint%20Board";

            var reader = SharePointTests.SignIn("tasks");
            var opened = Open(reader, url);
            Assert.Equal("Sprint Board", reader.TaskList.Title);
            // An opened list must report notes, task uid and work columns, which the checks on
            // notes, links and work rely on.
            Assert.True(reader.TaskList.HasNotes && reader.TaskList.HasTaskUid && reader.TaskList.HasWork);
            var tasks = opened.AllTasks.Skip(1).ToDictionary(t => t.Name);
            Assert.Equal(new[] { "Build", "Design", "Make" }, tasks.Keys);
            Assert.Same(tasks["Build"], tasks["Design"].ParentTask);
            Assert.Same(tasks["Build"], tasks["Make"].ParentTask);
            Assert.Same(tasks["Design"], tasks["Make"].Predecessors.Single().ParentTask);
            Assert.Equal("Alex Wilber", opened.AllResourceAssignments.Single(a => a.Task == tasks["Make"]).Resource.Name);
            Assert.Equal("Sketch first", tasks["Design"].NotesText);
            Assert.Equal(16, tasks["Make"].Work.Span().TotalHours);
            Assert.Equal(new DateTime(2025, 3, 3, 8, 0, 0), tasks["Design"].Start.Date);

            var assets = sp.ListFilesInFolder(sp.getRootFolderId(), new[] { ".mpp" }).Single(l => l.Name == "Site Assets");
            var synced = new MPPFile();
            // Saving a list also stores the plan file in Site Assets, named as site name, "-",
            // then list title, with ".mpp".
            synced.process(sp.GetDocument(sp.ListFilesInFolder(assets.Id, new[] { ".mpp" }).Single(f => f.Name == "tasks-Sprint Board.mpp").Id));
            Assert.Equal(new[] { "Build", "Design", "Make" }, synced.AllTasks.Skip(1).Select(t => t.Name));

            reader.SaveOverwriteTaskList(Saved(Plan("Ship")), url, Plan("Ship"));
            Assert.Equal(new[] { "Build", "Design", "Make", "Ship" }, Open(SharePointTests.SignIn("tasks"), url).AllTasks.Skip(1).Select(t => t.Name));
        }

        [Fact]
        public void OpensATaskListWhoseTitleIsGivenInOtherCaseWithAllItsPages()
        {
            var sp = SharePointTests.SignIn("casing");
            var many = Enumerable.Range(1, 100).Select(i => "T" + i).ToArray();
            sp.SaveCreateTaskList(Saved(Plan(many)), "Roadmap", Plan(many));
            var reader = SharePointTests.SignIn("casing");
            var plan = new MPPFile(null, true, null, false, false);
            Assert.Equal("Roadmap", reader.OpenTaskList(StandIns.Url + "/sites/casing/Lists/roadmap", plan).Name);
            // The 100 extra tasks plus the 3 fixed ones plus root task 0 make 104, so every page
            // of list items must be read; the lower-case title in the URL still resolves to
            // "Roadmap".
            Assert.Equal(104, plan.AllTasks.Count);
        }

        [Fact]
        public void ATitleWithAnApostropheSavesAndOpensAndATakenTitleIsRefused()
        {
            var sp = SharePointTests.SignIn("quoted");
            Assert.Equal(StandIns.Url + "/sites/quoted/Lists/Ann's tasks", sp.SaveCreateTaskList(Saved(Plan()), "Ann's tasks", Plan()).Id);
            var opened = Open(SharePointTests.SignIn("quoted"), StandIns.Url + "/sites/quoted/Lists/Ann's%20tasks");
            Assert.Equal(new[] { "Build", "Design", "Make" }, opened.AllTasks.Skip(1).Select(t => t.Name));
            Assert.Equal("Sketch first", opened.AllTasks.Single(t => t.Name == "Design").NotesText);
            // Creating a second list with a title already in use throws WebException.
            Assert.Throws<System.Net.WebException>(() => sp.SaveCreateTaskList(Saved(Plan()), "Ann's tasks", Plan()));
        }

        [Theory]
        [InlineData("Plan", "SP.Data.PlanListItem")]
        [InlineData("my plan", "SP.Data.My_x0020_planListItem")]
        public void ItemTypeComesFromTheListTitle(string title, string type)
        {
            Assert.Equal(type, new SharePointTaskList(null) { Title = title }.GetItemTypeForListTitle());
        }

        [Fact]
        public void AuthorizeUriComesFromATaskListUrlOnlyWithLists()
        {
            var sp = new SharepointConsumer();
            // Only a URL with a "/Lists/" segment sets the authorize URI, to the part before that
            // segment; any other URL returns false and leaves the URI as it was.
            Assert.True(sp.SetConfigAuthorizeUriFromTaskListUrl("https://contoso.sharepoint.com/sites/team/Lists/Plan/AllItems.aspx"));
            Assert.Equal("https://contoso.sharepoint.com/sites/team", sp.config.authorizeUri);
            Assert.False(sp.SetConfigAuthorizeUriFromTaskListUrl("https://contoso.sharepoint.com/sites/other/Shared Documents/Plan.mpp"));
            Assert.Equal("https://contoso.sharepoint.com/sites/team", sp.config.authorizeUri);
        }
    }
}
