/*
 * Answers GET ServiceProviderConfig with a newly built ScimServiceProviderConfigDto, whose content
 * is whatever its parameterless constructor sets.
 */
using System.Web.Http;
using Newtonsoft.Json;
using SCIM.DTOs;
using SCIM.Misc;

namespace SCIM.Controllers
{
	[Route("ServiceProviderConfig")]
	public class ServiceProviderConfigController : ApiController
	{
		public IHttpActionResult Get()
		{
			var config = new ScimServiceProviderConfigDto();

			return Ok(config);
		}
	}
}
