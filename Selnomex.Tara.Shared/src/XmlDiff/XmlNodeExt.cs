/*
 * Wraps either an XmlNode or a word token of text for diffing, and carries the diff state: a
 * change type, an update id, and lists of inserted nodes for each gap between children. Two hashes
 * give two strengths of equality: Equals compares whole serialized subtrees, NodeEquals compares
 * only name, namespace and attributes, and ConditionalEquals picks between them by a flag. Text
 * nodes reached as children are split by XmlWordBreaker into tokens, so text is compared word by
 * word. Children are built on first access and cached, together with a NewChildNodes array one
 * longer than the child list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace Selnomex.Tara.Shared.XmlDiff
{
    internal class XmlNodeExt
    {
        /// <summary>
        /// Exactly one of these is set: node for wrapped XmlNodes, text for word tokens.
        /// </summary>
        private XmlNode node;
        private string text;

        /// <summary>
        /// hashValue covers name, namespace and attributes only; treeHashValue covers the full
        /// serialized subtree. Neither is computed for Text-type nodes or for tokens.
        /// </summary>
        private ulong hashValue;
        private ulong treeHashValue;

        private XmlNodeExt[] originalChildNodes;
        /// <summary>
        /// Slot k lists the nodes inserted before original child k; the final slot holds inserts
        /// after the last child.
        /// </summary>
        private List<XmlNodeExt>[] newChildNodes;

        public NodeChangeType ChangeType;

        public int UpdateId;

        /// <summary>
        /// Set by XmlComparer so that ConditionalEquals requires an exact subtree match.
        /// </summary>
        public bool FullEqualOnConditionalComparison;

        private XmlNodeExt Parent { get; }

        public XmlNodeExt(XmlNode node) : this(node, null) { }

        private XmlNodeExt(XmlNode node, XmlNodeExt parent)
        {
            this.node = node;
            Parent = parent;

            originalChildNodes = null;
            newChildNodes = null;
            ChangeType = NodeChangeType.Unchanged;

            FullEqualOnConditionalComparison = false;

            if (node.NodeType == XmlNodeType.Text) return;

            bool isEmpty = false;
            // IsEmpty is cleared while hashing so that <a/> and <a></a> serialize alike and hash
            // equal, then restored so the node is left unchanged.
            if (node.NodeType == XmlNodeType.Element && ((XmlElement)node).IsEmpty)
            {
                isEmpty = true;
                ((XmlElement)node).IsEmpty = false;
            }

            treeHashValue = calcHash(node.OuterXml);

            if (isEmpty) ((XmlElement)node).IsEmpty = true;

            // The key is the local name, a space, the namespace, '#', then name=value; for each
            // attribute. Example: <p class="x"> with no namespace gives "p #class=x;".
            StringBuilder sb = new StringBuilder(node.LocalName);
            sb.Append(" ");
            sb.Append(node.NamespaceURI);
            sb.Append("#");
            if (node.Attributes != null)
            {
                foreach (XmlNode la in node.Attributes)
                {
                    sb.Append(la.LocalName);
                    sb.Append("=");
                    sb.Append(la.Value);
                    sb.Append(";");
                }
            }
            hashValue = calcHash(sb.ToString());
        }

        private XmlNodeExt(string text, XmlNodeExt parent)
        {
            this.text = text;
            Parent = parent;
        }

        public XmlNode Node
        {
            get
            {
                return node;
            }
            private set
            {
                node = value;
            }
        }

        public string Text
        {
            get
            {
                return text;
            }
        }

        public XmlNodeExt[] OriginalChildNodes
        {
            get
            {
                // The first access builds the children with this node as parent, which caches them
                // and allocates newChildNodes. Later calls return the same array, so marks on the
                // children persist.
                if (originalChildNodes != null) return originalChildNodes;

                return GetChildXmlNodesExt(node, this);
            }
        }

        public List<XmlNodeExt>[] NewChildNodes
        {
            get
            {
                return newChildNodes;
            }
        }

        /// <summary>
        /// string.GetHashCode is not guaranteed stable across processes, so these hashes are only
        /// comparable within one run.
        /// </summary>
        private ulong calcHash(string s)
        {
            return (ulong)s.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            XmlNodeExt nodeExt = obj as XmlNodeExt;

            if (nodeExt == null)
            {
                return false;
            }

            return Equals(nodeExt);
        }

        /// <summary>
        /// Kept consistent with Equals: token text for tokens, the node value for Text nodes, and
        /// otherwise the subtree hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (node == null) return text.GetHashCode();

            switch (node.NodeType)
            {
                case XmlNodeType.Element:
                    return (int)treeHashValue;

                case XmlNodeType.Text:
                    return node.Value.GetHashCode();
            }

            return (int)treeHashValue;
        }

        /// <summary>
        /// A token equals only a token with the same text. Nodes need the same node type; Text
        /// nodes then compare values and all other nodes compare the subtree hash.
        /// </summary>
        public bool Equals(XmlNodeExt n)
        {
            if (n == null)
            {
                return false;
            }

            if (node == null || n.Node == null)
            {
                if (node == null && n.Node == null)
                    return text == n.Text;
                return false;
            }

            if (node.NodeType != n.Node.NodeType)
            {
                return false;
            }

            switch (node.NodeType)
            {
                case XmlNodeType.Element:
                    return treeHashValue == n.treeHashValue;

                case XmlNodeType.Text:
                    return node.Value == n.Node.Value;
            }

            return treeHashValue == n.treeHashValue;
        }

        /// <summary>
        /// Works like Equals, except that elements compare only the name, namespace and attribute
        /// hash, so elements with different content still match.
        /// </summary>
        public bool NodeEquals(XmlNodeExt n)
        {
            if (n == null)
            {
                return false;
            }

            if (node == null || n.Node == null)
            {
                if (node == null && n.Node == null)
                    return text == n.Text;
                return false;
            }

            if (node.NodeType != n.Node.NodeType)
            {
                return false;
            }

            switch (node.NodeType)
            {
                case XmlNodeType.Element:
                    return hashValue == n.hashValue;

                case XmlNodeType.Text:
                    return node.Value == n.Node.Value;
            }

            return treeHashValue == n.treeHashValue;
        }

        /// <summary>
        /// Uses exact comparison if either side is flagged, otherwise the looser NodeEquals.
        /// </summary>
        public bool ConditionalEquals(XmlNodeExt n)
        {
            return FullEqualOnConditionalComparison || n.FullEqualOnConditionalComparison ? Equals(n) : NodeEquals(n);
        }

        public static XmlNodeExt[] GetXmlNodesExt(XmlNode node)
        {
            return GetXmlNodesExt(node, null);
        }

        private static XmlNodeExt[] GetXmlNodesExt(XmlNode node, XmlNodeExt parent)
        {
            var ret = new List<XmlNodeExt>();

            // A Text node becomes one wrapper per word token; any other node becomes a single
            // wrapper.
            if (node.NodeType != XmlNodeType.Text)
            {
                ret.Add(new XmlNodeExt(node, parent));
            }
            else
            {
                ret.AddRange(CreateNodesExtFromStringArray(XmlWordBreaker.BreakString(node.Value), parent));
            }

            return ret.ToArray();
        }

        public static XmlNodeExt[] GetChildXmlNodesExt(XmlNode node)
        {
            return GetChildXmlNodesExt(node, null);
        }

        /// <summary>
        /// Builds wrappers for node's children; a null node, such as a token's, yields an empty
        /// array. Only when parent is non-null are the result and a NewChildNodes array of Length +
        /// 1 stored on that parent.
        /// </summary>
        private static XmlNodeExt[] GetChildXmlNodesExt(XmlNode node, XmlNodeExt parent)
        {
            XmlNodeExt[] ret;

            var rets = new List<XmlNodeExt>();
            if (node == null || node.ChildNodes.Count == 0)
            {
                ret = new XmlNodeExt[0];
            }
            else
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    rets.AddRange(GetXmlNodesExt(child, parent));
                }

                ret = rets.ToArray();
            }

            //init change arrays if parent is not null
            if (parent != null)
            {
                parent.originalChildNodes = ret;
                parent.newChildNodes = new List<XmlNodeExt>[ret.Length + 1];
            }

            return ret;
        }

        public static XmlNodeExt[] CreateNodesExtFromStringArray(string[] strArray, XmlNodeExt parent)
        {
            XmlNodeExt[] ret = new XmlNodeExt[strArray.Length];

            for (int i = 0; i < strArray.Length; i++)
            {
                ret[i] = new XmlNodeExt(strArray[i], parent);
            }

            return ret;
        }

        /// <summary>
        /// Throws until the children are cached, since slots only exist afterwards. The list for
        /// the slot is created on first use.
        /// </summary>
        public void InsertNewChild(XmlNodeExt n, int index, int updateId)
        {
            if (newChildNodes == null) throw new Exception("Child nodes haven't been cached yet.");
            if (newChildNodes[index] == null) newChildNodes[index] = new List<XmlNodeExt>(1);

            newChildNodes[index].Add(n);

            n.UpdateId = updateId;
        }

        /// <summary>
        /// Appends to the slot's list and stamps every inserted node with updateId, which
        /// RevertAllChanges removes by and MergeOutput groups by.
        /// </summary>
        public void InsertNewChildRange(XmlNodeExt[] n, int index, int updateId)
        {
            if (newChildNodes == null) throw new Exception("Child nodes haven't been cached yet.");
            if (newChildNodes[index] == null) newChildNodes[index] = new List<XmlNodeExt>(n.Length);

            newChildNodes[index].AddRange(n);
            foreach (XmlNodeExt nx in n)
            {
                nx.UpdateId = updateId;
            }
        }
    }
}
