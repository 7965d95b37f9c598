using System;
using System.Globalization;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.LivelinkSystemConnector
{
    /// <summary>
    /// Node ids and ext refs of Livelink documents.
    /// A node id is "volumeId_objectId", e.g. "-2000_2001"; it holds neither ',' nor ':' because
    /// the file selector splits tree values on ':' and ext refs on ','.
    /// An ext ref is "nodeId,version,GET", "nodeId,version,CHECKOUT" or
    /// "nodeId,version,RENDITION,renditionType".
    /// </summary>
    public static class LivelinkUtils
    {
        private const char IdSeparator = '_';
        public const string RENDITION = "RENDITION";

        public static string FormId(long volumeId, long objectId)
        {
            return volumeId.ToString(CultureInfo.InvariantCulture) + IdSeparator + objectId.ToString(CultureInfo.InvariantCulture);
        }

        public static int GetVolumeId(string nodeId)
        {
            return int.Parse(SplitId(nodeId)[0], CultureInfo.InvariantCulture);
        }

        public static int GetObjectId(string nodeId)
        {
            return int.Parse(SplitId(nodeId)[1], CultureInfo.InvariantCulture);
        }

        private static string[] SplitId(string nodeId)
        {
            string[] parts = nodeId.Split(IdSeparator);
            if (parts.Length != 2)
                throw new TaraException("Livelink node id " + nodeId + " not in correct format");
            return parts;
        }

        /// <summary>
        /// Splits an ext ref into node id, version and either the reserve action (GET or CHECKOUT)
        /// or the rendition type; the one not given is returned as null.
        /// </summary>
        public static void ParseExtRef(string extRef, out string nodeId, out int version, out string action, out string renditionType)
        {
            string[] parts = (extRef ?? "").Split(',');
            bool isRendition = parts.Length == 4 && parts[2] == RENDITION;
            if (!(parts.Length == 3 || isRendition) || !int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out version))
                throw new TaraException("Livelink ext ref " + extRef + " not in correct format");

            nodeId = parts[0];
            action = isRendition ? null : parts[2];
            renditionType = isRendition ? parts[3] : null;
        }
    }
}
