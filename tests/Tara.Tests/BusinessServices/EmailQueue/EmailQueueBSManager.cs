using System.Collections;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.SystemConnectors;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;
using Tara.Tests.BusinessServices.Database;

namespace Tara.Tests.BusinessServices.EmailQueue
{
    /// <summary>
    /// A RuntimeBSManager with the managers of the mail and queue jobs, each built by its own
    /// constructor. Mail goes to 127.0.0.1 at the port given here (a test's own sink) instead of the
    /// one Config.xml names; every other key is Config.xml's.
    /// </summary>
    internal class EmailQueueBSManager : RuntimeBSManager
    {
        private readonly CultureManager _cultureManager;
        private readonly EmailManager _emailManager;
        private readonly QueueManager _queueManager;
        private readonly SelleTraConnector _selleTraConnector = new SelleTraConnector();

        public EmailQueueBSManager(int smtpPort)
        {
            // Laid over this instance's keys the way BSManager lays Config/overrides.xml over them.
            ConfigManager.AddConfigKeys(new Hashtable { { "Tara.Email.SMTPPort", smtpPort.ToString() } });
            _cultureManager = new CultureManager(ConfigDir + "/cultures.xml");
            _emailManager = new EmailManager(this);
            _queueManager = new QueueManager(this);
            // The built-in connector, initialised as SysconManager does with its entry in systemconnectors.xml,
            // on a manager with native users (its login tokens carry the native user's password hash).
            using (var reader = new StreamReader(ConfigDir + "/systemconnectors.xml"))
            {
                var connectors = (Selnomex.Tara.SystemConnectorCommon.Config.SystemConnectors)new XmlSerializer(typeof(Selnomex.Tara.SystemConnectorCommon.Config.SystemConnectors)).Deserialize(reader);
                _selleTraConnector.init(WithNativeUsers(), ConfigDir, DataTempDir, connectors.Connector.First(c => c.Type == typeof(SelleTraConnector).FullName));
            }
        }

        /// <summary>The SelleTra connector for SelleTra and its login sources ("SelleTra:NativeUser").</summary>
        public override ISystemConnector GetSystemConnector(string name) =>
            string.IsNullOrEmpty(name) || name.Split(':')[0] == "SelleTra" ? _selleTraConnector : null;

        public override string ResolvePathInConfig(string pathName) => Path.Combine(RuntimeDir, pathName);
        public override CultureManager CultureManager => _cultureManager;
        public override EmailManager EmailManager => _emailManager;
        public override QueueManager QueueManager => _queueManager;

        /// <summary>
        /// Takes a document's queued preparation off the queue, for tests that prepare the document themselves as the
        /// queue would: the queue runs of other tests (mail, the Tara service) share the database and would pick it up.
        /// </summary>
        public void TakePreparationOffQueue(int documentId)
        {
            string where = "QueueEntryType = '" + QueueManager.ENTRY_TYPE_PREPARE_DOCUMENT + "' AND DocumentId = " + documentId;
            for (var entry = DataStore.GetRecord(null, "QueueEntry", where); entry != null; entry = DataStore.GetRecord(null, "QueueEntry", where))
            {
                DataStore.DeleteFromDb(null, entry);
            }
        }
    }
}
