/*
 * Converts between a SharePoint task list and an MPP project file, both directions working on the
 * file passed to the constructor. The Has* flags, set from outside, tell which optional columns
 * the list has, and a column is read or written only when its flag is set. GenerateMppFromTaskList
 * builds tasks, links and resources from the items' JSON, while GenerateTasksJson turns the file's
 * tasks back into one item body each, using ListItemEntityType for the metadata type and SiteUsers
 * to map resource names to user ids.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velvario.MPPPCL.Mpp;
using MPPTask = Velvario.MPPPCL.Mpp.Task;

namespace PrinoZa
{
    public class SharePointTaskList
    {
        private MPPFile file;

        public string Title { get; set; }
        public string Url { get; set; }
        public string AuthorizeUri { get; set; }
        public string ListItemEntityType { get; set; }
        public bool HasNotes { get; set; }
        public bool HasTaskUid { get; set; }
        public bool HasWork { get; set; }
        public bool HasSprint { get; set; }
        public bool HasSprintFinish { get; set; }
        public bool HasParentID { get; set; }
        public Dictionary<string, int> SiteUsers { get; set; }
        public Dictionary<string, string> TasksAPIUrls { get; set; }

        public SharePointTaskList(MPPFile file)
        {
            this.file = file;
        }

        /// <summary>
        /// Capitalises the first letter and encodes spaces: a Title of "my tasks" gives
        /// "SP.Data.My_x0020_tasksListItem". Title must be non-empty, or Title[0] throws.
        /// </summary>
        public string GetItemTypeForListTitle()
        {
            return "SP.Data." + char.ToUpper(Title[0]) + Title.Substring(1).Replace(" ", "_x0020_") + "ListItem";
        }

        /// <summary>
        /// Fills the MPP file with the list items: tasks in outline order under their parents, predecessors, assignees as resources.
        /// </summary>
        public void GenerateMppFromTaskList(JArray items)
        {
            List<JObject> list = items.Cast<JObject>().ToList();
            Dictionary<int, MPPTask> tasks = new Dictionary<int, MPPTask>();
            Dictionary<string, Resource> resources = new Dictionary<string, Resource>(StringComparer.OrdinalIgnoreCase);
            List<MPPTask> noUid = new List<MPPTask>();
            // Reads the parent's Id from the expanded ParentID lookup; without that column every
            // item counts as top-level.
            Func<JObject, int?> parentId = item => HasParentID ? (int?)(item["ParentID"] as JObject)?["Id"] : null;
            Action<JObject, MPPTask> add = null;
            // Declared as null first so the lambda can refer to itself when it recurses into an
            // item's children, which creates tasks depth-first in outline order.
            add = (item, parent) =>
            {
                MPPTask task = file.addTask();
                tasks[(int)item["Id"]] = task;
                task.Name = (string)item["Title"];
                // A missing date becomes DateTime.MinValue rather than being left unset.
                task.Start = new MPPDate(file, (DateTime?)item["StartDate"] ?? DateTime.MinValue);
                task.Finish = new MPPDate(file, (DateTime?)item["DueDate"] ?? DateTime.MinValue);
                // The list stores completion as a fraction, so 0.456 becomes 46 percent.
                task.PercentComplete = new MPPPercent(file, Math.Round(((double?)item["PercentComplete"] ?? 0) * 100));
                task.ParentTask = parent;
                task.OutlineLevel = (parent == null ? 0 : parent.OutlineLevel) + 1;
                // The root task has UniqueID 0 and is never flagged as a summary; any other parent
                // becomes one as soon as it gets a child.
                if (parent != null && parent.UniqueID != 0)
                    parent.Summary = new MPPBool(file, true);
                if (HasNotes)
                    task.Notes = file.GetNotesRTF(task.NotesText = (string)item["Notes"]);
                // Tasks without a positive TaskUID keep the ID addTask gave them and are
                // renumbered after the tree is built if that ID clashes.
                if (HasTaskUid && ((int?)item["TaskUID"] ?? 0) > 0)
                    task.UniqueID = (int)item["TaskUID"];
                else
                    noUid.Add(task);
                double hours;
                // Text such as "12.5h" loses its trailing h and spaces and is parsed with the
                // invariant culture; an unparsable value leaves Work unset.
                if (HasWork && double.TryParse(((string)item["Work"])?.TrimEnd('h', ' '), NumberStyles.Float, CultureInfo.InvariantCulture, out hours))
                    task.Work = new MPPWork(file, TimeSpan.FromHours(hours));
                if (HasSprint)
                    task.Sprint = (string)item["Sprint"];
                if (HasSprintFinish)
                    task.SprintFinish = new MPPDate(file, (DateTime?)item["Sprint_x0020_Finish"] ?? DateTime.MinValue);
                // Assignees are matched to resources by name ignoring case, so each person becomes
                // one resource, and the assignment is recorded on both the task and the resource.
                foreach (JToken user in (item["AssignedTo"] as JObject)?["results"] ?? new JArray())
                {
                    string name = (string)user["Title"];
                    if (!resources.ContainsKey(name))
                    {
                        resources[name] = file.addResource();
                        resources[name].Name = name;
                    }
                    resources[name].addResourceAssignment(task.addResourceAssignment(resources[name]));
                }
                // Scans the whole list for each item, so building takes time quadratic in the item
                // count.
                foreach (JObject child in list.Where(c => parentId(c) == (int)item["Id"]))
                    add(child, task);
            };
            // Roots are items with no parent or whose parent is not in this batch; they hang under
            // the task with UniqueID 0.
            foreach (JObject item in list.Where(i => parentId(i) == null || !list.Any(p => (int)p["Id"] == parentId(i))))
                add(item, file.getTaskByUniqueID(0));

            // Only unnumbered tasks whose ID another task shares are renumbered, counting up from
            // the highest ID: if a list UID and an unnumbered task both hold 5 and 5 is the
            // maximum, the unnumbered one becomes 6.
            int next = file.AllTasks.Max(t => t.UniqueID);
            foreach (MPPTask task in noUid.Where(t => file.AllTasks.Count(o => o.UniqueID == t.UniqueID) > 1))
                task.UniqueID = ++next;
            // Links run only after every task exists, since a predecessor may come later in the
            // list; ids outside this batch are skipped, and every link is finish-to-start,
            // recorded on both tasks.
            foreach (JObject item in list)
            {
                MPPTask task = tasks[(int)item["Id"]];
                foreach (int id in (item["PredecessorsId"] as JObject)?["results"] ?? new JArray())
                {
                    if (tasks.ContainsKey(id))
                    {
                        task.addPredecessor(tasks[id], file).Type = RelationEnum.FinishStart;
                        tasks[id].addSuccessor(task, file).Type = RelationEnum.FinishStart;
                    }
                }
            }
        }

        /// <summary>
        /// One list item JSON per task; parents and predecessors by the ids the new items get (1..N in posting order).
        /// </summary>
        public List<string> GenerateTasksJson()
        {
            // Drops null tasks and the root; an item's position here plus one is the id it is
            // expected to get, so posting must follow this order.
            List<MPPTask> tasks = file.AllTasks.Where(t => t != null && t.UniqueID != 0 && !t.IsNull).ToList();
            List<ResourceAssignment> assignments = file.AllResourceAssignments;
            List<MPPRelation> relations = file.GetAllRelations();
            List<string> result = new List<string>();
            foreach (MPPTask task in tasks)
            {
                JObject item = new JObject();
                item["__metadata"] = new JObject { ["type"] = ListItemEntityType };
                item["Title"] = task.Name;
                // An invalid date is written as JSON null.
                item["StartDate"] = task.Start.IsValid() ? (JToken)task.Start.Date : null;
                item["DueDate"] = task.Finish.IsValid() ? (JToken)task.Finish.Date : null;
                // Turns the percentage back into the fraction the list stores, the inverse of the
                // import.
                item["PercentComplete"] = task.PercentComplete.Percent / 100;
                // A parent outside the exported tasks, such as the root, leaves ParentIDId unset.
                if (tasks.Contains(task.ParentTask))
                    item["ParentIDId"] = tasks.IndexOf(task.ParentTask) + 1;
                item["PredecessorsId"] = new JObject { ["results"] = new JArray(relations.Where(r => r.RelTask == task && tasks.Contains(r.ParentTask)).Select(r => tasks.IndexOf(r.ParentTask) + 1)) };
                // Only resources whose name is a key in SiteUsers become assignees, so SiteUsers
                // must be set first; repeated user ids are removed.
                item["AssignedToId"] = new JObject { ["results"] = new JArray(assignments.Where(a => a.Task == task && a.Resource != null && SiteUsers.ContainsKey(a.Resource.Name ?? "")).Select(a => SiteUsers[a.Resource.Name]).Distinct()) };
                if (HasNotes)
                    item["Notes"] = task.NotesText;
                if (HasTaskUid)
                    item["TaskUID"] = task.UniqueID;
                if (HasWork)
                    item["Work"] = task.Work.Span().TotalHours.ToString(CultureInfo.InvariantCulture) + "h";
                result.Add(item.ToString(Formatting.None));
            }
            return result;
        }
    }
}
