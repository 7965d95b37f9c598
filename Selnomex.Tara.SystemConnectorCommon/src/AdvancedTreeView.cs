/*
 * A Web Forms TreeView subclass whose empty constructor adds no behaviour of its own.
 */
using System.Web.UI.WebControls;

namespace Selnomex.Tara.SystemConnectorCommon
{
    public class AdvancedTreeView : TreeView
    {
        /// <summary>
        /// Sets up AdvancedTreeView
        /// </summary>
        public AdvancedTreeView()
        {

        }
    }
}
