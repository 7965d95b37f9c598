/*
 * Describes one lifecycle action by name, label, type and entry requirement text; private setters
 * mean the values change only inside the class.
 */
using System;

namespace Selnomex.Tara.VeevaVaultSystemConnector.Context
{
    public class LifeCycleAction
    {
        public LifeCycleAction(string name, string label, string type, string entryRequirement)
        {
            Name = name;
            Label = label;
            Type = type;
            // The singular entryRequirement parameter fills the plural EntryRequirements property.
            EntryRequirements = entryRequirement;
        }

        public string Name
        {
            get;
            private set;
        }
        public string Label
        {
            get;
            private set;
        }
        public string Type
        {
            get;
            private set;
        }
        public string EntryRequirements
        {
            get;
            private set;
        }
    }
}
