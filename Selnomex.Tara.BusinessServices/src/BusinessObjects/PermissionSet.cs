/*
 * Gives read-only access to a permission set record. Its semicolon-separated PermissionFlags
 * string is parsed once into a cached HashSet, which Flags and IncludesFlag both use.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using System;
using System.Collections.Generic;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    public class PermissionSet : BusinessObject
    {
        /// <summary>
        /// Built on the first call to Flags or IncludesFlag, then kept. Because this class has no
        /// setters, it is never rebuilt.
        /// </summary>
        private HashSet<string> _flags;
        public PermissionSet()
            : base()
        {
            _dtoType = typeof(PermissionSetDTO);
            _recordType = "PermissionSet";
        }

        #region Properties

        public string PermissionType
        {
            get
            {
                return getProperty("PermissionType");
            }
        }

        public string Title
        {
            get
            {
                return getProperty("Title");
            }
        }

        public string PermissionFlags
        {
            get
            {
                return getProperty("PermissionFlags");
            }
        }

        public string Product
        {
            get
            {
                return getProperty("Product");
            }
        }

        public bool Internal
        {
            get
            {
                return getBoolProperty("Internal");
            }
        }

        private void GenerateFlags()
        {
            // The outer check avoids locking once the set exists. The inner check, inside the
            // lock, keeps concurrent first callers from building it twice.
            if (_flags == null)
            {
                lock (this)
                {
                    if (_flags == null)
                    {
                        // Splits on ';' and drops duplicate names, because the result is a
                        // HashSet.
                        _flags = new HashSet<string>(Utils.SplitString(this.PermissionFlags, new[] { ';' }));
                    }
                }
            }
        }

        public HashSet<string> Flags
        {
            get
            {
                GenerateFlags();
                // Returns the cached set itself rather than a copy, so a caller's changes affect
                // later IncludesFlag results.
                return _flags;
            }
        }

        public bool IncludesFlag(string flagName)
        {
            GenerateFlags();
            // Uses the HashSet's default string comparer, so the match is case-sensitive.
            return _flags.Contains(flagName);
        }

        #endregion Properties
    }
}
