/*
 * Maps the text of a boolean, matched case-insensitively, to "1" or "0"; null, empty or any other
 * text gives an empty string.
 */
namespace SelleTraConfigurationMigrationTool.Converter
{
    public class BoolToIntConverter : IConverter
    {        
        public string Convert(string input)
        {
            var output = string.Empty;

            if (!string.IsNullOrEmpty(input))
            {
                // true.ToString() is "True", so with OrdinalIgnoreCase the inputs "true", "TRUE"
                // and "True" all give "1"; text such as "yes" or "1" matches neither branch.
                if (string.Equals(true.ToString(), input, System.StringComparison.OrdinalIgnoreCase))
                {
                    output = 1.ToString();
                }
                else if (string.Equals(false.ToString(), input, System.StringComparison.OrdinalIgnoreCase))
                {
                    output = 0.ToString();
                }
            }

            return output;
        }
    }
}
