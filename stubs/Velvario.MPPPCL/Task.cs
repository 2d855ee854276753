// Stand-in for the maker's MPP file library (Velvario.MPPPCL): SaveMPP writes a plain text form (JSON), not the MPP format. Tasks, resources, assignments, relations.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Velvario.MPPPCL.Mpp
{
    [JsonObject(IsReference = true)]
    public class Task
    {
        public int UniqueID, ID, VisibleID, OutlineLevel, OutlineLevelOriginal, Priority = 500;
        public bool IsNull;
        public Task ParentTask;
        public string Name, Notes, NotesText, Contact, OutlineNumber, CustomWBS, Project, SubprojectFile, Sprint, Hyperlink, HyperlinkAddress, HyperlinkSubAddress, HyperlinkHref,
            OutlineCode1, OutlineCode2, OutlineCode3, OutlineCode4, OutlineCode5, OutlineCode6, OutlineCode7, OutlineCode8, OutlineCode9, OutlineCode10,
            Text1, Text2, Text3, Text4, Text5, Text6, Text7, Text8, Text9, Text10, Text11, Text12, Text13, Text14, Text15,
            Text16, Text17, Text18, Text19, Text20, Text21, Text22, Text23, Text24, Text25, Text26, Text27, Text28, Text29, Text30;
        public MPPBool Active = new MPPBool(null, true), Summary = new MPPBool(null, false), Marked = new MPPBool(null, false), Milestone = new MPPBool(null, false),
            Critical, HideBar, Rollup, Confirmed, Estimated, EffortDriven, GroupBySummary, IgnoreResourceCalendar, LevelAssignments, LevelingCanSplit, LinkedFields,
            Overallocated, Recurring, ResponsePending, TeamStatusPending, UpdateNeeded,
            Flag1, Flag2, Flag3, Flag4, Flag5, Flag6, Flag7, Flag8, Flag9, Flag10, Flag11, Flag12, Flag13, Flag14, Flag15, Flag16, Flag17, Flag18, Flag19, Flag20;
        public MPPDate Start = new MPPDate(null, DateTime.MinValue), Finish = new MPPDate(null, DateTime.MinValue), Deadline = new MPPDate(null, DateTime.MinValue),
            ConstraintDate = new MPPDate(null, DateTime.MinValue), SprintFinish,
            ActualStart, ActualFinish, BaselineStart, BaselineFinish, Created, EarlyStart, EarlyFinish, LateStart, LateFinish, ScheduledStart, ScheduledFinish, Resume, Stop,
            Baseline1Start, Baseline2Start, Baseline3Start, Baseline4Start, Baseline5Start, Baseline6Start, Baseline7Start, Baseline8Start, Baseline9Start, Baseline10Start,
            Baseline1Finish, Baseline2Finish, Baseline3Finish, Baseline4Finish, Baseline5Finish, Baseline6Finish, Baseline7Finish, Baseline8Finish, Baseline9Finish, Baseline10Finish,
            Date1, Date2, Date3, Date4, Date5, Date6, Date7, Date8, Date9, Date10,
            Start1, Start2, Start3, Start4, Start5, Start6, Start7, Start8, Start9, Start10,
            Finish1, Finish2, Finish3, Finish4, Finish5, Finish6, Finish7, Finish8, Finish9, Finish10;
        public MPPDuration Duration = new MPPDuration(null, 0m, TimeUnitsEnum.Days),
            ActualDuration, BaselineDuration, RemainingDuration, FinishSlack, FreeSlack, StartSlack, TotalSlack, LevelingDelay,
            Baseline1Duration, Baseline2Duration, Baseline3Duration, Baseline4Duration, Baseline5Duration, Baseline6Duration, Baseline7Duration, Baseline8Duration, Baseline9Duration, Baseline10Duration,
            Duration1, Duration2, Duration3, Duration4, Duration5, Duration6, Duration7, Duration8, Duration9, Duration10;
        public MPPWork Work = new MPPWork(null, 0L), ActualWork, BaselineWork, RegularWork, RemainingWork,
            Baseline1Work, Baseline2Work, Baseline3Work, Baseline4Work, Baseline5Work, Baseline6Work, Baseline7Work, Baseline8Work, Baseline9Work, Baseline10Work;
        public MPPCost FixedCost = new MPPCost(null, 0L), Cost, ActualCost, ACWP, BaselineCost, RemainingCost, VAC,
            Baseline1Cost, Baseline2Cost, Baseline3Cost, Baseline4Cost, Baseline5Cost, Baseline6Cost, Baseline7Cost, Baseline8Cost, Baseline9Cost, Baseline10Cost,
            Cost1, Cost2, Cost3, Cost4, Cost5, Cost6, Cost7, Cost8, Cost9, Cost10;
        public MPPNumber Number1, Number2, Number3, Number4, Number5, Number6, Number7, Number8, Number9, Number10,
            Number11, Number12, Number13, Number14, Number15, Number16, Number17, Number18, Number19, Number20;
        public MPPPercent PercentComplete = new MPPPercent(null, 0), PercentWorkComplete, PhysicalPercentComplete;
        public MPPTaskType Type = new MPPTaskType(null, 0);
        public MPPConstraintType ConstraintType = new MPPConstraintType(null, 0);
        public MPPBookingType BookingType;
        public MPPEarnedValueMethod EarnedValueMethod;
        public MPPTaskMode TaskMode;
        [JsonIgnore]
        public MPPRelationList Predecessors = new MPPRelationList(), Successors = new MPPRelationList(),
            UniqueIDPredecessors, UniqueIDSuccessors, WBSPredecessors, WBSSuccessors;
        [JsonProperty]
        internal List<ResourceAssignment> assignments = new List<ResourceAssignment>();

        public bool IsManual
        {
            get { return TaskMode != null && TaskMode.Mode == MPPTaskModeEnum.Manual; }
        }

        public void InitAgileFields()
        {
            Sprint = "";
            SprintFinish = new MPPDate(null, DateTime.MinValue);
        }

        public MPPRelation addPredecessor(Task task, MPPFile file)
        {
            MPPRelation rel = new MPPRelation { ParentTask = task, RelTask = this, Type = RelationEnum.FinishStart };
            Predecessors.Add(rel);
            return rel;
        }

        public MPPRelation addSuccessor(Task task, MPPFile file)
        {
            MPPRelation rel = new MPPRelation { ParentTask = this, RelTask = task, Type = RelationEnum.FinishStart };
            Successors.Add(rel);
            return rel;
        }

        public ResourceAssignment addResourceAssignment(Resource res = null)
        {
            ResourceAssignment ra = new ResourceAssignment { Task = this, Resource = res };
            assignments.Add(ra);
            return ra;
        }
    }

    public class TaskComparer : IComparer<Task>
    {
        public int Compare(Task x, Task y)
        {
            return x.ID.CompareTo(y.ID);
        }
    }

    public enum RelationEnum
    {
        FinishFinish,
        FinishStart,
        StartFinish,
        StartStart
    }

    public class MPPRelation
    {
        public Task ParentTask, RelTask;
        public RelationEnum Type;
        public MPPDuration Duration;
    }

    public class MPPRelationList : List<MPPRelation>
    {
    }

    [JsonObject(IsReference = true)]
    public class Resource
    {
        public int UniqueID, ID;
        public bool IsNull;
        public string Name, Initials = "", Phonetics = "", Group = "", EmailAddress = "", Code = "", MaterialLabel, Notes, NotesText, BaseCalendar, Project, RBS,
            TaskSummaryName, WindowsUserAccount, Hyperlink, HyperlinkAddress, HyperlinkSubAddress, HyperlinkHref,
            OutlineCode1, OutlineCode2, OutlineCode3, OutlineCode4, OutlineCode5, OutlineCode6, OutlineCode7, OutlineCode8, OutlineCode9, OutlineCode10,
            Text1, Text2, Text3, Text4, Text5, Text6, Text7, Text8, Text9, Text10, Text11, Text12, Text13, Text14, Text15,
            Text16, Text17, Text18, Text19, Text20, Text21, Text22, Text23, Text24, Text25, Text26, Text27, Text28, Text29, Text30;
        public MPXCalendar ResourceCalendar;
        public MPPResourceType Type = new MPPResourceType(null, MPPResourceTypeEnum.Work);
        public MPPBool Assignment, CanLevel, Confirmed, Generic, GroupBySummary, Inactive, LinkedFields, Overallocated, ResponsePending, TeamStatusPending, UpdateNeeded,
            Flag1, Flag2, Flag3, Flag4, Flag5, Flag6, Flag7, Flag8, Flag9, Flag10, Flag11, Flag12, Flag13, Flag14, Flag15, Flag16, Flag17, Flag18, Flag19, Flag20;
        public MPPCost CostPerUse = new MPPCost(null, 0L), ActualCost, ActualOvertimeCost, ACWP, BaselineCost, BCWP, BCWS, Cost, CV, OvertimeCost, RemainingCost,
            RemainingOvertimeCost, SV, VAC, Cost1, Cost2, Cost3, Cost4, Cost5, Cost6, Cost7, Cost8, Cost9, Cost10;
        public MPPDate ActualStart, ActualFinish, AssignmentStart, AssignmentFinish, AvailableFrom, AvailableTo, BaselineStart, BaselineFinish, Start, Finish,
            Date1, Date2, Date3, Date4, Date5, Date6, Date7, Date8, Date9, Date10,
            Start1, Start2, Start3, Start4, Start5, Start6, Start7, Start8, Start9, Start10,
            Finish1, Finish2, Finish3, Finish4, Finish5, Finish6, Finish7, Finish8, Finish9, Finish10;
        public MPPDuration AssignmentDelay, LevelingDelay, Duration1, Duration2, Duration3, Duration4, Duration5, Duration6, Duration7, Duration8, Duration9, Duration10;
        public MPPNumber Number1, Number2, Number3, Number4, Number5, Number6, Number7, Number8, Number9, Number10,
            Number11, Number12, Number13, Number14, Number15, Number16, Number17, Number18, Number19, Number20;
        public MPPPercent MaxUnits = new MPPPercent(null, 100), AssignmentUnits, Peak, PercentWorkComplete;
        public MPPRate StandardRate = new MPPRate(null, 0.0), OvertimeRate;
        public MPPWork ActualOvertimeWork, ActualWork, BaselineWork, OvertimeWork, RegularWork, RemainingOvertimeWork, RemainingWork, Work;
        public MPPAccrueAt AccrueAt;
        public MPPBookingType BookingType;
        public MPPCostRateTable CostRateTable;
        public MPPWorkgroup Workgroup;

        public void InitBaselines1_10()
        {
        }

        public bool IsWork()
        {
            return Type.ResourceType == MPPResourceTypeEnum.Work;
        }

        public bool IsMaterial()
        {
            return Type.ResourceType == MPPResourceTypeEnum.Material;
        }

        public bool IsCost()
        {
            return Type.ResourceType == MPPResourceTypeEnum.Cost;
        }

        public void addResourceAssignment(ResourceAssignment ra)
        {
            ra.Resource = this;
        }
    }

    [JsonObject(IsReference = true)]
    public class ResourceAssignment
    {
        public Task Task;
        public Resource Resource;
        public int AssignmentUniqueID;
        public double AssignmentPeakUnits;
        public DateTime resumeDate;
        public string Notes, NotesText;
        public MPXCalendar Calendar;
        public MPPPercent Units = new MPPPercent(null, 100);
        public MPPWork Work = new MPPWork(null, 0L), ActualWork, BaselineWork;
        public MPPCost Cost, ActualCost, BaselineCost;
        public MPPDate Start, Finish, ActualStart, ActualFinish, BaselineStart, BaselineFinish, Created;
        public MPPBool LinkedFields;
        public MPPWorkContour WorkContour;
    }
}
