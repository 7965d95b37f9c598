/*
 * Static settings shared across the service: web service address, message size, client id,
 * external sources and workgroup settings. Every setter except MaxReceivedMessageSize's is
 * internal.
 */
namespace SCIM.Config
{
	public static class ScimConfig
	{
		public static string WebserviceUrl { get; internal set; }
		public static int MaxReceivedMessageSize { get; set; }

		public static string ClientId { get; internal set; }
		public static string ScimExtSource { get; internal set; }
		public static string ImpersonationExtSource { get; internal set; }
		public static int ScimParentGroupId { get; internal set; }

		public static int ScimHomeWorkgroupId { get; internal set; }
		public static string DefaultWorkgroupRole { get; internal set; }
	}
}
