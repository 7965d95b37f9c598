/*
 * Combinable log kinds, each on its own bit; for example, WebUiLog | ServiceLog is 3.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Flags]
    public enum LogFileType
    {
        None = 0,
        WebUiLog = 1,
        ServiceLog = 2,
        DocPreparationLog = 4,
        Others = 8
    }
}
