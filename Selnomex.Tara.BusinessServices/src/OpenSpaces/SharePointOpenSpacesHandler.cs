/*
 * Manages one folder per review on a SharePoint site through the client object model. Each public
 * operation builds a ClientContext from the location's credentials, loads the Web, and finds or
 * creates a subfolder named after the review id. ManageOpenSpace is the main path: it deletes
 * files missing from the current document list, resolves participant addresses into site users,
 * then breaks permission inheritance on the folder, grants those users Contributor and revokes
 * other user assignments. The other operations upload or download one file, delete the folder,
 * return its URL, or revoke participants. Client object model calls are batched, so a loaded value
 * can only be read after the ExecuteQuery that follows its Load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Runtime.Caching;
using System.Reflection;
using log4net;
using Microsoft.SharePoint.Client;
using Microsoft.SharePoint.Client.UserProfiles;
using Microsoft.SharePoint.Client.Utilities;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.OpenSpaces
{
    public class SharePointOpenSpacesHandler : IExternalOpenSpacesHandler
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod()?.DeclaringType);

        /// <summary>
        /// Goes through EnsureReviewFolder, so a folder that does not exist yet is created first
        /// and then deleted.
        /// </summary>
        public void DeleteOpenSpace(OpenSpaceLocationDTO location, int reviewId)
        {
            ClientContext context = GetClientContext(location);

            Web web = GetWeb(context);

            Folder reviewFolder = EnsureReviewFolder(context, web, reviewId, location.Folder);

            reviewFolder.DeleteObject();
            reviewFolder.Update();
            context.ExecuteQuery();
        }

        /// <summary>
        /// Returns null when the folder has no file whose name matches exactly (case-sensitive);
        /// otherwise it returns the whole file content as a byte array.
        /// </summary>
        public byte[] DownloadDocument(OpenSpaceLocationDTO location, int reviewId, string documentFileName)
        {
            ClientContext context = GetClientContext(location);

            Web web = GetWeb(context);

            Folder reviewFolder = EnsureReviewFolder(context, web, reviewId, location.Folder);

            var currentFiles = reviewFolder.Files;
            context.Load(currentFiles);
            context.ExecuteQuery();

            var documentFile = currentFiles.FirstOrDefault(t => t.Name == documentFileName);

            // The '!= true' test also covers the null that FirstOrDefault gives when no name
            // matches.
            if (documentFile?.Exists != true)
                return null;

            // OpenBinaryStream only queues the request; the stream's Value can be read only after
            // the ExecuteQuery below.
            ClientResult<Stream> documentStream = documentFile.OpenBinaryStream();
            context.Load(documentFile);
            context.ExecuteQuery();

            using (var output = new MemoryStream())
            {
                if (documentStream == null)
                    return null;

                documentStream.Value.CopyTo(output);
                return output.ToArray();
            }
        }

        /// <summary>
        /// Revokes folder permissions only for participants that resolve to site users; unresolved
        /// addresses are dropped. Unlike ManageOpenSpace, it leaves inheritance and other members'
        /// assignments untouched.
        /// </summary>
        public void CloseOpenSpace(OpenSpaceLocationDTO location, int reviewId, IEnumerable<string> allParticipantsOtherThanTheOwner, GetWindowsUserNameFromEmailAdress resolver)
        {
            ClientContext context = GetClientContext(location);

            Web web = GetWeb(context);

            Tuple<OpenSpacesManager.MappedUsers, List<string>> participants = ResolveParticipantsIntoSharePointUsers(context, web, location, allParticipantsOtherThanTheOwner, resolver);

            Folder reviewFolder = EnsureReviewFolder(context, web, reviewId, location.Folder);

            var usersToRemove = new List<Principal>();
            foreach (var u in participants.Item1.Values)
            {
                usersToRemove.Add(u);
            }

            // A failure on one user does not stop the others; it only leads to this warning.
            if (!RemoveUsersFromFolder(context, reviewFolder, usersToRemove))
                Log.Warn($"Not all participants could be removed from the open space of review {reviewId}");
        }

        public string GetReviewFolder(OpenSpaceLocationDTO location, int reviewId)
        {
            ClientContext context = GetClientContext(location);

            Web web = GetWeb(context);

            Folder reviewFolder = EnsureReviewFolder(context, web, reviewId, location.Folder);

            // Returns the absolute URL of the review folder.
            return new Uri(new Uri(web.Url), reviewFolder.ServerRelativeUrl).ToString();
        }

        /// <summary>
        /// convert participants' email addresses into SP users
        /// </summary>
        /// <param name="resolver">used to convert email addresses into windows usernames for On-Premise SharePoint</param>
        internal Tuple<OpenSpacesManager.MappedUsers, List<string>> ResolveParticipantsIntoSharePointUsers(ClientContext context, Web web, OpenSpaceLocationDTO location, IEnumerable<string> participants, GetWindowsUserNameFromEmailAdress resolver)
        {
            var usersFound = new OpenSpacesManager.MappedUsers();
            var usersNotFound = new List<string>();

            // The site users are loaded once and passed to ResolvePrincipal as its user container
            // for every participant.
            context.Load(web.SiteUsers);

            context.ExecuteQuery();

            foreach (string p in participants)
            {
                // Any exception for one address, including one from the resolver or from
                // EnsureUser, puts that address in the not-found list and moves on to the next.
                try
                {
                    string login;
                    // Online: resolve the address to a principal, then use the AccountName from
                    // its user profile as the login. On-premises: the caller's resolver turns the
                    // address into a Windows login.
                    if (location.IsSharePointOnline)
                    {
                        var peopleManager = new PeopleManager(context);

                        ClientResult<PrincipalInfo> person =
                             Utility.ResolvePrincipal(context, web, p, PrincipalType.User, 
                                    PrincipalSource.All, web.SiteUsers, 
                                    true);
                        context.ExecuteQuery();

                        if (person.Value != null)
                        {
                            Log.Debug($"Found user. LoginName is: '{person.Value.LoginName}'");

                            PersonProperties personProperties = peopleManager.GetPropertiesFor(person.Value.LoginName);
                            context.Load(personProperties, props => props.AccountName, props => props.UserProfileProperties);
                            context.ExecuteQuery();
                            login = personProperties.AccountName;
                        }
                        else
                        {
                            Log.Debug($"User with email '{p}' not found in SP online");
                            // An address that ResolvePrincipal cannot match is skipped here
                            // without being added to the not-found list.
                            continue;
                        }
                    }
                    else
                    {
                        login = resolver(location, p);
                    }

                    Log.Debug($"OpenSpaces : Found {login}");

                    // EnsureUser returns the site user for the login and adds it to the site if it
                    // is not there yet; loading it makes LoginName and PrincipalType readable
                    // later.
                    var user = context.Web.EnsureUser(login);
                    context.Load(user);
                    context.ExecuteQuery();
                    
                    usersFound.Add(p, user);
                }
                catch (Exception ex)
                {
                    Log.Warn($"{p} could not be added to the SharePoint site", ex);
                    usersNotFound.Add(p);
                }
            }

            // Item1 holds the resolved users keyed by address, Item2 the addresses that threw.
            return new Tuple<OpenSpacesManager.MappedUsers, List<string>>(usersFound, usersNotFound);
        }

        /// <summary>
        /// Uploads at most once: if a file with the same name is already in the folder, the method
        /// returns and the existing file is not overwritten.
        /// </summary>
        public void AddDocument(OpenSpaceLocationDTO location, int reviewId, string fileName, byte[] fileData)
        {
            ClientContext context = GetClientContext(location);

            Web web = GetWeb(context);

            Folder reviewFolder = EnsureReviewFolder(context, web, reviewId, location.Folder);
            
            var currentFiles = reviewFolder.Files;
            context.Load(currentFiles);
            context.ExecuteQuery();

            if (FolderContainsFile(currentFiles, fileName))
            {
                Log.Debug($"File {fileName} from review {reviewId} is already added to the OpenSpace, so won't be added again");
                return;
            }


            using (var stream = new MemoryStream(fileData))
            {
                Log.Debug("URI: " + reviewFolder.ServerRelativeUrl + "/" + fileName);

                var fileUrl = reviewFolder.ServerRelativeUrl + "/" + fileName;
                // SaveBinaryDirect sends the upload itself instead of queuing it, with overwrite
                // set to false.
                Microsoft.SharePoint.Client.File.SaveBinaryDirect(context, fileUrl, stream, false);
                context.ExecuteQuery();
            }
        }

        internal bool FolderContainsFile(FileCollection currentFiles, string fileName)
        {
            // AreItemsAvailable makes an unloaded collection count as 'not contained' instead of
            // throwing when it is enumerated; the name comparison is case-sensitive.
            return currentFiles.AreItemsAvailable && currentFiles.Select(t => t.Name).Contains(fileName);
        }

        /// <summary>
        /// Deletes each folder file whose name is not in currentDocumentFileNames. Example: the
        /// folder holds a.doc and b.doc, the list is [b.doc, c.doc]; only a.doc is deleted, and
        /// c.doc is ignored because it is not in the folder.
        /// </summary>
        internal void RemoveOldDocuments(ClientContext context, Web web, Folder reviewFolder, List<string> currentDocumentFileNames)
        {
            var currentFiles = reviewFolder.Files;
            context.Load(currentFiles);
            context.ExecuteQuery();

            var filesToRemove = currentFiles.Select(t => t.Name).ToList();

            // Only names present in both lists are taken off the delete list; List.Remove drops
            // one occurrence per name.
            foreach (var matchingFileName in currentDocumentFileNames.Where(doc => currentFiles.Any(t => t.Name == doc)))
            {
                filesToRemove.Remove(matchingFileName);
            }

            foreach (string fileName in filesToRemove)
            {
                // Each deletion runs in its own round trip, so one failing file is logged and the
                // rest are still tried.
                try
                {
                    var file = currentFiles.First(t => t.Name == fileName);
                    context.Load(file);
                    context.ExecuteQuery();
                    file.DeleteObject();
                    context.ExecuteQuery();
                    Log.Info($"Removed files {fileName} from SharePoint location  {web.Url}");
                }
                catch (Exception ex)
                {
                    Log.Warn($"Failed to remove document with id {fileName} from SharePoint", ex);
                }
            }
        }

        public OpenSpaceResultDTO ManageOpenSpace(OpenSpaceLocationDTO location, int reviewId, IEnumerable<string> participantEmailAddresses, List<string> currentDocumentFileNames, GetWindowsUserNameFromEmailAdress resolver)
        {
            var result = new OpenSpaceResultDTO();

            ClientContext context = GetClientContext(location);

            Web web = GetWeb(context);

            Folder reviewFolder = EnsureReviewFolder(context, web, reviewId, location.Folder);

            var currentFiles = reviewFolder.Files;
            context.Load(currentFiles);
            context.ExecuteQuery();

            // Documents are pruned before any permissions change, and this happens even if no
            // participant resolves.
            RemoveOldDocuments(context, web, reviewFolder, currentDocumentFileNames);

            Tuple<OpenSpacesManager.MappedUsers, List<string>> participants = ResolveParticipantsIntoSharePointUsers(context, web, location, participantEmailAddresses, resolver);
            OpenSpacesManager.MappedUsers spUsersInOpenSpace = participants.Item1;
            // Addresses whose resolution threw are returned to the caller instead of failing the
            // whole call.
            result.UsersNotAdded = participants.Item2.ToArray();

            SetFolderPermissions(context, web, reviewFolder, spUsersInOpenSpace);

            result.FolderURL = new Uri(new Uri(web.Url), reviewFolder.ServerRelativeUrl).ToString();

            return result;
        }

        /// <summary>
        /// Takes a snapshot of the members of the folder's current role assignments and then breaks
        /// inheritance without copying assignments. If inheritance is already broken, that call
        /// changes nothing, so the snapshot holds the folder's own assignments from the last run.
        /// The given users get Contributor, and every other snapshot member is then revoked.
        /// Returns false if any revocation failed.
        /// </summary>
        internal bool SetFolderPermissions(ClientContext context, Web web, Folder reviewFolder, OpenSpacesManager.MappedUsers spUsersInOpenSpace)
        { 
            context.Load(reviewFolder.ListItemAllFields.RoleAssignments);
            context.ExecuteQuery();

            var originalUsersWithAccess = reviewFolder.ListItemAllFields.RoleAssignments
                .ToList()
                .Select(t => t.Member)
                .ToList();

            // Each member is loaded so its LoginName and PrincipalType can be read for matching
            // here and for filtering in RemoveUsersFromFolder.
            foreach (var user in originalUsersWithAccess)
            {
                context.Load(user);
                context.ExecuteQuery();
            }

            //now break inheritance
            reviewFolder.ListItemAllFields.BreakRoleInheritance(false, true);

            RoleDefinitionBindingCollection collRoleDefinitionBinding = new RoleDefinitionBindingCollection(context);
            // A single Contributor binding is built once and reused for every user added below.
            collRoleDefinitionBinding.Add(web.RoleDefinitions.GetByType(RoleType.Contributor));


            //then add users
            foreach (var spUser in spUsersInOpenSpace.Values)
            {
                reviewFolder.ListItemAllFields.RoleAssignments.Add(spUser, collRoleDefinitionBinding);

                //don't delete users who we just added
                originalUsersWithAccess.Remove(originalUsersWithAccess.FirstOrDefault(t => t.LoginName == spUser.LoginName));
            }

            context.Load(reviewFolder.ListItemAllFields.RoleAssignments);
            // Sends the queued inheritance break and the role assignment additions in one batch.
            context.ExecuteQuery();

            //remove any other users
            bool success = RemoveUsersFromFolder(context, reviewFolder, originalUsersWithAccess);
            reviewFolder.Update();
            context.ExecuteQuery();

            return success;
        }

        /// <summary>
        /// Revokes only principals of type User; groups and other types are skipped and do not
        /// count as failures. Returns false if removing any user threw.
        /// </summary>
        private bool RemoveUsersFromFolder(ClientContext context, Folder reviewFolder, List<Principal> spUsersToRemove)
        {
            bool success = true;
            foreach (var p in spUsersToRemove)
            {
                try
                {
                    if (p.PrincipalType != PrincipalType.User)
                    {
                        Log.Debug($"{p.LoginName} has been ignored as its PrincipalType is {p.PrincipalType} ");
                        continue;
                    }
                    var roleAss = reviewFolder.ListItemAllFields.RoleAssignments.GetByPrincipal(p);
                    context.Load(roleAss);
                    context.ExecuteQuery();
                    roleAss.DeleteObject();
                    roleAss.Update();
                    context.ExecuteQuery();
                }
                catch (Exception ex)
                {
                    Log.Debug($"{p.LoginName} could not be removed from the site", ex);
                    // Continues with the remaining users; the caller sees false.
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Loads the Web so that Url and ServerRelativeUrl can be read by the callers.
        /// </summary>
        internal static Web GetWeb(ClientContext context)
        {
            Web web = context.Web;
            context.Load(web);
            context.ExecuteQuery();
            return web;
        }

        /// <summary>
        /// Throws TaraUserException when the user name or password is blank. Online sites get
        /// SharePointOnlineCredentials with the password copied into a SecureString; others get
        /// NetworkCredential with the domain. No request is sent until the first ExecuteQuery.
        /// </summary>
        internal ClientContext GetClientContext(OpenSpaceLocationDTO loc)
        {
            if (string.IsNullOrWhiteSpace(loc.Password) || string.IsNullOrWhiteSpace(loc.UserName))
                throw new TaraUserException(TaraUserExceptionCode.NullParameter, "User name or password not set for URL " + loc.URL, "");

            var context = new ClientContext(loc.URL);

            if (loc.IsSharePointOnline)
            {
                SecureString securePassword = new SecureString();
                foreach (char c in loc.Password)
                {
                    securePassword.AppendChar(c);
                }
                context.Credentials = new SharePointOnlineCredentials(loc.UserName, securePassword);
            }
            else
            {
                context.Credentials = new NetworkCredential(loc.UserName, loc.Password, loc.Domain);
            }

            return context;
        }

        /// <summary>
        /// Returns the subfolder named after the review id under the web's URL plus folderName,
        /// creating it when absent. folderName is appended as is, so it has to start with '/'.
        /// Example: web /sites/team, folder '/OpenSpaces', review 42 gives
        /// /sites/team/OpenSpaces/42; for a root web, '/' becomes '', giving /OpenSpaces/42.
        /// </summary>
        internal Folder EnsureReviewFolder(ClientContext context, Web web, int reviewId, string folderName)
        {
            string ss = web.ServerRelativeUrl;
            if (ss == "/")
                ss = "";  //no double slashes allowed 

            Folder openSpacesFolder = web.GetFolderByServerRelativeUrl(ss + folderName);
            context.Load(openSpacesFolder);
            context.ExecuteQuery();

            Folder tempFolder;

            FolderCollection allFolders = openSpacesFolder.Folders;
            string reviewidStr = reviewId.ToString();
            // The Where filter in Load fetches only folders named after the id, so Count is 0 when
            // the folder is missing.
            context.Load<FolderCollection>(allFolders, t => t.Where(s => s.Name == reviewidStr));
            context.ExecuteQuery();

            if (allFolders.Count == 0)
            {
                // Folders.Add is queued and creates the folder on the ExecuteQuery that follows.
                tempFolder = openSpacesFolder.Folders.Add(reviewidStr);
                context.ExecuteQuery();
            }
            else
            {
                tempFolder = allFolders[0];
            }

            // The result is loaded again so that callers can read properties such as
            // ServerRelativeUrl and Files on the new or found folder.
            context.Load(tempFolder);
            context.ExecuteQuery();

            return tempFolder;
        }
    }
}
