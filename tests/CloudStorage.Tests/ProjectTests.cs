using Newtonsoft.Json.Linq;
using PrinoZa;
using StandInServers;
using Velvario.MPPPCL.Mpp;
using Xunit;
using MTask = Velvario.MPPPCL.Mpp.Task;

namespace CloudStorage.Tests
{
    public class ProjectTests
    {
        /// <summary>
        /// Fixed anchor that every task date is offset from, so read-back dates can be compared
        /// exactly.
        /// </summary>
        private static readonly DateTime start = new DateTime(2025, 3, 3, 8, 0, 0);

        /// <summary>
        /// Eight random hex characters in the site path keep tests from sharing a site. The
        /// authorize URI is set before the credentials, and the site comes back through the out
        /// parameter so tests can seed it.
        /// </summary>
        private static ProjectConsumer Connect(string server, out ProjectServer.Site site)
        {
            string url = server + "/sites/PWA" + Guid.NewGuid().ToString("N").Substring(0, 8);
            site = ProjectServer.For(url);
            var consumer = new ProjectConsumer(new Lang()) { config = new OAuthServiceConfig(), token = new OAuthToken(), waitPublish = false };
            consumer.SetAuthorizeUri(url);
            consumer.SetCredentials(SharePointServer.IssueToken());
            return consumer;
        }

        /// <summary>
        /// The anonymous object becomes a JObject, so its property names become the entry's fields
        /// in the named list.
        /// </summary>
        private static ProjectServer.Entity Add(ProjectServer.Project project, string list, object parameters)
        {
            return project.Add(list, JObject.FromObject(parameters));
        }

        /// <summary>
        /// Rewinds to 0 before parsing, so a stream left at its end by a save or download is still
        /// read in full.
        /// </summary>
        private static MPPFile Read(Stream stream)
        {
            var file = new MPPFile { Lang = new Lang() };
            stream.Position = 0;
            file.process(stream);
            return file;
        }

        /// <summary>
        /// Single throws if the name is missing or repeated, so every lookup also asserts the name
        /// is unique.
        /// </summary>
        private static MTask Find(MPPFile file, string name)
        {
            return file.AllTasks.Single(t => t.Name == name);
        }

        // Phase (summary) > Design, Build; Design -> Build; Ann (work) on Design at 50 %; a 7 h day, weeks from Monday.
        private static MemoryStream Plan(string phase)
        {
            var file = new MPPFile(new Lang(), true, null, false, false);
            file.ProjectHeader.WeekStartDay = 1;
            file.DefaultSettings.DefaultHoursInDay = 7;
            // Each task starts `day` days after the anchor, finishes 9 hours later with a one-day
            // duration, and gets outline level 1 at the top or 2 under a parent.
            MTask Add(string name, MTask parent, int day)
            {
                var t = file.addTask();
                t.Name = name;
                t.ParentTask = parent;
                t.OutlineLevel = parent == null ? 1 : 2;
                t.Start = new MPPDate(file, start.AddDays(day));
                t.Finish = new MPPDate(file, start.AddDays(day).AddHours(9));
                t.Duration = new MPPDuration(file, 1m, TimeUnitsEnum.Days);
                return t;
            }
            var summary = Add(phase, null, 0);
            summary.Summary = new MPPBool(file, true);
            var design = Add("Design", summary, 0);
            Add("Build", summary, 1).addPredecessor(design, file);
            var ann = file.addResource();
            ann.Name = "Ann";
            ann.MaxUnits = new MPPPercent(file, 200);
            // The assignment is registered on both the task and the resource, so it is set up from
            // both sides before the file is saved.
            var ra = design.addResourceAssignment(ann);
            ann.addResourceAssignment(ra);
            ra.Units = new MPPPercent(file, 50);
            var ms = new MemoryStream();
            file.SaveMPP(ms);
            return ms;
        }

        private static void AssertPlan(MPPFile file, string phase)
        {
            // Skip(1) drops the root task with UniqueID 0 that top-level tasks are placed under.
            Assert.Equal(new[] { phase, "Design", "Build" }, file.AllTasks.Skip(1).Select(t => t.Name));
            var design = Find(file, "Design");
            Assert.Equal(phase, design.ParentTask.Name);
            Assert.Equal(2, design.OutlineLevel);
            Assert.Equal(start.AddDays(1), Find(file, "Build").Start.Date);
            // A predecessor link's ParentTask is the predecessor task, so it must be the very
            // Design object.
            Assert.Same(design, Assert.Single(Find(file, "Build").Predecessors).ParentTask);
            var ra = Assert.Single(file.AllResourceAssignments);
            Assert.Same(design, ra.Task);
            Assert.Equal("Ann", ra.Resource.Name);
            // Test data of 0.5 capacity or 50 % units must read back as 50 percent.
            Assert.Equal(50, ra.Units.Percent);
        }

        [Fact]
        public void ListsProjectsWithMetadataAndPickerNameByVersion()
        {
            Connect(StandIns.Url, out var site);
            site.Add(Guid.NewGuid(), "Alpha", start);
            site.Add(Guid.NewGuid(), "Beta", start);
            // The second constructor takes the site Uri and an "SPOIDCRL=" cookie string instead
            // of a separate token.
            var consumer = new ProjectConsumer(new Uri(site.Url), "SPOIDCRL=" + SharePointServer.IssueToken());
            var items = consumer.ListFilesInFolder(null, new[] { ".mpp" });
            Assert.Equal(new[] { "Alpha", "Beta" }, items.Select(i => i.Name));
            Assert.All(items, i => Assert.False(i.isFolder));
            Assert.Equal("Beta", consumer.GetFileMetadata(items[1].Id).Name);
            Assert.Equal("Project Online", consumer.PickerName);
            Assert.Equal("Project Server", Connect(StandIns.Server2016Url, out _).PickerName);
        }

        [Fact]
        public void OpensProjectAsMppWithOutlineLinksResourcesAndCustomFields()
        {
            var consumer = Connect(StandIns.Url, out var site);
            var text = new ProjectServer.Field("Code", "Task");
            var lookup = new ProjectServer.Field("Tier", "Task", "Silver", "Gold");
            site.Fields.AddRange(new[] { text, lookup });
            var project = site.Add(Guid.NewGuid(), "Plan", start);
            var phase = Add(project, "Tasks", new { Id = Guid.NewGuid(), Name = "Phase" });
            var design = Add(project, "Tasks", new { Id = Guid.NewGuid(), Name = "Design", ParentId = phase.Id, Start = start, Finish = start.AddHours(9) });
            var build = Add(project, "Tasks", new { Id = Guid.NewGuid(), Name = "Build", ParentId = phase.Id, Start = start.AddDays(1), Finish = start.AddDays(1).AddHours(9) });
            Add(project, "TaskLinks", new { Id = Guid.NewGuid(), StartId = design.Id, EndId = build.Id, DependencyType = 1 });
            var ann = Add(project, "ProjectResources", new { Id = Guid.NewGuid(), Name = "Ann" });
            Add(project, "Assignments", new { Id = Guid.NewGuid(), TaskId = design.Id, ResourceId = ann.Id, ResourceCapacity = 0.5 });
            design.Custom[text.InternalName] = "D-1";
            // The stored value is taken from the lookup's second entry, and the opened value is
            // expected to be that entry's text, "Gold".
            build.Custom[lookup.InternalName] = lookup.Entries[1][0];

            var file = Read(consumer.GetDocument(consumer.ListFilesInFolder(null, null).Single().Id));

            Assert.Equal("Plan", file.ProjectHeader.ProjectTab);
            AssertPlan(file, "Phase");
            // Phase has no dates of its own; as a summary under root task 0, its finish is taken
            // from Build, one day plus 9 hours after the anchor.
            Assert.Equal(0, Find(file, "Phase").ParentTask.UniqueID);
            Assert.True(Find(file, "Phase").Summary.Bool);
            Assert.Equal(start.AddDays(1).AddHours(9), Find(file, "Phase").Finish.Date);
            Assert.True(file.ProjectHeader.StartSoon);
            // Maps each value to its field's name, with the task UniqueID and the value, so checks
            // do not depend on field numbering.
            var values = consumer.ecf.Task_Values.ToDictionary(v => consumer.ecf.Task_Fields[v.fieldid].Name, v => (v.uid, v.value));
            Assert.Equal((Find(file, "Design").UniqueID, (object)"D-1"), values["Code"]);
            Assert.Equal((Find(file, "Build").UniqueID, (object)"Gold"), values["Tier"]);
            // A field backed by a lookup table opens as a lookup-edit custom field.
            Assert.Equal(CustomField.CustomAttributes.LookupEdit, consumer.ecf.Task_Fields.Values.Single(f => f.Name == "Tier").CustomAttribute);
        }

        [Fact]
        public void TaskWithoutKnownParentGoesUnderSummaryTask()
        {
            var consumer = Connect(StandIns.Url, out var site);
            var project = site.Add(Guid.NewGuid(), "Plan", start);
            var later = Guid.NewGuid();
            // Orphan names a parent that comes after it in the list, and the assert below expects
            // it under root task 0 rather than under Later.
            Add(project, "Tasks", new { Id = Guid.NewGuid(), Name = "Orphan", ParentId = later });
            Add(project, "Tasks", new { Id = later, Name = "Later" });

            var file = Read(consumer.GetDocument(consumer.ListFilesInFolder(null, null).Single().Id));

            Assert.Equal(0, Find(file, "Orphan").ParentTask.UniqueID);
        }

        [Fact]
        public void FileIdFormsUriNameOrNone()
        {
            var consumer = Connect(StandIns.Url, out var site);
            var project = site.Add(Guid.NewGuid(), "Plan", start);
            Add(project, "Tasks", new { Id = Guid.NewGuid(), Name = "Only" });

            // A file id of project name plus ".mpp" resolves to that project; a bare name or an
            // unknown name fails with the same message.
            Assert.Equal("Only", Read(consumer.GetDocument("Plan.mpp")).AllTasks[1].Name);
            Assert.Equal("File was deleted or moved.", Assert.Throws<Exception>(() => consumer.GetDocument("Plan")).Message);
            Assert.Equal("File was deleted or moved.", Assert.Throws<Exception>(() => consumer.GetDocument("Other.mpp")).Message);
            string id = consumer.ListFilesInFolder(null, null).Single().Id;
            // A known id shape with an unknown project GUID also fails as deleted or moved.
            Assert.Equal("File was deleted or moved.", Assert.Throws<Exception>(() => consumer.GetFileMetadata(id.Replace(project.Id.ToString(), Guid.NewGuid().ToString()))).Message);
            // Refused credentials give WebException from open, metadata and listing alike.
            consumer.SetCredentials("refused");
            Assert.Throws<System.Net.WebException>(() => consumer.GetDocument(id));
            Assert.Throws<System.Net.WebException>(() => consumer.GetFileMetadata(id));
            Assert.Throws<System.Net.WebException>(() => consumer.ListFilesInFolder(null, null));
        }

        [Fact]
        public void RenamesWithCorrectedNameThenDeletes()
        {
            var consumer = Connect(StandIns.Url, out var site);
            site.Add(Guid.NewGuid(), "Plan", start);
            var item = consumer.ListFilesInFolder(null, null).Single();

            // ":" and "*" are dropped and the ".mpp" extension is stripped, so "Q1: plan*2.mpp"
            // becomes "Q1 plan2"; the project must not be left checked out.
            Assert.True(consumer.RenameItem(item, "Q1: plan*2.mpp"));
            Assert.Equal("Q1 plan2", consumer.ListFilesInFolder(null, null).Single().Name);
            Assert.False(site.Projects[0].IsCheckedOut);

            Assert.True(consumer.DeleteFile(item));
            Assert.Empty(consumer.ListFilesInFolder(null, null));
        }

        [Fact]
        public void SavesNewProjectOnOnlineAndReadsItBack()
        {
            var consumer = Connect(StandIns.Url, out var site);

            var saved = consumer.SaveCreateDocument(Plan("Phase"), "Launch.mpp");

            // The saved project's name drops the ".mpp" extension.
            Assert.Equal("Launch", saved.Name);
            Assert.Equal(saved.Id, consumer.ListFilesInFolder(null, null).Single().Id);
            var file = Read(consumer.GetDocument(saved.Id));
            AssertPlan(file, "Phase");
            // Calendar settings and the resource's 200 % max units must survive the upload.
            Assert.Equal(1, file.ProjectHeader.WeekStartDay);
            Assert.Equal(7, file.DefaultSettings.DefaultHoursInDay);
            Assert.Equal(200, file.AllResources.Single(r => r.Name == "Ann").MaxUnits.Percent);
        }

        [Fact]
        public void SavesNewProjectOnServer2016WithEnterpriseTextAndNumberFields()
        {
            var consumer = Connect(StandIns.Server2016Url, out var site);
            var code = new ProjectServer.Field("Code", "Task");
            var size = new ProjectServer.Field("Size", "Task") { FieldType = 15 };
            site.Fields.AddRange(new[] { code, size });
            consumer.ecf = new EnterpriseCustomFields();
            consumer.ecf.Task_Fields[0x8001] = new CustomField { Name = "Code", EnterpriseId = code.InternalName };
            consumer.ecf.Task_Fields[0x8002] = new CustomField { Name = "Size", EnterpriseId = size.InternalName, Type = CustomField.FieldType.Num };
            // Value uids 2 and 3 are expected to line up with Design and Build after the round
            // trip, as the asserts below check.
            consumer.ecf.Task_Values.Add(new EnterpriseCustomFields.ValueItem(2, 0x8001, "D-7"));
            consumer.ecf.Task_Values.Add(new EnterpriseCustomFields.ValueItem(3, 0x8002, 2.5));

            var saved = consumer.SaveCreateDocument(Plan("Phase"), "Launch");

            var file = Read(consumer.GetDocument(saved.Id));
            AssertPlan(file, "Phase");
            // Invariant culture makes the number format as "2.5" whatever the machine's locale.
            var values = consumer.ecf.Task_Values.ToDictionary(v => consumer.ecf.Task_Fields[v.fieldid].Name, v => (v.uid, Convert.ToString(v.value, System.Globalization.CultureInfo.InvariantCulture)));
            // Exactly two values must come back, so none is doubled or dropped on save.
            Assert.Equal(2, values.Count);
            Assert.Equal((Find(file, "Design").UniqueID, "D-7"), values["Code"]);
            Assert.Equal((Find(file, "Build").UniqueID, "2.5"), values["Size"]);
        }

        [Fact]
        public void SavesOverProjectButNotOverCheckedOutOne()
        {
            var consumer = Connect(StandIns.Url, out var site);
            var old = site.Add(Guid.NewGuid(), "Plan", start);
            Add(old, "Tasks", new { Id = Guid.NewGuid(), Name = "Old task" });
            var busy = site.Add(Guid.NewGuid(), "Busy", start);
            busy.IsCheckedOut = true;
            var items = consumer.ListFilesInFolder(null, null);

            // Projects list in the order they were added, so items[1] is the checked-out "Busy",
            // and saving over it fails with this message.
            Assert.Equal("Project already checked out.", Assert.Throws<Exception>(() => consumer.SaveOverwriteDocument(Plan("Phase"), items[1].Id)).Message);
            var saved = consumer.SaveOverwriteDocument(Plan("Stage"), items[0].Id);

            Assert.Equal(items[0].Id, saved.Id);
            // Saving over keeps the project's id and name; only the content changes to the "Stage"
            // plan.
            Assert.Equal("Plan", consumer.GetFileMetadata(saved.Id).Name);
            AssertPlan(Read(consumer.GetDocument(saved.Id)), "Stage");
        }
    }
}
