/*
 * Models the client-side objects for project resources, task links, assignments, custom fields and
 * lookup tables, and builds an XML client query that writes custom field values back to a project.
 * Each collection's Update reads a JSON body, takes the array under d.results and fills its Items
 * list using the shared serializer settings in ClientObject.js. Each draft constructor first
 * builds a creation-information object that supplies the Id. Link and assignment creation objects
 * queue themselves in the project's ItemsCreate. The draft then points its Endpoint at that Guid
 * and registers in the project's collections. CSOM walks a DraftProject and emits a check-out,
 * SetCustomFieldValue calls and a publish in one request, or nothing when no task or resource has
 * custom values.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;

namespace PrinoZa
{
    public partial class ProjectConsumer
    {
        public partial class ProjectResources : ClientCollection
        {
            /// <summary>
            /// Fills Items in two passes over the same JSON: a typed pass for the declared
            /// properties, then an ExpandoObject pass that collects the Custom_ properties. The
            /// second pass pairs each expando with Items by position, so both passes must see
            /// d.results in the same order and count. Unlike the other collections, nothing here
            /// catches an empty or malformed body, so JObject.Parse or the index lookups throw.
            /// </summary>
            public override void Update(string json)
            {
                Items = new List<PublishedResource>();
                // Items starts as a new empty list, and PopulateObject appends one
                // PublishedResource per element of d.results.
                JsonConvert.PopulateObject(JObject.Parse(json)["d"]["results"].ToString(), Items, ProjectConsumer.ClientObject.js);
                ExpandoObjectConverter converter = new ExpandoObjectConverter();
                // ExpandoObjectConverter turns JSON objects into ExpandoObject, so each result
                // below can be read as a string-keyed dictionary.
                dynamic expando = JsonConvert.DeserializeObject<ExpandoObject>(json,converter);
                int i = 0;
                foreach (var eo in expando.d.results)
                {
                    var properties = (IDictionary<string, object>)eo;
                    var resource = Items[i++];
                    // Custom is recreated for every resource, so a resource with no Custom_
                    // properties ends with an empty dictionary, not null.
                    resource.Custom = new Dictionary<string, object>();
                    foreach (var kvp in properties)
                    {
                        if (kvp.Key.StartsWith("Custom_"))
                        {
                            // The key keeps only its first and last underscore-separated segments.
                            // For example, Custom_a_b_c becomes Custom_c, and Custom_abc stays
                            // unchanged. Two source keys that shorten to the same name make
                            // Dictionary.Add throw.
                            var parts = kvp.Key.Split("_".ToCharArray());
                            // A value that arrives as a nested object is reduced to the first
                            // element of its results list, and an empty results list throws. Any
                            // other value, including null, is stored as it is.
                            resource.Custom.Add(parts[0] + "_" + parts[parts.Length - 1], kvp.Value is IDictionary<String, object> ? ((dynamic)kvp.Value).results[0] : kvp.Value);
                        }
                    }
                }
            }
        }
        public partial class DraftResource : ProjectResource
        {
            /// <summary>
            /// Id and Name are left out of serialization; the constructor copies both from
            /// CreationInformation.
            /// </summary>
            [JsonIgnore]
            public Guid Id { get; set; }
            [JsonIgnore]
            public string Name { get; set; }
            /// <summary>
            /// The Endpoint addresses this resource by its Guid, as
            /// ProjectResources('&lt;guid&gt;'). The resource is added both to ProjectResources,
            /// where CSOM looks for custom values, and to ItemsUpdate.
            /// </summary>
            public DraftResource(DraftProject _project, string _name)
            {
                CreationInformation = new ProjectResourceCreationInformation(_project,_name);
                Id = CreationInformation.Id;
                Name = CreationInformation.Name;
                Endpoint = "ProjectResources('" + Id.ToString() + "')";
                _project.ProjectResources.Add(this);
                _project.ItemsUpdate.Add(this);
            }
        }

        public partial class PublishedResource : ProjectResource
        {
            /// <summary>
            /// Unlike on the draft, Id and Name are not JsonIgnore'd, so each d.results element
            /// fills them.
            /// </summary>
            public Guid Id { get; set; }
            public string Name { get; set; }
            public PublishedResource()
            {
            }
        }

        public partial class ProjectLinkCreationInformation : ClientObject
        {
            public Guid Id { get; set; }
            public DependencyType DependencyType { get; set; }
            public Guid EndId { get; set; }
            public Guid StartId { get; set; }
            /// <summary>
            /// A fresh Guid made here becomes the link's Id. The object sets IsNew and the
            /// TaskLinks/Add endpoint, and queues itself in ItemsCreate as soon as it is
            /// constructed.
            /// </summary>
            public ProjectLinkCreationInformation(DraftProject _project, Guid _startId, Guid _endId, DependencyType _type)
            {
                Id = Guid.NewGuid();
                StartId = _startId; EndId = _endId; DependencyType = _type;

                Endpoint = "TaskLinks/Add";
                IsNew = true;
                _project.ItemsCreate.Add(this);
            }
        }
        public partial class ProjectLink : ClientObject
        {
            /// <summary>
            /// The creation object and Id are kept out of the link's own JSON.
            /// </summary>
            [JsonIgnore]
            public ProjectLinkCreationInformation CreationInformation { get; set; }
            [JsonIgnore]
            public Guid Id { get; set; }
            public DependencyType DependencyType { get; set; }
        }
        public partial class DraftLink : ProjectLink
        {
            public DraftTask End { get; set; }
            public DraftTask Start { get; set; }
            /// <summary>
            /// _type is cast straight to DependencyType, so any int is accepted without a range
            /// check. _start and _end must already have Ids, because the creation info reads them.
            /// The link joins TaskLinks only and is not put in ItemsUpdate; its creation info is
            /// already in ItemsCreate.
            /// </summary>
            public DraftLink(DraftProject _project, DraftTask _start, DraftTask _end, int _type)
            {
                CreationInformation = new ProjectLinkCreationInformation(_project, _start.Id, _end.Id, (DependencyType)_type);
                Id = CreationInformation.Id;
                DependencyType = CreationInformation.DependencyType;
                Start = _start; End = _end;
                Endpoint = "TaskLinks('" + Id.ToString() + "')";
                _project.TaskLinks.Add(this);
            }
        }
        public partial class PublishedLink : ProjectLink
        {
            public PublishedTask End { get; set; }
            public PublishedTask Start { get; set; }
        }
        public partial class ProjectLinks : ClientCollection
        {
            internal List<PublishedLink> Items;
            /// <summary>
            /// Rebuilds Items from d.results. The filter swallows the exception only when json is
            /// exactly empty, which leaves Items as an empty list. Any other parse or shape failure
            /// propagates.
            /// </summary>
            public override void Update(string json)
            {
                Items = new List<PublishedLink>();
                try
                {
                    JsonConvert.PopulateObject(JObject.Parse(json)["d"]["results"].ToString(), Items, ProjectConsumer.ClientObject.js);
                }
                catch when (json == String.Empty)
                {
                }
            }
        }
        public partial class ProjectAssignmentCreationInformation : ClientObject
        {
            public DateTime Finish { get; set; }
            public Guid Id { get; set; }
            public string Notes { get; set; }
            public Guid ResourceId { get; set; }
            public DateTime Start { get; set; }
            public Guid TaskId { get; set; }
            /// <summary>
            /// Only the task and resource Guids are set here. Start and Finish stay
            /// DateTime.MinValue and Notes stays null unless assigned afterward. Like the link
            /// creation object, it queues itself in ItemsCreate when constructed.
            /// </summary>
            public ProjectAssignmentCreationInformation(DraftProject _project, Guid _taskId, Guid _resourceId)
            {
                Id = Guid.NewGuid();
                TaskId = _taskId; ResourceId = _resourceId;

                Endpoint = "Assignments/Add";
                IsNew = true;
                _project.ItemsCreate.Add(this);
            }
        }
        public partial class ProjectAssignment : ClientObject
        {
            /// <summary>
            /// Kept out of JSON; in this code only DraftAssignment sets it.
            /// </summary>
            [JsonIgnore]
            public ProjectAssignmentCreationInformation CreationInformation { get; set; }

            public bool IsOverAllocated { get; set; }
            public bool IsPublished { get; set; }
            public bool IsResponsePending { get; set; }
            public bool IsUpdateNeeded { get; set; }
            /// <summary>
            /// Several quantities appear twice, once as a string and once as a TimeSpan
            /// (LevelingDelay, StartVariance, Work and others). These are separate properties, and
            /// nothing here keeps the two in step.
            /// </summary>
            public string LevelingDelay { get; set; }
            public TimeSpan LevelingDelayTimeSpan { get; set; }
            public DateTime Modified { get; set; }
            public bool IsConfirmed { get; set; }
            public double OvertimeCost { get; set; }
            public double RemainingOvertimeCost { get; set; }
            public DateTime Resume { get; set; }
            public double ScheduleCostVariance { get; set; }
            public DateTime Start { get; set; }
            public string StartVariance { get; set; }
            public TimeSpan StartVarianceTimeSpan { get; set; }
            public DateTime Stop { get; set; }
            public double RemainingCost { get; set; }
            public string WorkVariance { get; set; }
            public string FinishVariance { get; set; }
            public double ActualCostWorkPerformed { get; set; }
            public double ActualOvertimeCost { get; set; }
            public double BaselineCost { get; set; }
            public double BaselineCostPerUse { get; set; }
            public DateTime BaselineFinish { get; set; }
            public DateTime BaselineStart { get; set; }
            public TimeSpan FinishVarianceTimeSpan { get; set; }
            public string BaselineWork { get; set; }
            public double BudgetedCostWorkPerformed { get; set; }
            public double BudgetedCostWorkScheduled { get; set; }
            public double CostVariance { get; set; }
            public double CostVarianceAtCompletion { get; set; }
            public DateTime Created { get; set; }
            public double CurrentCostVariance { get; set; }
            public TimeSpan BaselineWorkTimeSpan { get; set; }
            public TimeSpan WorkVarianceTimeSpan { get; set; }
            public bool IsWorkResource { get; set; }
            public string Notes { get; set; }
            public int PercentWorkComplete { get; set; }
            public string RegularWork { get; set; }
            public TimeSpan RegularWorkTimeSpan { get; set; }
            public string RemainingWork { get; set; }
            public TimeSpan RemainingWorkTimeSpan { get; set; }
            public double ResourceCapacity { get; set; }
            public DateTime Finish { get; set; }
            public double ActualCost { get; set; }
            public DateTime ActualFinish { get; set; }
            public string Work { get; set; }
            public DateTime ActualStart { get; set; }
            public TimeSpan ActualWorkTimeSpan { get; set; }
            public double Cost { get; set; }
            public string ActualWork { get; set; }
            public TimeSpan WorkTimeSpan { get; set; }
        }
        public partial class ProjectAssignments : ClientCollection
        {
            internal List<PublishedAssignment> Items;
            /// <summary>
            /// Same pattern as ProjectLinks: an exactly empty body leaves Items empty, and any
            /// other failure propagates.
            /// </summary>
            public override void Update(string json)
            {
                Items = new List<PublishedAssignment>();
                try
                {
                    JsonConvert.PopulateObject(JObject.Parse(json)["d"]["results"].ToString(), Items, ProjectConsumer.ClientObject.js);
                }
                catch when (json == String.Empty)
                {
                }
            }
        }
        public partial class DraftAssignment : ProjectAssignment
        {
            [JsonIgnore]
            public Guid Id { get; set; }
            [JsonIgnore]
            public DraftResource Resource { get; set; }
            [JsonIgnore]
            public DraftTask Task { get; set; }
            /// <summary>
            /// _task and _res must exist first, since their Ids go into the creation info. The
            /// assignment registers in Assignments and ItemsUpdate, while its creation info sits in
            /// ItemsCreate.
            /// </summary>
            public DraftAssignment(DraftProject _project, DraftTask _task, DraftResource _res)
            {
                CreationInformation = new ProjectAssignmentCreationInformation(_project, _task.Id, _res.Id);
                Id = CreationInformation.Id;
                Task = _task; Resource = _res;
                Endpoint = "Assignments('" + Id.ToString() + "')";
                _project.Assignments.Add(this);
                _project.ItemsUpdate.Add(this);
            }
        }
        public partial class PublishedAssignment : ProjectAssignment
        {
            public Guid Id { get; set; }
            /// <summary>
            /// Here Resource and Task are read from JSON. On DraftAssignment they are JsonIgnore'd
            /// references to draft objects.
            /// </summary>
            public PublishedResource Resource { get; set; }
            public PublishedTask Task { get; set; }
        }
        public partial class ProjectCustomField : ClientObject
        {
            /// <summary>
            /// Because it is excluded from JSON, the collection's Update never fills it.
            /// </summary>
            [JsonIgnore]
            public int fieldId;
            /// <summary>
            /// LookupTable and EntityType are nested ClientObjects, deserialized along with the
            /// field when the JSON contains them.
            /// </summary>
            public ProjectLookupTable LookupTable { get; set; }
            public ProjectEntityType EntityType { get; set; }
            public CustomFieldType FieldType { get; set; }
            public CustomFieldRollupType RollupType { get; set; }
            public string Name { get; set; }
            public Guid LookupDefaultValue { get; set; }
            public bool LookupAllowMultiSelect { get; set; }
            public bool IsWorkflowControlled { get; set; }
            public bool IsRequired { get; set; }
            public bool IsMultilineText { get; set; }
            public bool RollsDownToAssignments { get; set; }
            public bool IsEditableInVisibility { get; set; }
            public Guid Id { get; set; }
            public string Formula { get; set; }
            public string Description { get; set; }
            public Guid AppAlternateId { get; set; }
            public string InternalName { get; set; }
        }
        public partial class ProjectCustomFields : ClientCollection
        {
            internal List<ProjectCustomField> Items;
            /// <summary>
            /// Same empty-body rule as the other collections: only an exactly empty string is
            /// tolerated.
            /// </summary>
            public override void Update(string json)
            {
                Items = new List<ProjectCustomField>();
                try
                {
                    JsonConvert.PopulateObject(JObject.Parse(json)["d"]["results"].ToString(), Items, ProjectConsumer.ClientObject.js);
                }
                catch when (json == String.Empty)
                {
                }
            }
        }
        public partial class ProjectEntityType : ClientObject
        {
            public string Name { get; set; }
            public Guid ID { get; set; }
        }
        public partial class ProjectLookupTable : ClientObject
        {
            public Guid AppAlternateId { get; set; }
            /// <summary>
            /// Entries is a ProjectLookupEntries collection, whose own Update parses a separate
            /// d.results body.
            /// </summary>
            public ProjectLookupEntries Entries { get; set; }
            public CustomFieldType FieldType { get; set; }
            public Guid Id { get; set; }
            public string Name { get; set; }
            public LookupTableSortOrder SortOrder { get; set; }
        }
        public partial class ProjectLookupTables : ClientCollection
        {
            internal List<ProjectLookupTable> Items;
            /// <summary>
            /// An exactly empty body yields an empty Items list, and any other failure propagates.
            /// </summary>
            public override void Update(string json)
            {
                Items = new List<ProjectLookupTable>();
                try
                {
                    JsonConvert.PopulateObject(JObject.Parse(json)["d"]["results"].ToString(), Items, ProjectConsumer.ClientObject.js);
                }
                catch when (json == String.Empty)
                {
                }
            }
        }
        public partial class ProjectLookupEntry : ClientObject
        {
            public Guid AppAlternateId { get; set; }
            public string Description { get; set; }
            public string FullValue { get; set; }
            public Guid Id { get; set; }
            public string InternalName { get; set; }
            public decimal SortIndex { get; set; }
        }
        public partial class ProjectLookupEntries : ClientCollection
        {
            internal List<ProjectLookupEntry> Items;
            /// <summary>
            /// An exactly empty body yields an empty Items list, and any other failure propagates.
            /// </summary>
            public override void Update(string json)
            {
                Items = new List<ProjectLookupEntry>();
                try
                {
                    JsonConvert.PopulateObject(JObject.Parse(json)["d"]["results"].ToString(), Items, ProjectConsumer.ClientObject.js);
                }
                catch when (json == String.Empty)
                {
                }
            }
        }
        public partial class CSOM
        {
            /// <summary>
            /// Stays null when there is nothing to write, and GetRequest then returns an empty
            /// string.
            /// </summary>
            Request request;
            /// <summary>
            /// All building happens in the constructor, and callers read the result only through
            /// GetRequest.
            /// </summary>
            public CSOM(DraftProject project) { Init(project); }
            public String GetRequest() { return request == null ? String.Empty : request.ToString(); }
            private void Init(DraftProject projectData)
            {
                // Only tasks and resources with at least one custom value are included. If neither
                // kind has any, Init returns before creating a request.
                var customTasks = projectData.Tasks.Where(t => t.Custom != null && t.Custom.Count > 0).ToList();
                var customResources = projectData.ProjectResources.Where(r => r.Custom != null && r.Custom.Count > 0).ToList();
                if (customTasks.Count == 0 && customResources.Count == 0)
                    return;
                request = new Request();
                // The order below is fixed because later elements refer to earlier ones. The first
                // constructor comes first, the second takes the first's Id as its ObjectPathId
                // parameter, then come the Projects property, the project by Guid and CheckOut.
                Guid guid = new Guid("3a609e5f-e2a1-497c-87a2-e5e8a781c096");
                var constructor = request.AddConstructor(guid);
                guid = new Guid("f256f605-bb33-4d62-b206-72a06a765075");
                Parameter parameter = new Parameter { ObjectPathId = constructor.Id.ToString() };
                request.AddConstructor(guid, parameter);
                var projects = request.AddProperty(constructor, "Projects");
                var publishedProject = GetByGuid(projects, projectData.Id);
                var draft = request.AddMethod(publishedProject, "CheckOut");
                // Identity queries for the checked-out draft and the published project are added
                // before any field changes.
                request.AddObjectIdentityQuery(draft.Id);
                request.AddObjectIdentityQuery(publishedProject.Id);

                if (customTasks.Count > 0)
                {
                    // Tasks and resources are looked up on the draft returned by CheckOut, not on
                    // the published project.
                    var draftTasks = request.AddProperty(draft, "Tasks");
                    foreach (var t in customTasks)
                    {
                        var draftTask = GetByGuid(draftTasks, t.Id);
                        AddCustomParams(draftTask, t.Custom);
                    }
                }
                if (customResources.Count > 0)
                {
                    //Set Project Resource
                    var draftResources = request.AddProperty(draft, "ProjectResources");
                    foreach (var r in customResources)
                    {
                        var draftResource = GetByGuid(draftResources, r.Id);
                        AddCustomParams(draftResource, r.Custom);
                    }
                }
                // Publish gets a single Boolean true parameter and is added only after every
                // SetCustomFieldValue call, followed by a last identity query on the draft.
                parameter = new Parameter { Type = "Boolean", Text = "true" };
                request.AddMethod(draft, "Publish", parameter);
                request.AddObjectIdentityQuery(draft.Id);
            }
            /// <summary>
            /// Adds one SetCustomFieldValue call per dictionary entry, each with two parameters:
            /// the field key as a String, then the converted value. The same list is cleared and
            /// refilled for every entry.
            /// </summary>
            private void AddCustomParams(Element parent, Dictionary<string, object> custom)
            {
                List<Parameter> parameters = new List<Parameter>();
                foreach (var pair in custom)
                {
                    parameters.Clear();
                    AddCustomParameter(parameters, pair);
                    request.AddMethod(parent.Id, "SetCustomFieldValue", parameters);
                }
            }
            private void AddCustomParameter(List<Parameter> parameters, KeyValuePair<string, object> pair)
            {
                Parameter p = new Parameter { Type = "String", Text = pair.Key };
                parameters.Add(p);
                p = GetCustomParameter(pair.Value);
                parameters.Add(p);
            }
            /// <summary>
            /// Adds a GetByGuid call on parent, with the Guid as text from Request.GetText. It
            /// returns the new element, whose Id later calls use as their parent.
            /// </summary>
            private Element GetByGuid(Element parent, Guid guid)
            {
                Parameter parameter = new Parameter { Type = "Guid", Text = Request.GetText(guid) };
                return request.AddMethod(parent, "GetByGuid", parameter);
            }
            /// <summary>
            /// Strings map to Type String. Other IConvertible values take their CLR type name and
            /// their JSON text with the surrounding quotes trimmed: 3.5 gives Double and 3.5, true
            /// gives Boolean and true, 7 gives Int32 and 7. A string array is not IConvertible, so
            /// only the last check matches it; it becomes Array and keeps just its first element,
            /// and an empty array throws IndexOutOfRangeException. Any other value, including null,
            /// returns a Parameter with neither Type nor Text set.
            /// </summary>
            private Parameter GetCustomParameter(object value)
            {
                Parameter parameter = new Parameter();
                if (value is string)
                {
                    parameter.Type = "String";
                    parameter.Text = value.ToString();
                }
                else if (value is IConvertible)
                {
                    parameter.Type = value.GetType().Name;
                    parameter.Text = JsonConvert.SerializeObject(value).Trim('"');
                }
                if (value is String[])
                {
                    parameter.Type = "Array";
                    parameter.Object = new Object { Type = "String", Text = (value as String[])[0] };
                };
                return parameter;
            }


            /// <summary>
            /// Base for request elements; Id is written as an XML attribute named Id.
            /// </summary>
            public class Element
            {
                [System.Xml.Serialization.XmlAttribute("Id")]
                public int Id { get; set; }
            }
            /// <summary>
            /// ObjectPath and ObjectIdentityQuery both serialize under the client query namespace,
            /// with an ObjectPathId attribute next to the inherited Id.
            /// </summary>
            [System.Xml.Serialization.XmlRoot(ElementName = nameof(ObjectPath), Namespace = "http://schemas.microsoft.com/sharepoint/clientquery/2009")]
            public class ObjectPath : Element
            {
                [System.Xml.Serialization.XmlAttribute("ObjectPathId")]
                public int ObjectPathId { get; set; }
            }
            [System.Xml.Serialization.XmlRoot(ElementName = nameof(ObjectIdentityQuery), Namespace = "http://schemas.microsoft.com/sharepoint/clientquery/2009")]
            public class ObjectIdentityQuery : Element
            {
                [System.Xml.Serialization.XmlAttribute("ObjectPathId")]
                public int ObjectPathId { get; set; }
            }
            [System.Xml.Serialization.XmlRoot(ElementName = nameof(Parameter), Namespace = "http://schemas.microsoft.com/sharepoint/clientquery/2009")]
            public partial class Parameter
            {
                /// <summary>
                /// Written as an XML attribute. The builders above set it to String, Guid, Boolean,
                /// Array or a CLR type name.
                /// </summary>
                [System.Xml.Serialization.XmlAttribute("Type")]
                public String Type { get; set; }
            }
        }
    }
}
