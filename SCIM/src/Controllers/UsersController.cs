/*
 * Exposes SCIM user endpoints (lookup, filtered listing, create, full update, partial modify and
 * delete) over a SOAP web service client that each action fetches from ScimHelper. Every service
 * call is scoped by the base controller's login context and ExtSource. Create and Update both
 * finish by passing the request's group values to ProcessGroups, which adds or removes workgroup
 * memberships. Modify applies its operations to a ScimUserDto copy of the subject, then converts
 * it back and saves it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web.Http;
using AuthLib;
using AuthLib.TaraWS;
using SCIM.Config;
using SCIM.DTOs;
using SCIM.Misc;

namespace SCIM.Controllers
{
	[Authorization]
	public class UsersController : ScimController
	{
		/// <summary>
		/// Looks up by external-source id first, and counts the subject as found only if one of its
		/// login sources uses ScimConfig.ScimExtSource. Any exception in that step, including a
		/// null subject reaching the loop, is logged and treated as not found.
		/// </summary>
		[HttpGet]
		public IHttpActionResult Get(string id)
		{
			var found = false;
			var ws = ScimHelper.GetWebService();
			SubjectDTO subject = null;

			try
			{
				subject = ws.GetSubjectBySubjectExtSourceId(LoginContextId, GetId(id));

				foreach (var source in subject.LoginSources)
				{
					if (source.ExtSource == ScimConfig.ScimExtSource)
						found = true;
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine("Error getting user "+id+" : "+e.Message+" - "+e.StackTrace);
				found = false;
			}

			// The subject-reference fallback runs only for ids that are not integers. For example,
			// "jdoe" is retried by reference, while an unmatched "42" goes straight to 404.
			if (!found && !Int32.TryParse(id, out int pkey))
			{
				subject = ws.GetSubjectBySubjectRef2(LoginContextId, id, ExtSource, true);
				found = subject != null;
			}

			if (found)
			{
				return Ok(new ScimUserDto(subject, LoginContextId));
			}
			else
				return Content(HttpStatusCode.NotFound, new ScimErrorDto(404, "User not found"));
		}

		/// <summary>
		/// Fetches every matching subject, then hands startIndex and count to ScimCollection for
		/// paging. The default filter applies "co" to username with a value of "*".
		/// </summary>
		[HttpGet]
		public IHttpActionResult Get(
			[FromUri] string filter = "username co \"*\"",
			[FromUri] int startIndex = 1,
			[FromUri] int count = -1
		)
		{
			ScimFilter scimFilter;
			var ws = ScimHelper.GetWebService();

			try
			{
				scimFilter = new ScimFilter(filter);
			}
			catch (ScimFilterException e)
			{
				// A filter string that ScimFilter cannot parse becomes a 400 carrying the parser's
				// message.
				return BadRequest(e.Message);
			}

			var subjects = new List<SubjectDTO>();

			// The operator is lower-cased here; ScimFilter has already lower-cased the field. A
			// field outside the four listed cases gives an empty result rather than an error.
			switch (scimFilter.Operator.ToLowerInvariant())
			{
				case "co":
					switch (scimFilter.Field)
					{
						case "username":
							// The four strings after ExtSource choose the matched attribute by
							// position: email, username, name, then external id. Only the slot for
							// the requested field gets the filter value.
							subjects.AddRange(ws.ListSubjectsByExtSource(
								LoginContextId,
								ExtSource,
								String.Empty,
								scimFilter.Value,
								String.Empty,
								String.Empty
								));
							break;
						case "email":
						case "mail":
							subjects.AddRange(ws.ListSubjectsByExtSource(
								LoginContextId,
								ExtSource,
								scimFilter.Value,
								String.Empty,
								String.Empty,
								String.Empty
							));
							break;
						case "name":
							subjects.AddRange(ws.ListSubjectsByExtSource(
								LoginContextId,
								ExtSource,
								String.Empty,
								String.Empty,
								scimFilter.Value,
								String.Empty
							));
							break;
						case "externalid":
							subjects.AddRange(ws.ListSubjectsByExtSource(
								LoginContextId,
								ExtSource,
								String.Empty,
								String.Empty,
								String.Empty,
								scimFilter.Value
							));
							break;
					}

					break;
				// "eq" supports only username and externalid; any other field leaves the list
				// empty.
				case "eq":
					if (scimFilter.Field.ToLowerInvariant() == "username")
					{
						var subject = ws.GetSubjectBySubjectRef2(LoginContextId, scimFilter.Value, ExtSource, true);
						if (subject != null)
						{
							subjects.Add(subject);
						}
					}
					else if (scimFilter.Field.ToLowerInvariant() == "externalid")
					{
						//the returned users are filtered down to those with exactly the ID we want
						var getSubjects = ws.ListSubjectsByExtSource(LoginContextId, ExtSource, null, null, null, scimFilter.Value);
						// Narrows the service's results to exact matches, comparing only each
						// subject's first login source.
						var users = getSubjects.Where(f => f.LoginSources[0].ExtRef == scimFilter.Value).ToList();
						subjects.AddRange(users);
					}

					break;
				// Any operator other than "co" or "eq" lists every subject of ExtSource, ignoring
				// the field and value.
				default:
					subjects.AddRange(ws.ListSubjectsByExtSource(LoginContextId, ExtSource, null, null, null, null));
					break;
			}

			var subjectDtos = subjects.Select(subject => new ScimUserDto(subject, LoginContextId)).ToList();
			return Ok(new ScimCollection<ScimUserDto>(subjectDtos, startIndex, count));
		}

		/// <summary>
		/// Rejects a request with 409 when its username or first email already exists, and with 400
		/// when it has no email. It then saves the subject, then its login source under the new
		/// key, then ensures home-workgroup membership. Finally it reloads the subject, applies
		/// group changes and returns 201 with a URI built from the request URI plus the id.
		/// </summary>
		[HttpPost]
		public IHttpActionResult Create([FromBody] ScimUserDto user)
		{
			var ws = ScimHelper.GetWebService();

			var subject = ws.GetSubjectBySubjectRef1(LoginContext.ContextId, user.Username, ExtSource);

			if (subject != null)
			{
				return Content(HttpStatusCode.Conflict,
					new ScimErrorDto(409, "Username already exists - " + user.Username));
			}
			else
			{
				if (user.Emails.Count > 0)
				{
					subject = ws.GetSubjectByEmail(LoginContext.ContextId, user.Emails[0].Value);
					if (subject != null)
					{
						return Content(HttpStatusCode.Conflict,
							new ScimErrorDto(409, "Email already exists - " + user.Emails[0].Value));
					}
				}
				else
				{
					return Content(HttpStatusCode.BadRequest, new ScimErrorDto(400, "Email address is mandatory."));
				}
			}

			var pkey = ws.SaveSubject(LoginContextId, user.GetSubjectDto(ExtSource));

			// A negative key from SaveSubject means the subject was not created, so nothing
			// further is saved.
			if (pkey <= -1)
			{
				return BadRequest();
			}

			var res = ws.SaveSubjectExtSource(LoginContextId, pkey, user.GetSubjectDto(ExtSource).LoginSources[0],
				string.Empty, true);
			if (res <= -1)
				throw new Exception("Unable to save ExtSource info");

			// Runs after both saves because it needs the new key to read the subject's home
			// workgroup.
			CheckHomeWorkgroup(pkey);
			var savedUser = ws.GetSubject1(LoginContextId, pkey, true);

			var scimUser = new ScimUserDto(savedUser, LoginContextId);

			ProcessGroups(pkey, user.Groups);

			return Created(Request.RequestUri.AbsoluteUri + "/" + scimUser.Id, scimUser);
		}

		/// <summary>
		/// A null body returns 204 without touching the service. A lookup failure or a missing
		/// subject returns 404.
		/// </summary>
		[HttpPut]
		public IHttpActionResult Update(int id, [FromBody] ScimUserDto userData)
		{
			if (userData == null)
			{
				return StatusCode(HttpStatusCode.NoContent);
			}

			var ws = ScimHelper.GetWebService();

			SubjectDTO subject;
			try
			{
				subject = ws.GetSubjectBySubjectExtSourceId(LoginContext.ContextId, id);
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine($"Error getting user {id} : {e.Message} - {e.StackTrace}");
				subject = null;
			}

			if (subject == null)
			{
				return NotFound();
			}

			var newSubject = userData.GetSubjectDto(ExtSource);

			//copy PKEYs as copies are swapped back on ws save
			if (newSubject.ObjectId == 0)
			{
				newSubject.ObjectId = subject.ObjectId;
			}

			if (newSubject.LoginSources[0].ObjectId == 0)
			{
				newSubject.LoginSources[0].ObjectId = subject.LoginSources[0].ObjectId;
			}

			//SubjectId is not yet populated so set it to the user ID we're updating
			if (newSubject.LoginSources[0].SubjectId == 0)
			{
				newSubject.LoginSources[0].SubjectId = subject.ObjectId;
			}

			// Each flag reports whether that part differs, and it decides which of the two saves
			// below runs.
			var subjectChanged = ScimHelper.CopyData(subject, newSubject);
			var extSourceChanged = ScimHelper.CopyData(subject.LoginSources[0], newSubject.LoginSources[0]);

			// -1 keeps a save that did not run from matching a real id in the check below.
			var resId = -1;
			var resExtSourceId = -1;

			if (subjectChanged)
			{
				try
				{
					resId = ws.SaveSubject(LoginContext.ContextId, subject);
				}
				catch (Exception e)
				{
					return BadRequest(e.Message);
				}
			}

			if (extSourceChanged)
			{
				try
				{
					resExtSourceId = ws.SaveSubjectExtSource(LoginContextId, subject.ObjectId,
						subject.LoginSources[0], string.Empty, true);
				}
				catch (Exception e)
				{
					return BadRequest(e.Message);
				}
			}


			// When something was saved, this returns 404 unless at least one performed save returned
			// the expected id. An unchanged user is not saved and goes on as a changed one does.
			if ((subjectChanged || extSourceChanged) &&
			    (!subjectChanged || subject.ObjectId != resId) &&
			    (!extSourceChanged || subject.LoginSources[0].ObjectId != resExtSourceId))
			{
				return NotFound();
			}

			ProcessGroups(subject.ObjectId, userData.Groups);

			return Ok(new ScimUserDto(subject));
		}

		/// <summary>
		/// A failed lookup or a null subject gives 404. Otherwise the operations decide between 200
		/// and 400.
		/// </summary>
		[HttpPatch]
		public IHttpActionResult Modify(string id, [FromBody] ScimOperationsDto operations)
		{
			var ws = ScimHelper.GetWebService();
			SubjectDTO subject;

			try
			{
				subject = ws.GetSubjectBySubjectExtSourceId(LoginContextId, GetId(id));
				if (subject == null)
				{
					return NotFound();
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine("Error getting user " + id + " : " + e.Message + " - " + e.StackTrace);
				return NotFound();
			}

			if (ProcessOperations(ws, subject, operations))
				return Ok();
			else
				return BadRequest();
		}

		/// <summary>
		/// Applies operations in order to a DTO copy. The first one that throws is logged and makes
		/// this return false before anything is saved. Op names are matched case-insensitively, and
		/// names other than the three listed pass without change. After all operations run, the DTO
		/// is converted back using the first login source's ExtSource and saved.
		/// </summary>
		private bool ProcessOperations(TaraWSSoapClient ws, SubjectDTO subject, ScimOperationsDto operations)
		{
			var scimDto = new ScimUserDto(subject);

			foreach (var op in operations.Operations)
			{
				try
				{
					switch (op.Op.ToLowerInvariant())
					{
						case "replace":
						case "add":
							ProcessAddOrReplace(scimDto, op);
							break;
						case "remove":
							ProcessRemove();
							break;
					}
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.WriteLine($"Error processing operations for subject {subject.ObjectId} : {ex.Message} - {ex.StackTrace}");
					return false;
				}
			}

			subject = scimDto.GetSubjectDto(subject.LoginSources[0].ExtSource);
			ws.SaveSubject(LoginContextId, subject);

			return true;
		}

		/// <summary>
		/// Paths are matched case-insensitively. Either email path replaces the whole email list
		/// with a single primary "work" address. An unknown path throws, which ProcessOperations
		/// turns into a 400.
		/// </summary>
		private static void ProcessAddOrReplace(ScimUserDto scimDto, ScimOperationDto op)
		{
			switch (op.Path.ToLowerInvariant())
			{
				case "displayname":
					scimDto.DisplayName = op.Value.ToString();
					break;
				case "name.familyname":
					scimDto.Name.FamilyName = op.Value.ToString();
					break;
				case "name.givenname":
					scimDto.Name.GivenName = op.Value.ToString();
					break;
				case "name.formatted":
					scimDto.Name.Formatted = op.Value.ToString();
					break;
				case "emails[type eq \"work\"].value":
				case "emails":
					scimDto.Emails.Clear();
					scimDto.Emails.Add(new ScimEmail()
					{
						EmailType = "work",
						Primary = true,
						Value = op.Value.ToString()
					});
					break;
				default:
					throw new InvalidOperationException();
			}
		}

		private static void ProcessRemove()
		{

		}

		/// <summary>
		/// The id is resolved to a subject first, so an unknown id gives 404 and the delete uses
		/// the subject's own ObjectId.
		/// </summary>
		[HttpDelete]
		public IHttpActionResult Delete(int id)
		{
			var ws = ScimHelper.GetWebService();

			var subject = ws.GetSubjectBySubjectExtSourceId(LoginContextId, id);
			if (subject == null)
			{
				return NotFound();
			}

			ws.DeleteSubject(LoginContextId, subject.ObjectId);

			return Ok();
		}

		/// <summary>
		/// Skips negative ids. Otherwise it adds the subject to its home workgroup with the default
		/// role, unless it is already a member.
		/// </summary>
		private void CheckHomeWorkgroup(int subjectId)
		{
			if (subjectId < 0)
				return;

			var ws = ScimHelper.GetWebService();
			var subject = ws.GetSubject1(LoginContextId, subjectId, false);

			if (ws.SubjectInWorkgroup(LoginContextId, subject, subject.HomeWorkgroupId))
				return;

			var wgm = new WorkgroupMemberDTO();
			wgm.SubjectId = subjectId;
			wgm.WorkgroupId = subject.HomeWorkgroupId;
			wgm.WorkgroupRole = ScimConfig.DefaultWorkgroupRole;

			ws.SaveWorkgroupMember(LoginContextId, wgm);
		}

		/// <summary>
		/// Null or empty input does nothing. Each value is parsed as a workgroup id with int.Parse,
		/// so a non-numeric value throws. An unknown action also throws, and entries already
		/// processed stay applied in both cases.
		/// </summary>
		private void ProcessGroups(int subjectId, IReadOnlyCollection<ScimValue> groupMembership)
		{
			if (groupMembership == null || groupMembership.Count <= 0)
				return;

			var ws = ScimHelper.GetWebService();

			foreach (var groupValue in groupMembership)
			{
				switch (groupValue.Action)
				{
					case ScimValue.ValueAction.Add:
						ws.SaveWorkgroupMember(LoginContextId, new WorkgroupMemberDTO() {WorkgroupId = int.Parse(groupValue.Value), SubjectId = subjectId, WorkgroupRole = ScimConfig.DefaultWorkgroupRole});
						break;
					case ScimValue.ValueAction.Delete:
						// Removal first looks up the membership record; a subject that is not a
						// member is skipped silently.
						var member = ws.GetWorkgroupMember1(LoginContextId, int.Parse(groupValue.Value), subjectId);
						if (member != null)
						{
							ws.DeleteWorkgroupMember(LoginContextId, member.ObjectId);
						}

						break;
					default:
						throw new ArgumentOutOfRangeException();
				}
			}
		}
	}
}
