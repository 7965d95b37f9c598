// Stand-in for Microsoft.SharePoint.Client.Utilities.Utility.ResolvePrincipal and PrincipalInfo
// (SharePoint client object model): resolving an e-mail address or name to a principal through the
// REST API's SP.Utilities.Utility.ResolvePrincipalInCurrentContext.
namespace Microsoft.SharePoint.Client.Utilities
{
    public class PrincipalInfo
    {
        internal PrincipalInfo(string loginName)
        {
            LoginName = loginName;
        }

        public string LoginName { get; }
    }

    public static class Utility
    {
        /// <summary>The principal matching <paramref name="input"/>; its Value stays null when none matches.</summary>
        public static ClientResult<PrincipalInfo> ResolvePrincipal(ClientContext context, Web web, string input, PrincipalType scopes,
            PrincipalSource sources, UserCollection usersContainer, bool inputIsEmailOnly)
        {
            var result = new ClientResult<PrincipalInfo>();
            context.Enqueue(() =>
            {
                var json = context.Send("GET", "_api/SP.Utilities.Utility.ResolvePrincipalInCurrentContext(input=@v,scopes="
                    + (int)scopes + ",sources=" + (int)sources + ",inputIsEmailOnly=" + (inputIsEmailOnly ? "true" : "false")
                    + ",addToUserInfoList=false,matchUserInfoList=false)?@v=" + ClientContext.Quote(input));
                var loginName = (string)json?["LoginName"];
                result.Value = loginName == null ? null : new PrincipalInfo(loginName);
            });
            return result;
        }
    }
}
