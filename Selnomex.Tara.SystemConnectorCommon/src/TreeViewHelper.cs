using System.Text;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using System.Linq;
using System.Web;


namespace Selnomex.Tara.SystemConnectorCommon
{
    /// <summary>
    /// this is a helper class unique to SystemConnectorTestHarness for the explorer
    /// test application. It is not needed for the tara.web tree.
    /// It has no functionality for the actual construction of the tree, which is
    /// the responsibility of tara.web and AdvancedTreeView.
    /// in particular, it knows nothing of what constitutes a group or process, just a
    /// container (any container which is not a document.
    /// the challenge in implementing this class is that the notion of what is a document
    /// and what actually constitutes a container (containment hierarchy) is implementation
    /// specific and depends on the configurations.
    /// This quickly gets complicated as in some tara configurations it is not possible
    /// at runtime to determine the difference between say a folder and a cabinet,
    /// for example in generic server, FDC servers, etc.
    /// </summary>
    public class TreeViewHelper
    {
        #region declarations
        /// <summary>
        /// string constants define the types of node supported by the tree.
        /// </summary>
        public const string WORKSPACE_NODE = "workspace";
        public const string PROJECT_NODE = "project";
        public const string FOLDER_NODE = "folder";
        public const string DOCUMENT_NODE = "document";
        public const string CABINET_NODE = "cabinet";
        public const string ROOT_NODE = "root";
        #endregion declarations

        /// <summary>
        /// makes a node value that identifies the unique id of the object and the node type
        /// so that event handling can operate on these values to populate the trees with 
        /// metadata.
        /// </summary>
        /// <param name="nodeid"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string MakeNodeValue(string nodeid, string type)
        {
            // A colon in nodeid shifts the parts, and GetNodeId and GetNodeType then read the
            // wrong pieces.
            return string.Format("{0}:{1}", nodeid, type);
        }

        /// <summary>
        /// extracts the node id (unique id of the object, typically an unstructured id) from
        /// the value stored in the node
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetNodeId(string value)
        {
            // The id must not contain a colon, or only its first segment is returned.
            return value.Split(':')[0];
        }

        /// <summary>
        /// extracts the type of the node from the value stored in the node
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetNodeType(string value)
        {
            // This throws IndexOutOfRangeException when the value has no colon.
            return value.Split(':')[1];
        }

        /// <summary>
        /// returns a pretty printed display string suitable for the display of the title
        /// in the file explorer. Shows icons against the title if the object is locked
        /// in workgroup
        /// </summary>
        /// <param name="bsMgr"></param>
        /// <param name="request"></param>
        /// <param name="objectName"></param>
        /// <param name="isLocked"></param>
        /// <param name="isOwner"></param>
        /// <returns></returns>
        public static string GetDisplayTitle(BSInterface.BSInterface bsMgr, HttpRequest request, string objectName, bool isLocked, bool isOwner)
        {
            var formattedNode = new StringBuilder();
            // objectName is HTML encoded before it is appended.
            formattedNode.Append("<span>")
                .Append(HttpUtility.HtmlEncode(objectName))
                .Append(" ");

            if (isLocked)
            {
                formattedNode.Append("<img src=\"");
                // The owner of a lock sees the key icon and everyone else sees the lock icon.
                if (isOwner)
                {
                    formattedNode.Append(TreeViewHelper.GetIconByType(bsMgr, request, "key"));
                }
                else
                {
                    formattedNode.Append(TreeViewHelper.GetIconByType(bsMgr, request, "lock"));
                }
                formattedNode.Append("\" class=\"icon\">");
            }
            formattedNode.Append("</span>");
            return formattedNode.ToString();
        }

        /// <summary>
        /// returns the path for icon file for the named icon type
        /// </summary>
        /// <param name="bsMgr"></param>
        /// <param name="request"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetIconByType(BSInterface.BSInterface bsMgr, HttpRequest request, string type)
        {
            var formattedNode = new StringBuilder();

            // This first looks for a local ./images/<type>.gif, e.g. "lock" gives
            // ./images/lock.gif.
            string tempRelativeImageName = "./images/" + type + ".gif";

            //get the physical path for the image
            string imagePath = request.MapPath(tempRelativeImageName);

            //if the image is there then use it
            //otherwise
            if (System.IO.File.Exists(imagePath))
            {
                return tempRelativeImageName;
            }
            else
            {
                //try to use the filemetadata for icons
                //because the type passed onto this method may not be a type of file format anyway.
                FileFormatDTO fileFormatDto = ((BSInterface.ServerInfo.Methods)bsMgr).GuessFileFormat("." + type, null);

                if (fileFormatDto != null)
                {
                    // The fallback uses "~/images/fileformat/", while the final default is under
                    // "fileformats".
                    tempRelativeImageName = "~/images/fileformat/" + fileFormatDto.FormatName + ".gif";
                    imagePath = request.MapPath(tempRelativeImageName);
                    if (System.IO.File.Exists(imagePath))
                    {
                        return tempRelativeImageName;
                    }
                }

                //if everything else fails then return the default icon (generic file format icon)
                return ("~/images/fileformats/default.gif");
            }
        }

        /// <summary>
        /// makes the icon path relative (application specific - to this explorer)
        /// path to render the icon from the control
        /// Currently this method is not used.
        /// </summary>
        /// <param name="apppath"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        protected static string MakeIconPath(string apppath, string type)
        {
            StringBuilder formattedNode = new StringBuilder();
            // apppath is not used, so the result matches the first path built by GetIconByType.
            return "./images/" + type + ".gif";
        }

        /// <summary>
        /// Based on the node header type, figures out whether the node is a container type or not.
        /// Basically the containment hierarchy is well known at runtime for DCTM servers and their
        /// derivatives (FDC, SW, etc)
        /// This method will correctly return folder, cabinet, workspace, and project types as typical
        /// container nodes.
        /// </summary>
        /// <param name="nodeValue">value of the node</param>
        /// <returns>boolean flag to indicate whether the node is a container node or not</returns>
        public static bool IsContainerNode(string nodeValue)
        {
            string type = GetNodeType(nodeValue);
            // The match is case-sensitive, so "Folder" is not treated as a container.
            return (type == FOLDER_NODE || type == CABINET_NODE || type == WORKSPACE_NODE || type == PROJECT_NODE);
        }

        /// <summary>
        /// generic version of iscontainer that works by matching the type of
        /// the node to a single supplied type name or more than one type name
        /// in a string array parameter. Denotes what name types signify whether
        /// the node is a container or not.
        /// </summary>
        /// <see cref="IsContainerNode(string nodeValue)"/>
        /// <param name="nodeValue">value stored in the node</param>
        /// <param name="containerNodeTypeNames">array of type names to indicate a container type node</param>
        /// <returns>boolean flag to indicate if a container node or not depending on whether its
        /// type is equal to one of the type names passed to the method.</returns>
        public static bool IsContainerNode(string nodeValue, string[] containerNodeTypeNames)
        {
            // This throws if containerNodeTypeNames is null or the value has no colon.
            return containerNodeTypeNames.Contains(GetNodeType(nodeValue));
        }
    }
}
