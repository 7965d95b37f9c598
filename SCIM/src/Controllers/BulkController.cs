/*
 * Subclass of ScimController that declares no actions of its own.
 */
namespace SCIM.Controllers
{
	public class BulkController : ScimController
	{
	}
}
