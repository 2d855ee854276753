using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Security;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using PrinoZa;

namespace PrinoZa
{
    public partial class ProjectConsumer : SharepointConsumer
    {
        /// <summary>
        /// Loose but relatively complete CSOM Object Model modified to Deserialize from CSOM XML which can then be Serialized to push to a Sharepoint MPP file.
        /// </summary>
        public partial class CSOM
        {
            public partial class Parameter
            {
                /// <summary>
                /// A Parameter can carry plain text content, a nested Object element, an
                /// ObjectPathId reference, or a mix of these.
                /// </summary>
                [XmlText]
                public String Text { get; set; }

                [XmlElement(ElementName = "Object", Namespace = "http://schemas.microsoft.com/sharepoint/clientquery/2009")]
                public Object Object { get; set; }

                [XmlAttribute(AttributeName = "ObjectPathId")]
                public String ObjectPathId { get; set; }
            }


            [XmlRoot(ElementName = "Parameters", Namespace = "http://schemas.microsoft.com/sharepoint/clientquery/2009")]
            public class Parameters
            {
                [XmlElement(ElementName = "Parameter", Namespace = "http://schemas.microsoft.com/sharepoint/clientquery/2009")]
                public List<Parameter> Parameter { get; set; }
            }


            [XmlRoot(ElementName = "Method", Namespace = "http://schemas.microsoft.com/sharepoint/clientquery/2009")]
            public class Method : Element
            {
                [XmlElement(ElementName = "Parameters", Namespace = "http://schemas.microsoft.com/sharepoint/clientquery/2009")]
                public Parameters Parameters { get; set; }

                [XmlAttribute(AttributeName = "Name")]
                public String Name { get; set; }

                [XmlAttribute(AttributeName = "ObjectPathId")]
                public String ObjectPathId { get; set; }

                [XmlAttribute(AttributeName = "ParentId")]
                public String ParentId { get; set; }
            }

            [XmlRoot(ElementName = "Object", Namespace = "http://schemas.microsoft.com/sharepoint/clientquery/2009")]
            public class Object
            {
                [XmlAttribute(AttributeName = "Type")]
                public String Type { get; set; }

                [XmlText]
                public String Text { get; set; }
            }

            /// <summary>
            /// An XmlRoot element that hierarchically composes the Identities, Properties, Constructors, and Actions of the CSOM Request.
            /// 
            /// Generally each Action syncs with an Identity and requires a corresponding sync with an ObjectPath.
            /// 
            /// Commonly to generate property collections we will do things like 
            /// 1. Generate a constructor for a list, a query, or other thing we expect to return a list of items
            /// 2. Generate an object of the type for Property or AddMethod like 'name' or 'AddQueue'
            /// 3. Generate a Method to add an 'Add Query Include' with a select 'name' (which generates a Property)
            /// 4. Generate a Method to 'Load' to execute the load from the 'Include' or property methods generated
            /// 5. Generate a Method to 'NextItem' like for query, or 'MoveNext' for list enumerations
            /// 6. Generate a Method to access the property of interest.
            /// 
            /// Common Methods accept a list of parameters, as the 'AddQuery' accepts a parameter for an ObjectPath to apply to. Often these utilities will take 3 functional input, Parameter, Type, and Parent.
            /// 
            /// Hence the functional blocks can be grouped as methods, and rely on the three basic elements as the utility base to instantiate a specific method, property, or construct.
            /// </summary>
            [XmlRoot(ElementName = "Actions", Namespace = "http://schemas.microsoft.com/sharepoint/clientquery/2009")]
            public class Actions
            {
                /// <summary>
                /// Each Element subtype stored in Children needs its own attribute here. The
                /// serializer picks the element name from the runtime type and rejects types not
                /// listed. List order is document order, so actions are written in the order the
                /// Add methods appended them.
                /// </summary>
                [XmlElement(ElementName = "ObjectPath", Type = typeof(ObjectPath), Namespace = "http://schemas.microsoft.com/sharepoint/clientquery/2009")]
                [XmlElement(ElementName = "ObjectIdentityQuery", Type = typeof(ObjectIdentityQuery), Namespace = "http://schemas.microsoft.com/sharepoint/clientquery/2009")]
                [XmlElement(ElementName = "Method", Type = typeof(Method), Namespace = "http://schemas.microsoft.com/sharepoint/clientquery/2009")]
                public List<Element> Children { get; set; }
            }

            /// <summary>
            /// A Constructor area, a constructor has an Identity Id and a tag Id and we generally expect to instantiate the type through some form of 'Add'
            /// 
            /// Tag represents the data type of the object we are tyring to construct in the PJ manifest. 
            /// For instance the 'Admin' and 'Enterprise' resource cube managers represented by 69bc65bd-471c-4c51-84a9-769e56794f0e and bb41071b-1def-4ef2-ba82-b413ff8da317, respectively
            /// https://msdn.microsoft.com/en-us/library/office/dn722096(v=office.15).aspx
            /// </summary>
            [XmlRoot(ElementName = "Constructor", Namespace = "http://schemas.microsoft.com/sharepoint/clientquery/2009")]
            public class Constructor : Element
            {
                [XmlAttribute(AttributeName = "TypeId")]
                public String TypeId { get; set; }

                [XmlElement(ElementName = "Parameters", Namespace = "http://schemas.microsoft.com/sharepoint/clientquery/2009")]
                public Parameters Parameters { get; set; }
            }

            [XmlRoot(ElementName = "Property", Namespace = "http://schemas.microsoft.com/sharepoint/clientquery/2009")]
            public class Property : Element
            {
                [XmlAttribute(AttributeName = "ParentId")]
                public Int32 ParentId { get; set; }

                [XmlAttribute(AttributeName = "Name")]
                public String Name { get; set; }
            }

            [XmlRoot(ElementName = "ObjectPaths", Namespace = "http://schemas.microsoft.com/sharepoint/clientquery/2009")]
            public class ObjectPaths
            {
                /// <summary>
                /// The same rule holds for path entries. Method is listed both here and in Actions,
                /// so where it goes depends on which AddMethod overload appended it.
                /// </summary>
                [XmlElement(ElementName = "Constructor", Type = typeof(Constructor), Namespace = "http://schemas.microsoft.com/sharepoint/clientquery/2009")]
                [XmlElement(ElementName = "Property", Type = typeof(Property), Namespace = "http://schemas.microsoft.com/sharepoint/clientquery/2009")]
                [XmlElement(ElementName = "Method", Type = typeof(Method), Namespace = "http://schemas.microsoft.com/sharepoint/clientquery/2009")]
                public List<Element> Children { get; set; }
            }

            /// <summary>
            /// The XmlRoot Request has some main attributes, the ObjectPaths element, the Actions elements, and the version and name of the library, plus countrol of expando suffix.
            /// 
            /// Expando Suffix is how you handle similar custom field names, mask nullity when automatically inferring type or another CSOM context.
            /// 
            /// Additionally the Request has a built in toString to render as inline an XML implementation of itself for serialization
            /// 
            /// Finally it provides battle wracked method forwarding to generate working graphs for constructors, objectpaths, properties, and methods, that should grow as needed to support the Stack
            /// </summary>
            [XmlRoot(ElementName = "Request", Namespace = "http://schemas.microsoft.com/sharepoint/clientquery/2009")]
            public class Request
            {
                [XmlElement(ElementName = "Actions", Namespace = "http://schemas.microsoft.com/sharepoint/clientquery/2009")]
                public Actions Actions { get; set; }

                [XmlElement(ElementName = "ObjectPaths", Namespace = "http://schemas.microsoft.com/sharepoint/clientquery/2009")]
                public ObjectPaths ObjectPaths { get; set; }

                [XmlAttribute(AttributeName = "AddExpandoFieldTypeSuffix")]
                public Boolean AddExpandoFieldTypeSuffix { get; set; }

                [XmlAttribute(AttributeName = "SchemaVersion")]
                public String SchemaVersion { get; set; }

                [XmlAttribute(AttributeName = "LibraryVersion")]
                public String LibraryVersion { get; set; }

                [XmlAttribute(AttributeName = "ApplicationName")]
                public String ApplicationName { get; set; }

                private Int32 id = 0;
                /// <summary>
                /// Every read of this property uses up a number. It pre-increments, so the first id
                /// in a new Request is 1 and no id repeats within one Request. ObjectPaths entries
                /// and Actions draw from this one sequence, so an id names exactly one element
                /// across the whole request.
                /// </summary>
                private Int32 getId { get { return ++id; } }

                public Request()
                {
                    // These defaults are written as attributes on every serialized request.
                    // XmlSerializer also runs this constructor when deserializing, so attributes
                    // present in the input overwrite these values.
                    this.AddExpandoFieldTypeSuffix = true;
                    this.SchemaVersion = "15.0.0.0";
                    this.LibraryVersion = "15.0.0.0";
                    this.ApplicationName = ".NET Library";
                    this.Actions = new Actions();
                    // The lists are created here so the Add methods can append without null
                    // checks, and deserialized requests start with empty lists rather than null.
                    this.Actions.Children = new List<Element>();
                    this.ObjectPaths = new ObjectPaths();
                    this.ObjectPaths.Children = new List<Element>();
                }

                public override string ToString()
                {
                    var settings = new XmlWriterSettings();
                    // Dropping the XML declaration lets the text be embedded inline as a request
                    // body or fragment.
                    settings.OmitXmlDeclaration = true;

                    var serializer = new XmlSerializer(this.GetType());
                    using (var sw = new StringWriter())
                    using (var writer = XmlWriter.Create(sw, settings))
                    {
                        var ns = new XmlSerializerNamespaces();
                        // Mapping the namespace to an empty prefix writes every element unprefixed
                        // in the default namespace, not with a generated prefix.
                        ns.Add(String.Empty, "http://schemas.microsoft.com/sharepoint/clientquery/2009");
                        serializer.Serialize(writer, this, ns);
                        return sw.ToString();
                    }
                }

                public Element AddConstructor(Guid guid, Parameter param = null, Boolean addAction = true)
                {
                    // The constructor takes its id before its ObjectPath action does. On a fresh
                    // Request it gets Id 1, and the action gets Id 2 with ObjectPathId 1.
                    Constructor c1 = new Constructor { Id = this.getId, TypeId = Request.GetText(guid) };

                    // A null param leaves Parameters null, so no Parameters element is serialized.
                    if (param != null)
                    {
                        c1.Parameters = new Parameters();
                        c1.Parameters.Parameter = new List<Parameter>();
                        c1.Parameters.Parameter.Add(param);
                    }

                    // The path is only described in ObjectPaths. When addAction is false, no entry
                    // in Actions refers to it until a caller adds one.
                    this.ObjectPaths.Children.Add(c1);

                    if (addAction)
                        this.AddObjectPath(c1.Id);

                    return c1;
                }

                public Element AddObjectPath(Int32 objectPathId)
                {
                    // The action gets a fresh id of its own. ObjectPathId holds the id of the path
                    // it points at, not the action's own id.
                    ObjectPath action = new ObjectPath { Id = this.getId, ObjectPathId = objectPathId };
                    this.Actions.Children.Add(action);
                    return action;
                }

                public Element AddObjectIdentityQuery(Int32 objectPathId)
                {
                    ObjectIdentityQuery action = new ObjectIdentityQuery { Id = this.getId, ObjectPathId = objectPathId };
                    this.Actions.Children.Add(action);
                    return action;
                }


                public Element AddProperty(Element parent, String name, Boolean addAction = true)
                {
                    // Reading parent.Id throws on a null parent. The parent is expected to come
                    // from this same Request, because an Element from another Request carries an
                    // id from a different sequence.
                    Property p = new Property { Id = this.getId, ParentId = parent.Id, Name = name };
                    this.ObjectPaths.Children.Add(p);

                    if (addAction)
                        this.AddObjectPath(p.Id);

                    return p;
                }

                public Element AddMethod(Element parent, String name, Parameter param = null, Boolean addAction = true)
                {
                    // The link works the same way as in AddProperty, but the parent id is stored
                    // as text. Both forms are written as the decimal id.
                    Method m = new Method { Id = this.getId, ParentId = parent.Id.ToString(), Name = name, };

                    if (param != null)
                    {
                        m.Parameters = new Parameters();
                        m.Parameters.Parameter = new List<Parameter>();
                        m.Parameters.Parameter.Add(param);
                    }

                    this.ObjectPaths.Children.Add(m);

                    if (addAction)
                        this.AddObjectPath(m.Id);

                    return m;
                }

                /// <summary>
                /// This overload puts the Method straight into Actions and adds no ObjectPaths
                /// entry. It calls a method on an existing path named by objectPathId instead of
                /// building a new path.
                /// </summary>
                public Element AddMethod(Int32 objectPathId, String name, List<Parameter> param = null)
                {
                    Method m = new Method { Id = this.getId, Name = name, ObjectPathId = objectPathId.ToString() };

                    // A null list writes no Parameters element. An empty list writes an empty
                    // Parameters element with no Parameter children.
                    if (param != null)
                    {
                        m.Parameters = new Parameters();
                        m.Parameters.Parameter = new List<Parameter>();
                        m.Parameters.Parameter.AddRange(param);
                    }

                    this.Actions.Children.Add(m);

                    return m;
                }

                public static String GetText(Guid guid)
                {
                    // Doubled braces are literal braces in String.Format. Guid.ToString() gives
                    // the 36-character hyphenated form, so the result has 38 characters, e.g.
                    // "{bb41071b-1def-4ef2-ba82-b413ff8da317}".
                    return String.Format("{{{0}}}", guid.ToString());
                }

            }

        }

        /// <summary>
        /// Overridden from Microsoft.Office.Project.Server.Library.UDT
        /// Hence look at packages/Microsoft.Office.MPRLibrary.15.0.4420.1017/lib/net40-full/Microsoft.Office.Project.Server.Library.dll to see where these came from;
        /// This was a relevant link but expired:
        /// https://msdn.microsoft.com/en-us/library/microsoft.office.project.server.library.udt.constrainttype.aspx
        /// To reference Microsoft UDT enums again go to https://msdn.microsoft.com/en-us/library/office/dn722096.aspx, and search for 'ConstraintType'
        /// </summary>
        public enum ConstraintType
        {
            /// <summary>
            /// The values are implicit, from 0 for NotSpecified to 8 for FinishNoLaterThan.
            /// Inserting or reordering members shifts every later number.
            /// </summary>
            NotSpecified,
            AsSoonAsPossible,
            AsLateAsPossible,
            MustStartOn,
            MustFinishOn,
            StartNoEarlierThan,
            StartNoLaterThan,
            FinishNoEarlierThan,
            FinishNoLaterThan
        }

        /// <summary>
        /// Enum to represent a display field in the Schema
        /// </summary>
        public enum CurrencySymbolPosition
        {
            /// <summary>
            /// The values are implicit, from 0 for NotSpecified to 4 for AfterWithSpace, so the
            /// member order fixes each number.
            /// </summary>
            NotSpecified,
            Before,
            After,
            BeforeWithSpace,
            AfterWithSpace
        }

        /// <summary>
        /// Overridden from Microsoft.Office.Project.Server.Library.UDT
        /// Hence look at packages/Microsoft.Office.MPRLibrary.15.0.4420.1017/lib/net40-full/Microsoft.Office.Project.Server.Library.dll to see where these came from;
        /// </summary>
        public enum CustomFieldRollupType
        {
            /// <summary>
            /// The values are implicit and run from 0 to 11. None is 11 and is separate from
            /// NotSpecified at 0.
            /// </summary>
            NotSpecified,
            Max,
            Min,
            Count,
            Sum,
            Average,
            AverageSublevel,
            CountSublevel,
            CountNonSummary,
            StdDev,
            Formula,
            None,
        }

        /// <summary>
        /// Overridden from Microsoft.Office.Project.Server.Library.UDT
        /// Hence look at packages/Microsoft.Office.MPRLibrary.15.0.4420.1017/lib/net40-full/Microsoft.Office.Project.Server.Library.dll to see where these came from;
        /// </summary>
        public enum CustomFieldType
        {
            /// <summary>
            /// The values are explicit and sparse. A member must keep its number even if it is
            /// renamed or moved.
            /// </summary>
            DATE = 4,
            DURATION = 6,
            COST = 9,
            NUMBER = 15,
            FLAG = 17,
            TEXT = 21,
            FINISHDATE = 27
        }

        public enum DependencyType
        {
            /// <summary>
            /// The values come from position alone: FinishFinish is 0 and StartStart is 3.
            /// Reordering changes what each number means.
            /// </summary>
            FinishFinish,
            FinishStart,
            StartFinish,
            StartStart
        }

        /// <summary>
        /// Overridden from Microsoft.Office.Project.Server.Library.UDT
        /// Hence look at packages/Microsoft.Office.MPRLibrary.15.0.4420.1017/lib/net40-full/Microsoft.Office.Project.Server.Library.dll to see where these came from;
        /// This was a relevant link but expired:
        /// https://msdn.microsoft.com/en-us/library/microsoft.office.project.server.library.udt.jobstate.aspx
        /// To reference Microsoft UDT enums again go to https://msdn.microsoft.com/en-us/library/office/dn722096.aspx, and search for 'JobState'
        /// </summary>    
        public enum JobState
        {
            /// <summary>
            /// Every state number is explicit, so reordering members does not change them.
            /// LastState is the highest value at 13.
            /// </summary>
            Unknown = 0,
            ReadyForProcessing = 1,
            SendIncomplete = 2,
            Processing = 3,
            Success = 4,
            Failed = 5,
            FailedNotBlocking = 6,
            ProcessingDeferred = 7,
            CorrelationBlocked = 8,
            Canceled = 9,
            OnHold = 10,
            Sleeping = 11,
            ReadyForLaunch = 12,
            LastState = 13
        }

        /// <summary>
        /// Overridden from Microsoft.Office.Project.Server.Library.UDT
        /// Hence look at packages/Microsoft.Office.MPRLibrary.15.0.4420.1017/lib/net40-full/Microsoft.Office.Project.Server.Library.dll to see where these came from;
        /// </summary>
        public enum LookupTableSortOrder
        {
            UserDefined = 0,
            Ascending = 1,
            Descending = 2
        }

        /// <summary>
        /// Overridden from Microsoft.Office.Project.Server.Library.UDT
        /// Hence look at packages/Microsoft.Office.MPRLibrary.15.0.4420.1017/lib/net40-full/Microsoft.Office.Project.Server.Library.dll to see where these came from;
        /// </summary>
        public enum ProjectType
        {
            NotSpecified = -1,
            MinRequestValue = 0,
            /// <summary>
            /// Several names share a value. Project and MinRequestValue are both 0, and NewProject
            /// and NewOffset are both 100. ToString returns only one of the aliased names, and a
            /// switch cannot use two aliases as separate case labels.
            /// </summary>
            Project = 0,
            Template = 1,
            Global = 2,
            ResGlobal = 3,
            LightWeightProject = 4,
            InsertedProject = 5,
            MasterProject = 6,
            TimesheetAdminProject = 7,
            NewProject = 100,
            /// <summary>
            /// The New and Inactive groups are offsets added to the base kinds. NewTemplate is 100
            /// + Template (1) = 101, and InactiveGlobal is 1000 + Global (2) = 1002.
            /// </summary>
            NewOffset = 100,
            NewTemplate = 101,
            /// <summary>
            /// MaxRequestValue equals NewTemplate, so NewGlobal (102) and NewResGlobal (103) lie
            /// above it.
            /// </summary>
            MaxRequestValue = 101,
            NewGlobal = 102,
            NewResGlobal = 103,
            InactiveProject = 1000,
            InactiveOffset = 1000,
            InactiveTemplate = 1001,
            InactiveGlobal = 1002
        }

        /// <summary>
        /// Overridden from Microsoft.Office.Project.Server.Library.UDT
        /// Hence look at packages/Microsoft.Office.MPRLibrary.15.0.4420.1017/lib/net40-full/Microsoft.Office.Project.Server.Library.dll to see where these came from;
        /// </summary>
        public enum QueueMsgType
        {
            /// <summary>
            /// The numbers are explicit and non-contiguous. A message type number not listed here
            /// casts without error but has no name.
            /// </summary>
            Unknown = 0,
            NotificationMessage = 18,
            ProjectCheckIn = 21,
            ProjectCreate = 22,
            ProjectDelete = 23,
            ProjectPublish = 24,
            ProjectUpdate = 28,
            PublishNotifications = 30,
            QueueCleanup = 31
        }

        /// <summary>
        /// Overridden from Microsoft.Office.Project.Server.Library.UDT
        /// Hence look at packages/Microsoft.Office.MPRLibrary.15.0.4420.1017/lib/net40-full/Microsoft.Office.Project.Server.Library.dll to see where these came from;
        /// This was a relevant link but expired:
        /// https://msdn.microsoft.com/en-us/library/microsoft.office.project.server.library.udt.standardrateformat.aspx
        /// To reference Microsoft UDT enums again go to https://msdn.microsoft.com/en-us/library/office/dn722096.aspx, and search for 'StandardRateFormat'
        /// </summary>
        public enum StandardRateFormat
        {
            /// <summary>
            /// No member has the value 6. A cast from 6 succeeds but matches no name.
            /// </summary>
            Minute = 1,
            Hour = 2,
            Day = 3,
            Week = 4,
            Month = 5,
            Year = 7,
            Material = 8
        }

        /// <summary>
        /// Overridden from Microsoft.Office.Project.Server.Library.UDT
        /// Hence look at packages/Microsoft.Office.MPRLibrary.15.0.4420.1017/lib/net40-full/Microsoft.Office.Project.Server.Library.dll to see where these came from;
        /// </summary>
        public enum TaskType
        {
            FixedUnits,
            FixedDuration,
            FixedWork,
            /// <summary>
            /// FixedUnits to FixedWork are 0 to 2 by position. Dummy is fixed at 1000, outside that
            /// range.
            /// </summary>
            Dummy = 1000
        }

        /// <summary>
        /// Overridden from Microsoft.Office.Project.Server.Library.UDT
        /// Hence look at packages/Microsoft.Office.MPRLibrary.15.0.4420.1017/lib/net40-full/Microsoft.Office.Project.Server.Library.dll to see where these came from;
        /// </summary>
        public enum WorkFormat
        {
            Minute = 1,
            Hour = 2,
            Day = 3,
            Week = 4,
            Month = 5
        }
    }
}
