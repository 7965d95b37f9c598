using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Selnomex.Tara.Common
{
    public static class AssemblyUtils
    {
        /// <summary>
        /// The DOS header keeps the offset of the PE header at byte 60; the linker time stamp
        /// follows the PE signature and machine fields, 8 bytes into the PE header.
        /// </summary>
        private const int PeHeaderOffsetPosition = 60;
        private const int LinkerTimestampOffset = 8;

        /// <summary>
        /// Reads the time the linker wrote into the PE header of an assembly file, as local time.
        /// The value is seconds since 1 January 1970 UTC.
        /// </summary>
        public static DateTime RetrieveLinkerTimestamp(string filePath)
        {
            using (var reader = new BinaryReader(File.OpenRead(filePath)))
            {
                reader.BaseStream.Position = PeHeaderOffsetPosition;
                var peHeaderOffset = reader.ReadInt32();
                reader.BaseStream.Position = peHeaderOffset + LinkerTimestampOffset;
                var secondsSince1970 = reader.ReadUInt32();
                return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(secondsSince1970).ToLocalTime();
            }
        }

        /// <summary>
        /// Lists the assemblies loaded in the current application domain, ordered by name.
        /// </summary>
        public static IEnumerable<Assembly> ListLoadedAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a.GetName().Name, StringComparer.OrdinalIgnoreCase).ToList();
        }
    }
}
