/*
 * Defines the JSON data classes nested in ProjectConsumer for projects, tasks, resources and queue
 * jobs, each payload wrapped in a "d" property. Draft classes build a pending change set.
 * Constructing a DraftTask or a ProjectResourceCreationInformation registers creation records in
 * the owning DraftProject's ItemsCreate list, and a DraftTask also registers itself in Tasks and
 * ItemsUpdate, so the DraftProject must exist first. Published classes hold data read back.
 * ProjectTasks.Update turns a d.results array into PublishedTask items and gathers each item's
 * Custom_ properties into its own dictionary. QueueJob refreshes its state from a "d" payload and
 * pauses one second while the job reports less than 100 percent.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;

namespace PrinoZa
{
    public partial class ProjectConsumer : SharepointConsumer
    {
        public class Deferred
        {
            public string uri { get; set; }
        }

        /// <summary>
        /// Job status object refreshed from JSON by UpdateJob. The constructor runs the same
        /// refresh, so a new job is already filled from the string it was built with.
        /// </summary>
        public class QueueJob : ClientObject
        {
            private JsonSerializerSettings js;
            public Guid Id { get; set; }
            public JobState JobState { get; set; }
            public QueueMsgType MessageType { get; set; }
            public int PercentComplete { get; set; }
            public TimeSpan WaitTime { get; set; }
            /// <summary>
            /// True when no Id has been read, for instance right after construction from an empty
            /// string or from a GetById payload, since Id then keeps its default Guid.Empty.
            /// </summary>
            internal bool IsEmpty {
                get {
                    return Id == Guid.Empty;
                }
            }

            public QueueJob(string json)
            {
                UpdateJob(json);
            }

            /// <summary>
            /// Reads one payload into this job. The result depends on the payload: an empty string
            /// or a GetById payload leaves the job at 100 percent, and any other payload is applied
            /// through InitFromJson.
            /// </summary>
            public void UpdateJob(string json)
            {
                // Preset to 100 so that a skipped payload counts as finished and causes no wait. A
                // value read from the payload further down can replace it.
                this.PercentComplete = 100;
                // Only the empty string is skipped here; the comparison is by value.
                if (json != string.Empty)
                {
                    try
                    {
                        JToken results;
                        // The job data is expected under the top-level "d" property, and the first
                        // property of that object is checked next.
                        results = JObject.Parse(json)["d"];
                        // When the first property inside "d" is named GetById, the payload is not
                        // applied at all and the job keeps its preset 100 percent.
                        if (((JProperty)results.First).Name != "GetById")
                        {
                            this.InitFromJson(results.ToString());
                            // A job still in progress blocks the calling thread for one second
                            // before returning, so repeated calls are spaced at least that far
                            // apart. For example, a payload reporting 40 percent returns after
                            // about 1000 ms, while one reporting 100 returns at once.
                            if (this.PercentComplete < 100)
                            {
                                Task.Delay(1000).Wait();
                            }
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
            }

        }

        /// <summary>
        /// Calendar data, nested in both Project and ProjectTask.
        /// </summary>
        public class Calendar : ClientObject
        {
            public DateTime Created { get; set; }
            public Guid Id { get; set; }
            public bool IsStandardCalendar { get; set; }
            public DateTime Modified { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// Creation record for a new project, built by the DraftProject constructor with the
        /// draft's own id so both objects refer to the same project.
        /// </summary>
        public class ProjectCreationInformation : ClientObject
        {
            public Guid EnterpriseProjectTypeId { get; set; }
            public Guid Id { get; set; }
            public DateTime Start { get; set; }

            public string Name { get; set; }
            public string Description { get; set; }

            public ProjectCreationInformation(Guid pid, string name, DateTime start)
            {
                Id = pid;
                // Every new project gets this same fixed type id; none is taken from the caller.
                EnterpriseProjectTypeId = Guid.Parse("09fa52b4-059b-4527-926e-99f9be96437a");
                Name = name;
                // The description is fixed text as well, so the caller supplies only the id, name
                // and start.
                Description = "Created with Project Plan 365";
                Start = start;
                // Marks the record as new, as the task and resource creation records below also
                // do.
                IsNew = true;
            }
        }

        /// <summary>
        /// Shared base for draft and published projects, holding project-level settings. Id and
        /// CreationInformation carry JsonIgnore, so Newtonsoft skips them when writing or reading
        /// JSON.
        /// </summary>
        public class Project : ClientObject
        {
            [JsonIgnore]
            public ProjectCreationInformation CreationInformation { get; set; }
            [JsonIgnore]
            public Guid Id { get; set; }
            public DateTime CreatedDate { get; set; }
            public DateTime LastSavedDate { get; set; }
            public bool IsCheckedOut { get; set; }
            public DateTime LastPublishedDate { get; set; }
            public string ProjectSiteUrl { get; set; }
            public ProjectType ProjectType { get; set; }
            public Guid TaskListId { get; set; }
            public DateTime CheckedOutDate { get; set; }
            public string CheckOutDescription { get; set; }
            public Guid CheckOutId { get; set; }
            public string Description { get; set; }
            public DateTime StartDate { get; set; }
            public string Name { get; set; }
            public Calendar Calendar { get; set; }
            public DateTime StatusDate { get; set; }

            public short WeekStartDay { get; set; }
            public short FiscalYearStartMonth { get; set; }
            public DateTime DefaultStartTime { get; set; }
            public DateTime DefaultFinishTime { get; set; }
            public int MinutesPerDay { get; set; }
            public int MinutesPerWeek { get; set; }
            public double DefaultStandardRate { get; set; }
            public WorkFormat DefaultWorkFormat { get; set; }
            public Boolean SplitInProgress { get; set; }
            public string CurrencyCode { get; set; }
            public int CurrencyDigits { get; set; }
            public CurrencySymbolPosition CurrencyPosition { get; set; }
            public string CurrencySymbol { get; set; }
            public DateTime FinishDate { get; set; }
            public Boolean IsEnterpriseProject { get; set; }
            public Boolean NewTasksAreManual { get; set; }
            public Boolean ScheduledFromStart { get; set; }
            public Boolean ShowEstimatedDurations { get; set; }
            public short DaysPerMonth { get; set; }
            public TaskType DefaultTaskType { get; set; }
        }
        /// <summary>
        /// Project as read back, with collection objects for its tasks, links, resources and
        /// assignments.
        /// </summary>
        public class PublishedProject : Project
        {
            internal string ObjectID;
            internal List<ClientObject> Items;
            public ProjectTasks Tasks { get; set; }
            public ProjectLinks TaskLinks { get; set; }
            public ProjectResources ProjectResources { get; set; }
            public ProjectAssignments Assignments { get; set; }
            public PublishedTask ProjectSummaryTask { get; set; }
            public Guid SummaryTaskId { get; set; }

            internal DraftProject Draft { get; set; }
            public PublishedProject(Guid pid, string name)
            {
                // An empty Guid is replaced by a fresh one, and an empty name by "Project_"
                // followed by that id. A null name does not equal String.Empty, so it is kept as
                // null.
                Id = (pid == Guid.Empty) ? Guid.NewGuid() : pid;
                Name = (name == String.Empty) ? "Project_" + Id.ToString() : name;
            }
            /// <summary>
            /// Constructor for an existing project. It addresses the project as Projects('id'),
            /// marks it as read and starts an empty Items list. The other constructor does none of
            /// this, so Items stays null there.
            /// </summary>
            public PublishedProject(Guid pid)
            {
                Id = pid;
                Endpoint = "Projects('" + Id.ToString() + "')";
                IsRead = true;
                Items = new List<ClientObject>();
            }
        }

        /// <summary>
        /// Project being built. Its lists collect the draft tasks, links, resources and assignments
        /// together with the change records to send.
        /// </summary>
        public class DraftProject : Project
        {
            internal string ObjectID;

            /// <summary>
            /// Under Newtonsoft's default contract, internal members like these lists are not
            /// serialized, so the project's JSON carries only the public Project settings.
            /// </summary>
            internal List<DraftTask> Tasks { get; set; }
            internal List<DraftLink> TaskLinks { get; set; }
            internal List<DraftResource> ProjectResources { get; set; }
            internal List<DraftAssignment> Assignments { get; set; }

            //Special sauce....these are not intended for serialization
            internal Dictionary<int, DraftTask> TaskLookup;
            /// <summary>
            /// Int-keyed lookup of draft resources, created empty by the constructor alongside
            /// TaskLookup.
            /// </summary>
            internal Dictionary<int, DraftResource> ResourceLookup;

            /// <summary>
            /// Both lists are filled by other constructors rather than by DraftProject. ItemsCreate
            /// gets each task and resource creation record, and ItemsUpdate gets each DraftTask, in
            /// the order they are constructed.
            /// </summary>
            internal List<ClientObject> ItemsCreate;
            internal List<ClientObject> ItemsUpdate;

            /// <summary>
            /// Builds CreationInformation with the same pid and starts every list and lookup empty.
            /// The task and resource constructors below add to these lists directly, so they depend
            /// on the lists existing, and an Add on a null list throws.
            /// </summary>
            public DraftProject(Guid pid, string name, DateTime start)
            {
                Id = pid;
                CreationInformation = new ProjectCreationInformation(pid, name, start);
                Tasks = new List<DraftTask>();
                TaskLinks = new List<DraftLink>();
                ProjectResources = new List<DraftResource>();
                Assignments = new List<DraftAssignment>();
                TaskLookup = new Dictionary<int, DraftTask>();
                ResourceLookup = new Dictionary<int, DraftResource>();
                ItemsCreate = new List<ClientObject>();
                ItemsUpdate = new List<ClientObject>();
            }
        }

        /// <summary>
        /// Creation record for one task, holding where it goes (AddAfterId, ParentId) and its
        /// initial schedule values.
        /// </summary>
        public class ProjectTaskCreationInformation : ClientObject
        {
            public Guid AddAfterId { get; set; }
            public string Duration { get; set; }
            public DateTime Finish { get; set; }
            public Guid Id { get; set; }
            public bool IsManual { get; set; }
            public string Name { get; set; }
            public string Notes { get; set; }
            public Guid ParentId { get; set; }
            public DateTime Start { get; set; }
            /// <summary>
            /// Generates a new Id, targets the Tasks/Add endpoint and appends itself to the
            /// project's ItemsCreate, so constructing one is enough to queue it.
            /// </summary>
            public ProjectTaskCreationInformation(DraftProject _project)
            {
                Id = Guid.NewGuid();
                Endpoint = "Tasks/Add";
                IsNew = true;
                _project.ItemsCreate.Add(this);
            }
        }

        /// <summary>
        /// Task fields common to draft and published tasks. Several values appear twice, as a
        /// string and as a TimeSpan, and nothing here keeps the two in step.
        /// </summary>
        public class ProjectTask : ClientObject
        {
            [JsonIgnore]
            public ProjectTaskCreationInformation CreationInformation { get; set; }
            public double FixedCost { get; set; }
            public Boolean IsActive { get; set; }
            public Boolean IsEffortDriven { get; set; }
            public Boolean IsLockedByManager { get; set; }
            public Boolean IsManual { get; set; }
            public Boolean IsMarked { get; set; }
            public Boolean IsMilestone { get; set; }
            public Boolean LevelingAdjustsAssignments { get; set; }
            public Boolean LevelingCanSplit { get; set; }
            public string LevelingDelay { get; set; }
            public TimeSpan LevelingDelayTimeSpan { get; set; }
            public int OutlineLevel { get; set; }
            public int PercentComplete { get; set; }
            public int PercentPhysicalWorkComplete { get; set; }
            public int Priority { get; set; }
            public string RemainingDuration { get; set; }
            public TimeSpan RemainingDurationTimeSpan { get; set; }
            public DateTime Start { get; set; }
            public TaskType TaskType { get; set; }
            public Boolean UsePercentPhysicalWorkComplete { get; set; }
            public DateTime Finish { get; set; }
            public TimeSpan DurationTimeSpan { get; set; }
            public string Duration { get; set; }
            public DateTime Deadline { get; set; }
            public double ActualCost { get; set; }
            public DateTime ActualFinish { get; set; }
            public DateTime ActualStart { get; set; }
            public string Work { get; set; }
            public TimeSpan ActualWorkTimeSpan { get; set; }
            public string ActualWork { get; set; }
            public Calendar Calendar { get; set; }
            public DateTime Completion { get; set; }
            public DateTime ConstraintStartEnd { get; set; }
            public ConstraintType ConstraintType { get; set; }
            public string Contact { get; set; }
            public double Cost { get; set; }
            public TimeSpan WorkTimeSpan { get; set; }
            /// <summary>
            /// Skipped by JSON, so the serializer never fills it. ProjectTasks.Update creates it
            /// for each PublishedTask it loads, and other tasks keep it null.
            /// </summary>
            [JsonIgnore]
            public Dictionary<string, object> Custom;

            /// <summary>
            /// Used implicitly by PublishedTask, whose list items are created by Newtonsoft in
            /// ProjectTasks.Update.
            /// </summary>
            public ProjectTask() { }
        }

        public class ProjectTasks : ClientCollection
        {
            internal List<PublishedTask> Items;

            /// <summary>
            /// Fills Items from the d.results array in two passes over the same json. A typed pass
            /// with ClientObject.js settings sets the declared properties, then a dynamic pass
            /// enumerates every property name, which is how the custom fields are found.
            /// </summary>
            public override void Update(string json)
            {
                dynamic expando;
                ExpandoObjectConverter converter;
                int i;

                Items = new List<PublishedTask>();
                // Items is rebuilt on every call, so items from an earlier call are dropped.
                JsonConvert.PopulateObject(JObject.Parse(json)["d"]["results"].ToString(), Items, ProjectConsumer.ClientObject.js);
                // Initialize the custom field dictionaries
                foreach (PublishedTask item in Items)
                {
                    item.Custom = new Dictionary<string, object>();
                }

                //Now do the custom fields    
                converter = new ExpandoObjectConverter();
                // Parses the json a second time into ExpandoObjects, so each result's properties,
                // including names no class declares, can be read as a dictionary.
                expando = JsonConvert.DeserializeObject<ExpandoObject>(json, converter);
                // The index pairs each dynamic result with the typed item at the same position.
                // This relies on both passes reading d.results in the same order and count.
                i = 0;
                foreach (dynamic eo in expando.d.results)
                {
                    //our expando object has all of the properties, we can use that to see all of the customs
                    //everything else will get dumped into a dictionary (as expected)
                    //We can look at it getter-style, with fully qualified property names for custom fields
                    IDictionary<string, object> properties = (IDictionary<string, object>)eo;

                    //Now get all of the custom fields

                    PublishedTask task = Items[i++];
                    foreach (KeyValuePair<string, object> kvp in properties)
                    {
                        // Only keys beginning with Custom_ are collected; all other properties are
                        // left to the typed pass.
                        if (kvp.Key.StartsWith("Custom_"))
                        {
                            string[] parts;
                            // The key keeps only its first and last underscore-separated parts,
                            // e.g. Custom_a_b_c becomes Custom_c. Two keys sharing the same first
                            // and last parts map to one name, and Dictionary.Add throws on the
                            // second.
                            parts = kvp.Key.Split("_".ToCharArray());
                            // A value that is itself a JSON object is replaced by the first
                            // element of its results array, so {"results":[x,y]} stores x. Scalar
                            // values are stored as they are.
                            task.Custom.Add(parts[0] + "_" + parts[parts.Length - 1], (kvp.Value is IDictionary<string, object>) ? ((dynamic)kvp.Value).results[0] : kvp.Value);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Task being built in a DraftProject. Id and Name carry JsonIgnore, so they stay out of
        /// the task's own JSON.
        /// </summary>
        public class DraftTask : ProjectTask
        {
            [JsonIgnore]
            public Guid Id { get; set; }
            [JsonIgnore]
            public string Name { get; set; }
            /// <summary>
            /// The order matters. The creation record is made first, which adds it to ItemsCreate
            /// and generates the Id. The task then reuses that Id in its Tasks('id') endpoint, so
            /// the created task and the update address share one id, and finally it joins Tasks and
            /// ItemsUpdate. Each DraftTask therefore appears once in ItemsCreate, through its
            /// record, and once in ItemsUpdate.
            /// </summary>
            public DraftTask(DraftProject _project)
            {
                CreationInformation = new ProjectTaskCreationInformation(_project);
                Id = CreationInformation.Id;
                Endpoint = "Tasks('" + Id.ToString() + "')";
                _project.Tasks.Add(this);
                _project.ItemsUpdate.Add(this);
            }
        }

        /// <summary>
        /// Task as read back. Its Id and Name are serialized normally, unlike DraftTask's, and
        /// ProjectTasks.Update fills its Custom dictionary.
        /// </summary>
        public class PublishedTask : ProjectTask
        {
            public Guid Id { get; set; }
            public string Name { get; set; }
            public PublishedTask Parent { get; set; }

            //New things
            public TimeSpan BaselineWorkTimeSpan { get; set; }
            public string BaselineWork { get; set; }
            public DateTime BaselineStart { get; set; }
            public DateTime BaselineFinish { get; set; }
            public TimeSpan BaselineDurationTimeSpan { get; set; }
            public string BaselineDuration { get; set; }
            public double BaselineCost { get; set; }
            public TimeSpan ActualDurationTimeSpan { get; set; }
            public DateTime Created { get; set; }
            public Boolean IsCritical { get; set; }
            public DateTime EarliestStart { get; set; }
            public DateTime EarliestFinish { get; set; }
            public TimeSpan FinishSlackTimeSpan { get; set; }
            public TimeSpan FreeSlackTimeSpan { get; set; }
            public DateTime LatestStart { get; set; }
            public DateTime LatestFinish { get; set; }
            public string Notes { get; set; }
            public Boolean IsOverAllocated { get; set; }
            public string OutlinePosition { get; set; }
            public int PercentWorkComplete { get; set; }
            public Boolean IsRecurring { get; set; }
            public TimeSpan RegularWorkTimeSpan { get; set; }
            public double RemainingCost { get; set; }
            public TimeSpan RemainingWorkTimeSpan { get; set; }
            public Boolean IsRolledUp { get; set; }
            public DateTime Resume { get; set; }
            public TimeSpan StartSlackTimeSpan { get; set; }
            public DateTime Stop { get; set; }
            public Boolean IsSummary { get; set; }
            public TimeSpan TotalSlackTimeSpan { get; set; }
            public string WorkBreakdownStructure { get; set; }
        }

        /// <summary>
        /// Creation record for one resource, named by the caller.
        /// </summary>
        public class ProjectResourceCreationInformation : ClientObject
        {
            public string Account { get; set; }
            public string Email { get; set; }
            public Guid Id { get; set; }
            public string Name { get; set; }
            public string Notes { get; set; }

            /// <summary>
            /// Like the task record, it generates an Id, targets ProjectResources/Add and appends
            /// itself to the project's ItemsCreate. Unlike DraftTask, it adds nothing to
            /// ProjectResources or ResourceLookup.
            /// </summary>
            public ProjectResourceCreationInformation(DraftProject _project, string _name)
            {
                Id = Guid.NewGuid();
                Name = _name;
                Endpoint = "ProjectResources/Add";
                IsNew = true;
                _project.ItemsCreate.Add(this);
            }
        }

        /// <summary>
        /// Resource fields as carried in JSON. As with tasks, many work amounts exist both as a
        /// string and as a TimeSpan.
        /// </summary>
        public class ProjectResource : ClientObject
        {
            [JsonIgnore]
            public ProjectResourceCreationInformation CreationInformation { get; set; }
            public Boolean IsBudgeted { get; set; }
            public Boolean IsGenericResource { get; set; }
            public Boolean IsOverAllocated { get; set; }
            public DateTime Modified { get; set; }
            public string Notes { get; set; }
            public double OvertimeCost { get; set; }
            public string OvertimeWork { get; set; }
            public TimeSpan OvertimeWorkTimeSpan { get; set; }
            public string PeakWork { get; set; }
            public TimeSpan PeakWorkTimeSpan { get; set; }
            public int PercentWorkComplete { get; set; }
            public string RegularWork { get; set; }
            public TimeSpan RegularWorkTimeSpan { get; set; }
            public double RemainingCost { get; set; }
            public double RemainingOvertimeCost { get; set; }
            public string RemainingOvertimeWork { get; set; }
            public TimeSpan RemainingOvertimeWorkTimeSpan { get; set; }
            public string RemainingWork { get; set; }
            public TimeSpan RemainingWorkTimeSpan { get; set; }
            public double ScheduleCostVariance { get; set; }
            public DateTime Start { get; set; }
            public string Work { get; set; }
            public TimeSpan WorkTimeSpan { get; set; }
            public DateTime Finish { get; set; }
            public double ActualCost { get; set; }
            public string ActualCostWorkPerformed { get; set; }
            public TimeSpan ActualCostWorkPerformedTimeSpan { get; set; }
            public double ActualOvertimeCost { get; set; }
            public string ActualOvertimeWork { get; set; }
            public TimeSpan ActualOvertimeWorkTimeSpan { get; set; }
            public string ActualWork { get; set; }
            public TimeSpan ActualWorkTimeSpan { get; set; }
            public DateTime AvailableFrom { get; set; }
            public DateTime AvailableTo { get; set; }
            public string WorkVariance { get; set; }
            public double BaselineCost { get; set; }
            public TimeSpan BaselineWorkTimeSpan { get; set; }
            public double BudetCostWorkPerformed { get; set; }
            public double BudgetedCost { get; set; }
            public double BudgetedCostWorkScheduled { get; set; }
            public string BudgetedWork { get; set; }
            public TimeSpan BudgetedWorkTimeSpan { get; set; }
            public double Cost { get; set; }
            public double CostVariance { get; set; }
            public double CostVarianceAtCompletion { get; set; }
            public DateTime Created { get; set; }
            public double CurrentCostVariance { get; set; }
            public string BaselineWork { get; set; }
            public TimeSpan WorkVarianceTimeSpan { get; set; }
            public string Phonetics { get; set; }
            public double MaximumCapacity { get; set; }
            public string MaterialLabel { get; set; }
            public string Initials { get; set; }
            public string Group { get; set; }
            public string Email { get; set; }
            public double CostPerUse { get; set; }
            public string CostCenter { get; set; }
            public string Code { get; set; }
            public Boolean CanLevel { get; set; }
            public double StandardRate { get; set; }
            public StandardRateFormat StandardRateUnits { get; set; }
            /// <summary>
            /// Skipped by JSON, and nothing in this class creates it, so it stays null until
            /// assigned.
            /// </summary>
            [JsonIgnore]
            public Dictionary<string, object> Custom;
        }
        public partial class ProjectResources : ClientCollection
        {
            /// <summary>
            /// Internal list of PublishedResource items kept by the collection.
            /// </summary>
            internal List<PublishedResource> Items;
        }
    }
}
