/*
 * Contract for converters that map one input string to an output string.
 */
namespace SelleTraConfigurationMigrationTool.Converter
{
    public interface IConverter
    {
        string Convert(string input);
    }
}
