using System;

namespace Selnomex.Tara.OfficeServiceCore.Configuration
{
    public class BindingConfig
    {
        /// <summary>
        /// Two-hour timeout meant for long-running calls.
        /// </summary>
        public static readonly TimeSpan StandardLongTimeout = TimeSpan.FromHours(2.0);
    }
}
