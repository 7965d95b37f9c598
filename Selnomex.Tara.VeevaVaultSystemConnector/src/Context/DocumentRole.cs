/*
 * Describes a document role by name and label, with the user and group ids assigned to it and
 * those still available for it.
 */
using System;
using Newtonsoft.Json.Linq;

namespace Selnomex.Tara.VeevaVaultSystemConnector.Context
{
    public class DocumentRole
    {
        /// <summary>
        /// Arrays are stored by reference, so later changes by the caller show through these
        /// properties.
        /// </summary>
        public DocumentRole(String name, String label, long[] assignedusers, long[] availableusers, long[] assignedgroups, long[] availablegroups)
        {
            this.name = name;
            this.label = label;
            this.assignedusers = assignedusers;
            this.availableusers = availableusers;
            this.assignedgroups = assignedgroups;
            this.availablegroups = availablegroups;
        }

        public String name { get; }
        public String label { get; }
        public long[] assignedusers { get; }
        public long[] availableusers { get; }
        public long[] assignedgroups { get; }
        public long[] availablegroups { get; }
    }
}
