/*
 * Holds one review document's id, title, format, major and minor version, checkout mode, lock flag
 * and status. All are set once by the constructor and exposed through get-only properties, so an
 * instance never changes after it is built.
 */
using Newtonsoft.Json.Linq;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Subjects;
using static Selnomex.Tara.Common.Utils;

namespace Selnomex.Tara.VeevaVaultSystemConnector
{
    public class VaultReviewDocument
    {
        /// <summary>
        /// Argument order differs from assignment order: checkoutmode comes before isLocked, so
        /// callers must pass the mode string ahead of the lock flag.
        /// </summary>
        public VaultReviewDocument(int id, string title, string format, int majorVersion, int minorVersion, string checkoutmode, bool isLocked, string status)
        {
            this.Id = id;
            this.Title = title;
            this.Format = format;
            this.IsLocked = isLocked;
            this.MajorVersion = majorVersion;
            this.MinorVersion = minorVersion;
            this.CheckoutMode = checkoutmode;
            this.Status = status;
        }

        public int Id { get; }
        public string Title { get; }
        public string Format { get; }
        public int MajorVersion { get; }
        public int MinorVersion { get; }
        public string CheckoutMode { get; }
        public bool IsLocked { get; }
        public string Status { get; }
    }
}
