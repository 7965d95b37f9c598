using log4net;
using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.SystemConnectorCommon.DTOs;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Selnomex.Tara.BusinessServices.ExternalSync
{
    /// <summary>
    /// This class converts the raw data from custom role mapping configuration and group name convention into a form digested by GroupMatch.
    /// The underlying goal is to figure out the list of users who have to be members in Workgroups such as "RBWG0000814_sitemanager".
    /// Raw data is read from two places. The first place is custom role mapping config which is defined per extsource.
    /// For example, based on custom role mapping, "User A" retrieved from "AD01 extsource" has to become a member in "RBWG0000814_approver".
    /// 
    /// The second place is "RBWG0000814_*" namecodes under "AD01 extsource". Based on (probably) common knowledge,
    /// users under these namecodes should be members in Workgroup specified as the role mapping, unless custom role mapping overrides to do otherwise.
    /// For instance, users under "RBWG0000814_approver" namecode should be members of Workgroup assigned to "RBWG0000814_approver" role mapping.
    /// </summary>
    internal class RoleMapper
    {

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly LoginContext _loginContext;
        private readonly IExternalGroupSync _syscon;
        private readonly string _extSource;

        internal RoleMapper(LoginContext loginContext, 
                            IExternalGroupSync syscon, 
                            string extSource, 
                            IEnumerable<CustomRoleMappingSet> customRoleMappingConfig, 
                            ICollection<WorkgroupToSync> workgroupsToSync,
                            ICollection<string> workgroupRoles)
        {
            // Only the resolved role mapping sets are kept, so the raw custom role mapping config
            // is not needed after construction.
            _loginContext = loginContext;
            _extSource = extSource;

            _syscon = syscon;
            // ResolveConfig queries the extsource for every configured mapping and throws on any
            // unresolvable or duplicate workgroup, so a bad config stops construction before any
            // role sets are built.
            var resolvedCustomRoleMappingConfig = ResolveConfig(customRoleMappingConfig);
            RoleMappedGroupSets = EnumerateRoleMappings(workgroupsToSync, workgroupRoles, resolvedCustomRoleMappingConfig);
        }

        /// <summary>
        /// If we are looking at "RBWG00000001", "RBWG00000001_sitemanager" will be in processed in addition to "RBWG00000001" running GroupMatch.
        /// </summary>
        public ICollection<RoleMappedGroupSet> RoleMappedGroupSets { get; }

        /// <summary>
        /// Custom role mapping is defined by Workgroup extref (i.e. RBWG0000814) or Workgroup name. We need to locate this Workgroup in the extsource
        /// and create an interim data structure for the mapping.
        /// </summary>
        private ICollection<ICollection<Mapping>> ResolveConfig(IEnumerable<CustomRoleMappingSet> customRoleMappingConfig)
        {
            var result = new List<ICollection<Mapping>>();

            // Only mapping sets for this extsource are resolved. Each set becomes one inner list,
            // and a master workgroup later picks the first list that mentions its extref.
            foreach (var extSourceRoleMappings in customRoleMappingConfig.Where(o => o.ExtSource == _extSource))
            {
                var installationRoleMappings = new List<Mapping>();
                result.Add(installationRoleMappings);

                foreach (var customRoleMapping in extSourceRoleMappings.Mappings)
                {
                    var mappedWorkgroup = LocateMappedWorkgroup(customRoleMapping);

                    Log.Debug("MappedWorkgroup was " + mappedWorkgroup.Name + " with an extref of " + mappedWorkgroup.WorkgroupExtRef + " and it was role mapped as " +
                               customRoleMapping.Role);

                    // The extref and name are taken from the group found in the extsource rather
                    // than from the config, so a mapping given only by name still ends up keyed by
                    // extref.
                    installationRoleMappings.Add(new Mapping
                    {
                        WorkgroupExtRef = mappedWorkgroup.WorkgroupExtRef,
                        WorkgroupName = mappedWorkgroup.Name,
                        Role = customRoleMapping.Role
                    });
                }
            }

            // The duplicate check runs across all sets for this extsource, not within one set. The
            // same extref in two sets would make the set chosen for a master workgroup depend on
            // list order.
            var duplicateWorkgroups = result.SelectMany(o => o)
                .GroupBy(o => o.WorkgroupExtRef)
                .Where(o => o.Count() > 1)
                .Select(o => o.Key)
                .ToList();

            if (duplicateWorkgroups.Count > 0)
            {
                // Only the first duplicate is reported, so later duplicates appear one per run.
                throw new TaraException("Duplicate custom role mapping for workgroup " + duplicateWorkgroups[0]);
            }

            return result;
        }

        private ICollection<RoleMappedGroupSet> EnumerateRoleMappings(IEnumerable<WorkgroupToSync> workgroupsToSync,
                                                                      ICollection<string> workgroupRoles,
                                                                      ICollection<ICollection<Mapping>> customRoleMappings)
        {
            return workgroupsToSync.Select(o => EnumerateRoleMappingsForWorkgroup(o, workgroupRoles, customRoleMappings)).ToList();
        }

        private RoleMappedGroupSet EnumerateRoleMappingsForWorkgroup(WorkgroupToSync workgroupToSync, ICollection<string> roleNames, ICollection<ICollection<Mapping>> customRoleMappings)
        {
            // The empty role marks the master workgroup itself. Members matched under it get the
            // default role in the sync data.
            var masterRoleMapping = new RoleMapping
            {
                Role = "",
                RoleWorkgroupExtRef = workgroupToSync.ExtRef
            };

            List<RoleMapping> roleMappings = new List<RoleMapping> { masterRoleMapping };

            // from RoleBasedWorkgroupMatch
            EnumerateRoleBasedMappings(workgroupToSync.ExtRef, roleNames, roleMappings);

            // CustomRoleMapping
            EnumerateCustomMappings(workgroupToSync.ExtRef, roleNames, roleMappings, customRoleMappings);

            Log.Debug("Loaded " + roleMappings.Count + " workgroups for role mapping");

            return new RoleMappedGroupSet(workgroupToSync.ExtRef, workgroupToSync.WorkgroupId, roleMappings);
        }

        private void EnumerateCustomMappings(string masterWorkgroupExtRef, 
                                             ICollection<string> roleNames,
                                             List<RoleMapping> roleMappings, 
                                             ICollection<ICollection<Mapping>> customRoleMappings)
        {
            var currentCustomMapping = customRoleMappings.FirstOrDefault(o => o.Any(p => p.WorkgroupExtRef == masterWorkgroupExtRef));

            if (currentCustomMapping == null)
            {
                Log.Debug("no custom mappings for workgroup " + masterWorkgroupExtRef);
                return;
            }

            var customMapping = currentCustomMapping.Select(o => new RoleMapping {RoleWorkgroupExtRef = o.WorkgroupExtRef, Role = o.Role}).ToList();
            // Every custom role must be one of the known workgroup roles, and one unknown role
            // aborts the whole mapper rather than one workgroup.
            var invalidMapping = customMapping.FirstOrDefault(o => !roleNames.Contains(o.Role));
            if (invalidMapping != null)
            {
                throw new TaraException("custom role mapping defined for nonexistent role " + invalidMapping.Role);
            }

            // Index 0 is always the master mapping added first. The custom set replaces it but
            // keeps the name-convention mappings added before it.
            roleMappings.RemoveAt(0); // remove the masterRoleMapping since it is going to be overwritten
            roleMappings.AddRange(customMapping);

            Log.Info($"Mapping {customMapping.Count} workgroups for custom role mapping for master extref " + masterWorkgroupExtRef);
        }

        private ExternalGroupDTO LocateMappedWorkgroup(Mapping mapping)
        {
            // The extref takes precedence, and the name is used only when the extref is blank.
            if (!string.IsNullOrWhiteSpace(mapping.WorkgroupExtRef))
            {
                var foundGroup = _syscon.GetExternalGroupFromExtRef(_loginContext, _extSource, mapping.WorkgroupExtRef);
                if (foundGroup == null)
                {
                    throw new TaraException("Workgroup extref " + mapping.WorkgroupExtRef + " could not be found in extsource " + _extSource);
                }
                return foundGroup;
            }

            if (!string.IsNullOrWhiteSpace(mapping.WorkgroupName))
            {
                var foundGroups = _syscon.FindExternalGroups(_loginContext, _extSource, mapping.WorkgroupName);
                // A name search must return exactly one group. Zero or several both throw, for
                // example two groups matching "Sales".
                if (foundGroups.Length != 1)
                {
                    throw new TaraException($"Extsource {_extSource} returned {foundGroups.Length} workgroups for name {mapping.WorkgroupName}");
                }
                return foundGroups[0];
            }

            throw new TaraException("role mapping has neither WorkgroupExtRef nor WorkgroupName specified");
        }

        private void EnumerateRoleBasedMappings(string masterWorkgroupExtRef, ICollection<string> roleNames, List<RoleMapping> roleMappings)
        {
            ExternalGroupDTO foundGroup = null;
            ExternalGroupDTO[] extGroups;

            try
            {
                // A lookup failure here only skips the name-convention mappings for this
                // workgroup. It is logged at debug level and does not fail the sync.
                foundGroup = _syscon.GetExternalGroupFromExtRef(_loginContext, _extSource, masterWorkgroupExtRef);
            }
            catch (Exception e)
            {
                Log.Debug(e);

                return;
            }

            if (foundGroup == null)
            {
                return;
            }

            // Groups named "<master name>_*" are matched to roles by suffix, ignoring case. For a
            // master named "RBWG0000814", a group "RBWG0000814_Approver" maps to role "approver".
            extGroups = _syscon.FindExternalGroups(_loginContext, _extSource, foundGroup.Name + "_*");
            foreach (string roleName in roleNames)
            {
                foreach (ExternalGroupDTO extGroup in extGroups)
                {
                    // One group can match several roles if their names share a suffix, which adds
                    // one mapping per matching role.
                    if (extGroup.Name.EndsWith("_" + roleName, true, System.Globalization.CultureInfo.InvariantCulture))
                    {
                        roleMappings.Add(new RoleMapping { RoleWorkgroupExtRef = extGroup.WorkgroupExtRef, Role = roleName });
                    }
                }
            }
        }
    }
}
