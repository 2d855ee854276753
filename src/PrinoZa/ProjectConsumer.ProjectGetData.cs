/*
 * Copies a published project into an existing in-memory project file, in a fixed order: custom
 * field definitions, header settings, tasks, task links, resources and finally assignments. Each
 * task and resource gets a small sequential integer ID, and a Guid-keyed map ties it back to its
 * published item. Task links and assignments are resolved through these maps, so tasks must be
 * built before links, and both tasks and resources before assignments. The class's customFields
 * list and ecf object are shared across every stage: each field's fieldId is written in the first
 * loop and read back later, when task and resource custom values are stored in ecf.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velvario.MPPPCL.Mpp;
using Velvario.MPPPCL.Support.Collections;
using PrinoZa.Utils.ExtensionMethods;

namespace PrinoZa
{
    public partial class ProjectConsumer : SharepointConsumer
    {

        /// <summary>
        /// This method load all Project datas from the published project, 
        /// then read all custom fields, Tasks and Resources and store the 
        /// setting in the appropriate SortedLists of the already existing MPPFile 
        /// class taken as parameter.
        /// </summary>
        /// <param name="project">The published project to read.</param>
        /// <param name="file">The MPPFile class that already exist.<see cref="MPPFile">MPPFile</see> </param>
        /// <remarks>Note that you can not inspect the result of this method, instead passed has parameter the MPPFile class and all the processing is performed against it.</remarks>
        private void ProjectGetData(PublishedProject project, MPPFile file)
        {
            // Maps each published task Guid, including the project summary task, to the task
            // object built for it; task links and assignments later resolve their ends through
            // this map.
            Dictionary<Guid, Velvario.MPPPCL.Mpp.Task> guidToTask = new Dictionary<Guid, Velvario.MPPPCL.Mpp.Task>();
            // Maps each published resource Guid to its built resource, so assignments can find
            // their resource.
            Dictionary<Guid, Resource> guidToRes = new Dictionary<Guid, Resource>();

            // A fresh container is created on every call, so definitions and values from an
            // earlier call are replaced rather than merged.
            ecf = new EnterpriseCustomFields();
            // Pre-incremented before each use, so the first custom field gets id 0x8001, the
            // second 0x8002 and so on; ids stay unique within one call.
            int i = 0x8000;

            foreach (var t in customFields.Items)
            {
                // The id is stored on the source item itself, because the task and resource value
                // loops below find the definition again by InternalName and then need this id as
                // the key into ecf.
                t.fieldId = ++i;

                CustomField fld = new CustomField();
                fld.Name = t.Name;
                fld.EnterpriseId = t.InternalName;
                // The default lookup value is converted to text, its hyphens are stripped and
                // "Entry_" is put in front, e.g. a value printing as "a-b" becomes "Entry_ab".
                fld.LookupDefaultValue = "Entry_" + t.LookupDefaultValue.ToString().Replace("-", "");

                // Only fields whose lookup table has entries are marked LookupEdit and have their
                // entries copied as InternalName to FullValue pairs.
                if (t.LookupTable.Entries != null)
                {
                    fld.CustomAttribute = CustomField.CustomAttributes.LookupEdit;

                    foreach (var entry in t.LookupTable.Entries.Items)
                    {
                        fld.LookupTable.Add(entry.InternalName, entry.FullValue);
                    }
                }

                // Exactly one of these checks can match. Field types not listed here leave Type at
                // whatever value CustomField starts with.
                if (t.FieldType == CustomFieldType.COST)
                    fld.Type = CustomField.FieldType.Cost;

                if (t.FieldType == CustomFieldType.DATE)
                    fld.Type = CustomField.FieldType.Date;

                if (t.FieldType == CustomFieldType.DURATION)
                    fld.Type = CustomField.FieldType.Duration;

                if (t.FieldType == CustomFieldType.FINISHDATE)
                    fld.Type = CustomField.FieldType.FinishDate;

                if (t.FieldType == CustomFieldType.FLAG)
                    fld.Type = CustomField.FieldType.FlagField;

                if (t.FieldType == CustomFieldType.NUMBER)
                    fld.Type = CustomField.FieldType.Num;

                // A definition is registered by its entity type name: "Task" goes to Task_Fields,
                // "Resource" to Resource_Fields, and any other name to neither, keyed by the
                // fieldId assigned above.
                if (t.EntityType.Name == "Task")
                    ecf.Task_Fields.Add(t.fieldId, fld);

                if (t.EntityType.Name == "Resource")
                    ecf.Resource_Fields.Add(t.fieldId, fld);
            }

            // The project name is stored as the header's ProjectTab; each resource's Project value
            // copies it later.
            file.ProjectHeader.ProjectTab = project.Name;

            // Options are built from an empty byte array, and the date view options from the
            // file's language.
            file.Options = new Options(new byte[0]);
            file.OptionsViewDate = new OptionsViewDate(file.Lang);

            // Header dates, calendar defaults, work rates and currency settings are copied only
            // for the Online version; for other versions the header keeps the values it already
            // had.
            if (Version.Equals(Versions.Online))
            {
                file.ProjectHeader.SavedStartDate = file.ProjectHeader.StartDate = project.StartDate;
                file.ProjectHeader.SavedFinishDate = file.ProjectHeader.FinishDate = project.FinishDate;
                file.ProjectHeader.DateCreated = project.CreatedDate;
                file.ProjectHeader.DateLastUpdated = project.LastSavedDate;
                file.ProjectHeader.StatusDate = project.StatusDate;
                file.ProjectHeader.WeekStartDay = (int)project.WeekStartDay;
                file.ProjectHeader.FiscalYear = (int)project.FiscalYearStartMonth;
                file.DateTimeSettings.setDefaultStartTime = project.DefaultStartTime;
                file.DateTimeSettings.setDefaultEndTime = project.DefaultFinishTime;

                // The published values are in minutes and are turned into hours, e.g. 480 minutes
                // per day gives 8.0 and 2400 minutes per week gives 40.0.
                file.DefaultSettings.setDefaultHoursInDay = (float)project.MinutesPerDay / 60.0f;
                file.DefaultSettings.setDefaultHoursInWeek = (float)project.MinutesPerWeek / 60.0f;

                file.DefaultSettings.setDefaultStandardRate = new MPXRate((double)project.DefaultStandardRate, 1);
                file.DefaultSettings.setDefaultWorkUnits = (int)project.DefaultWorkFormat;
                file.DefaultSettings.setSplitInProgressTasks = project.SplitInProgress;

                file.CurrencySettings.CurrencyDigits = project.CurrencyDigits;
                file.CurrencySettings.CurrencySymbol = project.CurrencySymbol;
                file.CurrencySettings.SymbolPosition = project.CurrencyPosition.ToMPPSymbolPosition();
                // Currency digits, symbol and position are set first, so the format is rebuilt
                // from those values.
                file.UpdateCurrencyFormat("");
                file.Options.Schedule.WorkTypeUnits = MPPUtility.getDurationUnits((int)project.DefaultWorkFormat);
            }


            // Counter for task IDs; it is incremented before use, so published tasks are numbered
            // from 1 upward and ID 0 stays with the summary task.
            int uniqueId = 0;

            // The task with unique ID 0 is the summary task. Its Guid is mapped before any other
            // task is read, so links and assignments that point at the project summary resolve
            // too.
            guidToTask.Add(project.SummaryTaskId, file.getTaskByUniqueID(0));
            TaskGetData(file.getTaskByUniqueID(0), project.ProjectSummaryTask);

            foreach (PublishedTask task in project.Tasks.Items)
            {
                // A task whose Start is DateTime.MinValue is treated as a blank row; it gets only
                // an ID here, and its placeholder values are filled in after sorting.
                bool isNull = task.Start.Equals(DateTime.MinValue);
                Velvario.MPPPCL.Mpp.Task tk;

                uniqueId++;

                tk = file.addTask();

                // Dictionary.Add throws ArgumentException if two published tasks share a Guid.
                guidToTask.Add(task.Id, tk);

                // ID, UniqueID and VisibleID all take the same running number, e.g. the third
                // published task gets 3 in all three.
                tk.UniqueID = uniqueId;
                tk.ID = uniqueId;
                tk.VisibleID = tk.ID;

                tk.IsNull = (bool)new MPPBool(file, isNull);

                if (!isNull)
                {
                    // The parent is looked up in the map as built so far, which holds the summary
                    // task and the tasks read before this one.
                    tk.ParentTask = TaskGetParent(task.Parent.Id, guidToTask);

                    TaskGetData(tk, task);

                    foreach (KeyValuePair<string, object> tcf in task.Custom)
                    {
                        // The value's key is matched to a definition by InternalName. Keys with no
                        // matching definition are skipped.
                        var f = customFields.Items.Where(item => item.InternalName == tcf.Key).FirstOrDefault();
                        if (f != null)
                        {
                            object value = null;

                            // Text fields store the raw value. Any other field treats the raw
                            // value as the InternalName of a lookup entry and stores that entry's
                            // FullValue; when no entry matches, the value is null and nothing is
                            // stored.
                            if (ecf.Task_Fields[f.fieldId].CustomAttribute == CustomField.CustomAttributes.TextEdit)
                            {
                                value = tcf.Value;
                            }
                            else
                            {
                                value = f.LookupTable.Entries.Items
                                    .Where(item => item.InternalName == (String)tcf.Value)
                                    .FirstOrDefault()?.FullValue;
                            }

                            if (value != null)
                            {
                                // Each stored value records the task's unique ID and the field id,
                                // so ecf can tie the value back to both.
                                ecf.Task_Values.Add(new EnterpriseCustomFields.ValueItem(tk.UniqueID, f.fieldId, value));
                            }
                        }
                    }

                    // While IsFirst is set, the header copies Priority from the summary task, and
                    // StartSoon is true when the summary task has no constraint. IsFirst is
                    // cleared just below, so this copy happens once per file.
                    if (file.ProjectHeader.IsFirst)
                    {
                        file.ProjectHeader.Priority = file.getTaskByUniqueID(0).Priority;
                        file.ProjectHeader.StartSoon = file.getTaskByUniqueID(0).ConstraintType.Type == ConstraintTypeEnum.NONE;
                    }

                    // The loop below widens the header's date ranges over all non-blank tasks. Any
                    // header date with a year before 1980 counts as unset and is first seeded,
                    // then replaced whenever a task date lies outside the current range.
                    if (tk.UniqueID >= 0 && !tk.IsNull)
                    {
                        file.ProjectHeader.IsFirst = false;
                        // ActualStart keeps the earliest valid task actual start, e.g. tasks that
                        // actually started on the 5th and then on the 3rd leave the 3rd.
                        if (tk.ActualStart.IsValid())
                        {
                            if (file.ProjectHeader.ActualStart.Year < 1980)
                            {
                                file.ProjectHeader.ActualStart = tk.ActualStart.Date;
                            }
                            if (tk.ActualStart.Date.Ticks < file.ProjectHeader.ActualStart.Ticks)
                            {
                                file.ProjectHeader.ActualStart = tk.ActualStart.Date;
                            }
                        }
                        // BaselineStart is seeded from the header StartDate, can only move earlier
                        // toward StartDate, and then moves to any earlier valid task baseline
                        // start.
                        if (file.ProjectHeader.BaselineStart.Year < 1980)
                        {
                            file.ProjectHeader.BaselineStart = file.ProjectHeader.StartDate;
                        }
                        if (file.ProjectHeader.StartDate.Ticks < file.ProjectHeader.BaselineStart.Ticks)
                        {
                            file.ProjectHeader.BaselineStart = file.ProjectHeader.StartDate;
                        }
                        if (tk.BaselineStart.IsValid() && tk.BaselineStart.Date.Ticks < file.ProjectHeader.BaselineStart.Ticks)
                        {
                            file.ProjectHeader.BaselineStart = tk.BaselineStart.Date;
                        }
                        // ActualFinish keeps the latest valid task actual finish.
                        if (tk.ActualFinish.IsValid())
                        {
                            if (file.ProjectHeader.ActualFinish.Year < 1980)
                            {
                                file.ProjectHeader.ActualFinish = tk.ActualFinish.Date;
                            }
                            if (tk.ActualFinish.Date.Ticks > file.ProjectHeader.ActualFinish.Ticks)
                            {
                                file.ProjectHeader.ActualFinish = tk.ActualFinish.Date;
                            }

                        }
                        // BaselineFinish mirrors the baseline start: it is seeded from FinishDate,
                        // can only move later, and takes any later valid task baseline finish.
                        if (file.ProjectHeader.BaselineFinish.Year < 1980)
                        {
                            file.ProjectHeader.BaselineFinish = file.ProjectHeader.FinishDate;
                        }
                        if (file.ProjectHeader.FinishDate.Ticks > file.ProjectHeader.BaselineFinish.Ticks)
                        {
                            file.ProjectHeader.BaselineFinish = file.ProjectHeader.FinishDate;
                        }
                        if (tk.BaselineFinish.IsValid() && tk.BaselineFinish.Date.Ticks > file.ProjectHeader.BaselineFinish.Ticks)
                        {
                            file.ProjectHeader.BaselineFinish = tk.BaselineFinish.Date;
                        }
                    }
                }
            }

            // The task list is sorted with TaskComparer first, because the lookup tables and the
            // outline level of blank rows below depend on the order of AllTasks.
            file.AllTasks.Sort(new TaskComparer());

            // Both ID lookup tables are rebuilt from scratch after sorting, so they index only
            // what AllTasks now holds.
            file.TasksUniqueIDs = new SortedList();
            file.TasksIDs = new Velvario.MPPPCL.Support.Collections.SortedList<int, Velvario.MPPPCL.Mpp.Task>();

            // Holds the outline level of the nearest non-blank task further down the list. It
            // starts at 0, so blank rows after the last real task get level 0.
            int lastOutlineLevel = 0;
            Velvario.MPPPCL.Mpp.Task currentTask = null;

            // The list is walked from the end. ContainsKey keeps the first entry inserted for an
            // ID, which is the one latest in the list.
            for (int t = file.AllTasks.Count - 1; t >= 0; t--)
            {
                currentTask = (Velvario.MPPPCL.Mpp.Task)file.AllTasks[t];

                // If duplicates, keep the LAST item
                if (!file.TasksUniqueIDs.ContainsKey(currentTask.UniqueID))
                {
                    file.TasksUniqueIDs.Add(currentTask.UniqueID, currentTask);
                }
                if (!file.TasksIDs.ContainsKey(currentTask.ID))
                {
                    file.TasksIDs.Add(currentTask.ID, currentTask);
                }

                // Example walk over [A level 2, blank, B level 3]: B sets the level to 3, the
                // blank row takes 3, then A sets it to 2. A blank row thus copies the level of the
                // task that follows it.
                if (currentTask.IsNull)
                {

                    // This seems to be the only attributes which we need
                    // for this task. The rest are all defaults.
                    currentTask.OutlineLevel = lastOutlineLevel;
                    currentTask.Marked = currentTask.Milestone = currentTask.Critical = currentTask.HideBar = currentTask.Rollup = currentTask.Summary = new MPPBool(file, false);
                    currentTask.BaselineDuration = currentTask.Duration = new MPPDuration(file, 0, 0);
                    // Every date of a blank row is set to the project start date, and its Deadline
                    // to DateTime.MinValue.
                    currentTask.BaselineStart = currentTask.Start = currentTask.Finish = currentTask.BaselineFinish = new MPPDate(file, file.ProjectHeader.StartDate);
                    currentTask.Deadline = new MPPDate(file, DateTime.MinValue);
                    currentTask.Name = "";
                    currentTask.Priority = 0;
                    currentTask.Type = new MPPTaskType(file, 0);
                    currentTask.BaselineCost = currentTask.Cost = new MPPCost(file, 0L);
                }
                else
                {
                    lastOutlineLevel = currentTask.OutlineLevel;
                }
            }

            foreach (PublishedLink taskLink in project.TaskLinks.Items)
            {
                // Both ends of a link must be in guidToTask; the Dictionary indexer throws
                // KeyNotFoundException for a Guid that was never mapped.
                var predecessor = guidToTask[taskLink.Start.Id];
                var successor = guidToTask[taskLink.End.Id];

                // The published dependency type is cast by its number to RelationEnum, so both
                // sides of a link carry the same relation type.
                int relationType = (int)taskLink.DependencyType;

                // A link is recorded on both tasks: the successor gets a predecessor entry and the
                // predecessor gets a successor entry, each with a lag of new
                // DateTime(0).TimeOfDay, which is TimeSpan.Zero.
                var pred = successor.addPredecessor(predecessor, file);
                pred.Type = (RelationEnum)relationType;
                pred.Duration = new MPPDuration(file, new DateTime(0).TimeOfDay);

                var succ = predecessor.addSuccessor(successor, file);
                succ.Type = (RelationEnum)relationType;
                succ.Duration = new MPPDuration(file, new DateTime(0).TimeOfDay);
            }

            // Add the Resources/


            uniqueId = 0;

            foreach (PublishedResource resource in project.ProjectResources.Items)
            {
                uniqueId++;
                var mpp_res = file.addResource();

                // As with tasks, a repeated resource Guid makes Dictionary.Add throw.
                guidToRes.Add(resource.Id, mpp_res);

                mpp_res.UniqueID = uniqueId;
                mpp_res.ID = uniqueId;
                mpp_res.IsNull = false;
                // Every resource is given the project calendar, both as its BaseCalendar name and
                // as its ResourceCalendar object.
                MPXCalendar cal = file.GetProjectCalendar();

                mpp_res.AccrueAt = new MPPAccrueAt(file, 0);
                // Cost, work and date values come from the published resource where it supplies
                // them. The numbered custom slots (Cost1 to Cost10, Date, Duration, Finish, Flag,
                // Number, Start, Text, OutlineCode) are set to zero, false, DateTime.MinValue or
                // the empty string.
                mpp_res.ActualCost = new MPPCost(file, resource.ActualCost);
                mpp_res.ActualFinish = new MPPDate(file, DateTime.MinValue);
                mpp_res.ActualOvertimeCost = new MPPCost(file, resource.ActualOvertimeCost);
                mpp_res.ActualOvertimeWork = new MPPWork(file, resource.ActualOvertimeWorkTimeSpan);
                mpp_res.ActualStart = new MPPDate(file, DateTime.MinValue);
                mpp_res.ActualWork = new MPPWork(file, resource.ActualWorkTimeSpan);
                mpp_res.ACWP = new MPPCost(file, 0L);
                mpp_res.AssignmentDelay = new MPPDuration(file, 0, -1);
                mpp_res.Assignment = new MPPBool(file, false);
                mpp_res.AssignmentFinish = new MPPDate(file, DateTime.MaxValue);
                mpp_res.AssignmentStart = new MPPDate(file, DateTime.MinValue);
                mpp_res.AssignmentUnits = new MPPPercent(file, 0);
                mpp_res.AvailableFrom = new MPPDate(file, resource.AvailableFrom);
                mpp_res.AvailableTo = new MPPDate(file, resource.AvailableTo);
                mpp_res.BaseCalendar = cal.Name;
                mpp_res.BaselineCost = new MPPCost(file, resource.BaselineCost);
                mpp_res.BaselineFinish = new MPPDate(file, DateTime.MinValue);
                mpp_res.BaselineStart = new MPPDate(file, DateTime.MinValue);
                mpp_res.BaselineWork = new MPPWork(file, resource.BaselineWorkTimeSpan);
                // Baselines 1 to 10 are set up by InitBaselines1_10, after BaselineWork and before
                // the BCWP and BCWS costs.
                mpp_res.InitBaselines1_10();
                mpp_res.BCWP = new MPPCost(file, resource.BudetCostWorkPerformed);
                mpp_res.BCWS = new MPPCost(file, resource.BudgetedCostWorkScheduled);
                mpp_res.BookingType = new MPPBookingType(file, 0);
                mpp_res.CanLevel = new MPPBool(file, true);
                mpp_res.Code = "";
                mpp_res.Confirmed = new MPPBool(file, false);
                mpp_res.Cost = new MPPCost(file, resource.Cost);
                mpp_res.CostPerUse = new MPPCost(file, 0L);
                mpp_res.CostRateTable = new MPPCostRateTable(file, MPPCostRateTableEnum.A);
                mpp_res.Cost1 = new MPPCost(file, 0m);
                mpp_res.Cost2 = new MPPCost(file, 0m);
                mpp_res.Cost3 = new MPPCost(file, 0m);
                mpp_res.Cost4 = new MPPCost(file, 0m);
                mpp_res.Cost5 = new MPPCost(file, 0m);
                mpp_res.Cost6 = new MPPCost(file, 0m);
                mpp_res.Cost7 = new MPPCost(file, 0m);
                mpp_res.Cost8 = new MPPCost(file, 0m);
                mpp_res.Cost9 = new MPPCost(file, 0m);
                mpp_res.Cost10 = new MPPCost(file, 0m);
                mpp_res.CV = new MPPCost(file, resource.CostVarianceAtCompletion);
                mpp_res.Date1 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Date2 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Date3 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Date4 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Date5 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Date6 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Date7 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Date8 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Date9 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Date10 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Duration1 = new MPPDuration(file, 0, -1);
                mpp_res.Duration2 = new MPPDuration(file, 0, -1);
                mpp_res.Duration3 = new MPPDuration(file, 0, -1);
                mpp_res.Duration4 = new MPPDuration(file, 0, -1);
                mpp_res.Duration5 = new MPPDuration(file, 0, -1);
                mpp_res.Duration6 = new MPPDuration(file, 0, -1);
                mpp_res.Duration7 = new MPPDuration(file, 0, -1);
                mpp_res.Duration8 = new MPPDuration(file, 0, -1);
                mpp_res.Duration9 = new MPPDuration(file, 0, -1);
                mpp_res.Duration10 = new MPPDuration(file, 0, -1);
                mpp_res.EmailAddress = resource.Email;
                mpp_res.Finish = new MPPDate(file, resource.Finish);
                mpp_res.Finish1 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Finish2 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Finish3 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Finish4 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Finish5 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Finish6 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Finish7 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Finish8 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Finish9 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Finish10 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Flag1 = new MPPBool(file, false);
                mpp_res.Flag2 = new MPPBool(file, false);
                mpp_res.Flag3 = new MPPBool(file, false);
                mpp_res.Flag4 = new MPPBool(file, false);
                mpp_res.Flag5 = new MPPBool(file, false);
                mpp_res.Flag6 = new MPPBool(file, false);
                mpp_res.Flag7 = new MPPBool(file, false);
                mpp_res.Flag8 = new MPPBool(file, false);
                mpp_res.Flag9 = new MPPBool(file, false);
                mpp_res.Flag10 = new MPPBool(file, false);
                mpp_res.Flag11 = new MPPBool(file, false);
                mpp_res.Flag12 = new MPPBool(file, false);
                mpp_res.Flag13 = new MPPBool(file, false);
                mpp_res.Flag14 = new MPPBool(file, false);
                mpp_res.Flag15 = new MPPBool(file, false);
                mpp_res.Flag16 = new MPPBool(file, false);
                mpp_res.Flag17 = new MPPBool(file, false);
                mpp_res.Flag18 = new MPPBool(file, false);
                mpp_res.Flag19 = new MPPBool(file, false);
                mpp_res.Flag20 = new MPPBool(file, false);
                mpp_res.Generic = new MPPBool(file, resource.IsGenericResource);
                mpp_res.Group = resource.Group;
                mpp_res.GroupBySummary = new MPPBool(file, false);
                mpp_res.Hyperlink = "";
                mpp_res.HyperlinkAddress = "";
                mpp_res.HyperlinkSubAddress = "";
                // Because HyperlinkSubAddress was just set to "", this gives HyperlinkAddress
                // unchanged; a non-empty sub address would be added after a "#".
                mpp_res.HyperlinkHref = (mpp_res.HyperlinkSubAddress == "") ? mpp_res.HyperlinkAddress : mpp_res.HyperlinkAddress + "#" + mpp_res.HyperlinkSubAddress;
                mpp_res.Inactive = new MPPBool(file, false);
                mpp_res.Initials = resource.Initials;
                mpp_res.LevelingDelay = new MPPDuration(file, 0, -1);
                mpp_res.LinkedFields = new MPPBool(file, false);
                mpp_res.MaterialLabel = resource.MaterialLabel;
                // Capacity is a fraction and MaxUnits is a percent, e.g. a MaximumCapacity of 1.5
                // gives 150.
                mpp_res.MaxUnits = new MPPPercent(file, resource.MaximumCapacity * 100.0);
                mpp_res.Name = resource.Name;
                mpp_res.NotesText = resource.Notes;
                // NotesText must be set first, because the RTF notes are built from it.
                mpp_res.Notes = file.GetNotesRTF(mpp_res.NotesText);
                mpp_res.Number1 = new MPPNumber(file, 0.0);
                mpp_res.Number2 = new MPPNumber(file, 0.0);
                mpp_res.Number3 = new MPPNumber(file, 0.0);
                mpp_res.Number4 = new MPPNumber(file, 0.0);
                mpp_res.Number5 = new MPPNumber(file, 0.0);
                mpp_res.Number6 = new MPPNumber(file, 0.0);
                mpp_res.Number7 = new MPPNumber(file, 0.0);
                mpp_res.Number8 = new MPPNumber(file, 0.0);
                mpp_res.Number9 = new MPPNumber(file, 0.0);
                mpp_res.Number10 = new MPPNumber(file, 0.0);
                mpp_res.Number11 = new MPPNumber(file, 0.0);
                mpp_res.Number12 = new MPPNumber(file, 0.0);
                mpp_res.Number13 = new MPPNumber(file, 0.0);
                mpp_res.Number14 = new MPPNumber(file, 0.0);
                mpp_res.Number15 = new MPPNumber(file, 0.0);
                mpp_res.Number16 = new MPPNumber(file, 0.0);
                mpp_res.Number17 = new MPPNumber(file, 0.0);
                mpp_res.Number18 = new MPPNumber(file, 0.0);
                mpp_res.Number19 = new MPPNumber(file, 0.0);
                mpp_res.Number20 = new MPPNumber(file, 0.0);
                mpp_res.OutlineCode1 = mpp_res.OutlineCode2 = mpp_res.OutlineCode3 = mpp_res.OutlineCode4 = mpp_res.OutlineCode5 =
                    mpp_res.OutlineCode6 = mpp_res.OutlineCode7 = mpp_res.OutlineCode8 = mpp_res.OutlineCode9 = mpp_res.OutlineCode10 = "";
                mpp_res.Overallocated = new MPPBool(file, resource.IsOverAllocated);
                mpp_res.OvertimeCost = new MPPCost(file, resource.OvertimeCost);
                mpp_res.OvertimeRate = new MPPRate(file, 0.0);
                mpp_res.OvertimeWork = new MPPWork(file, resource.OvertimeWorkTimeSpan);
                // Peak is filled from the peak work span in hours, e.g. a span of 8 hours gives 8.
                mpp_res.Peak = new MPPPercent(file, resource.PeakWorkTimeSpan.TotalHours);
                mpp_res.Phonetics = resource.Phonetics;
                mpp_res.PercentWorkComplete = new MPPPercent(file, resource.PercentWorkComplete);
                mpp_res.Project = file.ProjectHeader.ProjectTab;
                mpp_res.RBS = "";
                mpp_res.RegularWork = new MPPWork(file, resource.RegularWorkTimeSpan);
                mpp_res.RemainingCost = new MPPCost(file, resource.RemainingCost);
                mpp_res.RemainingOvertimeCost = new MPPCost(file, resource.RemainingOvertimeCost);
                mpp_res.RemainingOvertimeWork = new MPPWork(file, resource.RemainingOvertimeWorkTimeSpan);
                mpp_res.RemainingWork = new MPPWork(file, resource.RemainingWorkTimeSpan);
                mpp_res.ResponsePending = new MPPBool(file, false);
                mpp_res.ResourceCalendar = cal;
                // The standard rate is stored against TimeUnitsEnum.Minutes.
                mpp_res.StandardRate = new MPPRate(file, (Decimal)resource.StandardRate, TimeUnitsEnum.Minutes);
                mpp_res.Start = new MPPDate(file, resource.Start);
                mpp_res.Start1 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Start2 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Start3 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Start4 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Start5 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Start6 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Start7 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Start8 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Start9 = new MPPDate(file, DateTime.MinValue);
                mpp_res.Start10 = new MPPDate(file, DateTime.MinValue);
                mpp_res.SV = new MPPCost(file, resource.ScheduleCostVariance);
                mpp_res.TaskSummaryName = "";
                mpp_res.TeamStatusPending = new MPPBool(file, false);
                mpp_res.Text1 = mpp_res.Text2 = mpp_res.Text3 = mpp_res.Text4 = mpp_res.Text5 = mpp_res.Text6 =
                    mpp_res.Text7 = mpp_res.Text8 = mpp_res.Text9 = mpp_res.Text10 = mpp_res.Text11 = mpp_res.Text12 =
                    mpp_res.Text13 = mpp_res.Text14 = mpp_res.Text15 = mpp_res.Text16 = mpp_res.Text17 =
                    mpp_res.Text18 = mpp_res.Text19 = mpp_res.Text20 = mpp_res.Text21 = mpp_res.Text22 =
                    mpp_res.Text23 = mpp_res.Text24 = mpp_res.Text25 = mpp_res.Text26 = mpp_res.Text27 =
                    mpp_res.Text28 = mpp_res.Text29 = mpp_res.Text30 = "";
                // Every resource built here is of type Work, which decides which calendar its
                // assignments take below.
                mpp_res.Type = new MPPResourceType(file, MPPResourceTypeEnum.Work);
                mpp_res.UpdateNeeded = new MPPBool(file, false);
                mpp_res.VAC = new MPPCost(file, 0L);
                mpp_res.WindowsUserAccount = "";
                mpp_res.Work = new MPPWork(file, resource.WorkTimeSpan);
                mpp_res.Workgroup = new MPPWorkgroup(file, MPPWorkgroupEnum.Default);

                // Resource custom values are handled like the task values above, but checked
                // against Resource_Fields and stored in Resource_Values under the resource's
                // unique ID.
                foreach (KeyValuePair<string, object> rcf in resource.Custom)
                {
                    var f = customFields.Items.Where(item => item.InternalName == rcf.Key).FirstOrDefault();
                    if (f != null)
                    {
                        object value = null;

                        if (ecf.Resource_Fields[f.fieldId].CustomAttribute == CustomField.CustomAttributes.TextEdit)
                        {
                            value = rcf.Value;
                        }
                        else
                        {
                            value = f.LookupTable.Entries.Items
                                .Where(item => item.InternalName == (String)rcf.Value)
                                .FirstOrDefault()?.FullValue;
                        }
                        if (value != null)
                        {
                            ecf.Resource_Values.Add(new EnterpriseCustomFields.ValueItem(mpp_res.UniqueID, f.fieldId, value));
                        }
                    }
                }

            }

            // Assignment unique IDs restart at 1 and are assigned in the order the published
            // assignments appear.
            uniqueId = 0;

            foreach (PublishedAssignment assignment in project.Assignments.Items)
            {
                uniqueId++;
                var taskId = assignment.Task.Id;
                var resourceId = assignment.Resource.Id;
                // ContainsKey guards avoid a KeyNotFoundException. An unknown task skips the whole
                // assignment, and an unknown resource leaves the assignment with no resource.
                var tk = guidToTask.ContainsKey(taskId) ? guidToTask[taskId] : null;
                var res = guidToRes.ContainsKey(resourceId) ? guidToRes[resourceId] : null;

                if (tk != null)
                {
                    ResourceAssignment ra;
                    MPXCalendar cal;

                    if (res != null)
                    {
                        // The assignment is linked from both sides, added to the task and then to
                        // the resource's own list.
                        ra = tk.addResourceAssignment(res);
                        res.addResourceAssignment(ra);

                        // Since every resource built above has type Work, this branch takes the
                        // resource's own calendar, which was set to the project calendar.
                        if (res.Type.ResourceType == MPPResourceTypeEnum.Work)
                        {
                            cal = res.ResourceCalendar;
                        }
                        else
                        {
                            cal = file.GetProjectCalendar();
                        }
                    }
                    else
                    {
                        // With no resource, the task still gets an assignment, and it uses the
                        // project calendar.
                        ra = tk.addResourceAssignment();
                        cal = file.GetProjectCalendar();
                    }

                    ra.AssignmentUniqueID = uniqueId;
                    ra.ActualCost = new MPPCost(file, assignment.ActualCost);
                    ra.ActualFinish = new MPPDate(file, assignment.ActualFinish);
                    ra.AssignmentPeakUnits = ra.Units.Percent / 100;
                    ra.ActualStart = new MPPDate(file, assignment.ActualStart);
                    ra.ActualWork = new MPPWork(file, assignment.ActualWorkTimeSpan);
                    ra.BaselineCost = new MPPCost(file, assignment.BaselineCost);
                    ra.BaselineFinish = new MPPDate(file, assignment.BaselineFinish);
                    ra.BaselineStart = new MPPDate(file, assignment.BaselineStart);
                    ra.BaselineWork = new MPPWork(file, assignment.BaselineWorkTimeSpan);
                    ra.Calendar = cal;
                    ra.Cost = new MPPCost(file, assignment.Cost);
                    ra.Created = new MPPDate(file, assignment.Created);
                    ra.Finish = new MPPDate(file, assignment.Finish);
                    ra.LinkedFields = new MPPBool(file, false);
                    ra.NotesText = assignment.Notes;
                    ra.Notes = file.GetNotesRTF(ra.NotesText);
                    ra.resumeDate = assignment.Resume;
                    ra.Start = new MPPDate(file, assignment.Start);
                    // ResourceCapacity is a fraction and Units a percent, e.g. 0.5 gives 50.
                    ra.Units = new MPPPercent(file, assignment.ResourceCapacity * 100.0);
                    ra.Work = new MPPWork(file, assignment.WorkTimeSpan);
                    ra.WorkContour = new MPPWorkContour(file, 0);

                    // An entry already stored under this ID in AssignmentsByAssignID is kept;
                    // otherwise the new assignment is added.
                    if (!file.AssignmentsByAssignID.ContainsKey(uniqueId))
                    {
                        file.AssignmentsByAssignID.Add(uniqueId, ra);
                    }
                }
            }
        }
    }
}
