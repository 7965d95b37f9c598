using System.Web;

namespace Selnomex.Tara.TaraWeb.Code
{
    /// <summary>
    /// Base for pluggable control sets; overrides replace the empty defaults below, which
    /// initialize, validate and save nothing.
    /// </summary>
    public class ITaraWebExtensionControlSet : TaraControlLoggedin
    {
        //
        // Summary:
        //     Saves the values of this control set. The base implementation does nothing.
        // Parameters:
        //   saveContext:
        //     Holds the context to perform the saving.
        public virtual void SaveValues(object saveContext)
        {
        }
        /// <summary>
        /// Return blank string means no error. The base implementation always returns a blank string.
        /// </summary>
        public virtual string Validate()
        {
            // An empty string means valid; any other text is the error to show.
            return "";
        }
        /// <summary>
        /// Initializes this control set. The base implementation does nothing.
        /// </summary>
        /// <param name="appManager">All business services</param>
        /// <param name="owner">TaraPage</param>
        /// <param name="controlElement">XmlElement of this control</param>
        /// <param name="locationContext">Context information of this location</param>
        public virtual void Initialize(AppManager appManager, ReviewController controller, TaraPage owner, System.Xml.XmlElement controlElement, string Mode, object locationContext)
        {
        }
    }
}
