/*
 * Set ConnectionString before calling either method; implementations that connect read it on each
 * call.
 */
namespace SelleTraConfigurationMigrationTool.DatabaseManager
{
    public interface IDatabaseManager
    {        
        string ConnectionString { get; set; }

        void RunScript(string script);

        string GetSelleTraServerVersion();        
    }
}
