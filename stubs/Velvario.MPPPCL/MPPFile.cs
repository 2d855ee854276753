// Stand-in for the maker's MPP file library (Velvario.MPPPCL): SaveMPP writes a plain text form (JSON) of what the file holds, not the MPP format; process reads it back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace Velvario.MPPPCL.Mpp
{
    public class Lang
    {
    }

    public class MPPFile
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace, MaxDepth = null };

        [JsonIgnore]
        public Lang Lang;
        [JsonIgnore]
        public MPPDatePattern DatePattern;
        [JsonIgnore]
        public Support.Collections.SortedList TasksUniqueIDs = new Support.Collections.SortedList();
        [JsonIgnore]
        public Support.Collections.SortedList<int, Task> TasksIDs = new Support.Collections.SortedList<int, Task>();
        [JsonIgnore]
        public Support.Collections.SortedList<int, ResourceAssignment> AssignmentsByAssignID = new Support.Collections.SortedList<int, ResourceAssignment>();
        public ProjectHeader ProjectHeader = new ProjectHeader();
        public DateTimeSettings DateTimeSettings = new DateTimeSettings();
        public DefaultSettings DefaultSettings = new DefaultSettings();
        public CurrencySettings CurrencySettings = new CurrencySettings();
        public Options Options = new Options(new byte[0]);
        public OptionsViewDate OptionsViewDate;
        public MPXCalendar ProjectCalendar = new MPXCalendar { Name = "Standard" };
        public List<Resource> AllResources = new List<Resource>();
        [JsonProperty(Order = 1)]
        public List<Task> AllTasks = new List<Task>();

        [JsonProperty(Order = 2)]
        private List<MPPRelation> Relations
        {
            get { return GetAllRelations(); }
            set
            {
                foreach (MPPRelation r in value)
                {
                    r.RelTask.Predecessors.Add(r);
                    r.ParentTask.Successors.Add(new MPPRelation { ParentTask = r.ParentTask, RelTask = r.RelTask, Type = r.Type, Duration = r.Duration });
                }
            }
        }

        [JsonIgnore]
        public List<ResourceAssignment> AllResourceAssignments
        {
            get { return AllTasks.SelectMany(t => t.assignments).ToList(); }
        }

        public MPPFile()
        {
        }

        public MPPFile(Lang lang, bool defaults, MPPFile global, bool b1, bool b2)
        {
            Lang = lang;
            AllTasks.Add(new Task());
        }

        public Task addTask()
        {
            Task task = new Task { UniqueID = AllTasks.Count, ID = AllTasks.Count };
            AllTasks.Add(task);
            return task;
        }

        public Resource addResource()
        {
            Resource res = new Resource { UniqueID = AllResources.Count + 1, ID = AllResources.Count + 1 };
            AllResources.Add(res);
            return res;
        }

        public Task getTaskByUniqueID(int uid)
        {
            return AllTasks.Find(t => t != null && t.UniqueID == uid);
        }

        public List<MPPRelation> GetAllRelations()
        {
            return AllTasks.SelectMany(t => t.Predecessors).ToList();
        }

        public MPXCalendar GetProjectCalendar()
        {
            return ProjectCalendar;
        }

        public string GetNotesRTF(string text)
        {
            return text == null ? null : "{\\rtf1 " + text + "}";
        }

        public void UpdateCurrencyFormat(string format)
        {
        }

        public void SaveMPP(Stream stream)
        {
            using (StreamWriter w = new StreamWriter(stream, leaveOpen: true))
                w.Write(JsonConvert.SerializeObject(this, Formatting.Indented, settings));
        }

        public void process(Stream stream)
        {
            using (StreamReader r = new StreamReader(stream, leaveOpen: true))
                JsonConvert.PopulateObject(r.ReadToEnd(), this, settings);
        }
    }

    public class ProjectHeader
    {
        public string ProjectTab;
        public DateTime StartDate = DateTime.Today, FinishDate = DateTime.Today, SavedStartDate, SavedFinishDate, DateCreated, DateLastUpdated, StatusDate,
            ActualStart, ActualFinish, BaselineStart, BaselineFinish;
        public int WeekStartDay, FiscalYear = 1, Priority;
        public bool IsFirst = true, StartSoon;
    }

    public class DateTimeSettings
    {
        public DateTime setDefaultStartTime, setDefaultEndTime;
    }

    public class DefaultSettings
    {
        public float DefaultHoursInDay = 8, DefaultHoursInWeek = 40, DefaultDaysPerMonth = 20;
        public MPXRate setDefaultStandardRate;
        public int setDefaultWorkUnits;
        public bool setSplitInProgressTasks;

        public float setDefaultHoursInDay
        {
            set { DefaultHoursInDay = value; }
        }

        public float setDefaultHoursInWeek
        {
            set { DefaultHoursInWeek = value; }
        }
    }

    public enum SymbolPositionEnum
    {
        Before,
        After,
        BeforeWithSpace,
        AfterWithSpace
    }

    public class CurrencySettings
    {
        public int CurrencyDigits = 2;
        public string CurrencySymbol = "$", CurrencyName = "USD";
        public SymbolPositionEnum SymbolPosition;

        public string getCurrencyName()
        {
            return CurrencyName;
        }
    }

    public class Options
    {
        public ScheduleOptions Schedule = new ScheduleOptions();

        public Options(byte[] data)
        {
        }
    }

    public class ScheduleOptions
    {
        public TimeUnitsEnum DurationTypeUnits = TimeUnitsEnum.Days, WorkTypeUnits = TimeUnitsEnum.Hours;
    }

    public class OptionsViewDate
    {
        public OptionsViewDate(Lang lang)
        {
        }
    }

    public class MPPDatePattern
    {
        public MPPDatePattern(Lang lang)
        {
        }
    }

    public class MPXCalendar
    {
        public string Name;
    }

    public static class MPPUtility
    {
        public static TimeUnitsEnum getDurationUnits(int workFormat)
        {
            return (TimeUnitsEnum)(workFormat - 1);
        }
    }

    public class MPXException : Exception
    {
        public MPXException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
