namespace Selnomex.Tara.SystemConnectorCommon.Interfaces
{
    /// <summary>
    /// Interface for system connectors to indicate if extsources and userarg1 in displayed in browses are to
    /// be pretty printed for users, as well as provide customized icon css tags.
    /// </summary>
    public interface IDisplayIcons
    {
        /// <summary>
        /// Gets the text for extsource labels in the browse.
        /// Only concerned about users and groups (including workgroups)
        /// </summary>
        /// <param name="extSource">the extSource value on the object to print</param>
        /// <param name="extRef">the extRef value on the object to print</param>
        /// <returns>the pretty printed extsource</returns>
        string PrettyPrintExtSource(string extSource, string extRef);

        /// <summary>
        /// Gets any new icons to display for specific object extsources
        /// returns html for the control 
        /// </summary>
        /// <param name="objectType">etype of the object</param>
        /// <param name="textToDisplay">text that TARA is going to display for this obejct</param>
        /// <param name="extSource">the ext source for this object</param>
        /// <param name="extRef">the extRef used at that ExtSource</param>
        /// <param name="ownerExtRef">the person that owns the object</param>
        /// <returns>Html for icons to display</returns>
        string DisplayIcons(string objectType, string textToDisplay, string extSource, string extRef, string ownerExtRef);

    }
}
