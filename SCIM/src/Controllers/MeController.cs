/*
 * Exposes the caller's own user. GET maps the login context's subject to a ScimUserDto, and DELETE
 * always answers 401.
 */
using System.Web.Http;
using AuthLib;
using SCIM.DTOs;

namespace SCIM.Controllers
{
	[Authorization]
	public class MeController: ScimController
	{
		public IHttpActionResult Get()
		{
			var meUser = new ScimUserDto(LoginContext.SubjectDTO);
			return Ok(meUser);
		}

		public void Post() { }

		[HttpDelete]
		public IHttpActionResult Delete()
		{
			return Unauthorized();
		}
	}
}
