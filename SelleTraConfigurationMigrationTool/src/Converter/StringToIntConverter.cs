/*
 * Passes non-empty input through unchanged and turns null into an empty string; the text is not
 * parsed or checked as a number.
 */
namespace SelleTraConfigurationMigrationTool.Converter
{
    public class StringToIntConverter : IConverter
    {        
        public string Convert(string input)
        {
            var output = string.Empty;
            if (!string.IsNullOrEmpty(input))
            {
                output = input;                
            }

            return output;
        }
    }
}
