/*
 * Converts a project file into a draft project and moves project data between the client and the
 * server. It uses REST calls, and XML client-query requests for the check-out, check-in and
 * property-update path used online. ProjectSetData walks the file's tasks, links, resources and
 * assignments in that order, so every lookup finds objects made by an earlier step. Reads register
 * client objects in project.Items and then fill them from one batch request. Writes check out the
 * draft, send the items that were created or changed, check in with publish, and poll until the
 * server reports the project as checked in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Numerics;
using System.Text.RegularExpressions;

using Velvario.MPPPCL.Mpp;
using Velvario.MPPPCL.Support.Collections;
using PrinoZa.Utils.ExtensionMethods;

namespace PrinoZa
{
	public partial class ProjectConsumer : SharepointConsumer
	{
		private void ProjectSetData(PublishedProject project, MPPFile file)
		{
			project.Draft = new DraftProject(project.Id, project.Name, file.ProjectHeader.StartDate);

			// When every header, calendar and currency value equals the listed value, the draft's
			// calendar, currency and description properties are left unset. Otherwise all of them
			// are copied, including any value that matches its listed value.
			if (!
				(file.ProjectHeader.StatusDate == DateTime.MinValue &&
				file.ProjectHeader.WeekStartDay == 0 &&
				file.ProjectHeader.FiscalYear == 1 &&
				file.DefaultSettings.DefaultHoursInDay == 8 &&
				file.DefaultSettings.DefaultHoursInWeek == 40 &&
				file.CurrencySettings.getCurrencyName() == "USD" &&
				file.CurrencySettings.CurrencyDigits == 2 &&
				file.CurrencySettings.CurrencySymbol == "$"))
			{
				project.Draft.StatusDate = file.ProjectHeader.StatusDate;
				project.Draft.WeekStartDay = (short)file.ProjectHeader.WeekStartDay;
				project.Draft.FiscalYearStartMonth = (short)file.ProjectHeader.FiscalYear;

				// Hours become minutes, for example 8 hours per day gives 480 and 40 hours per
				// week gives 2400.
				project.Draft.MinutesPerDay = (int)(file.DefaultSettings.DefaultHoursInDay * 60);
				project.Draft.MinutesPerWeek = (int)(file.DefaultSettings.DefaultHoursInWeek * 60);

				project.Draft.DaysPerMonth = (short)file.DefaultSettings.DefaultDaysPerMonth;

				project.Draft.CurrencyCode = file.CurrencySettings.getCurrencyName();
				project.Draft.CurrencyDigits = file.CurrencySettings.CurrencyDigits;
				project.Draft.CurrencyPosition = file.CurrencySettings.SymbolPosition.ToCSOMSymbolPosition();
				project.Draft.CurrencySymbol = file.CurrencySettings.CurrencySymbol;

				project.Draft.Description = "Project Plan 365";
			}

			DraftTask lastDraftTask = null;
			foreach (Velvario.MPPPCL.Mpp.Task task in file.AllTasks)
			{
				// A task with UniqueID 0 gets no draft task, so it never becomes a parent, a
				// predecessor or an assignment target.
				if (task.UniqueID != 0)
				{
					DraftTask draftTask = new DraftTask(project.Draft);
					project.Draft.TaskLookup.Add(task.UniqueID, draftTask);

					// The parent must already be in TaskLookup, so a parent has to come before its
					// children in AllTasks. If it does not, the indexer throws
					// KeyNotFoundException.
					if (task.ParentTask != null && task.ParentTask.UniqueID != 0)
					{
						DraftTask draftParentTask = project.Draft.TaskLookup[task.ParentTask.UniqueID];
						draftTask.CreationInformation.ParentId = draftParentTask.Id;
					}

					if (lastDraftTask != null)
					{
						// Each task is placed after the task handled just before it, which keeps
						// the file's order on the server.
						draftTask.CreationInformation.AddAfterId = lastDraftTask.Id;
					}

					// An explicit "0d" is sent only for non-null tasks with zero duration. Other
					// durations are carried later by DurationTimeSpan in SetTaskData.
					if (!task.IsNull && task.Duration.Duration == decimal.Zero)
					{
						draftTask.CreationInformation.Duration = "0d";
					}

					if (!task.IsNull)
					{
						draftTask.CreationInformation.Name = task.Name;
						draftTask.CreationInformation.Notes = task.NotesText;
					}

					lastDraftTask = draftTask;

					SetTaskData(draftTask, task);
				}
			}
			// Both ends of a relation must be registered tasks, so a relation that touches a task
			// with UniqueID 0 throws here.
			foreach (MPPRelation rel in file.GetAllRelations())
			{
				DraftTask successorTask = project.Draft.TaskLookup[rel.RelTask.UniqueID];
				DraftTask predecessorTask = project.Draft.TaskLookup[rel.ParentTask.UniqueID];

				DraftLink draftLink = new DraftLink(project.Draft, predecessorTask, successorTask, (int)rel.Type);
			}

			foreach (Resource resource in file.AllResources)
			{
				// Only non-null work resources get a draft resource. Other resources stay out of
				// ResourceLookup.
				if (!resource.IsNull && resource.IsWork())
				{
					DraftResource draftRes = new DraftResource(project.Draft, resource.Name);
					project.Draft.ResourceLookup.Add(resource.UniqueID, draftRes);

					SetResourceData(draftRes, resource);
				}
			}
			foreach (ResourceAssignment assignment in file.AllResourceAssignments)
			{
				// Assignments whose resource was left out above are skipped. The task lookup that
				// follows still requires the assignment's task to be registered.
				if (assignment.Resource != null && project.Draft.ResourceLookup.ContainsKey(assignment.Resource.UniqueID))
				{
					DraftTask draftTask = project.Draft.TaskLookup[assignment.Task.UniqueID];
					DraftResource draftRes = project.Draft.ResourceLookup[assignment.Resource.UniqueID];

					DraftAssignment draftAssign = new DraftAssignment(project.Draft, draftTask, draftRes);

					SetAssignmentData(draftAssign, assignment);
				}
			}
		}
		private void SetTaskData(DraftTask draftTask, Velvario.MPPPCL.Mpp.Task task)
		{
			if (task.IsNull)
			{
				return;
			}

			// Summary tasks that are not manually scheduled keep only their creation information
			// and get none of the data below.
			if (task.Summary.Bool && !task.IsManual)
			{
				return;
			}

			draftTask.CreationInformation.IsManual = task.IsManual;

			draftTask.Name = task.Name;

			draftTask.Start = task.Start.Date;
			draftTask.Finish = task.Finish.Date;
			draftTask.Deadline = task.Deadline.Date;

			draftTask.ConstraintStartEnd = task.ConstraintDate.Date;

			draftTask.FixedCost = (double)task.FixedCost.Cost;

			draftTask.IsActive = task.Active.Bool;
			draftTask.IsManual = task.IsManual;
			draftTask.IsMarked = task.Marked.Bool;
			draftTask.IsMilestone = task.Milestone.Bool;
			draftTask.Priority = task.Priority;
			draftTask.TaskType = (TaskType)task.Type.TaskType;

			// The two enumerations are offset by one, so the library's value 0 becomes
			// ConstraintType 1.
			draftTask.ConstraintType = (ConstraintType)((int)task.ConstraintType.Type + 1);

			// GetSpan turns a zero span into MinValue so the field still serializes, and the
			// converter writes it back as zero.
			draftTask.DurationTimeSpan = GetSpan(task.Duration.Span());
			draftTask.WorkTimeSpan = GetSpan(task.Work.Span());

			draftTask.PercentComplete = (int)task.PercentComplete.Percent;

			draftTask.Custom = new Dictionary<string, object>();
			// Enterprise custom field values are matched by task UniqueID and keyed by the field's
			// EnterpriseId. Two values for the same field on one task make Dictionary.Add throw.
			if (ecf != null && ecf.Task_Values != null)
			{
				foreach (EnterpriseCustomFields.ValueItem value in ecf.Task_Values)
				{
					if (value.uid == task.UniqueID)
					{
						CustomField field = (CustomField)ecf.Task_Fields[value.fieldid];
						draftTask.Custom.Add(field.EnterpriseId, value.value);
					}
				}
			}
		}
		private void SetResourceData(DraftResource draftRes, Resource res)
		{
			if (res.Phonetics != string.Empty)
			{
				draftRes.Phonetics = res.Phonetics;
			}
			// Initials are omitted only when they are one character that starts the name. For
			// example, "A" for "Alice" is omitted, while "AB", or "X" for "Alice", is sent.
			if (res.Initials.Length != 1 || !res.Name.StartsWith(res.Initials))
			{
				draftRes.Initials = res.Initials;
			}

			if (res.Group != string.Empty)
			{
				draftRes.Group = res.Group;
			}
			if (res.EmailAddress != string.Empty)
			{
				draftRes.Email = res.EmailAddress;
			}

			draftRes.CostPerUse = (double)res.CostPerUse.Cost;
			if (res.Code != string.Empty)
			{
				draftRes.Code = res.Code;
			}
			draftRes.StandardRate = (double)res.StandardRate.Cost;

			// Capacity is sent only when it differs from 100 percent, as a fraction, so 150
			// percent becomes 1.5.
			if (res.MaxUnits.Percent != 100)
			{
				draftRes.MaximumCapacity = (double)res.MaxUnits.Percent / 100;
			}

			if (res.IsMaterial() || res.IsCost())
			{
				draftRes.StandardRateUnits = StandardRateFormat.Material;
				// An empty label is replaced by a single space, so a label value is always set for
				// material and cost resources.
				draftRes.MaterialLabel = string.IsNullOrEmpty(res.MaterialLabel) ? " " : res.MaterialLabel;
			}

			draftRes.Custom = new Dictionary<string, object>();
			if (ecf != null && ecf.Resource_Values != null)
			{
				foreach (EnterpriseCustomFields.ValueItem value in ecf.Resource_Values)
				{
					if (value.uid == res.UniqueID)
					{
						CustomField field = (CustomField)ecf.Resource_Fields[value.fieldid];
						draftRes.Custom.Add(field.EnterpriseId, value.value);
					}
				}
			}
		}
		private void SetAssignmentData(DraftAssignment draftAssign, ResourceAssignment assign)
		{
			// As for resources, 100 percent units are left unsent and other values become
			// fractions, for example 50 becomes 0.5.
			if (assign.Units.Percent != 100)
			{
				draftAssign.ResourceCapacity = (double)assign.Units.Percent / 100;
			}
		}
		private TimeSpan GetSpan(TimeSpan span)
		{
			// Zero spans map to MinValue, which the shared serializer does not treat as a default
			// and writes as zero.
			if (span == TimeSpan.Zero)
			{
				return TimeSpan.MinValue;
			}

			return span;
		}

		private MPPFile OpenMPP(Stream stream)
		{
			MPPFile file = new MPPFile();

			// The stream is rewound first, so a stream that has already been read can be parsed
			// again.
			stream.Seek(0, SeekOrigin.Begin);
			try
			{
				file.Lang = this.lang;
				file.process(stream);
				file.DatePattern = new MPPDatePattern(file.Lang);
			}
			catch (Exception e)
			{
				// Any failure while reading or parsing is rethrown as MPXException with the
				// "kException_SAVE_OPEN" key and the first error as inner exception.
				throw new MPXException("kException_SAVE_OPEN", e);
			}

			return file;
		}
		private MPPFile CreateMPP(MPPFile global = null)
		{
			return new MPPFile(this.lang, true, global, false, false);
		}


		private JArray GetProjects(bool isRest = true)
		{
			JArray result;

			if (isRest)
				try
				{
					// When the reply is not valid JSON, an empty list is returned instead of
					// throwing.
					result = JObject.Parse(RestRequest("ProjectServer/Projects", "GET"))["d"]["results"] as JArray;
				}
				catch (JsonReaderException)
				{
					result = new JArray();
				}
			else
			{
				String query = "<Request AddExpandoFieldTypeSuffix=\"true\" SchemaVersion=\"15.0.0.0\" LibraryVersion=\"16.0.0.0\" ApplicationName=\".NET Library\" xmlns=\"http://schemas.microsoft.com/sharepoint/clientquery/2009\"><Actions><ObjectPath Id=\"20\" ObjectPathId=\"19\" /><Query Id=\"21\" ObjectPathId=\"19\"><Query SelectAllProperties=\"false\"><Properties /></Query><ChildItemQuery SelectAllProperties=\"false\"><Properties><Property Name=\"Name\" ScalarProperty=\"true\" /><Property Name=\"Id\" ScalarProperty=\"true\" /><Property Name=\"IsCheckedOut\" ScalarProperty=\"true\" /><Property Name=\"Owner\"><Query SelectAllProperties=\"false\"><Properties><Property Name=\"LoginName\" ScalarProperty=\"true\" /></Properties></Query></Property><Property Name=\"CheckedOutBy\"><Query SelectAllProperties=\"false\"><Properties><Property Name=\"LoginName\" ScalarProperty=\"true\" /></Properties></Query></Property><Property Name=\"CheckedOutDate\" ScalarProperty=\"true\" /></Properties></ChildItemQuery></Query></Actions><ObjectPaths><Property Id=\"19\" ParentId=\"1\" Name=\"Projects\" /><Constructor Id=\"1\" TypeId=\"{3a609e5f-e2a1-497c-87a2-e5e8a781c096}\" /></ObjectPaths></Request>";
				// This takes the last element of the response array, then that object's last
				// property and its value, and expects that value to be the array of project
				// entries.
				result = (JArray.Parse(CSOMRequest(query)).Last.Last.Last as JArray);
			}

			return result;
		}

		// Projects
		private void ProjectGetDataRest()
		{
			ProjectGetItemsRest();
		}

		/// <summary>
		/// Order matters here. Custom fields and project properties are fetched first, because the
		/// collection URIs and the deferred members registered below come from those replies.
		/// </summary>
		private void ProjectGetItemsRest()
		{
			ProjectGetCustomFields();

			ProjectGetProperties();

			// Collections are read through their draft URLs. The objects they reference are only
			// registered here and are filled by the batch that follows.
			ProjectGetItems(project.Tasks, true);
			ProjectGetItems(project.TaskLinks, true);
			ProjectGetItems(project.ProjectResources, true);
			ProjectGetItems(project.Assignments, true);

			foreach (PublishedTask task in project.Tasks.Items)
			{
				ProjectGetItem(task.Parent, false);
			}
			foreach (PublishedLink link in project.TaskLinks.Items)
			{
				ProjectGetItem(link.Start, false);
				ProjectGetItem(link.End, false);
			}
			foreach (PublishedAssignment assignment in project.Assignments.Items)
			{
				ProjectGetItem(assignment.Task, false);
				ProjectGetItem(assignment.Resource, false);
			}

			// Replies are matched to project.Items by position, so they are applied only when the
			// batch returns exactly one reply per registered item. Otherwise no item is updated.
			String[] items = RestRequestGetBatch(project.Items);
			int i = 0;
			if (items.Length == project.Items.Count)
			{
				foreach (ClientObject item in project.Items)
				{
					item.Update(items[i++]);
				}
			}
		}
		private void ProjectGetCustomFields()
		{
			String urlService = "ProjectServer/";

			customFields = new ProjectCustomFields();
			String json = RestRequest(urlService + "CustomFields", project.Method);
			customFields.Update(json);

			foreach (ProjectCustomField field in customFields.Items)
			{
				// Lookup tables and entity types are fetched at once, and as registered items they
				// are also part of the later batch.
				ProjectGetItem(field.LookupTable, true);

				ProjectGetItem(field.EntityType, true);

				ProjectGetItems(field.LookupTable.Entries, false);
			}
		}

		private void ProjectGetProperties()
		{
			String urlService = "ProjectServer/";

			String json = RestRequest(urlService + project.Endpoint, project.Method);
			project.Update(json);

			// ProjectGetItem relies on the project's Update having already filled the deferred URI
			// of the summary task.
			ProjectGetItem(project.ProjectSummaryTask, false);
		}
		private void ProjectGetItem(ClientObject item, Boolean sendRequest = false)
		{
			// Each call adds the item to project.Items, even when no request is sent, so it takes
			// part in the later batch.
			project.Items.Add(item);

			if (sendRequest)
			{
				String json = RestRequest(item.__deferred.uri, project.Method);
				item.Update(json);
			}
		}
		private void ProjectGetItems(ClientCollection items, Boolean useDraft = false)
		{
			// A missing collection is skipped. A present collection must have __deferred set, or
			// reading its URI throws.
			if (items == null)
			{
				return;
			}

			String itemsUrl = GetDraftURL(items.__deferred.uri, useDraft);
			String json = RestRequest(itemsUrl, project.Method);
			items.Update(json);
		}
		private string GetDraftURL(string url, Boolean useDraft = true)
		{
			if (!useDraft)
			{
				return url;
			}

			// Every ")/" is turned into ")/Draft/", so "Projects('g')/Tasks" becomes
			// "Projects('g')/Draft/Tasks".
			return url.Replace(")/", ")/Draft/");
		}

		private void ProjectUpdatePropertiesCSOM()
		{
			try
			{
				// Only the Online version takes this path. The update is skipped when the draft
				// would serialize as "{}", meaning it has no property to send.
				if (Version == Versions.Online)
				{
					if (project.Draft.Skip())
					{
						return;
					}

					// The XML client-query calls below address the project by its object identity,
					// not by its GUID.
					project.ObjectID = ProjectIdByGuid(project.Id);

					ProjectCheckOut(false);
					ProjectUpdateProperties(false);
					ProjectCheckIn(false);
				}
			}
			catch { throw; }
		}

		private void ProjectSetDataRest()
		{
			ProjectCheckOut();
			ProjectSetItems();
			ProjectCheckIn();
		}
		private void ProjectUpdateProperties(Boolean isRest = true)
		{
			if (isRest)
			{
				RestRequest("ProjectServer/Projects('" + project.Draft.Id + "')/Draft", "PATCH", project.Draft.ToString(), false);
			}
			else
			{
				StringBuilder param = new StringBuilder();

				// Ids start at 0x3A (58) and grow by one per property. Ten properties use ids 58
				// to 67, the Update method gets 68, and its path and query get 69 and 70.
				// ObjectPathId 48 is the Identity entry for the draft.
				int i = 0x3A;

				i = PropertiesAdd(param, "CurrencyCode", project.Draft.CurrencyCode, "String", i);
				i = PropertiesAdd(param, "CurrencyDigits", project.Draft.CurrencyDigits, "Enum", i);
				i = PropertiesAdd(param, "CurrencyPosition", (int)project.Draft.CurrencyPosition, "Enum", i);
				i = PropertiesAdd(param, "CurrencySymbol", project.Draft.CurrencySymbol, "String", i);
				i = PropertiesAdd(param, "DaysPerMonth", project.Draft.DaysPerMonth, "Int16", i);
				i = PropertiesAdd(param, "Description", project.Draft.Description, "String", i);
				i = PropertiesAdd(param, "FiscalYearStartMonth", project.Draft.FiscalYearStartMonth, "Int16", i);
				i = PropertiesAdd(param, "MinutesPerDay", project.Draft.MinutesPerDay, "Int32", i);
				i = PropertiesAdd(param, "MinutesPerWeek", project.Draft.MinutesPerWeek, "Int32", i);
				i = PropertiesAdd(param, "WeekStartDay", project.Draft.WeekStartDay, "Int16", i);

				String json = "<Request AddExpandoFieldTypeSuffix=\"true\" SchemaVersion=\"15.0.0.0\" LibraryVersion=\"16.0.0.0\" ApplicationName=\".NET Library\" xmlns=\"http://schemas.microsoft.com/sharepoint/clientquery/2009\"><Actions>" + param.ToString() + "<ObjectPath Id=\"" + (i + 1) + "\" ObjectPathId=\"" + i + "\" /><Query Id=\"" + (i + 2) + "\" ObjectPathId=\"" + i + "\"><Query SelectAllProperties=\"true\"><Properties /></Query></Query></Actions><ObjectPaths><Identity Id=\"48\" Name=\"" + project.Draft.ObjectID + "\" /><Method Id=\"" + i + "\" ParentId=\"48\" Name=\"Update\" /></ObjectPaths></Request>";
				CSOMRequest(json);
			}
		}
		private int PropertiesAdd(StringBuilder param, string name, object value, string type, int id)
		{
			param.Append("<SetProperty Id=\"");
			param.Append(id);
			param.Append("\" ObjectPathId=\"48\" Name=\"");
			param.Append(name);
			param.Append("\"><Parameter Type=\"");
			param.Append(type);
			param.Append("\">");
			// Values are written as text, and XML special characters are escaped so they cannot
			// break the request.
			param.Append(System.Security.SecurityElement.Escape(value?.ToString()));
			param.Append("</Parameter></SetProperty>");
			return id + 1;
		}

		private Boolean ProjectSetItems()
		{
			List<ClientObject> items = new List<ClientObject>();

			// Created items come before updated ones in the single batch, so new items exist
			// before any update can refer to them.
			items.AddRange(project.Draft.ItemsCreate);
			items.AddRange(project.Draft.ItemsUpdate);

			String url = "ProjectServer/Projects('" + project.Draft.Id + "')/Draft/";
			return RestRequestPostBatch(items, url);
		}
		private Boolean ProjectCreateItems()
		{
			String url = "ProjectServer/Projects('" + project.Draft.Id + "')/Draft/";
			return RestRequestPostBatch(project.Draft.ItemsCreate, url);
		}
		private Boolean ProjectUpdateItems()
		{
			String url = "ProjectServer/Projects('" + project.Draft.Id + "')/Draft/";
			return RestRequestPostBatch(project.Draft.ItemsUpdate, url);
		}

		private void ProjectCreateTask(ProjectTaskCreationInformation info)
		{
			ProjectCreateItem(info);
		}
		private void ProjectUpdateTask(DraftTask info)
		{
			ProjectUpdateItem(info);
		}

		private void ProjectCreateLink(ProjectLinkCreationInformation info)
		{
			ProjectCreateItem(info);
		}

		private void ProjectCreateResource(ProjectResourceCreationInformation info)
		{
			ProjectCreateItem(info);
		}
		private void ProjectUpdateResource(DraftResource info)
		{
			ProjectUpdateItem(info);
		}

		private void ProjectCreateAssignment(ProjectAssignmentCreationInformation info)
		{
			ProjectCreateItem(info);
		}
		private void ProjectUpdateAssignment(DraftAssignment info)
		{
			ProjectUpdateItem(info);
		}

		private Guid ProjectConvertFileId(string fileId)
		{
			if (fileId.Contains("/_api/ProjectServer/Projects("))
			{
				// The GUID is the 36 characters just before the closing "')". For example,
				// ".../Projects('<guid>')" has its 38 trailing characters made of the GUID and
				// those two.
				return new Guid(fileId.Substring(fileId.Length - 38, 36));
			}
			else if (fileId.EndsWith(".mpp"))
			{
				// The ".mpp" text is removed to form a project name, and that name is looked up on
				// the server.
				return ProjectGuidByName(fileId.Replace(".mpp", ""));
			}
			else
			{
				return Guid.Empty;
			}
		}
		private Guid ProjectGuidByName(string name)
		{
			Guid result = Guid.Empty;
			// The loop does not stop at the first match, so when several projects share a name,
			// the last one listed wins. With no match the result is Guid.Empty.
			foreach (JObject token in GetProjects())
			{
				if (token["Name"].ToString() == name)
				{
					result = new Guid(token["Id"].ToString());
				}
			}
			return result;
		}
		private string ProjectNameByGuid(Guid id)
		{
			string result = string.Empty;
			foreach (JObject token in GetProjects())
			{
				if (token["Id"].ToString() == id.ToString())
				{
					result = token["Name"].ToString();
					break;
				}
			}
			return result;
		}
		private string ProjectIdByGuid(Guid guid)
		{
			string result = "";
			foreach (JObject token in GetProjects(false))
			{
				// The client-query Id has a six-character prefix before the 36-character GUID, so
				// only that slice is compared with the GUID's default format.
				if (token["Id"].ToString().Substring(6, 36) == guid.ToString())
				{
					result = token["_ObjectIdentity_"].ToString();
					break;
				}
			}
			return result;
		}

		private bool ProjectCreate()
		{
			String json = RestRequest("ProjectServer/Projects/Add", "POST", project.Draft.CreationInformation.ToString());
			// The endpoint has to be set before the wait, because later property reads build their
			// URL from project.Endpoint.
			SetEndpoint(json);
			// With no property name, the wait succeeds as soon as a GET for the new project
			// returns a non-empty reply.
			return ProjectWaitJob(project.Draft.CreationInformation.Id);
		}
		private void SetEndpoint(string json)
		{
			JObject d = JObject.Parse(json)["d"] as JObject;
			// The server's own URI for the project is reduced to the part after
			// "/_api/ProjectServer/Projects('<id>')".
			project.Endpoint = d["__metadata"]["uri"].ToString().Replace("/_api/ProjectServer/Projects('" + project.Id + "')", "");
		}
		private void ProjectCreateItem(ClientObject item)
		{
			String url = "ProjectServer/Projects('" + project.Draft.Id + "')/Draft/" + item.Endpoint;
			RestRequest(url, item.Method, item.ToString(), item.IsNew);
		}
		private void ProjectUpdateItem(ClientObject item)
		{
			// An existing item with no changed values serializes as "{}" and is not sent. New
			// items are wrapped in parameters, so they never match and are always sent.
			if (item.ToString() == "{}")
			{
				return;
			}

			String url = "ProjectServer/Projects('" + project.Draft.Id + "')/Draft/" + item.Endpoint;
			RestRequest(url, item.Method, item.ToString(), item.IsNew);
		}

		private bool ProjectWaitJob(Guid guid, Boolean exists = true, string name = "", string value = "")
		{
			bool result = false;
			int times = 100;
			int sec = 1;
			// i counts seconds waited, and each pass waits i/5+1 seconds. So the waits run
			// 1,1,1,1,1,2,2,2,3 and so on, and the loop stops after about 100 seconds or at the
			// first successful status check.
			for (int i = 0; i < times; )
			{
				sec = i / 5 + 1;
				i += sec;

				System.Threading.Tasks.Task.Delay(sec * 1000).Wait();

				result = ProjectCheckStatus(guid, exists, name, value);
				if (result)
				{
					break;
				}
			}
			return result;
		}
		private bool ProjectCheckStatus(Guid guid, Boolean exists = true, string name = "", string value = "")
		{
			bool result = false;

			String json = RestRequest("ProjectServer/Projects('" + guid + "')", "GET");
			// An empty reply means the project was not found. It counts as success only when
			// waiting for the project to be absent.
			if (json != string.Empty)
			{
				if (name != string.Empty)
				{
					try
					{
						JObject d = JObject.Parse(json)["d"] as JObject;
						// Boolean properties read back as "True" or "False". A missing property or
						// a reply that cannot be parsed throws inside the try and leaves the
						// result false.
						if (d[name].ToString() == value)
						{
							result = true;
						}
					}
					catch { }
				}
				else
				{
					result = exists;
				}
			}
			else
			{
				result = !exists;
			}

			return result;
		}

		private void ProjectCheckOut(bool isRest = true)
		{
			// A draft is created when there is none, and its Id is synchronized with the project
			// so the draft URLs used later point at this project.
			if (project.Draft == null)
				project.Draft = new DraftProject(project.Id, project.Name, project.StartDate);

			project.IsCheckedOut = true;
			project.Draft.Id = project.Id;

			if (isRest)
				RestRequest("ProjectServer/Projects('" + project.Id + "')/checkOut", "POST");
			else
			{
				// When waitPublish is set, a fixed 30-second pause runs before the check-out
				// request.
				if (waitPublish) System.Threading.Tasks.Task.Delay(30000).Wait();
				string query = "<Request AddExpandoFieldTypeSuffix=\"true\" SchemaVersion=\"15.0.0.0\" LibraryVersion=\"16.0.0.0\" ApplicationName=\".NET Library\" xmlns=\"http://schemas.microsoft.com/sharepoint/clientquery/2009\"><Actions><ObjectPath Id=\"30\" ObjectPathId=\"29\" /><ObjectIdentityQuery Id=\"31\" ObjectPathId=\"29\" /><ObjectIdentityQuery Id=\"32\" ObjectPathId=\"25\" /></Actions><ObjectPaths><Method Id=\"29\" ParentId=\"25\" Name=\"CheckOut\" /><Identity Id=\"25\" Name=\"" + project.ObjectID + "\" /></ObjectPaths></Request>";
				var text = CSOMRequest(query);
				var lastObject = JArray.Parse(text).Last as JObject;
				// The reply array is read twice: its last element gives the project's new object
				// identity, and element 4 gives the draft's identity used by the property update.
				var draftObject = JArray.Parse(text)[4] as JObject;
				project.ObjectID = lastObject["_ObjectIdentity_"].ToString();
				project.Draft.ObjectID = draftObject["_ObjectIdentity_"].ToString();
			}
		}
		private void ProjectCheckIn(bool isRest = true)
		{
			project.IsCheckedOut = false;

			if (isRest)
			{
				RestRequest("ProjectServer/Projects('" + project.Id + "')/Draft/publish(true)", "POST");
				// Check-in publishes the draft and then polls until the server reports
				// IsCheckedOut as "False", or until the wait runs out.
				ProjectWaitJob(project.Id, true, "IsCheckedOut", "False");
			}
			else
			{
				// The project is addressed by the object identity stored at check-out, and CheckIn
				// is called on its Draft property with true.
				string query = "<Request AddExpandoFieldTypeSuffix=\"true\" SchemaVersion=\"15.0.0.0\" LibraryVersion=\"16.0.0.0\" ApplicationName=\".NET Library\" xmlns=\"http://schemas.microsoft.com/sharepoint/clientquery/2009\"><Actions><ObjectPath Id=\"77\" ObjectPathId=\"76\" /><ObjectPath Id=\"79\" ObjectPathId=\"78\" /><ObjectIdentityQuery Id=\"80\" ObjectPathId=\"76\" /><Query Id=\"81\" ObjectPathId=\"78\"><Query SelectAllProperties=\"true\"><Properties /></Query></Query></Actions><ObjectPaths><Property Id=\"76\" ParentId=\"39\" Name=\"Draft\" /><Method Id=\"78\" ParentId=\"76\" Name=\"CheckIn\"><Parameters><Parameter Type=\"Boolean\">true</Parameter></Parameters></Method><Identity Id=\"39\" Name=\"" + project.ObjectID + "\" /></ObjectPaths></Request>";
				CSOMRequest(query);
				ProjectWaitJob(project.Id, true, "IsCheckedOut", "False");
			}
		}
	}
}
