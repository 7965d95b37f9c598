/*
 * Holds one signed-in session against a document store's REST API and turns its JSON replies into
 * plain objects and display models for a file browser. The constructor sets the base URL, a Basic
 * Authorization header and, for an app link, the link id, token and target item, and then checks
 * them with one GET. Every later request reuses those fields, so the constructor must run first,
 * and the display helpers that compare names against Username also need that check to have
 * succeeded. The Retrieve methods fill the raw types Item, FolderItems, SharedFolderUsers and
 * Users, and RetrieveDisplayFolderItems converts them into a DisplayFolderItems page with
 * DisplayItem rows, breadcrumbs and reserve modes from share roles. Most HTTP failures become a
 * null result or a status value, and the instance's error fields are updated on many of those
 * paths, while non-protocol network errors propagate as exceptions.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using log4net;
using Selnomex.Tara.BSInterface;
using Newtonsoft.Json.Linq;
using System.Globalization;

namespace Selnomex.Tara.OracleDOCSSystemConnector
{
    public class DOCSContext : AbstractExternalSessionData
    {
        /// <summary>
        /// One user as returned by an email search or embedded in a share entry, holding an id, a
        /// type and a display name. All three values are fixed by the constructor and exposed
        /// read-only.
        /// </summary>
        public class UserItem
        {
            private String _Id;
            private String _UserType = null;
            private String _DisplayName = null;

            /// <summary>
            /// Stores the three strings as given, with no checks, so null values pass through to
            /// the getters.
            /// </summary>
            public UserItem(string id, string usertype, string displayname)
            {
                this._Id = id;
                this._UserType = usertype;
                this._DisplayName = displayname;
            }

            /// <summary>
            /// GetUserShareRole compares this id with a folder's owner id and with the user id of
            /// each share entry, so it must be the store's user id rather than a display name.
            /// </summary>
            public string Id
            {
                get
                {
                    return this._Id;
                }
            }

            public string Usertype
            {
                get
                {
                    return this._UserType;
                }
            }

            /// <summary>
            /// The display name, under its lower-case property name, is only carried here. The name
            /// comparisons elsewhere in the class read display names from Item fields, not from
            /// UserItem.
            /// </summary>
            public string displayname
            {
                get
                {
                    return this._DisplayName;
                }
            }
        }

        /// <summary>
        /// Metadata for one file or folder entry, built either by RetrieveFileItem from a
        /// single-file reply or by RetrieveFolderItems from each element of a listing's items
        /// array. Every field is set once by the constructor and read through a getter.
        /// </summary>
        public class Item
        {
            /// <summary>
            /// The item type string from the reply. The display helpers lower-case it and compare
            /// it with "file" or "folder", so any other value gets no size, reservation or action
            /// text.
            /// </summary>
            private String _Type;
            private String _Id;
            private String _ParentId;
            private String _Name = null;
            private String _OwnedById;
            private String _OwnedByName;
            private String _CreatedById;
            private String _CreatedByName;
            private String _ModifiedById;
            private String _ModifiedByName;
            /// <summary>
            /// Both timestamps are parsed with en-US rules by the Retrieve methods. The display
            /// helpers format one of them, chosen by version.
            /// </summary>
            private DateTime _CreatedTime;
            private DateTime _ModifiedTime;
            /// <summary>
            /// Folders from a listing carry version 0, and files carry the store's version number.
            /// GetUpdatedByText and the version label in RetrieveDisplayFolderItems both switch on
            /// whether this is above 1.
            /// </summary>
            private Int32 _Version;
            /// <summary>
            /// Size in bytes. It is read into an Int32, and GetSizeText scales it into an MB, KB or
            /// byte label.
            /// </summary>
            private Int32 _Size;
            private String _MimeType;
            /// <summary>
            /// An unreserved item keeps an empty reserver id and name, because the Retrieve methods
            /// start from empty strings and keep them when the reservedBy object is absent.
            /// </summary>
            private String _ReservedById;
            private String _ReservedByName;
            /// <summary>
            /// DateTime.MinValue when the item is not reserved, so it is only meaningful when a
            /// reserver id is present.
            /// </summary>
            private DateTime _ReservationDate;
            /// <summary>
            /// Empty for items built by RetrieveFileItem. For listing entries it is the child's
            /// description value, which can be null.
            /// </summary>
            private String _Description;


            /// <summary>
            /// Takes every field positionally, so callers must keep the exact argument order. Both
            /// Retrieve methods pass the values in the same sequence as the field list above.
            /// </summary>
            public Item(string type,
                        string id,
                        string parentid,
                        string name,
                        string ownedbyid,
                        string ownedbyname,
                        string createdbyid,
                        string createdbyname,
                        string modifiedbyid,
                        string modifiedbyname,
                        DateTime createdtime,
                        DateTime modifiedtime,
                        Int32 version,
                        Int32 size,
                        string mimetype,
                        string reservedbyid,
                        string reservedbyname,
                        DateTime reservationdate,
                        string description)
            {
                this._Type = type;
                this._Id = id;
                this._ParentId = parentid;
                this._Name = name;
                this._OwnedById = ownedbyid;
                this._OwnedByName = ownedbyname;
                this._CreatedById = createdbyid;
                this._CreatedByName = createdbyname;
                this._ModifiedById = modifiedbyid;
                this._ModifiedByName = modifiedbyname;
                this._CreatedTime = createdtime;
                this._ModifiedTime = modifiedtime;
                this._Version = version;
                this._Size = size;
                this._MimeType = mimetype;
                this._ReservedById = reservedbyid;
                this._ReservedByName = reservedbyname;
                this._ReservationDate = reservationdate;
                this._Description = description;
            }

            public string type
            {
                get
                {
                    return this._Type;
                }
            }

            public string id
            {
                get
                {
                    return this._Id;
                }
            }

            /// <summary>
            /// The id of the containing folder. A fileview app link uses it as the folder against
            /// which the reserve modes are worked out.
            /// </summary>
            public string parentid
            {
                get
                {
                    return this._ParentId;
                }
            }

            public string name
            {
                get
                {
                    return this._Name;
                }
            }

            public string ownedbyid
            {
                get
                {
                    return this._OwnedById;
                }
            }

            public string ownedbyname
            {
                get
                {
                    return this._OwnedByName;
                }
            }

            public string createdbyid
            {
                get
                {
                    return this._CreatedById;
                }
            }

            public string createdbyname
            {
                get
                {
                    return this._CreatedByName;
                }
            }

            public string modifiedbyid
            {
                get
                {
                    return this._ModifiedById;
                }
            }

            public string modifiedbyname
            {
                get
                {
                    return this._ModifiedByName;
                }
            }

            public DateTime createdtime
            {
                get
                {
                    return this._CreatedTime;
                }
            }

            public DateTime modifiedtime
            {
                get
                {
                    return this._ModifiedTime;
                }
            }

            /// <summary>
            /// Compared with 1 by the display code. Version 1 gives created-by wording and no
            /// version label, and version 2 and above give updated-by wording and a label.
            /// </summary>
            public Int32 version
            {
                get
                {
                    return this._Version;
                }
            }

            /// <summary>
            /// Raw byte count. GetSizeText receives it only for items typed "file".
            /// </summary>
            public Int32 size
            {
                get
                {
                    return this._Size;
                }
            }

            public string mimetype
            {
                get
                {
                    return this._MimeType;
                }
            }

            /// <summary>
            /// A non-empty reserver id is the only thing that marks a display row as locked.
            /// </summary>
            public string reservedbyid
            {
                get
                {
                    return this._ReservedById;
                }
            }

            /// <summary>
            /// Compared with Username by GetReservedBy and GetReservedByHoverText to choose between
            /// "me" or "you" wording and wording that names another reserver.
            /// </summary>
            public string reservedbyname
            {
                get
                {
                    return this._ReservedByName;
                }
            }

            /// <summary>
            /// Formatted as a date only when a reserver name is present, so the MinValue default is
            /// never printed by the hover text.
            /// </summary>
            public DateTime reservationdate
            {
                get
                {
                    return this._ReservationDate;
                }
            }

            /// <summary>
            /// For listing entries this can be null when the child has no description key.
            /// </summary>
            public string description
            {
                get
                {
                    return this._Description;
                }
            }
        }

        /// <summary>
        /// One page of a folder listing, made up of the container's own metadata and the child
        /// entries in itemlist. For the account root the container fields are placeholders: name
        /// "Home", type "folder", empty id and parentid, size -1 and DateTime.MinValue times.
        /// </summary>
        public class FolderItems
        {
            /// <summary>
            /// Number of children reported by the store. It comes from "count" for the root and
            /// from "childItemsCount" for a named folder, and RetrieveFolderItems reads the items
            /// array only when it is above zero.
            /// </summary>
            private Int32 _Count;
            private String _CreatedById;
            private String _CreatedByName;
            private DateTime _CreatedTime;
            /// <summary>
            /// True only when the reply's hasMore string was "1". The caller uses it to tell
            /// whether another page can be requested.
            /// </summary>
            private bool _HasMore;
            private String _Id;
            /// <summary>
            /// The limit that was asked for, not a value read from the reply, so it is -1 or
            /// another out-of-range number when no limit was sent.
            /// </summary>
            private Int32 _Limit;
            private String _ModifiedById;
            private String _ModifiedByName;
            private DateTime _ModifiedTime;
            private String _Name = null;
            /// <summary>
            /// The requested offset, stored as passed. A negative value means that no offset was
            /// sent.
            /// </summary>
            private Int32 _Offset;
            private String _OwnedById;
            private String _OwnedByName;
            /// <summary>
            /// Empty for the account root. AddParentBreadcrumbs stops its walk on an empty parent
            /// id.
            /// </summary>
            private String _ParentId;
            /// <summary>
            /// -1 for the root listing. For a named folder it is the folder's size from the reply.
            /// </summary>
            private Int32 _Size;
            /// <summary>
            /// Total number of entries across all pages, as reported by the store, while count and
            /// itemlist describe this listing.
            /// </summary>
            private Int32 _TotalResults;
            private String _Type;
            /// <summary>
            /// Starts empty with every instance, and RetrieveFolderItems appends each parsed child
            /// to it through the getter.
            /// </summary>
            private List<Item> _ItemList = new List<Item>();


            /// <summary>
            /// The child list is not a constructor argument, so a new instance always starts with
            /// an empty itemlist that the caller fills afterwards.
            /// </summary>
            public FolderItems(Int32 count,
                        string createdbyid,
                        string createdbyname,
                        DateTime createdtime,
                        bool hasmore,
                        string id,
                        Int32 limit,
                        string modifiedbyid,
                        string modifiedbyname,
                        DateTime modifiedtime,
                        string name,
                        Int32 offset,
                        string ownedbyid,
                        string ownedbyname,
                        string parentid,
                        Int32 size,
                        Int32 totalresults,
                        string type)
            {
                this._Count = count;
                this._CreatedById = createdbyid;
                this._CreatedByName = createdbyname;
                this._CreatedTime = createdtime;
                this._HasMore = hasmore;
                this._Id = id;
                this._Limit = limit;
                this._ModifiedById = modifiedbyid;
                this._ModifiedByName = modifiedbyname;
                this._ModifiedTime = modifiedtime;
                this._Name = name;
                this._Offset = offset;
                this._OwnedById = ownedbyid;
                this._OwnedByName = ownedbyname;
                this._ParentId = parentid;
                this._Size = size;
                this._TotalResults = totalresults;
                this._Type = type;
            }

            /// <summary>
            /// For a named folder this is childItemsCount. RetrieveDisplayFolderItems copies it
            /// straight into the page model.
            /// </summary>
            public Int32 count
            {
                get
                {
                    return this._Count;
                }
            }

            public string createdbyid
            {
                get
                {
                    return this._CreatedById;
                }
            }

            public string createdbyname
            {
                get
                {
                    return this._CreatedByName;
                }
            }

            public DateTime createdtime
            {
                get
                {
                    return this._CreatedTime;
                }
            }

            /// <summary>
            /// Comes from the string "1" test in RetrieveFolderItems. Any other value, including
            /// "0", gives false.
            /// </summary>
            public bool hasmore
            {
                get
                {
                    return this._HasMore;
                }
            }

            public string id
            {
                get
                {
                    return this._Id;
                }
            }

            /// <summary>
            /// Echoes the request's limit argument, so a value outside 1 to 50 here means the store
            /// used its own page size.
            /// </summary>
            public Int32 limit
            {
                get
                {
                    return this._Limit;
                }
            }

            public string modifiedbyid
            {
                get
                {
                    return this._ModifiedById;
                }
            }

            public string modifiedbyname
            {
                get
                {
                    return this._ModifiedByName;
                }
            }

            public DateTime modifiedtime
            {
                get
                {
                    return this._ModifiedTime;
                }
            }

            public string name
            {
                get
                {
                    return this._Name;
                }
            }

            /// <summary>
            /// Echoes the request's offset argument. RetrieveDisplayFolderItems passes it on as the
            /// page offset.
            /// </summary>
            public Int32 offset
            {
                get
                {
                    return this._Offset;
                }
            }

            public string ownedbyid
            {
                get
                {
                    return this._OwnedById;
                }
            }

            public string ownedbyname
            {
                get
                {
                    return this._OwnedByName;
                }
            }

            /// <summary>
            /// Used by RetrieveDisplayFolderItems as the starting point of the breadcrumb walk.
            /// </summary>
            public string parentid
            {
                get
                {
                    return this._ParentId;
                }
            }

            /// <summary>
            /// -1 for the root listing, because the root reply has no size of its own.
            /// </summary>
            public Int32 size
            {
                get
                {
                    return this._Size;
                }
            }

            /// <summary>
            /// Total across pages, so a caller can compare it with offset plus count to work out
            /// paging.
            /// </summary>
            public Int32 totalresults
            {
                get
                {
                    return this._TotalResults;
                }
            }

            public string type
            {
                get
                {
                    return this._Type;
                }
            }

            /// <summary>
            /// Returns the live list held by this object, so additions made by the caller are seen
            /// by every later reader.
            /// </summary>
            public List<Item> itemlist
            {
                get
                {
                    return this._ItemList;
                }
                set
                {
                    this._ItemList = this.itemlist;
                }
            }
        }

        /// <summary>
        /// One entry of a folder's share list, holding the entry type, the member's role string and
        /// the member as a UserItem.
        /// </summary>
        public class SharedFolderUserItem
        {
            private String _Type;
            /// <summary>
            /// Built inside the constructor from the separate user fields, so each entry owns its
            /// own UserItem.
            /// </summary>
            private UserItem _User;
            private String _Role;

            public SharedFolderUserItem(String type,
                         string role,
                         string userid,
                         string usertype,
                         string userdisplayname)
            {
                this._Type = type;
                this._Role = role;
                // The constructor takes the user's parts one by one and wraps them here in the
                // order id, type, display name, which is the order UserItem expects.
                this._User = new UserItem(userid, usertype, userdisplayname);
            }

            public string type
            {
                get
                {
                    return this._Type;
                }
            }

            /// <summary>
            /// Raw role text from the reply. GetUserReserveMode matches it exactly against the
            /// MEMBER_ROLE_ constants, so any other spelling or case counts as no known role.
            /// </summary>
            public string role
            {
                get
                {
                    return this._Role;
                }
            }

            /// <summary>
            /// GetUserShareRole compares this user's Id with the searched user's id to find a
            /// membership.
            /// </summary>
            public UserItem user
            {
                get
                {
                    return this._User;
                }
            }
        }

        /// <summary>
        /// A folder's share list as returned by the share endpoint, with the reported count, id and
        /// type plus one SharedFolderUserItem per member.
        /// </summary>
        public class SharedFolderUsers
        {
            /// <summary>
            /// The member count from the reply. GetUserShareRole only looks through the list when
            /// this is above zero.
            /// </summary>
            private Int32 _Count;
            private String _Id;
            private String _Type;
            /// <summary>
            /// Starts empty, and RetrieveSharedFolderUsers appends one entry per element of the
            /// items array.
            /// </summary>
            private List<SharedFolderUserItem> _SharedFolderUserItemList = new List<SharedFolderUserItem>();


            /// <summary>
            /// Members are not passed in. The caller adds them to sharedfolderuseritemlist after
            /// construction.
            /// </summary>
            public SharedFolderUsers(Int32 count,
                          string id,
                          string type)
            {
                this._Count = count;
                this._Id = id;
                this._Type = type;
            }

            public Int32 count
            {
                get
                {
                    return this._Count;
                }
            }

            public string id
            {
                get
                {
                    return this._Id;
                }
            }

            public string type
            {
                get
                {
                    return this._Type;
                }
            }

            /// <summary>
            /// Returns the live list, so entries added by RetrieveSharedFolderUsers stay visible to
            /// GetUserShareRole.
            /// </summary>
            public List<SharedFolderUserItem> sharedfolderuseritemlist
            {
                get
                {
                    return this._SharedFolderUserItemList;
                }
                set
                {
                    this._SharedFolderUserItemList = this.sharedfolderuseritemlist;
                }
            }
        }

        /// <summary>
        /// Result of a user search by email, holding the reported match count and the matched
        /// users.
        /// </summary>
        public class Users
        {
            private Int32 _Count;
            /// <summary>
            /// Filled by RetrieveUsersByEmail. GetUserShareRole reads only its first element.
            /// </summary>
            private List<UserItem> _UserItemList = new List<UserItem>();


            /// <summary>
            /// Only the count is set here, and the list starts empty.
            /// </summary>
            public Users(Int32 count)
            {
                this._Count = count;
            }

            public Int32 count
            {
                get
                {
                    return this._Count;
                }
            }

            /// <summary>
            /// Returns the live list. First() on it would throw for an empty list, which is why
            /// GetUserShareRole checks count first.
            /// </summary>
            public List<UserItem> useritemlist
            {
                get
                {
                    return this._UserItemList;
                }
                set
                {
                    this._UserItemList = this.useritemlist;
                }
            }
        }

        /// <summary>
        /// One row of the browser view, with all texts already formatted by
        /// RetrieveDisplayFolderItems. The identifying fields and display texts are fixed at
        /// construction, while thumbnail, selectable and mode can be changed afterwards, and extref
        /// combines id, version and mode into one key.
        /// </summary>
        public class DisplayItem
        {
            private String _Type;
            private String _Id;
            private String _Title = null;
            private String _MimeType = null;
            private String _ActionHoverText;
            private String _Description;
            private Int32 _Version;
            private String _VersionText;
            private String _SizeText;
            private String _ReservedBy;
            private String _ReservedHoverText;
            private String _UpdatedText;
            /// <summary>
            /// Set from whether the item had a reserver id, whoever that reserver is.
            /// </summary>
            private bool _IsLocked = false;
            private String _ThumbnailClass;
            private String _ThumbnailText;
            /// <summary>
            /// Not a constructor argument. Every row starts as not selectable until a caller sets
            /// it.
            /// </summary>
            private bool _Selectable;
            /// <summary>
            /// Starts as "GET" for every row and is part of extref, so changing it changes the
            /// row's reference string.
            /// </summary>
            private String _Mode;


            /// <summary>
            /// The argument order differs from the field order: actionhovertext comes before
            /// mimetype here, while the fields are assigned by name below.
            /// </summary>
            public DisplayItem(String type,
                        string id,
                        string title,
                        string actionhovertext,
                        string mimetype,
                        string description,
                        Int32 version,
                        string versiontext,
                        string sizetext,
                        string reservedby,
                        string reservedhovertext,
                        string updatedtext,
                        bool islocked)
            {
                this._Type = type;
                this._Id = id;
                this._Title = title;
                this._MimeType = mimetype;
                this._ActionHoverText = actionhovertext;
                this._Description = description;
                this._Version = version;
                this._VersionText = versiontext;
                this._SizeText = sizetext;
                this._ReservedBy = reservedby;
                this._ReservedHoverText = reservedhovertext;
                this._UpdatedText = updatedtext;
                this._IsLocked = islocked;
                // Rows are always created unselectable and in "GET" mode. Callers that need
                // another behaviour must change these values through the setters after
                // construction.
                this._Selectable = false;
                this._Mode = "GET";
            }

            public string type
            {
                get
                {
                    return this._Type;
                }
            }

            public string id
            {
                get
                {
                    return this._Id;
                }
            }

            public string title
            {
                get
                {
                    return this._Title;
                }
            }

            public string mimetype
            {
                get
                {
                    return this._MimeType;
                }
            }

            public string actionhovertext
            {
                get
                {
                    return this._ActionHoverText;
                }
            }

            public string description
            {
                get
                {
                    return this._Description;
                }
            }

            public Int32 version
            {
                get
                {
                    return this._Version;
                }
            }

            public string versiontext
            {
                get
                {
                    return this._VersionText;
                }
            }

            public string sizetext
            {
                get
                {
                    return this._SizeText;
                }
            }

            public string reservedby
            {
                get
                {
                    return this._ReservedBy;
                }
            }

            public string reservedhovertext
            {
                get
                {
                    return this._ReservedHoverText;
                }
            }

            public string updatedtext
            {
                get
                {
                    return this._UpdatedText;
                }
            }

            /// <summary>
            /// Neither thumbnail value is set by the constructor. Both stay null until a caller
            /// assigns them.
            /// </summary>
            public string thumbnailclass
            {
                get
                {
                    return this._ThumbnailClass;
                }
                set
                {
                    this._ThumbnailClass = value;
                }
            }

            public string thumbnailtext
            {
                get
                {
                    return this._ThumbnailText;
                }
                set
                {
                    this._ThumbnailText = value;
                }
            }

            /// <summary>
            /// Read-only after construction. It reflects whether the item had any reserver id when
            /// the page was built.
            /// </summary>
            public bool islocked
            {
                get
                {
                    return this._IsLocked;
                }
            }

            /// <summary>
            /// Writable, unlike most row fields, so a caller can switch selection per row after the
            /// page is built.
            /// </summary>
            public bool selectable
            {
                get
                {
                    return this._Selectable;
                }
                set
                {
                    this._Selectable = value;
                }
            }

            /// <summary>
            /// Writable. The value feeds directly into extref.
            /// </summary>
            public string mode
            {
                get
                {
                    return this._Mode;
                }
                set
                {
                    this._Mode = value;
                }
            }

            /// <summary>
            /// Built fresh on every read from id, version and mode joined with ':'. For example, id
            /// "F1", version 3 and mode "GET" give "F1:3:GET".
            /// </summary>
            public string extref
            {
                get
                {
                    // ToString is called on the id, so a row whose id is null makes this getter
                    // throw NullReferenceException.
                    return this._Id.ToString() + ":" + this._Version.ToString() + ":" + this._Mode;
                }
            }
        }

        /// <summary>
        /// One breadcrumb step made of a folder id, its parent id and its title.
        /// AddParentBreadcrumbs creates one per ancestor, starting with the nearest one.
        /// </summary>
        public class DisplayBreadcrumbList
        {
            private String _Id;
            private String _ParentId;
            private String _Title = null;

            /// <summary>
            /// Stores the three values as given. For the account root the id and parent id are
            /// empty and the title is "Home".
            /// </summary>
            public DisplayBreadcrumbList(string id,
                            string parentid,
                            string title)
            {
                this._Id = id;
                this._ParentId = parentid;
                this._Title = title;
            }

            public string id
            {
                get
                {
                    return this._Id;
                }
            }

            public string parentid
            {
                get
                {
                    return this._ParentId;
                }
            }

            public string title
            {
                get
                {
                    return this._Title;
                }
            }
        }

        /// <summary>
        /// View model for one browser page, holding container details, formatted owner text, the
        /// rows, the breadcrumb trail and two reserve modes, one for the signed-in user and one for
        /// the _PRAdmin account. A model with id and parentid "-1" and count 0 is the failure page,
        /// where applinkexpired tells whether the failure was an expired link.
        /// </summary>
        public class DisplayFolderItems
        {
            /// <summary>
            /// 1 for a fileview page. For a folder page it is the child count from the listing.
            /// </summary>
            private Int32 _Count;
            /// <summary>
            /// The folderownedbymessage format with the owner name filled in. It is empty for the
            /// failure page and for a fileview page.
            /// </summary>
            private String _OwnedByText;
            private bool _HasMore;
            private String _Id;
            private Int32 _Limit;
            /// <summary>
            /// The folder name, "Home" for the account root, or the file name on a fileview page.
            /// </summary>
            private String _ContainerTitle = null;
            private Int32 _Offset;
            private String _ParentId;
            private Int32 _Size;
            private Int32 _TotalResults;
            private String _Type;
            /// <summary>
            /// Not set by the constructor. It stays false until a caller assigns supportsfeedback.
            /// </summary>
            private bool _SupportsFeedback;
            /// <summary>
            /// True only on a failure page whose recorded error code is the expired app link code.
            /// </summary>
            private bool _AppLinkExpired;
            /// <summary>
            /// Starts empty. RetrieveDisplayFolderItems adds one row per listed item, or a single
            /// row on a fileview page.
            /// </summary>
            private List<DisplayItem> _DisplayItemList = new List<DisplayItem>();
            /// <summary>
            /// Filled by AddParentBreadcrumbs with the nearest ancestor first. It stays empty for
            /// the root, a fileview page and the failure page.
            /// </summary>
            private List<DisplayBreadcrumbList> _DisplayBreadcrumbList = new List<DisplayBreadcrumbList>();
            /// <summary>
            /// One of "CHECKOUT", "GET" or "DISPLAY" as returned by GetUserReserveMode, or
            /// "CHECKOUT" on the failure page.
            /// </summary>
            private String _UserReserveMode;
            private String _PRUserReserveMode;


            /// <summary>
            /// The two reserve modes are the last two arguments. The first belongs to the signed-in
            /// user, the second to the _PRAdmin account.
            /// </summary>
            public DisplayFolderItems(Int32 count,
                            string ownedbytext,
                            bool hasmore,
                            string id,
                            Int32 limit,
                            string containertitle,
                            Int32 offset,
                            string parentid,
                            Int32 size,
                            Int32 totalresults,
                            string type,
                            bool applinkexpired,
                            string userreservemode,
                            string pruserreservemode)
            {
                this._Count = count;
                this._OwnedByText = ownedbytext;
                this._HasMore = hasmore;
                this._Id = id;
                this._Limit = limit;
                this._ContainerTitle = containertitle;
                this._Offset = offset;
                this._ParentId = parentid;
                this._Size = size;
                this._TotalResults = totalresults;
                this._Type = type;
                this._AppLinkExpired = applinkexpired;
                this._UserReserveMode = userreservemode;
                this._PRUserReserveMode = pruserreservemode;
            }

            public Int32 count
            {
                get
                {
                    return this._Count;
                }
            }

            public string ownedbytext
            {
                get
                {
                    return this._OwnedByText;
                }
            }

            public bool hasmore
            {
                get
                {
                    return this._HasMore;
                }
            }

            public string id
            {
                get
                {
                    return this._Id;
                }
            }

            public Int32 limit
            {
                get
                {
                    return this._Limit;
                }
            }

            public string containertitle
            {
                get
                {
                    return this._ContainerTitle;
                }
            }

            public Int32 offset
            {
                get
                {
                    return this._Offset;
                }
            }

            public string parentid
            {
                get
                {
                    return this._ParentId;
                }
            }

            public Int32 size
            {
                get
                {
                    return this._Size;
                }
            }

            public Int32 totalresults
            {
                get
                {
                    return this._TotalResults;
                }
            }

            public string type
            {
                get
                {
                    return this._Type;
                }
            }

            /// <summary>
            /// Lets the UI tell an expired link apart from other failures. It is only ever true
            /// together with the "-1" failure id.
            /// </summary>
            public bool applinkexpired
            {
                get
                {
                    return this._AppLinkExpired;
                }
            }

            /// <summary>
            /// The signed-in user's mode on the container. It is "DISPLAY" whenever no role could
            /// be found.
            /// </summary>
            public string userreservemode
            {
                get
                {
                    return this._UserReserveMode;
                }
            }

            public string pruserreservemode
            {
                get
                {
                    return this._PRUserReserveMode;
                }
            }

            /// <summary>
            /// The only page-level flag that callers can change after construction.
            /// </summary>
            public bool supportsfeedback
            {
                get
                {
                    return this._SupportsFeedback;
                }
                set
                {
                    this._SupportsFeedback = value;
                }
            }

            /// <summary>
            /// Returns the live row list, which RetrieveDisplayFolderItems fills through this
            /// getter.
            /// </summary>
            public List<DisplayItem> displayitemlist
            {
                get
                {
                    return this._DisplayItemList;
                }
                set
                {
                    this._DisplayItemList = this.displayitemlist;
                }
            }

            /// <summary>
            /// Returns the live breadcrumb list. AddParentBreadcrumbs receives it and appends to it
            /// in place.
            /// </summary>
            public List<DisplayBreadcrumbList> displaybreadcrumblist
            {
                get
                {
                    return this._DisplayBreadcrumbList;
                }
                set
                {
                    this._DisplayBreadcrumbList = this.displaybreadcrumblist;
                }
            }
        }

        /// <summary>
        /// Values stored in _ErrorCode for failures that the reply body does not describe: a 500
        /// and other protocol errors during sign-in, and an app link 404 for the expiry code.
        /// </summary>
        public const string ERROR_INTERNAL_SERVICE = "INTERNAL_SERVICE_ERROR";
        public const string ERROR_HTTP_PROTOCAL = "HTTP_PROTOCAL_ERROR";
        /// <summary>
        /// RetrieveDisplayFolderItems compares _ErrorCode with this exact string to set
        /// applinkexpired on the failure page.
        /// </summary>
        public const string ERROR_APPLINK_EXPIRED_CODE = "!csExpiredAppLinkAccessToken";
        public const string ERROR_APPLINK_EXPIRED_MSG = "Access token for app link has expired.";
        /// <summary>
        /// Role strings as they appear in share entries. GetUserReserveMode maps owner, manager and
        /// contributor to "CHECKOUT", downloader to "GET" and viewer, like any other role, to
        /// "DISPLAY".
        /// </summary>
        public const string MEMBER_ROLE_MANAGER = "manager";
        public const string MEMBER_ROLE_CONTRIBUTOR = "contributor";
        public const string MEMBER_ROLE_OWNER = "owner";
        public const string MEMBER_ROLE_DOWNLOADER = "downloader";
        public const string MEMBER_ROLE_VIEWER = "viewer";

        /// <summary>
        /// Returned by updateFile. A 403 gives insufficientAccess, a body errorCode "0" gives
        /// success, and every other outcome gives failure.
        /// </summary>
        public enum updateFileReturnStatus { success, insufficientAccess, failure }
        /// <summary>
        /// reserveFile returns success, alreadyReserved, failure, forbidden or timeout, and
        /// unreserveFile returns success, alreadyUnreserved, notReservedByUser or failure. Neither
        /// of them returns insufficientAccess.
        /// </summary>
        public enum reserveReturnStatus { success, alreadyReserved, alreadyUnreserved, failure, insufficientAccess, notReservedByUser, forbidden, timeout }

        /// <summary>
        /// Symbolic sort orders. searchSortByFilterFromString maps their names to orderby strings
        /// without using the dictionary below.
        /// </summary>
        public enum searchSortBy { LastUpdated, FirstUpdated, NameAscending, NameDecending }
        /// <summary>
        /// Static, so one map is shared by every instance in the process. It is filled by
        /// populateFixedDictionarySearchLists and starts empty.
        /// </summary>
        public static Dictionary<searchSortBy, string> searchSortBys = new Dictionary<searchSortBy, string>();

        /// <summary>
        /// Stays null until the constructor's check reply carries errorCode "0".
        /// </summary>
        private String _Username = null;
        /// <summary>
        /// Set only for app link sessions and null otherwise. GetUserShareRole uses that null to
        /// allow the "self" owner shortcut, and GetUserReserveMode returns "DISPLAY" for it without
        /// any lookup.
        /// </summary>
        private String _PRAdmin = null;
        /// <summary>
        /// Base URL set once by the constructor. Every request path is appended to it.
        /// </summary>
        private String _DOCSURL = null;
        /// <summary>
        /// Stored and exposed through APIVersion, while the request paths below all use the fixed
        /// "/1.1/" segment.
        /// </summary>
        private String _APIVersion = null;
        /// <summary>
        /// "basic " followed by the Base64 of "name:password" in UTF-8. For example, "a" and "b"
        /// give "basic YTpi". It is sent on every request the class makes.
        /// </summary>
        private String _AuthorizationHeader = null;
        /// <summary>
        /// The app link token and id are both needed for the app link headers. They are null in a
        /// direct session, which is how each method tells the two kinds of session apart.
        /// </summary>
        private String _AppLinkTokenHeader = null;
        private String _AppLinkIdHeader = null;
        /// <summary>
        /// The link's URL, the third ';'-separated part of the app link string. Its path segments
        /// provide the item type and id below.
        /// </summary>
        private String _AppLinkURL = null;
        /// <summary>
        /// Both start as empty strings, so string comparisons on them work in direct sessions too,
        /// where they never match "folder" or "fileview".
        /// </summary>
        private String _AppLinkItemType = "";
        private String _AppLinkItemId = "";
        /// <summary>
        /// The last error recorded by any method. Failing calls overwrite these fields and
        /// successful calls leave them as they are, so they can still describe an earlier failure.
        /// </summary>
        private String _ErrorCode = null;
        private String _ErrorMessage = null;
        private String _ErrorMethod = null;

        /// <summary>
        /// One log4net logger shared by all instances and named after this class.
        /// </summary>
        protected static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Null after a failed sign-in, so comparing anything with it calls a method on null in the
        /// display helpers.
        /// </summary>
        public string Username { get { return _Username; } }
        public string DOCSURL { get { return _DOCSURL; } }
        public string APIVersion { get { return _APIVersion; } }

        /// <summary>
        /// Builds a session against the document store and checks the credentials with one GET.
        /// When an app link is given, the service account's credentials form the Basic header, and
        /// the link's id and token are sent as extra headers. Without an app link, the user's own
        /// credentials are used. A failed sign-in does not throw. It leaves Username null and fills
        /// the error fields. Only non-protocol network failures leave the constructor as an
        /// exception.
        /// </summary>
        public DOCSContext(string extSource, string docsurl, string apiversion, string username, string password, string applink, string pradmin, string pradminpassword)
            : base(extSource)
        {
            string request = null;
            try
            {
                _DOCSURL = OracleDOCSUtils.FormatDNS(docsurl);
                _APIVersion = apiversion;
                if (!string.IsNullOrEmpty(applink))
                {
                    // An app link session authenticates as pradmin. The username argument is only
                    // recorded on success and is used as the signed-in name in the display
                    // helpers.
                    byte[] authorizationBytes = System.Text.Encoding.UTF8.GetBytes(pradmin + ":" + pradminpassword);
                    _AuthorizationHeader = "basic " + System.Convert.ToBase64String(authorizationBytes);
                    // The app link string must hold at least three ';'-separated parts, in the
                    // order id;token;url. Fewer parts throw IndexOutOfRangeException, and that
                    // exception is not caught here.
                    string[] applinkComponents = applink.Split(';');
                    _AppLinkIdHeader = applinkComponents[0];
                    _AppLinkTokenHeader = applinkComponents[1];
                    _AppLinkURL = applinkComponents[2];
                    // The type and id are the third-last and second-last '/'-separated parts,
                    // which fits a URL ending in a slash. For "…/folder/ABC/" the split ends with
                    // "folder", "ABC", "", which gives type "folder" and id "ABC". A URL with
                    // fewer than three parts makes the index negative and throws
                    // IndexOutOfRangeException.
                    string[] applinkURLComponents = _AppLinkURL.Split(new string[] { "/" }, StringSplitOptions.None);
                    _AppLinkItemType = applinkURLComponents[applinkURLComponents.Length - 3];
                    _AppLinkItemId = applinkURLComponents[applinkURLComponents.Length - 2];
                    // _PRAdmin is set only here, so its being null later means that the session is
                    // direct.
                    _PRAdmin = pradmin;

                    // Any type other than "folder" is checked as a file. This includes "fileview",
                    // which RetrieveDisplayFolderItems treats as a single-file link.
                    if (_AppLinkItemType.Equals("folder"))
                    {
                        // A folder link is checked by listing that folder's items, which the app
                        // link headers must allow.
                        request = _DOCSURL + "/1.1/folders/" + _AppLinkItemId + "/items";
                    }
                    else
                    {
                        request = _DOCSURL + "/1.1/files/" + _AppLinkItemId;
                    }
                }
                else
                {
                    // A direct session sends the user's own credentials, and _PRAdmin stays null.
                    byte[] authorizationBytes = System.Text.Encoding.UTF8.GetBytes(username + ":" + password);
                    _AuthorizationHeader = "basic " + System.Convert.ToBase64String(authorizationBytes);
                    // A direct sign-in is checked by listing the user's root folder, because no
                    // folder id is known yet.
                    request = _DOCSURL + "/1.1/folders/items";
                }
                // A malformed base URL makes the Uri constructor throw UriFormatException, which
                // is not a WebException, so it leaves the constructor uncaught.
                Uri httpRequest = new Uri(request.ToString());
                HttpWebRequest httpURI = WebRequest.Create(httpRequest) as HttpWebRequest;
                httpURI.Method = "GET";
                httpURI.ContentType = "text/xml";
                // Headers.Add is used for Authorization instead of the Credentials property, so
                // the header goes out on the first request without waiting for a challenge.
                httpURI.Headers.Add("Authorization", _AuthorizationHeader);
                // The app link headers are added only when both the id and the token are present.
                // The same test is used throughout to decide whether this session runs through an
                // app link.
                if (!string.IsNullOrEmpty(_AppLinkTokenHeader) && !string.IsNullOrEmpty(_AppLinkIdHeader))
                {
                    httpURI.Headers.Add("accessToken", _AppLinkTokenHeader);
                    httpURI.Headers.Add("appLinkID", _AppLinkIdHeader);
                }
                // JSON is requested because the reply is parsed with JObject below, and a non-JSON
                // body would make that parse fail.
                httpURI.Accept = "application/json";
                // HttpWebRequest.GetResponse throws WebException for HTTP error statuses, so this
                // block sees only replies the server accepted, and the catch below deals with 4xx
                // and 5xx.
                using (HttpWebResponse result = httpURI.GetResponse() as HttpWebResponse)
                {
                    Stream stream = null;
                    stream = result.GetResponseStream();
                    int statusCode = Convert.ToInt16(result.StatusCode);
                    string responseText = new StreamReader(stream).ReadToEnd();
                    string contentType = result.ContentType;

                    // JObject.Parse throws on a body that is not a JSON object. That exception is
                    // not a WebException and is not caught here.
                    JObject json = JObject.Parse(responseText);
                    string errorCode = (string)json["errorCode"];
                    string resultCount = (string)json["count"];
                    // The store reports success in the JSON body as errorCode "0", not only
                    // through the HTTP status. Any other code is kept in the error fields for the
                    // caller to read.
                    if (errorCode == "0")
                    {
                        // Username is set only on success. Code that later calls Username.Equals
                        // depends on this, so a failed session leaves Username null.
                        _Username = username;
                        log.Info("User " + username + " authenticated against DOCS instance.");
                    }
                    else
                    {
                        // The code and message from the reply body are kept for the caller, who
                        // reads the message through errorMessage.
                        _ErrorCode = (string)json["errorCode"];
                        _ErrorMessage = (string)json["errorMessage"];
                        // This records the full name of the declaring class, which is the same for
                        // every method that sets it, not the name of the method.
                        _ErrorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                        log.Warn(@"Unable to obtain docs context for user " + username + @" against Oracle DOCS " + request + @".  Error: " + _ErrorCode + @" - " + _ErrorMessage);
                    }
                }
            }
            catch (WebException ex)
            {
                // The method name is recorded before the status is checked, even on the path that
                // rethrows.
                _ErrorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();

                // A protocol error carries a response whose body is read and then discarded. Only
                // the status code decides the error code that is recorded.
                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    // Convert.ToInt16 turns the HttpStatusCode enum value into its number, for
                    // example NotFound into 404.
                    int statusCode = Convert.ToInt16(((HttpWebResponse)ex.Response).StatusCode);
                    Stream stream = null;
                    stream = ((HttpWebResponse)ex.Response).GetResponseStream();
                    string responseText = new StreamReader(stream).ReadToEnd();

                    // A 500 gets its own error code. Any other protocol status, such as 401 for
                    // bad credentials, is recorded as the general HTTP protocol error together
                    // with its number.
                    if (statusCode == 500)
                    {
                        log.Warn("Internal service error occurred authenticating user " + username + " against Oracle DOCS " + request, ex);
                        _ErrorCode = ERROR_INTERNAL_SERVICE;
                        _ErrorMessage = "Internal service error occurred authenticating user " + username + ". StatusCode = 500";
                    }
                    else
                    {
                        log.Warn("HTTP protocal error occurred authenticating user " + username + " against Oracle DOCS " + request, ex);
                        _ErrorCode = ERROR_HTTP_PROTOCAL;
                        _ErrorMessage = "HTTP protocal error occurred authenticating user " + username + ". StatusCode =" + statusCode.ToString();
                    }
                }
                else
                {
                    // Timeouts, name resolution and connection failures are not turned into error
                    // fields. They reach the caller.
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Fills the shared static map. Calling it a second time throws ArgumentException, because
        /// Dictionary.Add rejects duplicate keys.
        /// </summary>
        protected void populateFixedDictionarySearchLists()
        {
            // Keys are the enum values, and values use the field:direction form that
            // RetrieveFolderItems puts after "orderby=".
            searchSortBys.Add(searchSortBy.LastUpdated, "modifiedTime:desc");
            searchSortBys.Add(searchSortBy.FirstUpdated, "modifiedTime:asc");
            searchSortBys.Add(searchSortBy.NameAscending, "name:desc");
            searchSortBys.Add(searchSortBy.NameDecending, "name:asc");
        }

        /// <summary>
        /// Returns the last stored message, which may come from an earlier call. No public getter
        /// exposes _ErrorCode itself.
        /// </summary>
        public string errorMessage
        {
            get { return _ErrorMessage; }
        }

        /// <summary>
        /// Holds the declaring class's name whenever any error was recorded, so it does not tell
        /// which method failed.
        /// </summary>
        public string errorMethod
        {
            get { return _ErrorMethod; }
        }

        /// <summary>
        /// Fetches file metadata and sends the app link headers when the session has them.
        /// </summary>
        public Item RetrieveFileItem(string fileid) {
            return RetrieveFileItem(fileid, false);
        }

        /// <summary>
        /// When ignoreAppLink is true, the app link headers are left off, so the request runs only
        /// with the Authorization header. The method returns null on any reported or HTTP failure.
        /// Only non-protocol network errors throw.
        /// </summary>
        public Item RetrieveFileItem(string fileid, bool ignoreAppLink)
        {
            // The result stays unassigned until the success branch, and every other path returns
            // null or throws.
            string request = null;
            Item fileItem;
            // Timestamps are parsed with en-US rules, so the result does not depend on the culture
            // of the host machine.
            string cultureInfo = "en-US";
            try
            {
                // The file id is appended to the path unencoded.
                request = _DOCSURL + "/1.1/files/" + fileid;
                Uri httpRequest = new Uri(request.ToString());
                HttpWebRequest httpURI = WebRequest.Create(httpRequest) as HttpWebRequest;
                httpURI.Method = "GET";
                httpURI.ContentType = "text/xml";
                httpURI.Headers.Add("Authorization", _AuthorizationHeader);
                // ignoreAppLink only matters in an app link session. In a direct session no app
                // link headers are sent either way.
                if (!string.IsNullOrEmpty(_AppLinkTokenHeader) && !string.IsNullOrEmpty(_AppLinkIdHeader) && !ignoreAppLink)
                {
                    httpURI.Headers.Add("accessToken", _AppLinkTokenHeader);
                    httpURI.Headers.Add("appLinkID", _AppLinkIdHeader);
                }
                httpURI.Accept = "application/json";
                // Error statuses arrive as WebException, so reaching this block means the server
                // accepted the request.
                using (HttpWebResponse result = httpURI.GetResponse() as HttpWebResponse)
                {
                    Stream stream = null;
                    stream = result.GetResponseStream();
                    int statusCode = Convert.ToInt16(result.StatusCode);
                    string responseText = new StreamReader(stream).ReadToEnd();
                    string contentType = result.ContentType;

                    // Success is decided by the errorCode string in the body, so a reply without
                    // errorCode, where the cast gives null, takes the failure branch.
                    JObject json = JObject.Parse(responseText);
                    string errorCode = (string)json["errorCode"];
                    string resultCount = (string)json["count"];
                    if (errorCode == "0")
                    {
                        // parentID is read with that exact casing. A missing key gives a null
                        // parent id rather than an exception.
                        string type = (string)json["type"];
                        string id = (string)json["id"];
                        string parentid = (string)json["parentID"];
                        string name = (string)json["name"];
                        // Each ["…"]["id"] lookup throws NullReferenceException when the outer
                        // object is missing from the reply. Only the reservation block below
                        // catches that, so a reply without ownedBy, createdBy or modifiedBy leaves
                        // the method with an exception.
                        string ownedbyid = (string)json["ownedBy"]["id"];
                        string ownedbyname = (string)json["ownedBy"]["displayName"];
                        string createdbyid = (string)json["createdBy"]["id"];
                        string createdbyname = (string)json["createdBy"]["displayName"];
                        string modifiedbyid = (string)json["modifiedBy"]["id"];
                        string modifiedbyname = (string)json["modifiedBy"]["displayName"];
                        // DateTime.Parse throws when the time string is missing or unreadable.
                        // That exception is not caught here either.
                        DateTime createdtime = DateTime.Parse((string)json["createdTime"], new CultureInfo(cultureInfo, false));
                        DateTime modifiedtime = DateTime.Parse((string) json["modifiedTime"], new CultureInfo(cultureInfo, false));
                        // The explicit Int32 conversions throw when the value is missing or does
                        // not fit in 32 bits, for example a size above 2,147,483,647 bytes.
                        Int32 size = (Int32) json["size"];
                        Int32 version = (Int32) json["version"];
                        // A missing mimeType gives null, not an exception, because casting a
                        // missing token to string yields null.
                        string mimetype = (string) json["mimeType"];
                        DateTime reservationtime = DateTime.MinValue;
                        string reservedbyid = "";
                        string reservedbyname = "";
                        // The reservedBy object is absent on unreserved files. Indexing the
                        // missing token then raises NullReferenceException, which is swallowed
                        // here. The defaults stay as an empty id, an empty name and
                        // DateTime.MinValue.
                        try
                        {
                            reservedbyid = (string)json["reservedBy"]["id"];
                            reservedbyname = (string)json["reservedBy"]["displayName"];
                            reservationtime = DateTime.Parse((string)json["reservationTime"], new CultureInfo(cultureInfo, false));
                        }
                        catch (NullReferenceException)
                        {
                        }
                        // The single-file endpoint is not read for a description, so file items
                        // from this path always carry an empty one.
                        string description = "";

                        // Arguments follow the Item constructor's order. The reservation defaults
                        // are used when the try block above found no reservedBy object.
                        fileItem = new Item(type, id, parentid, name, ownedbyid, ownedbyname, createdbyid, createdbyname, modifiedbyid, modifiedbyname, createdtime, modifiedtime, version, size, mimetype, reservedbyid, reservedbyname, reservationtime, description);
                        log.Debug("File " + fileid + " metadata retrieved.");
                        return fileItem;
                    }
                    else
                    {
                        // The reply's own code and message are recorded, so errorMessage shows the
                        // store's wording for this failure.
                        _ErrorCode = (string)json["errorCode"];
                        _ErrorMessage = (string)json["errorMessage"];
                        _ErrorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                        log.Warn(@"Unable to obtain metadata for file " + fileid + @" against Oracle DOCS " + request + @".  Error: " + _ErrorCode + @" - " + _ErrorMessage);
                        // Callers tell this failure from the HTTP failures only through the error
                        // fields, because both return null.
                        return null;
                    }
                }
            } catch (WebException ex)
            {
                // Only protocol errors, which carry an HTTP response, are turned into a null
                // result.
                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    int statusCode = Convert.ToInt16(((HttpWebResponse)ex.Response).StatusCode);
                    Stream stream = null;
                    stream = ((HttpWebResponse)ex.Response).GetResponseStream();
                    string responseText = new StreamReader(stream).ReadToEnd();

                    // A 500 or an unlisted status is only logged and leaves the error fields
                    // unchanged, so they can still hold an earlier value.
                    if (statusCode == 500)
                    {
                        log.Error("Internal service error occurred retreiving file item " + fileid + " from Oracle Documents Cloud " + request, ex);
                    } else if (statusCode == 404) {
                        // Under an app link, a 404 is read as an expired link rather than a
                        // missing file. The error code recorded here is what
                        // RetrieveDisplayFolderItems checks to set applinkexpired.
                        if (!string.IsNullOrEmpty(_AppLinkTokenHeader) && !string.IsNullOrEmpty(_AppLinkIdHeader))
                        {
                            log.Debug(ERROR_APPLINK_EXPIRED_MSG + " File: " + fileid + request, ex);
                            _ErrorCode = ERROR_APPLINK_EXPIRED_CODE;
                            _ErrorMessage = ERROR_APPLINK_EXPIRED_MSG;
                            _ErrorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                        }
                        else
                        {
                            // In a direct session a 404 is logged as an unknown id, and the error
                            // fields are not updated.
                            log.Error("ID is not found error occurred retreiving file item " + fileid + " from Oracle Documents Cloud " + request, ex);
                        }
                    }
                    else
                    {
                        log.Error(ex.Status.ToString() + " error occurred retreiving file item " + fileid + " from Oracle Documents Cloud " + request, ex);
                    }
                    // Every protocol error ends here with null.
                    return null;
                }
                else
                {
                    // Timeouts, connection failures and name resolution errors reach the caller
                    // unchanged.
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Downloads the raw file bytes. This request sends no app link headers, only
        /// Authorization. It returns null on an HTTP error status and throws on other network
        /// failures.
        /// </summary>
        public byte[] RetrieveFile(string fileid)
        {
            string request = null;

            try
            {
                // The "/data" suffix returns the file content, while the bare files path returns
                // metadata.
                request = _DOCSURL + "/1.1/files/" + fileid + "/data";
                byte[] buffer;

                Uri httpRequest = new Uri(request.ToString());
                HttpWebRequest httpURI = WebRequest.Create(httpRequest) as HttpWebRequest;
                // No Method is set, so HttpWebRequest uses its default GET, and no app link
                // headers are added.
                httpURI.Headers.Add("Authorization", _AuthorizationHeader);
                using (HttpWebResponse result = httpURI.GetResponse() as HttpWebResponse)
                {
                    Stream stream = null;
                    stream = result.GetResponseStream();
                    // The memory stream collects the body so that it can be returned as one array.
                    using (var memstream = new MemoryStream())
                    {
                        // The response is copied in 8 KB chunks into memory, so the whole file is
                        // held in memory at once.
                        var data = new byte[8192];
                        int bytesRead;
                        while ((bytesRead = stream.Read(data, 0, data.Length)) > 0)
                        {
                            memstream.Write(data, 0, bytesRead);
                        }
                        // ToArray returns an empty array for an empty body, so an empty file comes
                        // back as zero bytes rather than null.
                        buffer = memstream.ToArray();
                    }
                }

                if (buffer == null)
                {
                    buffer = new byte[0];
                }
                return buffer;
            }
            catch (WebException ex)
            {
                // A protocol error is logged according to its status, and the method then returns
                // null below. None of these branches update the error fields.
                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    int statusCode = Convert.ToInt16(((HttpWebResponse)ex.Response).StatusCode);
                    Stream stream = null;
                    stream = ((HttpWebResponse)ex.Response).GetResponseStream();
                    string responseText = new StreamReader(stream).ReadToEnd();

                    // The status only chooses the log message. Every protocol error gives the same
                    // null result.
                    if (statusCode == 500)
                    {
                        log.Error("Internal service error occurred" + request, ex);
                    }
                    else if (statusCode == 403)
                    {
                        log.Error("Cannot download file as the user does not have write permission. File: " + fileid + request, ex);
                    }
                    else if (statusCode == 404)
                    {
                        log.Error("Cannot download file as the File ID is not found. File: " + fileid + request, ex);
                    }
                    else
                    {
                        log.Error(ex.Status.ToString() + @" error occurred" + request, ex);
                    }
                }
                else
                {
                    throw ex;
                }
                // A null result means an HTTP failure, while an empty file gives an empty array,
                // so callers must test for null rather than for length.
                return null;
            }
        }

        /// <summary>
        /// Uploads content as a new version of an existing file, as a multipart POST to the file's
        /// data endpoint. It returns success only when the body reports errorCode "0". A 403 maps
        /// to insufficientAccess, and other HTTP errors stay as failure.
        /// </summary>
        public DOCSContext.updateFileReturnStatus updateFile(string fileid, string filename, string contextType, byte[] content)
        {
            string request = null;
            // failure is the starting value, and only a successful body or a 403 changes it.
            DOCSContext.updateFileReturnStatus updateStatus = DOCSContext.updateFileReturnStatus.failure;

            try
            {
                // Same data endpoint as the download, but a POST here stores the body as a new
                // version of the file.
                request = _DOCSURL + "/1.1/files/" + fileid + "/data";
                Uri httpRequest = new Uri(request.ToString());
                // No app link headers are sent, so the upload runs with the Authorization header's
                // account alone.
                HttpWebRequest httpURI = WebRequest.Create(httpRequest) as HttpWebRequest;
                httpURI.Method = System.Net.WebRequestMethods.Http.Post;
                httpURI.Headers.Add("Authorization", _AuthorizationHeader);
                // A fresh GUID-based boundary keeps the separator from colliding with the file
                // bytes in practice. The same value must go into both the Content-Type header and
                // the body, so it is created once here.
                var boundary = $"----------{Guid.NewGuid():N}";
                // The boundary in the header must match the one written into the body by
                // postDataForUploadDocument, which receives the same variable.
                httpURI.ContentType = "multipart/form-data; boundary=" + boundary;
                // The whole multipart body is built in memory first, so its length is known before
                // the request starts.
                var postdata = postDataForUploadDocument(boundary, filename, contextType, content);
                httpURI.UserAgent = "SelleTra";
                // A new empty cookie container is used for each request, so no cookies carry over
                // between calls.
                httpURI.CookieContainer = new CookieContainer();
                // ContentLength is set before the request stream is opened, because HttpWebRequest
                // needs the length fixed before any bytes are written.
                httpURI.ContentLength = postdata.Length;
                using (Stream requestStream = httpURI.GetRequestStream())
                {
                    // The full body goes out in one write. Its length must equal the ContentLength
                    // set above, otherwise the request fails.
                    requestStream.Write(postdata, 0, postdata.Length);
                    requestStream.Close();
                }
                // The reply is read only after the body has been written, and error statuses are
                // raised here as WebException.
                using (HttpWebResponse result = httpURI.GetResponse() as HttpWebResponse)
                {
                    Stream stream = null;
                    stream = result.GetResponseStream();
                    int statusCode = Convert.ToInt16(result.StatusCode);
                    string responseText = new StreamReader(stream).ReadToEnd();
                    string contentType = result.ContentType;

                    JObject json = JObject.Parse(responseText);
                    string errorCode = (string)json["errorCode"];
                    // A 200 reply can still carry a non-zero errorCode, which gives failure and
                    // records the store's message.
                    if (errorCode == "0")
                    {
                        updateStatus = DOCSContext.updateFileReturnStatus.success;
                        log.Info("Successfully checked in content item '" + fileid + "'.");
                    }
                    else
                    {
                        _ErrorCode = (string)json["errorCode"];
                        _ErrorMessage = (string)json["errorMessage"];
                        _ErrorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                        log.Warn(@"Unable to obtain check-in file " + fileid + @" against Oracle DOCS " + request + @".  Error: " + _ErrorCode + @" - " + _ErrorMessage);
                        updateStatus = DOCSContext.updateFileReturnStatus.failure;
                    }
                }
                // Reached after a parsed reply, with either success or failure.
                return updateStatus;
            }
            catch (WebException ex)
            {
                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    int statusCode = Convert.ToInt16(((HttpWebResponse)ex.Response).StatusCode);
                    Stream stream = null;
                    stream = ((HttpWebResponse)ex.Response).GetResponseStream();
                    string responseText = new StreamReader(stream).ReadToEnd();

                    // A 500 or an unlisted status keeps the starting failure value. Only a 403
                    // changes the result to insufficientAccess.
                    if (statusCode == 500)
                    {
                        log.Error("Internal service error occurred checking in file " + fileid + request, ex);
                    }
                    else if (statusCode == 400)
                    {
                        log.Error("Request parameters are not formatted correctly. File: " + fileid + request, ex);
                        updateStatus = DOCSContext.updateFileReturnStatus.failure;
                    } 
                    else if (statusCode == 403)
                    {
                        log.Error("Forbidden if the user does not have write permission. File: " + fileid + request, ex);
                        // The only path that returns insufficientAccess.
                        updateStatus = DOCSContext.updateFileReturnStatus.insufficientAccess;
                    }
                    else if (statusCode == 404)
                    {
                        log.Error("File ID is not found. File: " + fileid + request, ex);
                        updateStatus = DOCSContext.updateFileReturnStatus.failure;
                    }
                    else
                    {
                        // Unlisted statuses are logged with ex.Status, which is ProtocolError on
                        // this path, not the numeric status.
                        log.Error(ex.Status.ToString() + @" error occurred checking in file " + fileid + request, ex);
                    }
                }
                else
                {
                    throw ex;
                }
                // Every protocol error returns from here. Only non-protocol errors escape through
                // the throw above.
                return updateStatus;
            }
        }

        /// <summary>
        /// Reserves a file for the signed-in account. The body's errorCode "-1" is reported as
        /// alreadyReserved. Under an app link, a 403 gives forbidden and a 404 gives timeout.
        /// Without an app link, those same statuses are thrown to the caller.
        /// </summary>
        public DOCSContext.reserveReturnStatus reserveFile(string fileid)
        {
            string request = null;
            // failure is kept for a 500, an unlisted status and any unknown body code.
            DOCSContext.reserveReturnStatus reserveReturnStatus = DOCSContext.reserveReturnStatus.failure;
            try
            {
                // The "/reserve" action takes the file id from the path, and no request body is
                // written.
                request = _DOCSURL + "/1.1/files/" + fileid + "/reserve";
                Uri httpRequest = new Uri(request.ToString());
                HttpWebRequest httpURI = WebRequest.Create(httpRequest) as HttpWebRequest;
                httpURI.Method = System.Net.WebRequestMethods.Http.Post;
                // No app link headers are sent, so under an app link the reservation is made by
                // the pradmin account from the Authorization header.
                httpURI.Headers.Add("Authorization", _AuthorizationHeader);
                // KeepAlive is off, so each reserve call opens its own connection.
                httpURI.KeepAlive = false;
                // A form content type is declared, though nothing is written to the request
                // stream.
                httpURI.ContentType = "application/x-www-form-urlencoded";
                using (HttpWebResponse result = httpURI.GetResponse() as HttpWebResponse)
                {
                    Stream stream = null;
                    stream = result.GetResponseStream();
                    int statusCode = Convert.ToInt16(result.StatusCode);
                    string responseText = new StreamReader(stream).ReadToEnd();
                    string contentType = result.ContentType;

                    JObject json = JObject.Parse(responseText);
                    string errorCode = (string) json["errorCode"];
                    // Body codes decide the result: "0" is success, "-1" is alreadyReserved, and
                    // any other code is failure with the store's message recorded.
                    if (errorCode == "0")
                    {
                        reserveReturnStatus = DOCSContext.reserveReturnStatus.success;
                        log.Debug("Successfully reserved content item '" + fileid + "'.");
                    } else if (errorCode == "-1")
                    {
                        reserveReturnStatus = DOCSContext.reserveReturnStatus.alreadyReserved;
                        // This logs the message left by an earlier call, because _ErrorMessage is
                        // not refreshed on this branch.
                        log.Warn(_ErrorMessage);
                    }
                    else
                    {
                        _ErrorCode = (string)json["errorCode"];
                        _ErrorMessage = (string)json["errorMessage"];
                        _ErrorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                        log.Warn(@"Unable to reserved content item '" + fileid + @"' against Oracle DOCS " + request + @".  Error: " + _ErrorCode + @" - " + _ErrorMessage);
                        // Unlike the alreadyReserved branch, this one refreshes the error fields
                        // from the reply.
                        reserveReturnStatus = DOCSContext.reserveReturnStatus.failure;
                    }
                }
                return reserveReturnStatus;
            } catch (WebException ex)
            {
                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    int statusCode = Convert.ToInt16(((HttpWebResponse)ex.Response).StatusCode);
                    Stream stream = null;
                    stream = ((HttpWebResponse)ex.Response).GetResponseStream();
                    string responseText = new StreamReader(stream).ReadToEnd();

                    // App link sessions turn 403 and 404 into status values. A direct session
                    // rethrows both, so its callers must catch WebException for them.
                    if (statusCode == 500)
                    {
                        log.Error("Internal service error occurred reserving content item '" + fileid + "', " + request, ex);
                    }
                    else if (statusCode == 403)
                    {
                        // A 403 is absorbed only in app link sessions. A direct session gets the
                        // exception.
                        if (!string.IsNullOrEmpty(_AppLinkTokenHeader) && !string.IsNullOrEmpty(_AppLinkIdHeader))
                        {
                            log.Debug("Forbidden error reserving file: " + fileid + request, ex);
                            reserveReturnStatus = DOCSContext.reserveReturnStatus.forbidden;
                        }
                        else
                        {
                            throw ex;
                        }
                    }
                    else if (statusCode == 404)
                    {
                        if (!string.IsNullOrEmpty(_AppLinkTokenHeader) && !string.IsNullOrEmpty(_AppLinkIdHeader))
                        {
                            log.Debug(ERROR_APPLINK_EXPIRED_MSG + " File: " + fileid + request, ex);
                            // A 404 under an app link counts as expiry and is surfaced as the
                            // timeout status.
                            reserveReturnStatus = DOCSContext.reserveReturnStatus.timeout;
                        }
                        else
                        {
                            throw ex;
                        }
                    }
                    else
                    {
                        // Unlisted statuses are logged and the result stays failure.
                        log.Error(ex.Status.ToString() + " error occurred reserving content item '" + fileid + "', " + request, ex);
                    }
                }
                else
                {
                    // Non-protocol errors always propagate, whatever the session kind.
                    throw ex;
                }
                // Reached for 500, for the app link 403 and 404, and for unlisted statuses.
                return reserveReturnStatus;
            }
        }

        /// <summary>
        /// Only a folder app link defines a top-level folder. A file link or a direct sign-in
        /// returns null, and a later folder listing then falls back to the account root.
        /// </summary>
        public string RetrieveTopLevelFolderID()
        {
            // The item type comes from the app link URL parsed in the constructor. It is "folder"
            // only for a folder link and stays empty in a direct session.
            if (_AppLinkItemType == "folder")
            {
                return _AppLinkItemId;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Builds the view model for the browser from either a single file (a fileview app link) or
        /// a folder page. On failure it returns an empty model with id "-1" and both reserve modes
        /// set to "CHECKOUT", and applinkexpired tells the UI whether the link timed out. The text
        /// arguments are format strings that are filled in here.
        /// </summary>
        public DOCSContext.DisplayFolderItems RetrieveDisplayFolderItems(OracleDOCSServer docs, String folderid, string sortby, string searchText, int offset, int limit, string folderownedbymessage, string folderactionhovertext, string itemversiontext, string itemsizeinmbtext, string itemsizeinkbtext, string itemsizeinbtext, string reservedhovertext, string unreservedtypehovertext, string owneryoutext, string lastupdatedbytext, string createdbytext)
        {

            // _AppLinkItemType starts as an empty string, so this call does not throw in a direct
            // session, where it never equals "fileview".
            if (_AppLinkItemType.Equals("fileview"))
            {
                // The one-argument overload sends the app link headers, so an expired link
                // produces the 404 path that records the expiry code.
                Item item = RetrieveFileItem(_AppLinkItemId);

                if (item == null) {
                    // This relies on RetrieveFileItem having set _ErrorCode to the expired-link
                    // code on its 404 path.
                    bool appLinkExpired = _ErrorCode == DOCSContext.ERROR_APPLINK_EXPIRED_CODE;
                    // Failure page with count 0, id and parentid "-1", type "folder" and both
                    // modes "CHECKOUT". The folder branch builds the same page.
                    return new DOCSContext.DisplayFolderItems(0, "", false, "-1", 0, "", 0, "-1", 0, 0, "folder", appLinkExpired, "CHECKOUT", "CHECKOUT");
                } else
                {

                    // The single file is shown as a one-item folder named after the file, with a
                    // parent of "-1". The reserve modes are worked out against the file's parent
                    // folder, for both the user and the service account.
                    DOCSContext.DisplayFolderItems displayFolderItems = new DOCSContext.DisplayFolderItems(1,
                                                                                                         "",
                                                                                                         false,
                                                                                                         item.parentid,
                                                                                                         0,
                                                                                                         item.name,
                                                                                                         0,
                                                                                                         "-1",
                                                                                                         0,
                                                                                                         1,
                                                                                                         "folder",
                                                                                                         false,
                                                                                                         GetUserReserveMode(_Username, item.parentid, item.ownedbyid), GetUserReserveMode(_PRAdmin, item.parentid, item.ownedbyid));
                    // The file's own type, id and name become the single row, while the container
                    // title above is also the file name.
                    string type = item.type;
                    string id = item.id;
                    string title = item.name;
                    string mimetype = item.mimetype;
                    // A single-file page has no action hover text, because that text is only given
                    // to folder rows.
                    string actionhovertext = "";
                    string description = item.description;
                    int version = item.version;
                    // The version label appears only from version 2 onward. Version 1 shows no
                    // label.
                    string versiontext = item.version > 1 ? String.Format(itemversiontext, item.version) : "";
                    // The size label, reservation marker, hover text and updated text come from
                    // the same helpers as in the folder branch, so both views word them alike.
                    string sizetext = GetSizeText(type, item.size, itemsizeinmbtext, itemsizeinkbtext, itemsizeinbtext);
                    // "me" when the reserver name equals Username, "other" for any other reserver,
                    // and empty otherwise.
                    string reservedby = GetReservedBy(type, item.reservedbyname);
                    // The helper leaves folders with an empty text. On this page the item is
                    // whatever RetrieveFileItem returned.
                    string itemreservedhovertext = GetReservedByHoverText(item, reservedhovertext, owneryoutext, unreservedtypehovertext);
                    // Calls Username.Equals, so the session must have signed in, otherwise this
                    // throws NullReferenceException.
                    string updatedtext = GetUpdatedByText(item, lastupdatedbytext, createdbytext, owneryoutext);
                    // A file counts as locked whenever any reserver id is present, whether the
                    // reserver is this user or someone else.
                    bool islocked = !string.IsNullOrEmpty(item.reservedbyid);
                    // Exactly one row is added, which matches the count and totalresults of 1
                    // given above.
                    displayFolderItems.displayitemlist.Add(new DOCSContext.DisplayItem(type, id, title, actionhovertext, mimetype, description, version, versiontext, sizetext, reservedby, itemreservedhovertext, updatedtext, islocked));
                    return displayFolderItems;
                }

            }
            else
            {

                // An empty folderid means the app link folder when there is one. Otherwise it
                // means the account root.
                string retrieveFolderId = string.IsNullOrEmpty(folderid) ? RetrieveTopLevelFolderID() : folderid;

                // Paging values pass through unchanged. RetrieveFolderItems sends a limit only
                // from 1 to 50 and an offset only when it is 0 or more.
                DOCSContext.FolderItems folderItems = RetrieveFolderItems(retrieveFolderId, sortby, searchText, offset, limit);

                if (folderItems == null)
                {
                    bool appLinkExpired = _ErrorCode == DOCSContext.ERROR_APPLINK_EXPIRED_CODE;
                    return new DOCSContext.DisplayFolderItems(0, "", false, "-1", 0, "", 0, "-1", 0, 0, "folder", appLinkExpired, "CHECKOUT", "CHECKOUT");
                }
                else
                {
                    // The remaining container values are copied one to one into the page model,
                    // except the owner text, which is formatted here.
                    int count = folderItems.count;
                    // {0} in folderownedbymessage receives the owner's display name, which is
                    // empty for the root listing.
                    string ownedbytext = String.Format(folderownedbymessage, folderItems.ownedbyname);
                    bool hasmore = folderItems.hasmore;
                    string id = folderItems.id;
                    int limitRetrieved = folderItems.limit;
                    // "Home" for the account root, otherwise the folder's own name.
                    string containertitle = folderItems.name;
                    int offsetRetrieved = folderItems.offset;
                    // Starting point of the breadcrumb walk. It is empty for the root, so the root
                    // page has no breadcrumbs.
                    string parentid = folderItems.parentid;
                    int size = folderItems.size;
                    int totalresults = folderItems.totalresults;
                    string type = folderItems.type;

                    // Each reserve mode triggers a user lookup and a share lookup, so building one
                    // page costs several extra round trips.
                    string parentUserReserveMode = GetUserReserveMode(_Username, folderItems.id, folderItems.ownedbyid);
                    string parentPRUserReserveMode = GetUserReserveMode(_PRAdmin, folderItems.id, folderItems.ownedbyid);

                    // applinkexpired is false on a successful page. The two reserve modes are
                    // worked out against the folder being listed.
                    DOCSContext.DisplayFolderItems displayFolderItems = new DOCSContext.DisplayFolderItems(count, ownedbytext, hasmore, id, limitRetrieved, containertitle, offsetRetrieved, parentid, size, totalresults, type, false, parentUserReserveMode, parentPRUserReserveMode);

                    foreach (Item item in folderItems.itemlist)
                    {
                        // The container's type and id variables are reused for each row, and the
                        // page model already holds the container values.
                        type = item.type;
                        id = item.id;
                        string title = item.name;
                        string mimetype = item.mimetype;
                        // Only folders get an action hover text. Item types are compared without
                        // regard to case.
                        string actionhovertext = type.ToLower().Equals("folder") ? String.Format(folderactionhovertext, item.name) : "";
                        string description = item.description;
                        int version = item.version;
                        // For example, with itemversiontext "v{0}", version 3 gives "v3", and
                        // versions 0 and 1 give an empty label.
                        string versiontext = item.version > 1 ? String.Format(itemversiontext, item.version) : "";
                        // Folder rows get an empty size text, because GetSizeText only formats
                        // items typed "file".
                        string sizetext = GetSizeText(type, item.size, itemsizeinmbtext, itemsizeinkbtext, itemsizeinbtext);
                        string reservedby = GetReservedBy(type, item.reservedbyname);
                        string itemreservedhovertext = GetReservedByHoverText(item, reservedhovertext, owneryoutext, unreservedtypehovertext);
                        string updatedtext = GetUpdatedByText(item, lastupdatedbytext, createdbytext, owneryoutext);
                        bool islocked = !string.IsNullOrEmpty(item.reservedbyid);
                        // Rows keep the order of the listing's items array, which follows the
                        // requested sortby.
                        displayFolderItems.displayitemlist.Add(new DOCSContext.DisplayItem(type, id, title, actionhovertext, mimetype, description, version, versiontext, sizetext, reservedby, itemreservedhovertext, updatedtext, islocked));
                    }

                    // Recursive reconstruction of breadcrumb trail from folderItem.parentid.  This is necessary as Oracle Documents Cloud does not provide breadcrumbing
                    // via the RetrieveFolderItems interface.
                    AddParentBreadcrumbs(parentid, displayFolderItems.displaybreadcrumblist);

                    // The breadcrumb list has been filled in place by AddParentBreadcrumbs before
                    // the page is returned.
                    return displayFolderItems;
                }
            }
        }

        /// <summary>
        /// Walks up through parentid, one folder listing per level, and appends each ancestor so
        /// that the nearest one comes first. The walk stops when a folder reports an empty
        /// parentid.
        /// </summary>
        public List<DOCSContext.DisplayBreadcrumbList> AddParentBreadcrumbs(string parentFolderId, List<DOCSContext.DisplayBreadcrumbList> breadcrumbTrailList)
        {
            // An empty or null id ends the walk at once, and the list comes back as it was passed
            // in.
            if (!string.IsNullOrEmpty(parentFolderId))
            {
                // "self" stands for the account root, which is fetched through the empty-id
                // listing path.
                string useFolderId = parentFolderId == "self" ? "" : parentFolderId;
                // Passing -1 for both offset and limit leaves the paging parameters out of the
                // request, so the store's default paging applies.
                DOCSContext.FolderItems parentFolder = this.RetrieveFolderItems(useFolderId, "modifiedTime:desc", "", -1, -1);
                if (parentFolder == null)
                {
                    // A failed lookup stops the walk, and the steps gathered so far are kept.
                    return breadcrumbTrailList;
                }
                // Example: a page inside folder C, whose parent is B, whose parent is A, whose
                // parent is empty. The walk starts at B and gives the list B, A. For parent "self"
                // it adds one root step with an empty id and the title "Home".
                breadcrumbTrailList.Add(new DOCSContext.DisplayBreadcrumbList(parentFolder.id, parentFolder.parentid, parentFolder.name));
                if (!string.IsNullOrEmpty(parentFolder.parentid))
                {
                    // Each level costs one folder listing request, so a folder nested N levels
                    // deep makes N listing calls per page.
                    AddParentBreadcrumbs(parentFolder.parentid, breadcrumbTrailList);
                }
            }
            // The same list object that was passed in is returned, so the return value and the
            // argument always refer to one list.
            return breadcrumbTrailList;
        }

        /// <summary>
        /// Builds the "updated by" or "created by" line. Version 1 items use the creation time and
        /// creator, and later versions use the modification time and modifier. When the name
        /// matches the signed-in username, the lower-cased "you" text is used instead. Dates are
        /// always formatted as dd/MM/yyyy.
        /// </summary>
        protected string GetUpdatedByText(Item folderItem, string lastupdatedbytext, string createdbytext, string owneryoutext)
        {
            // An empty string comes back when neither branch finds a name to show.
            string updatedByText = "";
            // Listing folders carry version 0 and so always take the created-by branch. Both
            // branches call Username.Equals, which needs a successful sign-in.
            if(folderItem.version > 1)
            {
                // Username is compared with a display name, so the "you" wording needs the two
                // strings to match exactly.
                if (Username.Equals(folderItem.modifiedbyname))
                {
                    // {0} receives the date and {1} the name or the lower-cased "you" text. The
                    // '/' in the pattern is the current culture's date separator, so a culture
                    // that uses '.' prints dots.
                    updatedByText = String.Format(lastupdatedbytext, folderItem.modifiedtime.ToString("dd/MM/yyyy"), owneryoutext.ToLower());
                }
                else if (!string.IsNullOrEmpty(folderItem.modifiedbyname))
                {
                    updatedByText = String.Format(lastupdatedbytext, folderItem.modifiedtime.ToString("dd/MM/yyyy"), folderItem.modifiedbyname);
                }
            }
            else
            {
                // The created-by branch matches Username against the creator's display name and
                // formats the creation time.
                if (Username.Equals(folderItem.createdbyname))
                {
                    updatedByText = String.Format(createdbytext, folderItem.createdtime.ToString("dd/MM/yyyy"), owneryoutext.ToLower());
                }
                else if (!string.IsNullOrEmpty(folderItem.modifiedbyname))
                {
                    updatedByText = String.Format(createdbytext, folderItem.createdtime.ToString("dd/MM/yyyy"), folderItem.createdbyname);
                }
            }
            // The text is returned already formatted, ready for DisplayItem.updatedtext.
            return updatedByText;
        }

        /// <summary>
        /// Builds the reservation hover text, for files only. It names the reserver (or "you") with
        /// the date, and uses the unreserved text when no reserver id exists. Folders get an empty
        /// string.
        /// </summary>
        protected string GetReservedByHoverText(Item folderItem, string reservedhovertext, string owneryoutext, string unreservedtypehovertext)
        {
            string reservedByHoverText = "";
            // The type comparison ignores case, so "File" and "FILE" also get hover text.
            if(folderItem.type.ToLower().Equals("file"))
            {
                // Here {0} is the reserver or the "you" text, used without lower-casing, and {1}
                // is the reservation date. That is the reverse of the argument order in
                // GetUpdatedByText.
                if (Username.Equals(folderItem.reservedbyname))
                {
                    reservedByHoverText = String.Format(reservedhovertext, owneryoutext, folderItem.reservationdate.ToString("dd/MM/yyyy"));
                } else if (!string.IsNullOrEmpty(folderItem.reservedbyname)) {
                    reservedByHoverText = String.Format(reservedhovertext, folderItem.reservedbyname, folderItem.reservationdate.ToString("dd/MM/yyyy"));
                } else if (string.IsNullOrEmpty(folderItem.reservedbyid)) {
                    // A file with a reserver id but no reserver name matches none of these
                    // branches and gets an empty hover text.
                    reservedByHoverText = unreservedtypehovertext;
                }
            }
            return reservedByHoverText;
        }

        /// <summary>
        /// Returns "me" for a file reserved by the signed-in user, "other" for a file reserved by
        /// anyone else, and an empty string for unreserved files and for folders.
        /// </summary>
        protected string GetReservedBy(string itemtype, string reservedbyname)
        {
            string reservedBy = "";
            // Folders and other types always give an empty marker.
            if (itemtype.ToLower().Equals("file"))
            {
                // Username.Equals(null) is false, so an unreserved file moves on to the empty-name
                // test and gives an empty string.
                if (Username.Equals(reservedbyname))
                {
                    reservedBy = "me";
                }
                else if (!string.IsNullOrEmpty(reservedbyname))
                {
                    reservedBy = "other";
                }
            }
            return reservedBy;
        }

        /// <summary>
        /// Picks the unit by thresholds. Above 1048576 bytes uses the MB text, above 1024 bytes
        /// uses the KB text, and anything else uses bytes. The division is integer division, so
        /// 3,000,000 bytes shows as 2 and 1,536 bytes shows as 1. Exactly 1024 bytes is still shown
        /// in bytes.
        /// </summary>
        protected string GetSizeText(string itemtype, int itemsize, string itemsizeinmbtext, string itemsizeinkbtext, string itemsizeinbtext)
        {
            string sizeText = "";
            // Only items typed "file", in any case, get a size label, and folders return an empty
            // string.
            if (itemtype.ToLower().Equals("file"))
            {
                // The comparisons are strict, so exactly 1048576 bytes is shown in KB, as 1024.
                if (itemsize > 1048576)
                {
                    double displaysize = itemsize / 1048576;
                    // ToString("0") prints a whole number. For example, 5,242,880 bytes give 5,
                    // and with itemsizeinmbtext "{0} MB" that becomes "5 MB".
                    sizeText = String.Format(itemsizeinmbtext, displaysize.ToString("0"));
                }
                else if (itemsize > 1024)
                {
                    double displaysize = itemsize / 1024;
                    sizeText = String.Format(itemsizeinkbtext, displaysize.ToString("0"));
                }
                else
                {
                    // Sizes up to 1024 bytes, including 0, are shown as the raw byte count.
                    double displaysize = itemsize;
                    sizeText = String.Format(itemsizeinbtext, displaysize.ToString("0"));
                }
            }
            return sizeText;
        }

        /// <summary>
        /// Lists one page of a folder. An empty folderid lists the account root, where the reply
        /// has no folder metadata of its own, so the container is named "Home" and given type
        /// "folder". It returns null on a reported or HTTP failure.
        /// </summary>
        public DOCSContext.FolderItems RetrieveFolderItems(String folderid, string sortby, string searchText, int offset, int limit)
        {
            string request = null;
            string cultureInfo = "en-US";
            // Children are added to the returned FolderItems, so this local list is not where they
            // end up.
            List<Item> folderItems = new List<Item>();

            try
            {
                // A null or empty id selects the account root's items endpoint.
                if (string.IsNullOrEmpty(folderid))
                {
                    request = _DOCSURL + "/1.1/folders/items";
                }
                else
                {
                    request = _DOCSURL + "/1.1/folders/" + folderid + "/items";
                }
                // sortby and searchText are added to the URL unencoded, so callers must pass
                // values that are valid in a query string.
                request = request + "?orderby=" + sortby;
                if (!string.IsNullOrEmpty(searchText))
                {
                    request = request + "&filterName=" + searchText;
                }
                // A limit is sent only when it falls between 1 and 50. Any other value leaves it
                // out and lets the store choose.
                if (limit > 0 && limit <= 50)
                {
                    // Example: sortby "name:asc", searchText "rep", limit 20 and offset 0 give
                    // "…/items?orderby=name:asc&filterName=rep&limit=20&offset=0".
                    request = request + "&limit=" + limit.ToString();
                }
                // An offset of 0 or more is sent, and a negative offset is left out.
                if (offset >= 0)
                {
                    // AddParentBreadcrumbs passes -1 here, so its requests carry no offset.
                    request = request + "&offset=" + offset.ToString();
                }
                // The full request URL is logged at debug level, which includes any search text.
                log.Debug("retrieveFolderItems request: " + request);
                Uri httpRequest = new Uri(request.ToString());
                HttpWebRequest httpURI = WebRequest.Create(httpRequest) as HttpWebRequest;
                httpURI.Method = "GET";
                httpURI.ContentType = "text/xml";
                httpURI.Headers.Add("Authorization", _AuthorizationHeader);
                // App link headers are sent here, so a folder listing under an expired link
                // reaches the 404 branch below.
                if (!string.IsNullOrEmpty(_AppLinkTokenHeader) && !string.IsNullOrEmpty(_AppLinkIdHeader))
                {
                    httpURI.Headers.Add("accessToken", _AppLinkTokenHeader);
                    httpURI.Headers.Add("appLinkID", _AppLinkIdHeader);
                }
                httpURI.Accept = "application/json";
                using (HttpWebResponse result = httpURI.GetResponse() as HttpWebResponse)
                {
                    Stream stream = null;
                    stream = result.GetResponseStream();
                    int statusCode = Convert.ToInt16(result.StatusCode);
                    string responseText = new StreamReader(stream).ReadToEnd();
                    string contentType = result.ContentType;

                    JObject json = JObject.Parse(responseText);
                    string errorCode = (string)json["errorCode"];
                    // As elsewhere, success is the body's errorCode "0". A missing code makes the
                    // cast give null and takes the failure branch.
                    if (errorCode == "0")
                    {
                        Int32 count;
                        string createdbyid;
                        string createdbyname;
                        DateTime createdtime;
                        bool hasmore;
                        string id;
                        int limitRetrieved;
                        string modifiedbyid;
                        string modifiedbyname;
                        DateTime modifiedtime;
                        string name;
                        int offsetRetrieved;
                        string ownedbyid;
                        string ownedbyname;
                        string parentid;
                        int size;
                        int totalresults;
                        string type;
                        string description;

                        // The root listing reports its size as "count", while a named folder
                        // reports "childItemsCount".
                        count = string.IsNullOrEmpty(folderid) ? (Int32)json["count"] : (Int32)json["childItemsCount"];
                        // These defaults describe the root listing. The block for a named folder
                        // overwrites most of them.
                        createdbyid = "";
                        createdbyname = "";
                        createdtime = DateTime.MinValue;
                        // hasMore comes back as the string "1" for true, and any other value means
                        // false.
                        hasmore = ((string)json["hasMore"]).Equals("1") ? true : false;
                        id = "";
                        limitRetrieved = limit;
                        modifiedbyid = "";
                        modifiedbyname = "";
                        modifiedtime = DateTime.MinValue;
                        // The root reply has no name of its own, so "Home" is used, and that is
                        // also the title the breadcrumb walk shows for "self".
                        name = "Home";
                        offsetRetrieved = -1;
                        // A missing totalResults makes the Int32 conversion throw, and that
                        // exception is not caught here.
                        totalresults = (Int32)json["totalResults"];
                        type = "folder";
                        size = -1;
                        // For the root, the owner id comes from ownerFolderID. A named folder
                        // replaces it with ownedBy.id below.
                        ownedbyid = (string)json["ownerFolderID"];
                        ownedbyname = "";
                        parentid = "";
                        description = "";
                        // Only a named folder's reply carries its own metadata, so these reads are
                        // skipped for the root.
                        if (!string.IsNullOrEmpty(folderid))
                        {
                            // The folder's own id, name and type replace the "Home" placeholders.
                            id = (string)json["id"];
                            name = (string)json["name"];
                            type = (string)json["type"];
                            createdbyid = (string)json["createdBy"]["id"];
                            createdbyname = (string)json["createdBy"]["displayName"];
                            createdtime = DateTime.Parse((string)json["createdTime"], new CultureInfo(cultureInfo, false));
                            modifiedbyid = (string)json["modifiedBy"]["id"];
                            modifiedbyname = (string)json["modifiedBy"]["displayName"];
                            modifiedtime = DateTime.Parse((string)json["modifiedTime"], new CultureInfo(cultureInfo, false));
                            ownedbyid = (string)json["ownedBy"]["id"];
                            ownedbyname = (string)json["ownedBy"]["displayName"];
                            parentid = (string)json["parentID"];
                            // A named folder's size replaces the root's -1.
                            size = (int)json["size"];
                        }

                        // The limit and offset that were requested are stored, not values from the
                        // reply, so -1 is recorded when they were left out.
                        DOCSContext.FolderItems outputFolderItems = new DOCSContext.FolderItems(count, createdbyid, createdbyname, createdtime, hasmore, id, limit, modifiedbyid, modifiedbyname, modifiedtime, name, offset, ownedbyid, ownedbyname, parentid, size, totalresults, type);
                        log.Debug("Folder " + id + " items retrieved.");

                        // Items are parsed only when count is above zero. With a count of 0, the
                        // "items" array is never read.
                        if (count > 0)
                        {
                            // The cast throws when "items" is missing or is not an array, even
                            // though count is above zero.
                            JArray items = (JArray)json["items"];
                            foreach (JToken item in items)
                            {
                                // Each element is cast to JObject, so a non-object element throws
                                // InvalidCastException.
                                JObject child = (JObject)item;
                                type = (string)child["type"];
                                id = (string)child["id"];
                                parentid = (string)child["parentID"];
                                name = (string)child["name"];
                                ownedbyid = (string)child["ownedBy"]["id"];
                                ownedbyname = (string)child["ownedBy"]["displayName"];
                                createdbyid = (string)child["createdBy"]["id"];
                                createdbyname = (string)child["createdBy"]["displayName"];
                                modifiedbyid = (string)child["modifiedBy"]["id"];
                                modifiedbyname = (string)child["modifiedBy"]["displayName"];
                                createdtime = DateTime.Parse((string)child["createdTime"], new CultureInfo(cultureInfo, false));
                                modifiedtime = DateTime.Parse((string)child["modifiedTime"], new CultureInfo(cultureInfo, false));
                                // The same variables are reused for every child, so each child's
                                // value replaces the previous one before the Item is built.
                                size = (int)child["size"];
                                // Folders have no version or MIME type in the reply. They get 0
                                // and an empty string, and that 0 keeps folders out of the
                                // "updated by" branch, which starts at version 2.
                                int version = type.Equals("folder") ? 0 : (int)child["version"];
                                string mimetype = type.Equals("folder") ? "" : (string)child["mimeType"];
                                // Reservation values are reset for each child, so one child's
                                // reservation cannot carry into the next.
                                DateTime reservationtime = DateTime.MinValue;
                                string  reservedbyid = "";
                                string reservedbyname = "";
                                // The container's description is read first, and the child's own
                                // value then replaces it. A child without a description key gets
                                // null, because casting a missing token to string yields null.
                                description = (string)json["description"];
                                // The reservation fields are missing on unreserved items. The
                                // NullReferenceException from indexing them is swallowed, and the
                                // defaults are kept.
                                try
                                {
                                    // Same pattern as in RetrieveFileItem: a missing reservedBy
                                    // object throws when indexed, and the defaults above stay.
                                    reservedbyid = (string)child["reservedBy"]["id"];
                                    reservedbyname = (string)child["reservedBy"]["displayName"];
                                    reservationtime = DateTime.Parse((string)child["reservationTime"], new CultureInfo(cultureInfo, false));
                                } catch (NullReferenceException) 
                                {
                                }
                                try
                                {
                                    description = (string)child["description"];
                                }
                                catch (NullReferenceException)
                                {
                                }
                                // Children are appended in the order of the reply's items array.
                                outputFolderItems.itemlist.Add(new Item(type, id, parentid, name, ownedbyid, ownedbyname, createdbyid, createdbyname, modifiedbyid, modifiedbyname, createdtime, modifiedtime, version, size, mimetype, reservedbyid, reservedbyname, reservationtime, description));
                                log.Debug("Added " + type + " '" + id + "' to folder " + outputFolderItems.name + ".");
                            }
                        }

                        return outputFolderItems;
                    }
                    else
                    {
                        // The store's code and message are kept, and null is returned to
                        // RetrieveDisplayFolderItems, which then builds the failure page.
                        _ErrorCode = (string)json["errorCode"];
                        _ErrorMessage = (string)json["errorMessage"];
                        _ErrorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                        log.Warn(@"Unable to retrieve folder item " + folderid + @" against Oracle DOCS " + request + @".  Error: " + _ErrorCode + @" - " + _ErrorMessage);
                        return null;
                    }
                }
            } catch (WebException ex)
            {
                // Each protocol status is logged, and the method then returns null. Only the app
                // link 404 updates the error fields.
                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    int statusCode = Convert.ToInt16(((HttpWebResponse)ex.Response).StatusCode);
                    Stream stream = null;
                    stream = ((HttpWebResponse)ex.Response).GetResponseStream();
                    string responseText = new StreamReader(stream).ReadToEnd();

                    // A 500, 400, 403 or unlisted status is logged only, so the page built
                    // afterwards reports applinkexpired from whatever _ErrorCode already holds.
                    if (statusCode == 500)
                    {
                        log.Error("Internal service error occurred retrieving folder " + folderid + request, ex);
                    }
                    else if (statusCode == 400)
                    {
                        log.Error("Request parameters are not formatted correctly. Folder: " + folderid + request, ex);
                    }
                    else if (statusCode == 403)
                    {
                        log.Error("Forbidden if the user does not have write permission. Folder: " + folderid + request, ex);
                    }
                    else if (statusCode == 404)
                    {
                        // A 404 inside an app link session is recorded as link expiry, for the
                        // same check that RetrieveFileItem feeds.
                        if (!string.IsNullOrEmpty(_AppLinkTokenHeader) && !string.IsNullOrEmpty(_AppLinkIdHeader))
                        {
                            log.Debug(ERROR_APPLINK_EXPIRED_MSG + " Folder: " + folderid + request, ex);
                            _ErrorCode = ERROR_APPLINK_EXPIRED_CODE;
                            _ErrorMessage = ERROR_APPLINK_EXPIRED_MSG;
                            _ErrorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                        }
                        else
                        {
                            log.Error("Item ID is not found. Folder: " + folderid + request, ex);
                        }
                    }
                    else
                    {
                        log.Error(ex.Status.ToString() + @" error occurred retrieving folder " + folderid + request, ex);
                    }
                    // Every protocol error returns null from here.
                    return null;
                }
                else
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Reads the member list of a shared folder. currentOnly is sent as an explicit true or
        /// false. It returns null on failure, and a 403 is logged at debug level because callers
        /// treat no access as no role.
        /// </summary>
        public DOCSContext.SharedFolderUsers RetrieveSharedFolderUsers(String folderid, Boolean currentOnly)
        {
            string request = null;
            try
            {
                // The share endpoint is addressed by folder id, and the id is appended unencoded.
                request = _DOCSURL + "/1.1/shares/" + folderid + "/items";
                // currentOnly is always sent explicitly. GetUserShareRole passes false.
                request = currentOnly == true ? request + "?currentOnly=true" : request + "?currentOnly=false";
                log.Debug("retrieveSharedFolderUsers request: " + request);
                Uri httpRequest = new Uri(request.ToString());
                HttpWebRequest httpURI = WebRequest.Create(httpRequest) as HttpWebRequest;
                httpURI.Method = "GET";
                httpURI.ContentType = "text/xml";
                // No app link headers are added, so the request runs with the Authorization
                // header's account alone.
                httpURI.Headers.Add("Authorization", _AuthorizationHeader);
                httpURI.Accept = "application/json";
                using (HttpWebResponse result = httpURI.GetResponse() as HttpWebResponse)
                {
                    Stream stream = null;
                    stream = result.GetResponseStream();
                    int statusCode = Convert.ToInt16(result.StatusCode);
                    string responseText = new StreamReader(stream).ReadToEnd();
                    string contentType = result.ContentType;

                    JObject json = JObject.Parse(responseText);
                    string errorCode = (string)json["errorCode"];
                    if (errorCode == "0")
                    {
                        Int32 count;
                        string id;
                        string type;

                        // The Int32 conversion of count throws when the key is missing, and that
                        // exception is not caught.
                        count = (Int32)json["count"];
                        id = (string)json["id"];
                        type = (string)json["type"];

                        DOCSContext.SharedFolderUsers sharedFolderUsers = new DOCSContext.SharedFolderUsers(count, id, type);
                        log.Debug("Share for folderid " + id + " retrieved.");

                        // Members are read only when count is above zero, so a zero count leaves
                        // the list empty even if items were present.
                        if (count > 0)
                        {
                            JArray items = (JArray)json["items"];
                            foreach (JToken item in items)
                            {
                                JObject child = (JObject)item;
                                // The type variable is reused for each entry's own type, which
                                // replaces the share list's type read above.
                                type = (string)child["type"];
                                string role = (string)child["role"];
                                // An entry without a user object makes these lookups throw
                                // NullReferenceException, and that is not caught here.
                                string userid = (string)child["user"]["id"];
                                string userdisplayname = (string)child["user"]["displayName"];
                                string usertype = (string)child["user"]["type"];

                                // Arguments go in the order type, role, user id, user type,
                                // display name, which matches the SharedFolderUserItem
                                // constructor.
                                sharedFolderUsers.sharedfolderuseritemlist.Add(new SharedFolderUserItem(type, role, userid, usertype, userdisplayname));
                                log.Debug("Added " + usertype + " '" + userid + "', role " + role + " to folder " + sharedFolderUsers.id + ".");
                            }
                        }

                        return sharedFolderUsers;
                    }
                    else
                    {
                        // The store's reply code and message are recorded before null is returned.
                        _ErrorCode = (string)json["errorCode"];
                        _ErrorMessage = (string)json["errorMessage"];
                        _ErrorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                        log.Warn(@"Unable to retrieve share for folder item " + folderid + @" against Oracle DOCS " + request + @".  Error: " + _ErrorCode + @" - " + _ErrorMessage);
                        return null;
                    }
                }
            }
            catch (WebException ex)
            {
                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    int statusCode = Convert.ToInt16(((HttpWebResponse)ex.Response).StatusCode);
                    Stream stream = null;
                    stream = ((HttpWebResponse)ex.Response).GetResponseStream();
                    string responseText = new StreamReader(stream).ReadToEnd();

                    // Apart from the 403, every protocol status is logged as an error, and each
                    // one returns null.
                    if (statusCode == 500)
                    {
                        log.Error("Internal service error occurred retrieving share for folder " + folderid + request, ex);
                    }
                    else if (statusCode == 403)
                    {
                        // The log names the service account when there is one, because an app link
                        // session makes this request with that account's credentials.
                        string user = !string.IsNullOrEmpty(_PRAdmin) ? _PRAdmin : _Username;
                        log.Debug("User " + user + "doesn't have permission to access shared folder, folderid: " + folderid, ex);
                    }
                    else
                    {
                        log.Error(ex.Status.ToString() + @" error occurred retrieving share folder " + folderid + request, ex);
                    }
                    // GetUserShareRole treats null as no membership and returns an empty role.
                    return null;
                }
                else
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Looks up users by email through the account behind the Authorization header. The address
        /// is added to the URL unencoded. It returns null on failure and an empty list when nothing
        /// matches.
        /// </summary>
        public DOCSContext.Users RetrieveUsersByEmail(string emailAddress)
        {
            string request = null;
            try
            {
                // The email address is appended to the query unencoded.
                request = _DOCSURL + "/1.1/users/search/items?email=" + emailAddress;
                log.Debug("retrieveUsersByEmail request: " + request);
                Uri httpRequest = new Uri(request.ToString());
                HttpWebRequest httpURI = WebRequest.Create(httpRequest) as HttpWebRequest;
                httpURI.Method = "GET";
                httpURI.ContentType = "text/xml";
                // No app link headers are sent, so the search runs with the Authorization header's
                // account.
                httpURI.Headers.Add("Authorization", _AuthorizationHeader);
                httpURI.Accept = "application/json";
                using (HttpWebResponse result = httpURI.GetResponse() as HttpWebResponse)
                {
                    Stream stream = null;
                    stream = result.GetResponseStream();
                    int statusCode = Convert.ToInt16(result.StatusCode);
                    string responseText = new StreamReader(stream).ReadToEnd();
                    string contentType = result.ContentType;

                    JObject json = JObject.Parse(responseText);
                    string errorCode = (string)json["errorCode"];
                    if (errorCode == "0")
                    {
                        // The explicit conversion throws when count is missing, and that is not
                        // caught here.
                        int count = (Int32)json["count"];

                        DOCSContext.Users users = new DOCSContext.Users(count);
                        log.Debug("Users by Email created.");

                        // With a count of 0 the list stays empty, and GetUserShareRole then
                        // returns no role.
                        if (count > 0)
                        {
                            JArray items = (JArray)json["items"];
                            foreach (JToken item in items)
                            {
                                JObject child = (JObject)item;
                                string id = (string)child["id"];
                                string displayname = (string)child["displayName"];
                                string type = (string)child["type"];

                                // UserItem takes id, type and display name in that order, so type
                                // comes before the display name here.
                                users.useritemlist.Add(new UserItem(id, type, displayname));
                                log.Debug("Added " + type + " '" + id + "', displayName " + displayname + " to list.");
                            }
                        }

                        return users;
                    }
                    else
                    {
                        // The reply's code and message are recorded before null is returned.
                        _ErrorCode = (string)json["errorCode"];
                        _ErrorMessage = (string)json["errorMessage"];
                        _ErrorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                        log.Warn(@"Unable to retrieve users for email address " + emailAddress + @" against Oracle DOCS " + request + @".  Error: " + _ErrorCode + @" - " + _ErrorMessage);
                        return null;
                    }
                }
            }
            catch (WebException ex)
            {
                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    int statusCode = Convert.ToInt16(((HttpWebResponse)ex.Response).StatusCode);
                    Stream stream = null;
                    stream = ((HttpWebResponse)ex.Response).GetResponseStream();
                    string responseText = new StreamReader(stream).ReadToEnd();

                    // A 500 is logged with its own message. Any other protocol status gets a
                    // generic one, and both return null.
                    if (statusCode == 500)
                    {
                        log.Error("Internal service error occurred retrieving users for email address " + emailAddress + request, ex);
                    }
                    else
                    {
                        log.Error(ex.Status.ToString() + @" error occurred retrieving users for email address " + emailAddress + request, ex);
                    }
                    // Every protocol error returns null, and non-protocol errors are rethrown
                    // below.
                    return null;
                }
                else
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Releases a reservation held by the given reserver id. The body codes "-50" and "-97"
        /// both map to notReservedByUser, and "-1" maps to alreadyUnreserved. HTTP errors leave the
        /// status as failure, and only non-protocol errors throw.
        /// </summary>
        public DOCSContext.reserveReturnStatus unreserveFile(string fileid, string reservedbyid)
        {
            string request = null;
            // failure remains the result for unknown body codes and for every protocol error.
            DOCSContext.reserveReturnStatus reserveReturnStatus = DOCSContext.reserveReturnStatus.failure;
            try
            {
                // The reserver id is passed as the fReservedBy query value, unencoded.
                request = _DOCSURL + "/1.1/files/" + fileid + "/unreserve?fReservedBy=" + reservedbyid;
                Uri httpRequest = new Uri(request.ToString());
                HttpWebRequest httpURI = WebRequest.Create(httpRequest) as HttpWebRequest;
                httpURI.Method = System.Net.WebRequestMethods.Http.Post;
                // No app link headers are sent, so the unreserve runs as the Authorization
                // header's account, and KeepAlive is off as in reserveFile.
                httpURI.Headers.Add("Authorization", _AuthorizationHeader);
                httpURI.KeepAlive = false;
                httpURI.ContentType = "application/x-www-form-urlencoded";
                using (HttpWebResponse result = httpURI.GetResponse() as HttpWebResponse)
                {
                    Stream stream = null;
                    stream = result.GetResponseStream();
                    int statusCode = Convert.ToInt16(result.StatusCode);
                    string responseText = new StreamReader(stream).ReadToEnd();
                    string contentType = result.ContentType;

                    JObject json = JObject.Parse(responseText);
                    string errorCode = (string)json["errorCode"];
                    // Body codes decide the result. Only an unknown non-zero code refreshes the
                    // error fields.
                    if (errorCode == "0")
                    {
                        reserveReturnStatus = DOCSContext.reserveReturnStatus.success;
                        log.Debug("Successfully unreserved content item '" + fileid + "'.");
                    } else if (errorCode == "-50") {
                        // Two different body codes both map to notReservedByUser, so callers
                        // cannot tell them apart from the result.
                        reserveReturnStatus = DOCSContext.reserveReturnStatus.notReservedByUser;
                        log.Warn(_ErrorMessage);
                    } else if (errorCode == "-97") {
                        reserveReturnStatus = DOCSContext.reserveReturnStatus.notReservedByUser;
                        log.Warn(_ErrorMessage);
                    } else if (errorCode == "-1")
                    {
                        reserveReturnStatus = DOCSContext.reserveReturnStatus.alreadyUnreserved;
                        log.Warn(_ErrorMessage);
                    } else
                    {
                        // The store's code and message are recorded only for codes outside the
                        // known set.
                        _ErrorCode = (string)json["errorCode"];
                        _ErrorMessage = (string)json["errorMessage"];
                        _ErrorMethod = MethodBase.GetCurrentMethod().DeclaringType.ToString();
                        log.Warn(@"Unable to unreserved content item '" + fileid + @"' against Oracle DOCS " + request + @".  Error: " + _ErrorCode + @" - " + _ErrorMessage);
                        reserveReturnStatus = DOCSContext.reserveReturnStatus.failure;
                    }
                }
                return reserveReturnStatus;
            }
            catch (WebException ex)
            {
                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    int statusCode = Convert.ToInt16(((HttpWebResponse)ex.Response).StatusCode);
                    Stream stream = null;
                    stream = ((HttpWebResponse)ex.Response).GetResponseStream();
                    string responseText = new StreamReader(stream).ReadToEnd();

                    // Neither a 500 nor any other status changes the result, so every protocol
                    // error returns failure.
                    if (statusCode == 500)
                    {
                        log.Error("Internal service error occurred unreserving content item '" + fileid + "', " + request, ex);
                    }
                    else
                    {
                        log.Error(ex.Status.ToString() + " error occurred unreserving content item '" + fileid + "', " + request, ex);
                    }
                }
                else
                {
                    throw ex;
                }
                // Reached only after a protocol error. Non-protocol errors were rethrown above.
                return reserveReturnStatus;
            }
        }

        /// <summary>
        /// Builds a multipart body with one part named "primaryFile". When no filename is given,
        /// the part is called "file". The content bytes are written as they are between the UTF-8
        /// header and the closing boundary, and the whole body is returned as a single array for
        /// ContentLength.
        /// </summary>
        private static byte[] postDataForUploadDocument(string boundary, string filename, string contextType, byte[] content)
        {
            // The body is assembled in a memory stream and then copied into one array.
            Stream postData = new MemoryStream();
            // Example: with boundary "----------X" and filename "a.txt", the header is "--", then
            // the boundary, CRLF, the Content-Disposition line naming primaryFile and "a.txt", and
            // then a blank line before the bytes. No part Content-Type line is written.
            string fileHeader = $"--{boundary}\r\nContent-Disposition: form-data; name=\"primaryFile\"; filename=\"{filename ?? "file"}\";\r\n\r\n";
            postData.Write(System.Text.Encoding.UTF8.GetBytes(fileHeader), 0, System.Text.Encoding.UTF8.GetBytes(fileHeader).Length);
            // A null content array throws NullReferenceException here, before any request is made.
            postData.Write(content, 0, content.Length);
            // The closing delimiter is the boundary with "--" after it, preceded by CRLF so that
            // the file bytes end before it.
            string footer = "\r\n--" + boundary + "--\r\n";
            postData.Write(System.Text.Encoding.UTF8.GetBytes(footer), 0, System.Text.Encoding.UTF8.GetBytes(footer).Length);
            // The position is reset to 0 so that the Read below copies from the start of the body.
            postData.Position = 0;
            var tempBuffer = new byte[postData.Length];
            // A MemoryStream returns all remaining bytes in one Read, so this single call fills
            // the whole array.
            postData.Read(tempBuffer, 0, tempBuffer.Length);
            postData.Close();
            return tempBuffer;
        }

        /// <summary>
        /// Maps a sort name to the store's orderby value. Unknown or null names fall through to
        /// "name:asc".
        /// </summary>
        public static string searchSortByFilterFromString(string sortBy)
        {
            // The match is case-sensitive, so "lastupdated" and "NameAscending" both fall through
            // to "name:asc".
            switch(sortBy) {
                case "FirstUpdated":
                    return "modifiedTime:asc";
                case "LastUpdated":
                    return "modifiedTime:desc";
                case "NameDecending":
                    return "name:desc";
                default:
                    return "name:asc";
            }
        }

        /// <summary>
        /// Works out a user's role on a folder. It returns "owner" when the first user matched by
        /// email is the folder owner, or when the session has no service account and the owner is
        /// reported as "self". Otherwise it looks the user up in the folder's share list. It
        /// returns an empty string when the user, the share list or the membership cannot be found.
        /// </summary>
        private string GetUserShareRole(string useremail, string folderid, string ownerid)
        {
            // An empty role stays the result whenever a lookup fails or finds no match.
            string role = "";
            // Each call makes a user search, and non-owners also need a share listing, so one role
            // costs up to two requests.
            Users s = RetrieveUsersByEmail(useremail);
            if (s != null)
            {
                // A null result or a zero count ends here with an empty role, and no share lookup
                // is made.
                if (s.count > 0)
                {
                    // Only the first match from the email search is used.
                    string userid = s.useritemlist.First().Id;
                    // The "self" owner id counts as ownership only when _PRAdmin is null, that is,
                    // in a direct session.
                    if (userid == ownerid || (_PRAdmin == null && ownerid == "self"))
                    {
                        role = DOCSContext.MEMBER_ROLE_OWNER;
                    }
                    else
                    {
                        // The share list is fetched with currentOnly false.
                        DOCSContext.SharedFolderUsers su = RetrieveSharedFolderUsers(folderid, false);
                        if (su != null)
                        {
                            // The list is searched only when the share reply reported members.
                            if (su.count > 0)
                            {
                                foreach (DOCSContext.SharedFolderUserItem sufi in su.sharedfolderuseritemlist)
                                {
                                    // The first entry whose user id matches wins, and its role is
                                    // returned as it stands.
                                    if (sufi.user.Id == userid)
                                    {
                                        role = sufi.role;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Returns "owner", a share role string or an empty string, and GetUserReserveMode maps
            // each of these to a mode.
            return role;
        }

        /// <summary>
        /// Maps a share role to an access mode. Owner, manager and contributor give "CHECKOUT",
        /// downloader gives "GET", and anything else gives "DISPLAY". An empty email, such as the
        /// missing service account in a direct session, also gives "DISPLAY" without any lookup.
        /// </summary>
        private string GetUserReserveMode(string useremail, string folderid, string ownerid)
        {
            // A null or empty email skips every lookup, which is how a direct session's missing
            // _PRAdmin gives "DISPLAY".
            if(!string.IsNullOrEmpty(useremail))
            {
                string userShareRole = GetUserShareRole(useremail, folderid, ownerid);
                log.Debug("User: " + _Username + " has role " + userShareRole + " on folder " + folderid + ".");
                // Example: "contributor" gives "CHECKOUT", "downloader" gives "GET", and "viewer"
                // or an empty role gives "DISPLAY".
                switch (userShareRole)
                {
                    case DOCSContext.MEMBER_ROLE_OWNER:
                    case DOCSContext.MEMBER_ROLE_MANAGER:
                    case DOCSContext.MEMBER_ROLE_CONTRIBUTOR:
                        return "CHECKOUT";
                    case DOCSContext.MEMBER_ROLE_DOWNLOADER:
                        return "GET";
                    default:
                        return "DISPLAY";
                }
            }
            // Reached only when the email is null or empty.
            return "DISPLAY";
        }
    }
}
