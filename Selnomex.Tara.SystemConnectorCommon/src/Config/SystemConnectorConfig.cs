using System;
using System.Web;
using System.Xml;

namespace Selnomex.Tara.SystemConnectorCommon.Config
{
    /// <summary>
    /// Configuration that defines a name, dll, and plugin class for syscon service providers 
    /// e.g, Authenticators, connectors.
    /// </summary>
    public class SystemConnectors
    {
        /// <summary>
        /// With default XML serialization the element is named Connector even though it holds an
        /// array.
        /// </summary>
        public Connector[] Connector;

        public Authenticator[] Authenticators;

        public LoginMethod[] LoginMethods;

        public Required Required;
    }

    public class Connector
    {
        public string DLL;

        public string Type;

        public XmlElement CustomData;
    }

    public class Authenticator
    {
        /// <summary>
        /// User's reference for Plugin
        /// </summary>
        public string Name;

        public string DLL;

        public string Type;

        public XmlElement CustomData;
    }

    public class LoginMethod
    {
        public string ExtSource;
        
        /// <summary>
        /// Points to the Name of an Authenticator.
        /// </summary>
        public string Authenticator;

        public string FriendlyName;

        /// <summary>
        /// This holds raw XML that the chosen authenticator reads in its own way.
        /// </summary>
        public XmlElement CustomData;
    }

    public class Required
    {
        public bool Impersonation;

        public bool Startonfail;
    }


}
