/*
 * Produces a single-quoted literal: null or empty input gives '', and other input is escaped
 * first, then enclosed.
 */
namespace SelleTraConfigurationMigrationTool.Converter
{
    public class StringToStringConverter : IConverter
    {        
        public string Convert(string input)
        {            
            var output = "''";
            if (!string.IsNullOrEmpty(input))
            {
                output = Utility.EnsureEnclosedWithSingleQuotes(Utility.EscapeSingleQuotes(input));                
            }

            return output;
        }
    }
}
