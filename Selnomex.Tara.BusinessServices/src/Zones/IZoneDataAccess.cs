/*
 * Declares data access for edits, edit versions and edit roles, always inside a caller's
 * transaction. Each of the three has get by id, list by a parameter DTO, save returning an int,
 * and delete by id. Edits can also be read as an XElement under a caller-chosen element name. Edit
 * roles also have an extended listing and a delete driven by list parameters.
 */
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.Rdb;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Selnomex.Tara.BusinessServices.Zones
{
    public interface IZoneDataAccess
    {
        EditDTO GetEdit(RdbTransaction trans, int editId);

        /// <summary>
        /// The caller supplies the element name, so the returned XElement can be placed under
        /// whatever element the caller's XML needs.
        /// </summary>
        XElement GetEditAsXml(RdbTransaction trans, int editId, string elementName);

        IList<EditDTO> ListEdits(RdbTransaction trans, ListEditDTO listEditParams);

        int SaveEdit(RdbTransaction trans, EditDTO editDto);

        void DeleteEdit(RdbTransaction trans, int editId);

        EditVersionDTO GetEditVersion(RdbTransaction trans, int editVersionId);

        IList<EditVersionDTO> ListEditVersions(RdbTransaction trans, ListEditVersionDTO listEditVersionParams);

        int SaveEditVersion(RdbTransaction trans, EditVersionDTO editVersionDto);

        void DeleteEditVersion(RdbTransaction trans, int editVersionId);

        EditRoleDTO GetEditRole(RdbTransaction trans, int editRoleId);

        IList<EditRoleDTO> ListEditRoles(RdbTransaction trans, ListEditRoleDTO listEditRoleParams);

        IList<ExtendedEditRoleDTO> ListExtendedEditRoles(RdbTransaction trans, ListExtendedEditRoleDTO listExtendedEditRoleParams);

        int SaveEditRole(RdbTransaction trans, EditRoleDTO editRoleDto);

        void DeleteEditRole(RdbTransaction trans, int editRoleId);

        /// <summary>
        /// Deletes edit roles chosen by the same parameter DTO that ListEditRoles takes, rather
        /// than a single role by id.
        /// </summary>
        void DeleteEditRoles(RdbTransaction trans, ListEditRoleDTO listEditRoleParams);
    }
}
