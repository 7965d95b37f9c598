/*
 * Wraps a TrustedClient record: each property reads or writes one field of the same name through
 * getProperty and setProperty, and the constructor sets the DTO type and record name the base
 * class uses. No delete or validation logic is added, so saving and DTO conversion come from
 * BusinessObject as they are.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    public class TrustedClient : BusinessObject
    {
        //---------------------------------------------------------------------
        public TrustedClient( ) : base( )
        {
            _dtoType = typeof( TrustedClientDTO );
            _recordType = "TrustedClient";
        }

        //---------------------------------------------------------------------
        public string Title
        {
            get
            {
                return getProperty( "Title" );
            }
            set
            {
                setProperty( "Title", value );
            }
        }

        //---------------------------------------------------------------------
        public string AccessKey
        {
            get
            {
                // Stored and returned exactly as given; this class does not transform it.
                return getProperty( "AccessKey" );
            }
            set
            {
                setProperty( "AccessKey", value );
            }
        }

        //---------------------------------------------------------------------
        public string ServiceRef
        {
            get
            {
                return getProperty( "ServiceRef" );
            }
            set
            {
                setProperty( "ServiceRef", value );
            }
        }

        //---------------------------------------------------------------------
        public string IPAddress
        {
            get
            {
                // The address and the mask are kept as raw strings; nothing here parses them or
                // checks that they fit together.
                return getProperty("IPAddress");
            }
            set
            {
                setProperty("IPAddress", value);
            }
        }

        //---------------------------------------------------------------------
        public string Netmask
        {
            get
            {
                return getProperty("Netmask");
            }
            set
            {
                setProperty("Netmask", value);
            }
        }
    }
}
