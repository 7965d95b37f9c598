/*
 * Lists the User and Group resource types, which are added to the collection the first time it is
 * read empty. Web API creates a controller per request, so the list is rebuilt on each call.
 */
using System.Linq;
using System.Web.Http;
using SCIM.DTOs;

namespace SCIM.Controllers
{
	[RoutePrefix("ResourceTypes")]
	public class ResourceTypesController : ApiController
	{
		private readonly ScimCollection<ResourceTypeDto> _resourceTypes = new ScimCollection<ResourceTypeDto>();

		public IHttpActionResult Get()
		{
			if (_resourceTypes.TotalResults == 0)
			{
				PopulateResourceTypes();
			}

			return Ok(_resourceTypes);
		}

		[HttpGet, Route("{resourceType}")]
		public IHttpActionResult Get(string resourceType)
		{
			if(_resourceTypes.TotalResults == 0)
			{
				PopulateResourceTypes();
			}
			// Name is compared exactly, so "user" matches nothing, and the action then returns Ok
			// with null.
			return Ok(_resourceTypes.Resources.SingleOrDefault(r => r.Name == resourceType));
		}

		private void PopulateResourceTypes()
		{
			_resourceTypes.Add(new ResourceTypeDto
			{
				Name = "User",
				Description = "Core User",
				Endpoint = "/Users",
				Schema = "urn:ietf:params:scim:schemas:core:2.0:User"
			});

			_resourceTypes.Add(new ResourceTypeDto
			{
				Name = "Group",
				Description = "Core Group",
				Endpoint = "/Groups",
				Schema = "urn:ietf:params:scim:schemas:core:2.0:Group"
			});
		}
	}
}
