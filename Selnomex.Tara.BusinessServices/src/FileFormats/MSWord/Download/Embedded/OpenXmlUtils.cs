using System;
using System.Globalization;
using System.Threading;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Download.Embedded
{
    /// <summary>
    /// New ids for the parts and shapes added to a Word package. Each call gives a value not given
    /// before in this process, so ids added to one document never collide.
    /// </summary>
    public static class OpenXmlUtils
    {
        private static int _counter = new Random().Next(1000, 100000);

        /// <summary>
        /// A relationship id: it must be a valid XML id, so it starts with a letter.
        /// </summary>
        public static string GetNewRelationshipId()
        {
            return "R" + Guid.NewGuid().ToString("N").Substring(0, 16);
        }

        /// <summary>
        /// A VML shape id in the form Word writes for inline objects.
        /// </summary>
        public static string GetShapeId()
        {
            return "_x0000_i" + Next().ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// An OLE object id: an underscore followed by a ten-digit number.
        /// </summary>
        public static string GetOleObjectId()
        {
            return "_" + (1000000000L + Next()).ToString(CultureInfo.InvariantCulture);
        }

        private static int Next()
        {
            return Interlocked.Increment(ref _counter);
        }
    }
}
