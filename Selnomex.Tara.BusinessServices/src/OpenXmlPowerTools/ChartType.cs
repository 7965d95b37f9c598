/*
 * Lists five chart kinds: bar, column, line, area and pie.
 */
namespace OpenXmlPowerTools
{
    using DocumentFormat.OpenXml.Packaging;
    using DocumentFormat.OpenXml.Presentation;

    public enum ChartType
    {
        Bar,
        Column,
        Line,
        Area,
        Pie,
    }
}
