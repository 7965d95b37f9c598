/*
 * Renders a compared XmlNodeExt tree as a new XML document in which original children are copied,
 * descended into, or wrapped together with inserted children in xdf:change elements that carry the
 * update id. Create walks the input tree with iStack and builds the output with oStack in
 * lockstep: each popped input node is paired with the output element it was imported as, so the
 * two stacks must always be pushed together. Within each node, original children marked Deleted
 * are gathered into runs that share an UpdateId. The inserts stored in NewChildNodes before each
 * index are grouped by UpdateId and merged with a directly preceding deletion run into one change
 * holding both a del and an ins element. Adjacent word tokens are joined back into single text
 * nodes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace Selnomex.Tara.Shared.XmlDiff
{
    internal class MergeOutput
    {
        /// <summary>
        /// Prefix and namespace shared by every element this class creates: the envelope root, the
        /// change wrappers and their del/ins children.
        /// </summary>
        private const string xmlnsPrefix = "xdf";
        private const string xmlnsURI = "http://xml_diff.example.com";

        private const string xmlRootElementName = "envelope";
        private const string xmlChangeElementName = "change";
        private const string xmlIdAttributeName = "id";

        /// <summary>
        /// Output-side stack; its top is always the element that receives the children of the
        /// XmlNodeExt on top of iStack.
        /// </summary>
        private Stack<XmlNode> oStack;
        private Stack<XmlNodeExt> iStack;

        /// <summary>
        /// Result document returned by Create; every output node is imported into it.
        /// </summary>
        private XmlDocument doc;

        /// <summary>
        /// Seeds both stacks with the root pair. The root is imported without children because
        /// Create fills them in.
        /// </summary>
        private MergeOutput(XmlNodeExt root)
        {
            iStack = new Stack<XmlNodeExt>();
            iStack.Push(root);

            // A shallow clone of a document keeps none of its child nodes, so the result starts
            // empty.
            doc = (XmlDocument)root.Node.OwnerDocument.CloneNode(false);

            oStack = new Stack<XmlNode>();
            oStack.Push(doc.AppendChild(doc.ImportNode(root.Node, false)));
        }

        /// <summary>
        /// Builds an xdf:envelope element in the given document. Nothing else in this class calls
        /// it.
        /// </summary>
        public static XmlNode CreateDocumentRoot(XmlDocument doc)
        {
            return doc.CreateElement(xmlnsPrefix, xmlRootElementName, xmlnsURI);
        }

        /// <summary>
        /// Entry point. A fresh MergeOutput is used for each call because the stacks and the result
        /// document are per-run state.
        /// </summary>
        public static XmlNode Create(XmlNodeExt root)
        {
            MergeOutput mergeOutput = new MergeOutput(root);
            return mergeOutput.Create();
        }

        /// <summary>
        /// Processes one input node per iteration until every SubtreeChanged descendant pushed
        /// along the way has been rendered. It returns the whole document, not the root element.
        /// </summary>
        private XmlNode Create()
        {
            while (iStack.Count > 0)
            {
                XmlNodeExt current = iStack.Pop();
                XmlNode parent = oStack.Pop();

                // updateId is the id of the deletion run currently being gathered, which starts at
                // unprocessedNodeIndex; -256 is the reset value used while no run is open.
                int updateId = -256;
                int unprocessedNodeIndex = 0;
                int i;

                // Reading OriginalChildNodes here builds and caches the children and allocates
                // NewChildNodes with Length + 1 slots, which the NewChildNodes reads below rely
                // on. The StringBuilder capacity is only a hint.
                StringBuilder text = new StringBuilder(current.OriginalChildNodes.Length);

                for (i = 0; i < current.OriginalChildNodes.Length; i++)
                {
                    // Slot i holds nodes inserted before original child i. Pending text is flushed
                    // first so that it stays ahead of the change elements.
                    if (current.NewChildNodes[i] != null && current.NewChildNodes[i].Count > 0)
                    {
                        AppendUnchangedText(parent, text);

                        List<XmlNodeExt> cnl = current.NewChildNodes[i];

                        int start = 0;
                        int end = 0;
                        XmlNodeExt[] changedNodes;

                        // If the first insert group belongs to a different update than the open
                        // deletion run, that run is emitted on its own as a del change. Example:
                        // children 2 and 3 are deleted by update 5 and child 4's slot holds
                        // inserts from update 7; this gives change id 5 with del only, then change
                        // id 7 with ins only.
                        if (cnl[end].UpdateId != updateId && i > unprocessedNodeIndex)
                        {
                            XmlNodeExt[] nodes = new XmlNodeExt[i - unprocessedNodeIndex];
                            for (int h = unprocessedNodeIndex; h < i; h++) nodes[h - unprocessedNodeIndex] = current.OriginalChildNodes[h];
                            AppendChangeToResult(nodes, parent, Change.del, updateId);

                            unprocessedNodeIndex = i;
                            updateId = cnl[end].UpdateId;
                        }
                        else
                        {
                            updateId = cnl[end].UpdateId;
                        }

                        // Splits the insert list into consecutive runs of equal UpdateId and emits
                        // the finished run [start, end) each time the id changes. Only the first
                        // run can be paired with pending deletions, because unprocessedNodeIndex
                        // moves to i once they are consumed.
                        for (end = 1; end < cnl.Count; end++)
                        {
                            if (cnl[end].UpdateId == updateId) continue;

                            changedNodes = new XmlNodeExt[end - start];
                            for (int j = start; j < end; j++) changedNodes[j - start] = cnl[j];

                            if (i > unprocessedNodeIndex)
                            {
                                XmlNodeExt[] nodes = new XmlNodeExt[i - unprocessedNodeIndex];
                                for (int h = unprocessedNodeIndex; h < i; h++) nodes[h - unprocessedNodeIndex] = current.OriginalChildNodes[h];
                                AppendChangeToResult(nodes, changedNodes, parent, Change.del, Change.ins, updateId);
                                unprocessedNodeIndex = i;
                            }
                            else
                            {
                                AppendChangeToResult(changedNodes, parent, Change.ins, updateId);
                            }

                            updateId = cnl[end].UpdateId;
                            start = end;
                        }

                        // Emits the last run, which the loop never reaches because it only fires
                        // on an id change. Example: ids 7, 7, 9 emit 7, 7 inside the loop and 9
                        // here.
                        changedNodes = new XmlNodeExt[end - start];
                        for (int j = start; j < end; j++) changedNodes[j - start] = cnl[j];

                        if (i > unprocessedNodeIndex)
                        {
                            XmlNodeExt[] nodes = new XmlNodeExt[i - unprocessedNodeIndex];
                            for (int h = unprocessedNodeIndex; h < i; h++) nodes[h - unprocessedNodeIndex] = current.OriginalChildNodes[h];
                            AppendChangeToResult(nodes, changedNodes, parent, Change.del, Change.ins, updateId);
                            unprocessedNodeIndex = i;
                        }
                        else
                        {
                            AppendChangeToResult(changedNodes, parent, Change.ins, updateId);
                        }

                        // Closes the group, so a Deleted child at i starts a new run instead of
                        // extending this one.
                        updateId = -256;
                    }

                    XmlNodeExt childNode = current.OriginalChildNodes[i];

                    // A deleted child with the open run's id just extends the run.
                    // unprocessedNodeIndex stays put, so the run grows to cover it.
                    if (childNode.ChangeType == NodeChangeType.Deleted && childNode.UpdateId == updateId)
                    {
                        continue;
                    }

                    // Any other child ends the open run, which is emitted as a del change ahead of
                    // this child's own output.
                    if (i > unprocessedNodeIndex)
                    {
                        XmlNodeExt[] nodes = new XmlNodeExt[i - unprocessedNodeIndex];
                        for(var j = unprocessedNodeIndex; j < i; j++) nodes[j - unprocessedNodeIndex] = current.OriginalChildNodes[j];
                        AppendChangeToResult(nodes, parent, Change.del, updateId);
                    }

                    updateId = -256;
                    // Default for a child that is not deleted: nothing is left pending through i.
                    unprocessedNodeIndex = i + 1;

                    switch (childNode.ChangeType)
                    {
                        // Starts a new run at i. Text is flushed first so that it precedes the
                        // change element that will hold this run.
                        case NodeChangeType.Deleted:
                            AppendUnchangedText(parent, text);
                            unprocessedNodeIndex = i;
                            updateId = childNode.UpdateId;
                            break;
                        case NodeChangeType.Unchanged:
                            // Word tokens have no XmlNode and are buffered, so consecutive
                            // unchanged tokens become one text node. Every other node is copied
                            // deeply.
                            if (childNode.Node == null) text.Append(childNode.Text);
                            else
                            {
                                AppendUnchangedText(parent, text);
                                parent.AppendChild(parent.OwnerDocument.ImportNode(childNode.Node, true));
                            }
                            break;
                        // The node is imported without children and pushed on both stacks
                        // together, so a later iteration renders its children into this copy.
                        case NodeChangeType.SubtreeChanged:
                            AppendUnchangedText(parent, text);
                            iStack.Push(childNode);
                            oStack.Push(parent.AppendChild(parent.OwnerDocument.ImportNode(childNode.Node, false)));
                            break;
                    }
                }

                // After the loop, i equals OriginalChildNodes.Length. The block below therefore
                // handles inserts in the trailing slot after the last child, grouping them as
                // above.
                AppendUnchangedText(parent, text);

                if (current.NewChildNodes[i] != null && current.NewChildNodes[i].Count > 0)
                {
                    List<XmlNodeExt> cnl = current.NewChildNodes[i];

                    int start = 0;
                    int end = 0;

                    XmlNodeExt[] changedNodes;

                    if (cnl[end].UpdateId != updateId && i > unprocessedNodeIndex)
                    {
                        XmlNodeExt[] nodes = new XmlNodeExt[i - unprocessedNodeIndex];
                        for (int h = unprocessedNodeIndex; h < i; h++) nodes[h - unprocessedNodeIndex] = current.OriginalChildNodes[h];
                        AppendChangeToResult(nodes, parent, Change.del, updateId);

                        unprocessedNodeIndex = i;
                        updateId = cnl[end].UpdateId;
                    }
                    else
                    {
                        updateId = cnl[end].UpdateId;
                    }

                    for (end = 1; end < cnl.Count; end++)
                    {
                        if (cnl[end].UpdateId == updateId) continue;

                        changedNodes = new XmlNodeExt[end - start];
                        for (int j = start; j < end; j++) changedNodes[j - start] = cnl[j];

                        if (i > unprocessedNodeIndex)
                        {
                            XmlNodeExt[] nodes = new XmlNodeExt[i - unprocessedNodeIndex];
                            for (int h = unprocessedNodeIndex; h < i; h++) nodes[h - unprocessedNodeIndex] = current.OriginalChildNodes[h];
                            AppendChangeToResult(nodes, changedNodes, parent, Change.del, Change.ins, updateId);
                            unprocessedNodeIndex = i;
                        }
                        else
                        {
                            AppendChangeToResult(changedNodes, parent, Change.ins, updateId);
                        }

                        updateId = cnl[end].UpdateId;
                        start = end;
                    }

                    changedNodes = new XmlNodeExt[end - start];
                    for (int j = start; j < end; j++) changedNodes[j - start] = cnl[j];

                    if (i > unprocessedNodeIndex)
                    {
                        XmlNodeExt[] nodes = new XmlNodeExt[i - unprocessedNodeIndex];
                        for (int h = unprocessedNodeIndex; h < i; h++) nodes[h - unprocessedNodeIndex] = current.OriginalChildNodes[h];
                        AppendChangeToResult(nodes, changedNodes, parent, Change.del, Change.ins, updateId);
                        unprocessedNodeIndex = i;
                    }
                    else
                    {
                        AppendChangeToResult(changedNodes, parent, Change.ins, updateId);
                    }
                }

                // Emits a deletion run that reaches the last child.
                if (i > unprocessedNodeIndex)
                {
                    XmlNodeExt[] nodes = new XmlNodeExt[i - unprocessedNodeIndex];
                    for (var j = unprocessedNodeIndex; j < i; j++) nodes[j - unprocessedNodeIndex] = current.OriginalChildNodes[j];
                    AppendChangeToResult(nodes, parent, Change.del, updateId);
                }
            }

            return doc;
        }

        /// <summary>
        /// Turns the buffered tokens into one text node and empties the buffer. It does nothing
        /// when the buffer is empty, so it can be called before any structural append.
        /// </summary>
        private static void AppendUnchangedText(XmlNode parent, StringBuilder sb)
        {
            if (sb.Length > 0)
            {
                parent.AppendChild(parent.OwnerDocument.CreateTextNode(sb.ToString()));
                sb.Length = 0;
            }
        }

        /// <summary>
        /// Builds one xdf:change element with an id attribute and a single child named after the
        /// Change value. The child is filled with copies of nodes in order, with each run of word
        /// tokens joined into one text node. The change element is appended at the end of parent.
        /// </summary>
        private void AppendChangeToResult(XmlNodeExt[] nodes, XmlNode parent, Change changeType, int updateId)
        {
            XmlDocument doc = parent.OwnerDocument;

            XmlElement el = doc.CreateElement(xmlnsPrefix, xmlChangeElementName, xmlnsURI);
            el.SetAttribute(xmlIdAttributeName, updateId.ToString());

            XmlNode child = el.AppendChild(doc.CreateElement(xmlnsPrefix, changeType.ToString(), xmlnsURI));

            var text = new StringBuilder(nodes.Length);
            foreach (XmlNodeExt n in nodes)
            {
                if (n.Node == null) text.Append(n.Text);
                else
                {
                    if (text.Length > 0)
                    {
                        child.AppendChild(doc.CreateTextNode(text.ToString()));
                        text.Length = 0;
                    }

                    child.AppendChild(doc.ImportNode(n.Node, true));
                }
            }

            if (text.Length > 0)
            {
                child.AppendChild(doc.CreateTextNode(text.ToString()));
            }

            parent.AppendChild(el);
        }

        /// <summary>
        /// Works like the one-list form, but the change holds two children in order, here always
        /// del with the removed originals followed by ins with their replacements, both under one
        /// id. A single StringBuilder serves both lists and is emptied between them.
        /// </summary>
        private void AppendChangeToResult(XmlNodeExt[] nodes1, XmlNodeExt[] nodes2, XmlNode parent, Change changeType1, Change changeType2, int updateId)
        {
            XmlDocument doc = parent.OwnerDocument;

            XmlElement el = doc.CreateElement(xmlnsPrefix, xmlChangeElementName, xmlnsURI);
            el.SetAttribute(xmlIdAttributeName, updateId.ToString());

            XmlNode child = el.AppendChild(doc.CreateElement(xmlnsPrefix, changeType1.ToString(), xmlnsURI));

            var text = new StringBuilder(Math.Max(nodes1.Length, nodes2.Length));

            foreach (XmlNodeExt n in nodes1)
            {
                if (n.Node == null) text.Append(n.Text);
                else
                {
                    if (text.Length > 0)
                    {
                        child.AppendChild(doc.CreateTextNode(text.ToString()));
                        text.Length = 0;
                    }

                    child.AppendChild(child.OwnerDocument.ImportNode(n.Node, true));
                }
            }

            if (text.Length > 0)
            {
                child.AppendChild(doc.CreateTextNode(text.ToString()));
                text.Length = 0;
            }

            child = el.AppendChild(doc.CreateElement(xmlnsPrefix, changeType2.ToString(), xmlnsURI));

            foreach (XmlNodeExt n in nodes2)
            {
                if (n.Node == null) text.Append(n.Text);
                else
                {
                    if (text.Length > 0)
                    {
                        child.AppendChild(doc.CreateTextNode(text.ToString()));
                        text.Length = 0;
                    }

                    child.AppendChild(doc.ImportNode(n.Node, true));
                }
            }

            if (text.Length > 0)
            {
                child.AppendChild(doc.CreateTextNode(text.ToString()));
            }

            parent.AppendChild(el);
        }
    }
}
