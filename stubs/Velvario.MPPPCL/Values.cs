// Stand-in for the maker's MPP file library (Velvario.MPPPCL): SaveMPP writes a plain text form (JSON), not the MPP format. Field values and custom fields.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Velvario.MPPPCL.Mpp
{
    /// <summary>
    /// Each wrapper type holds one schedule field value (flag, date, duration, work, cost, rate,
    /// percent, number or coded setting) in a public field, next to the custom field definitions
    /// and per-item values for tasks and resources. No constructor here keeps the MPPFile argument
    /// it is given, and those with [JsonConstructor] are the ones Newtonsoft uses when reading the
    /// JSON back. MPPDuration.Span counts 60 minutes per hour, 480 per day, 2400 per week and 9600
    /// per month, with Minutes counting 1, so 1.5 Days gives 720 minutes; a TimeSpan passed in is
    /// stored as hours.
    /// </summary>
    public enum TimeUnitsEnum
    {
        Minutes,
        Hours,
        Days,
        Weeks,
        Months
    }

    public class MPPBool
    {
        public bool Bool;

        public MPPBool(MPPFile file, bool value)
        {
            Bool = value;
        }

        public static explicit operator bool(MPPBool b)
        {
            return b.Bool;
        }
    }

    public class MPPDate
    {
        public DateTime Date;

        public MPPDate(MPPFile file, DateTime date)
        {
            Date = date;
        }

        public bool IsValid()
        {
            return Date != DateTime.MinValue && Date != DateTime.MaxValue;
        }
    }

    public class MPPDuration
    {
        public decimal Duration;
        public TimeUnitsEnum Units;

        [JsonConstructor]
        public MPPDuration(MPPFile file, decimal duration, TimeUnitsEnum units)
        {
            Duration = duration;
            Units = units;
        }

        public MPPDuration(MPPFile file, decimal duration, int units) : this(file, duration, (TimeUnitsEnum)units)
        {
        }

        public MPPDuration(MPPFile file, TimeSpan span) : this(file, (decimal)span.TotalHours, TimeUnitsEnum.Hours)
        {
        }

        public TimeSpan Span()
        {
            return TimeSpan.FromMinutes((double)Duration * Units switch { TimeUnitsEnum.Hours => 60, TimeUnitsEnum.Days => 480, TimeUnitsEnum.Weeks => 2400, TimeUnitsEnum.Months => 9600, _ => 1 });
        }
    }

    public class MPPWork
    {
        public TimeSpan Work;

        [JsonConstructor]
        public MPPWork(MPPFile file, TimeSpan work)
        {
            Work = work;
        }

        public MPPWork(MPPFile file, long minutes) : this(file, TimeSpan.FromMinutes(minutes))
        {
        }

        public TimeSpan Span()
        {
            return Work;
        }
    }

    public class MPPCost
    {
        public decimal Cost;

        [JsonConstructor]
        public MPPCost(MPPFile file, decimal cost)
        {
            Cost = cost;
        }

        public MPPCost(MPPFile file, double cost) : this(file, (decimal)cost)
        {
        }

        public MPPCost(MPPFile file, long cost) : this(file, (decimal)cost)
        {
        }
    }

    public class MPPRate
    {
        public decimal Cost;
        public TimeUnitsEnum Units;

        [JsonConstructor]
        public MPPRate(MPPFile file, decimal cost, TimeUnitsEnum units)
        {
            Cost = cost;
            Units = units;
        }

        public MPPRate(MPPFile file, double cost) : this(file, (decimal)cost, TimeUnitsEnum.Hours)
        {
        }
    }

    public class MPXRate
    {
        public double Rate;
        public int Units;

        public MPXRate(double rate, int units)
        {
            Rate = rate;
            Units = units;
        }
    }

    public class MPPPercent
    {
        public double Percent;

        public MPPPercent(MPPFile file, double percent)
        {
            Percent = percent;
        }
    }

    public class MPPNumber
    {
        public double Number;

        public MPPNumber(MPPFile file, double number)
        {
            Number = number;
        }
    }

    public enum TaskTypeEnum
    {
        FixedUnits,
        FixedDuration,
        FixedWork
    }

    public class MPPTaskType
    {
        public TaskTypeEnum TaskType;

        public MPPTaskType(MPPFile file, int type)
        {
            TaskType = (TaskTypeEnum)type;
        }
    }

    public enum ConstraintTypeEnum
    {
        NONE
    }

    public class MPPConstraintType
    {
        public ConstraintTypeEnum Type;

        public MPPConstraintType(MPPFile file, int type)
        {
            Type = (ConstraintTypeEnum)type;
        }
    }

    public enum MPPTaskModeEnum
    {
        Auto,
        Manual
    }

    public class MPPTaskMode
    {
        public MPPTaskModeEnum Mode;

        public MPPTaskMode(MPPFile file, MPPTaskModeEnum mode)
        {
            Mode = mode;
        }
    }

    public enum MPPResourceTypeEnum
    {
        Work,
        Material,
        Cost
    }

    public class MPPResourceType
    {
        public MPPResourceTypeEnum ResourceType;

        public MPPResourceType(MPPFile file, MPPResourceTypeEnum type)
        {
            ResourceType = type;
        }
    }

    public enum MPPBookingTypeEnum
    {
        Committed
    }

    public class MPPBookingType
    {
        public MPPBookingTypeEnum Type;

        public MPPBookingType(MPPFile file, MPPBookingTypeEnum type)
        {
            Type = type;
        }
    }

    public enum MPPWorkgroupEnum
    {
        Default
    }

    public class MPPWorkgroup
    {
        public MPPWorkgroupEnum Workgroup;

        public MPPWorkgroup(MPPFile file, MPPWorkgroupEnum workgroup)
        {
            Workgroup = workgroup;
        }
    }

    public enum MPPCostRateTableEnum
    {
        A
    }

    public class MPPCostRateTable
    {
        public MPPCostRateTableEnum Table;

        public MPPCostRateTable(MPPFile file, MPPCostRateTableEnum table)
        {
            Table = table;
        }
    }

    public class MPPAccrueAt
    {
        public int Value;

        public MPPAccrueAt(MPPFile file, int value)
        {
            Value = value;
        }
    }

    public class MPPEarnedValueMethod
    {
        public int Value;

        public MPPEarnedValueMethod(MPPFile file, int value)
        {
            Value = value;
        }
    }

    public class MPPWorkContour
    {
        public int Value;

        public MPPWorkContour(MPPFile file, int value)
        {
            Value = value;
        }
    }

    public class CustomField
    {
        public enum CustomAttributes
        {
            TextEdit,
            LookupEdit
        }

        public enum FieldType
        {
            Text,
            Cost,
            Date,
            Duration,
            FinishDate,
            FlagField,
            Num
        }

        public string Name, EnterpriseId, LookupDefaultValue;
        public CustomAttributes CustomAttribute;
        public FieldType Type;
        public Dictionary<string, string> LookupTable = new Dictionary<string, string>();
    }

    public class EnterpriseCustomFields
    {
        public class ValueItem
        {
            public int uid, fieldid;
            public object value;

            public ValueItem(int uid, int fieldid, object value)
            {
                this.uid = uid;
                this.fieldid = fieldid;
                this.value = value;
            }
        }

        public Dictionary<int, CustomField> Task_Fields = new Dictionary<int, CustomField>(), Resource_Fields = new Dictionary<int, CustomField>();
        public List<ValueItem> Task_Values = new List<ValueItem>(), Resource_Values = new List<ValueItem>();
    }
}
