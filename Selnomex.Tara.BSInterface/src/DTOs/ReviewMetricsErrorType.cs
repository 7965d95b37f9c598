/*
 * Review metric validation results; Valid is zero, the default value.
 */
namespace Selnomex.Tara.BSInterface.DTOs
{
    public enum ReviewMetricsErrorType
    {
        Valid,
        BadInput,
        OutOfRange,
        TooLong
    }
}
