/*
 * Wraps a UserType record whose title, disabled feature flags and help link are string fields read
 * and written through getProperty and setProperty.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    public class UserType : BusinessObject
    {
        public UserType( ) : base( )
        {
            _dtoType = typeof( UserTypeDTO) ;
            _recordType = "UserType";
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
        public string DisabledFeatureFlags
        {
            get
            {
                // Kept as one string; this class does not split or interpret it.
                return getProperty( "DisabledFeatureFlags" );
            }
            set
            {
                setProperty( "DisabledFeatureFlags", value );
            }
        }

        //---------------------------------------------------------------------
        public string HelpURL
        {
            get
            {
                return getProperty( "HelpURL" );
            }
            set
            {
                setProperty( "HelpURL", value );
            }
        }


        public override object GetDto()
        {
            // The cast throws InvalidCastException if the base returns anything other than the
            // UserTypeDTO set in the constructor; otherwise the same object is returned.
            return (UserTypeDTO)base.GetDto();
        }

    }
}
