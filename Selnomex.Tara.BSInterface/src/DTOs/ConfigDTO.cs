/*
 * Holds one configuration entry that is attached to an owner object, with generic string, integer,
 * date and text slots for its value. An entry can be read from the object that was asked for or
 * inherited from another owner. RequestedRefObjectType and RequestedRefObjectId record what the
 * caller asked for. Comparing them with RefObjectType and RefObjectId drives IsInherited,
 * AllowChange and InitToRequestedObject.
 */
using System;
using System.Text;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class ConfigDTO
    {
        /// <summary>
        /// Record type and stored property names; each name is the DTO field it fills.
        /// </summary>
        public const string RECORD_TYPE     = "Config";
        public const string REF_OBJECT_TYPE = "RefObjectType";
        public const string REF_OBJECT_ID   = "RefObjectId";
        public const string ENTRY_NAME      = "EntryName";
        public const string STRING_PARAM1   = "StringParam1";
        public const string STRING_PARAM2   = "StringParam2";
        public const string INT_PARAM1      = "IntParam1";
        public const string INT_PARAM2      = "IntParam2";
        public const string DATE_PARAM1     = "DateParam1";
        public const string DATE_PARAM2     = "DateParam2";
        public const string TEXT_PARAM1     = "TextParam1";
        public const string ALLOW_OVERRIDE  = "AllowOverride";

        /// <summary>
        /// Owner types to look entries up on. Server-wide entries sit on the root workgroup (id 1).
        /// </summary>
        public const Configs.ObjectType REVIEW_OBJECT_TYPE    = Configs.ObjectType.REVIEW;
        public const Configs.ObjectType WORKGROUP_OBJECT_TYPE = Configs.ObjectType.WORKGROUP;
        /// <summary>
        /// Carries the same value as WORKGROUP_OBJECT_TYPE, so a server-level lookup uses the
        /// workgroup owner type rather than a separate one.
        /// </summary>
        public const Configs.ObjectType OBJ_SERVER            = Configs.ObjectType.WORKGROUP;

        public int ObjectId;
        public string RefObjectType;
        public int RefObjectId;   
        public string EntryName;
        public string StringParam1;
        public string StringParam2;
        public int IntParam1;
        public int IntParam2;
        public DateTime DateParam1;
        public DateTime DateParam2;
        public string TextParam1;
        public string Lineage;
        public bool AllowOverride;
        /// <summary>
        /// The owner the caller asked for, as opposed to RefObjectType and RefObjectId, which name
        /// the owner the entry was actually read from; neither requested field appears among the
        /// stored property names above.
        /// </summary>
        public string RequestedRefObjectType;
        public int RequestedRefObjectId;

        /// <summary>
        /// True when the entry sits on another object than the one requested. The type compare
        /// ignores case, so "Review" matches "REVIEW". A different id alone is enough: if workgroup
        /// 5 was requested but the entry lives on workgroup 1, the result is true.
        /// </summary>
        public bool IsInherited
        {
            get
            {
                return !string.Equals(RequestedRefObjectType, RefObjectType, StringComparison.OrdinalIgnoreCase)
                    || RequestedRefObjectId != RefObjectId;
            }
        }

        /// <summary>
        /// An entry that sits on the requested object can always be changed; an inherited entry can
        /// be changed only if its owner set AllowOverride.
        /// </summary>
        public bool AllowChange => !IsInherited || AllowOverride;

        /// <summary>
        /// Reads the integer slot as a flag in which only the value 1 counts as true, so 0, 2 and
        /// -1 all read as false.
        /// </summary>
        public bool IsIntParam1True => IntParam1 == 1;

        /// <summary>
        /// Moves an inherited entry onto the requested owner by copying the requested type and id
        /// over RefObjectType and RefObjectId, after which IsInherited reads false. Nothing changes
        /// if the entry is not inherited, if the requested id is 0, or if the requested type is
        /// null.
        /// </summary>
        public void InitToRequestedObject()
        {
            if (IsInherited && RequestedRefObjectId != 0 && RequestedRefObjectType != null)
            {
                RefObjectId = RequestedRefObjectId;
                RefObjectType = RequestedRefObjectType;
            }
        }

        /// <summary>
        /// Lists every field, including the requested owner, as comma-separated "name: value"
        /// pairs. A null string appends nothing, so that name shows with an empty value.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("ObjectId: ").Append(ObjectId);
            sb.Append(", RefObjectType: ").Append(RefObjectType);
            sb.Append(", RefObjectId: ").Append(RefObjectId) ;
            sb.Append(", EntryName: ").Append(EntryName);
            sb.Append(", StringParam1: ").Append(StringParam1);
            sb.Append(", StringParam2: ").Append(StringParam2);
            sb.Append(", IntParam1: ").Append(IntParam1);
            sb.Append(", IntParam2: ").Append(IntParam2);
            sb.Append(", DateParam1: ").Append(DateParam1);
            sb.Append(", DateParam2: ").Append(DateParam2);
            sb.Append(", TextParam1: ").Append(TextParam1);
            sb.Append(", Lineage: ").Append(Lineage);
            sb.Append(", AllowOverride: ").Append(AllowOverride);
            sb.Append(", RequestedRefObjectType: ").Append(RequestedRefObjectType);
            sb.Append(", RequestedRefObjectId: ").Append(RequestedRefObjectId);
            return sb.ToString();
        }
    }
}
