/*
 * Holds a user group's id, name, description, system and active flags, and optionally its member
 * ids.
 */
using System;
using Newtonsoft.Json.Linq;

namespace Selnomex.Tara.VeevaVaultSystemConnector.Context
{
    public class Group
    {
        public Group(String id, String name, String description, bool issystemgroup, bool active)
        {
            this.id = id;
            this.name = name;
            this.description = description;
            this.systemgroup = issystemgroup;
            this.active = active;
        }

        /// <summary>
        /// Chains to the five-argument constructor and adds members; groups built without it have
        /// members null.
        /// </summary>
        public Group(String id, String name, String description, bool issystemgroup, bool active, long[] members)
        : this( id, name, description, issystemgroup, active)
        {
            // The array is stored by reference, not copied.
            this.members = members;
        }

        public String id { get; }
        public String name { get; }
        public String description { get; }
        public bool systemgroup { get; }
        public bool active { get; }
        public long[] members { get; }
    }
}
