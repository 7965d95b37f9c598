/*
 * Declares the distribution-list operations in the Methods interface and defines three reserved
 * negative list ids. Each id has a display name from BSIResource, offered both as a static field
 * set once when the class is initialized and as a getter that reads the resource again on each
 * call.
 */
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BSInterface.App_GlobalResources;

namespace Selnomex.Tara.BSInterface {
  // Distlists

  public class DistLists {
    public interface Methods {
      DistListDTO[] ListDistLists(LoginContext loginContext, int workgroupId, int subjectId);
      DistListDTO[] ListDistLists(LoginContext loginContext, int workgroupId);
      DistListDTO GetDistList(LoginContext loginContext, int distlistid);
      int SaveDistList(LoginContext loginContext, DistListDTO dto);
      void DeleteDistListEntry(LoginContext loginContext, int objectid);
      void DeleteDistList(LoginContext loginContext, int objectid);
      DistEntryDTO[] ListDistEntries(LoginContext loginContext, int distListId, int workgroupId, bool showInactiveUsers);
      /// <summary>
      /// Entries are listed either by list id, with a flag for inactive users, or by a search
      /// string within a workgroup.
      /// </summary>
      DistEntryDTO[] ListDistEntries(LoginContext loginContext, string searchString, int workgroupId);
      void SaveDistListEntries(LoginContext loginContext, int distListId, DistEntryDTO[] dedto);
      DistListDTO[] ListAllDistLists(LoginContext loginContext);
      DistListDTO[] ListAllDistLists(LoginContext loginContext, int workgroupId);
    }

    // Fixed values. Note : do not change values

    public const int DISTLIST_ID_EVERYONE = -1;
    public const int DISTLIST_ID_FINDUSER = -2;
    public const int DISTLIST_ID_DISTLIST = -3;

    /// <summary>
    /// Names pair with the ids by suffix: EVERYONE uses BSIResource1, FINDUSER uses 2 and DISTLIST
    /// uses 3. These fields are public and writable, and the getters below read the resource itself
    /// rather than these fields.
    /// </summary>
    public static string DISTLIST_NAME_EVERYONE = BSIResource.BSIResource1;
    public static string DISTLIST_NAME_FINDUSER = BSIResource.BSIResource2;
    public static string DISTLIST_NAME_DISTLIST = BSIResource.BSIResource3;

    public static string GetDistListNameEveryone() {
      return BSIResource.BSIResource1;
    }

    public static string GetDistListNameFindUser() {
      return BSIResource.BSIResource2;
    }

    public static string GetDistListNameDistList() {
      return BSIResource.BSIResource3;
    }
  
  }
}
