/*
 * Serves SCIM group requests by translating between ScimGroupDto and workgroups held by the TaraWS
 * SOAP service. Each action gets its own client from ScimHelper.GetWebService and passes the
 * caller's login context id, so every call runs in that caller's session. Reads convert
 * WorkgroupDTO into ScimGroupDto. Create, update and patch save the workgroup and then add or
 * remove members, resolving each member value to a subject through its external-source id. A
 * failed or empty lookup in get, update, patch and delete is answered with 404.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Web.Http;
using AuthLib;
using AuthLib.TaraWS;
using Newtonsoft.Json;
using SCIM.Config;
using SCIM.DTOs;
using SCIM.Misc;

namespace SCIM.Controllers
{
	/// <summary>
	/// LoginContextId reads the LoginContext request property, so every action depends on that
	/// property being set before the action runs.
	/// </summary>
	[Authorization]
	public class GroupsController : ScimController
	{
		[HttpGet]
		public IHttpActionResult Get(string id)
		{
			TaraWSSoapClient ws = ScimHelper.GetWebService();
			WorkgroupDTO group;
			// Any exception from the lookup is treated like a missing group, including a
			// FormatException from GetId on a non-numeric id.
			try
			{
				group = ws.GetWorkgroup(LoginContextId, GetId(id));
			}
			catch (Exception)
			{
				group = null;
			}

			if (group != null)
				return Ok(new ScimGroupDto(group, LoginContextId));

			return Content(HttpStatusCode.NotFound, new ScimErrorDto(404, "Group not found"));
		}

		[HttpGet]
		public IHttpActionResult GetWithFilter([FromUri] string filter = "", [FromUri] int startIndex = 1, [FromUri] int count = -1)
		{
			TaraWSSoapClient ws = ScimHelper.GetWebService();

			var scimFilter = filter == string.Empty ? new ScimFilter() : new ScimFilter(filter);
			var taraGroups = new List<WorkgroupDTO>();

			// Only displayname filters are honoured: co is a substring match over all workgroups
			// and eq is an exact lookup by name. Any other operator returns every workgroup, while
			// co or eq on another field leaves the list empty.
			switch (scimFilter.Operator)
			{
				case "co":
					switch (scimFilter.Field)
					{
						case "displayname":
							// IndexOf with a string argument compares case-sensitively under the
							// current culture, so the value "dev" does not match "Dev Team".
							taraGroups.AddRange(ws.ListAllWorkgroups(LoginContextId).Where(wg => wg.WorkgroupName.IndexOf(scimFilter.Value) > -1));
							break;
					}
					break;
				case "eq":
					switch (scimFilter.Field)
					{
						case "displayname":
							// A missing name adds nothing to the list.
							WorkgroupDTO namedGroup = ws.GetWorkgroupByName(LoginContextId, scimFilter.Value);
							if (namedGroup != null)
								taraGroups.Add(namedGroup);
							break;
					}
					break;
				default:
					taraGroups.AddRange(ws.ListAllWorkgroups(LoginContextId));
					break;
			}

			// The whole matched list is built before startIndex and count are handed to
			// ScimCollection.
			List<ScimGroupDto> groups = taraGroups.Select(workgroup => new ScimGroupDto(workgroup, LoginContextId)).ToList();
			var scimCollection = new ScimCollection<ScimGroupDto>(groups, startIndex, count);

			return Ok(scimCollection);
		}

		[HttpPost]
		public IHttpActionResult Create([FromBody] ScimGroupDto group)
		{
			WorkgroupDTO existingGroup;
			TaraWSSoapClient ws = ScimHelper.GetWebService();
			// A name that already exists is refused with 409 before anything is saved.
			existingGroup = ws.GetWorkgroupByName(LoginContextId, group.DisplayName);

			if(existingGroup != null)
			{
				return Conflict();
			}

			int taraGroupId = ws.SaveWorkgroup(LoginContextId, group.GetWorkgroupDto());

			// SaveWorkgroup signals failure with a negative id, which becomes 400 before any
			// member is touched.
			if(taraGroupId <= -1)
			{
				return BadRequest();
			}

			if (!ProcessMembers(taraGroupId, group.Members))
				return BadRequest("Error processing members.");

			// The saved workgroup is read back so the response reflects the service's values. For
			// example, POST to .../Groups that yields id 42 sets Location to .../Groups/42.
			var createdGroup = ws.GetWorkgroup(LoginContextId, taraGroupId);
			var scimGroup = new ScimGroupDto(createdGroup, LoginContextId);
			return Created(Request.RequestUri + "/" + scimGroup.Id, scimGroup);
		}

		/// <summary>
		/// Applies each member's Action to the workgroup. Members sent without an action count as
		/// Add, which saves a membership carrying ScimConfig.DefaultWorkgroupRole. Delete removes
		/// the existing membership only if one is found, and None throws
		/// ArgumentOutOfRangeException. A null or empty list returns true at once.
		/// </summary>
		private bool ProcessMembers(int groupId, IReadOnlyCollection<ScimValue> groupMembers)
		{
			if (groupMembers == null || groupMembers.Count <= 0)
				return true;

			TaraWSSoapClient ws = ScimHelper.GetWebService();

			foreach (ScimValue member in groupMembers)
			{
				// Value must be an integer string because it is parsed as the subject's
				// external-source id. The subject is fetched before the action is checked, so a
				// Delete also needs a resolvable subject.
				SubjectDTO subject = ws.GetSubjectBySubjectExtSourceId(LoginContextId, int.Parse(member.Value));

				switch (member.Action)
				{
					case ScimValue.ValueAction.Add:
						ws.SaveWorkgroupMember(LoginContextId,
							new WorkgroupMemberDTO
							{
								WorkgroupId = groupId,
								SubjectId = subject.ObjectId,
								WorkgroupRole = ScimConfig.DefaultWorkgroupRole
							});
						break;
					case ScimValue.ValueAction.Delete:
						WorkgroupMemberDTO member1 = ws.GetWorkgroupMember1(LoginContextId, subject.ObjectId, groupId);
						if (member1 != null)
						{
							ws.DeleteWorkgroupMember(LoginContextId, member1.ObjectId);
						}
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}
			}

			return true;
		}

		[HttpPut]
		public IHttpActionResult Update(string id, [FromBody] ScimGroupDto group)
		{
			// An empty body answers 204 without reading or changing anything.
			if (group == null)
			{
				return StatusCode(HttpStatusCode.NoContent);
			}

			TaraWSSoapClient ws = ScimHelper.GetWebService();
			WorkgroupDTO taraGroup;
			try
			{
				taraGroup = ws.GetWorkgroup(LoginContext.ContextId, GetId(id));
			}
			catch (Exception)
			{
				return NotFound();
			}
			if (taraGroup == null)
			{
				return NotFound();
			}
			// A body without an id takes the id from the URL; a body id that is present is left as
			// sent.
			if (group.Id == 0)
			{
				group.Id = GetId(id);
			}

			// Request fields are merged into the fetched workgroup, and the service is called to
			// save only when CopyData reports a change.
			bool changes = ScimHelper.CopyData(taraGroup, group.GetWorkgroupDto());
			int taraGroupId = taraGroup.ObjectId;

			if (changes)
			{
				try
				{
					taraGroupId = ws.SaveWorkgroup(LoginContext.ContextId, taraGroup);
				}
				catch (Exception e)
				{
					return BadRequest(e.Message);
				}
			}

			// Members are applied even when no field changed, and the bool that ProcessMembers
			// returns is not looked at here.
			ProcessMembers(taraGroupId, group.Members);

			// If SaveWorkgroup returned an id other than the fetched one, the answer is 404,
			// although members were already processed under the returned id.
			if (taraGroup.ObjectId == taraGroupId)
				return Ok(new ScimGroupDto(taraGroup));
			return NotFound();
		}

		[HttpPatch]
		public IHttpActionResult Modify(string id, [FromBody] ScimOperationsDto operations)
		{
			TaraWSSoapClient ws = ScimHelper.GetWebService();
			WorkgroupDTO group;
			try
			{
				group = ws.GetWorkgroup(LoginContext.ContextId, GetId(id));
				if (group == null)
					return NotFound();
			}
			catch (Exception)
			{
				return NotFound();
			}

			if (ProcessOperations(ws, group, operations))
				return Ok();
			return BadRequest("Error processing operations.");
		}

		/// <summary>
		/// Operations run in order. The first one that throws is traced and ends the loop with
		/// false, and operations applied before it stay in place. Op names are matched
		/// case-insensitively, and unrecognised names are skipped without error. A null Op throws
		/// inside the try, so it also yields false.
		/// </summary>
		private bool ProcessOperations(TaraWSSoapClient ws, WorkgroupDTO group, ScimOperationsDto operations)
		{
			// https://www.rfc-editor.org/rfc/rfc7644.html#section-3.5.2

			foreach (ScimOperationDto op in operations.Operations)
			{
				try
				{
					switch (op.Op.ToLowerInvariant())
					{
						case "add":
							ProcessAdd(ws, group, op);
							break;

						case "remove":
							ProcessRemove(ws, group, op);
							break;

						case "replace":
							ProcessReplace();
							break;
					}
				}
				catch (Exception e)
				{
					Trace.WriteLine($"Error processing operations for group {group.ObjectId} : {e.Message} - {e.StackTrace}");
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// op.Value is turned into text with ToString and parsed as a JSON array of ScimValue. Each
		/// entry's Action is ignored, and no WorkgroupRole is set on the new membership. Any path
		/// other than members throws InvalidOperationException, which ProcessOperations turns into
		/// false.
		/// </summary>
		private void ProcessAdd(TaraWSSoap ws, WorkgroupDTO group, ScimOperationDto op)
		{
			switch (op.Path.ToLowerInvariant())
			{
				case "members":
					var membersToAdd = JsonConvert.DeserializeObject<List<ScimValue>>(op.Value.ToString());
					foreach (ScimValue member in membersToAdd)
					{
						SubjectDTO subject = ws.GetSubjectBySubjectExtSourceId(LoginContextId, GetId(member.Value));
						ws.SaveWorkgroupMember(LoginContextId,
							new WorkgroupMemberDTO
							{
								WorkgroupId = group.ObjectId,
								SubjectId = subject.ObjectId
							});
					}
					break;
				default:
					throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Works like ProcessAdd, but for removal. Listed subjects that are not currently members
		/// of the group are skipped, and each entry's Action is ignored.
		/// </summary>
		private void ProcessRemove(TaraWSSoapClient ws, WorkgroupDTO group, ScimOperationDto op)
		{
			switch (op.Path.ToLowerInvariant())
			{
				case "members":
					var membersToDelete = JsonConvert.DeserializeObject<List<ScimValue>>(op.Value.ToString());
					foreach (ScimValue member in membersToDelete)
					{
						SubjectDTO subject = ws.GetSubjectBySubjectExtSourceId(LoginContextId, GetId(member.Value));
						WorkgroupMemberDTO member1 = ws.GetWorkgroupMember1(LoginContextId, subject.ObjectId, group.ObjectId);
						if(member1 != null)
						{
							ws.DeleteWorkgroupMember(LoginContextId, member1.ObjectId);
						}
					}
					break;
				default:
					throw new InvalidOperationException();
			}
		}

		private void ProcessReplace()
		{
		}

		[HttpDelete]
		public IHttpActionResult Delete(string id)
		{
			TaraWSSoapClient ws = ScimHelper.GetWebService();
			// Existence is checked first, so a missing or unparsable id gives 404 instead of
			// reaching DeleteWorkgroup. Exceptions from DeleteWorkgroup itself are not caught
			// here.
			bool exists;
			try
			{
				exists = ws.GetWorkgroup(LoginContextId, GetId(id)) != null;
			}
			catch (Exception e)
			{
				Trace.WriteLine("Error checking group " + id + " : " + e.Message + " - " + e.StackTrace);
				return NotFound();
			}

			if (!exists)
			{
				return NotFound();
			}
			ws.DeleteWorkgroup(LoginContextId, GetId(id));
			return Ok();
		}
	}
}
