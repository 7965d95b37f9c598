/*
 * Supplies a system connector whose login sources come from the custom XML in its connector
 * configuration. init hands that configuration to ExternalConnectorConfigReader, which
 * deserializes the custom element into title/value pairs. The resulting NameValueDTO array is
 * cached and published through the DTO property. Impersonation builds a string session from the
 * source and the user name without checking any password, and Logout does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.SystemConnectorCommon.Config;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;

namespace Selnomex.Tara.BusinessServices.SystemConnectors
{
    internal class ExternalConnector : AbstractSystemConnector ,IImpersonateLogin
    {
        private NameValueDTO[] _loginSources;

        public override void init(Selnomex.Tara.BSInterface.BSInterface bsMgr, string configDir, string tempDir, Connector config)
        {
            base.init(bsMgr, configDir, tempDir, config);
            // Must run after base.init; the array is built once per init call and reused on every
            // DTO read.
            _loginSources = BuildListOfLoginSources(config);
        }

        public override SystemConnectorDTO DTO
        {
            get
            {
                // Overwrites fields on the base class's _sysconDTO each time it is read;
                // LoginSources is null if init has not run.
                _sysconDTO.ConnectorName = "External";
                _sysconDTO.LoginSources = _loginSources;
                _sysconDTO.IconPath = "../images/logo_16.gif";
                return _sysconDTO;
            }
        }

        public override void Logout(LoginContext loginContext)
        {

        }

        private NameValueDTO[] BuildListOfLoginSources(Connector config)
        {
            var customDataReader = new ExternalConnectorConfigReader(config.CustomData);
            return customDataReader.AdditionalLoginSources.ToArray();
        }
        public AbstractExternalSessionData ImpersonateUser(string extSource, string userName, string userArg1, string userArg2, AbstractExternalSessionData incomingExternalSession)
        {
            // The session value joins source and user with a colon, e.g. source "Ext" and user
            // "bob" give "Ext:bob"; the user arguments and the incoming session are ignored.
            return new StringExternalSession(extSource, extSource + ":" + userName);
        }
    }

    public class ExternalConnectorConfigReader
    {
        public class LoginSource
        {
            public string Title { get; set; }
            public string Value { get; set; }
        }

        public class CustomData
        {
            public LoginSource[] AdditionalLoginSources { get; set; }
        }

        private readonly CustomData _customData;

        public ExternalConnectorConfigReader(System.Xml.XmlElement customXmlElement)
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(CustomData));
            // A null element leaves _customData null, which AdditionalLoginSources treats as
            // having no sources.
            if (customXmlElement != null)
            {
                _customData = (CustomData)serializer.Deserialize(new System.Xml.XmlNodeReader(customXmlElement));
            }
        }

        public IEnumerable<NameValueDTO> AdditionalLoginSources
        {
            get
            {
                if (_customData == null || _customData.AdditionalLoginSources == null)
                {
                    return new NameValueDTO[0];
                }
                // Each LoginSource maps Title to Name and Value to Value; the sequence is lazy, so
                // BuildListOfLoginSources materialises it with ToArray.
                return _customData.AdditionalLoginSources
                    .Select(o => new NameValueDTO { Name = o.Title, Value = o.Value });
            }
        }
    }
}
