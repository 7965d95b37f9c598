/*
 * Records the differences between an original XmlNodeExt tree and a new XmlNode as marks on the
 * original tree, all tagged with one update id: Deleted or SubtreeChanged change types on original
 * nodes, and inserted nodes in their parents' NewChildNodes slots. Compare walks matched pairs
 * with two stacks in lockstep and aligns each pair's child lists with a longest common subsequence
 * from GetLCS. ProcessLCS then turns the gaps into deletions, insertions or replacements and
 * pushes matched pairs for deeper comparison. A node or slot already marked by a different update
 * stops the walk and its id is returned, after which the marks made under the current id are
 * reverted.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Selnomex.Tara.Shared.XmlDiff
{
    internal class XmlComparer
    {
        /// <summary>
        /// oStack and nStack always hold the same number of entries; each original node is compared
        /// with the new node pushed alongside it.
        /// </summary>
        private Stack<XmlNodeExt> oStack;
        private Stack<XmlNode> nStack;
        /// <summary>
        /// Id stamped on every mark this comparison makes; RevertAllChanges uses it to find them.
        /// </summary>
        private int updateId;
        private XmlComparer(XmlNodeExt origNodeExt, XmlNode newNode, int updateId)
        {
            this.updateId = updateId;

            oStack = new Stack<XmlNodeExt>();
            oStack.Push(origNodeExt);

            nStack = new Stack<XmlNode>();
            nStack.Push(newNode);
        }

        /// <summary>
        /// Returns 0 when all changes were recorded, otherwise the UpdateId of the earlier change
        /// they collided with. On a collision the partial marks are removed. alwaysRevert removes
        /// them even on success, which leaves the tree as it was while still reporting any
        /// collision.
        /// </summary>
        public static int Compare(XmlNodeExt origNodeExt, XmlNode newNode, int updateId, bool alwaysRevert = false)
        {
            var xmlComparer = new XmlComparer(origNodeExt, newNode, updateId);

            int retUpdateId = xmlComparer.Compare();

            if ((retUpdateId != 0) | alwaysRevert)
            {
                xmlComparer.RevertAllChanges(origNodeExt);
            }

            return retUpdateId;
        }

        /// <summary>
        /// Each pass compares the children of one original node with the children of its paired new
        /// node. The first pass differs: the new node itself, not its children, is matched against
        /// the children of the original root.
        /// </summary>
        private int Compare()
        {
            int retUpdateId;

            bool first = true;

            while (oStack.Count > 0)
            {
                XmlNodeExt origCurrent = oStack.Pop();
                XmlNodeExt[] o = origCurrent.OriginalChildNodes;

                XmlNodeExt[] n;

                if (!first)
                {
                    n = XmlNodeExt.GetChildXmlNodesExt(nStack.Pop());
                }
                else
                {
                    n = XmlNodeExt.GetXmlNodesExt(nStack.Pop());
                    first = false;
                }

                // With no original children, every new node is inserted in slot 0. With no new
                // children, every original child is deleted.
                if (o.Length == 0)
                {
                    retUpdateId = AddChange(n, 0, origCurrent, Change.ins);
                    if (retUpdateId != 0) return retUpdateId;
                    continue;
                }

                if (n.Length == 0)
                {
                    retUpdateId = AddChange(o, -1, origCurrent, Change.del);
                    if (retUpdateId != 0) return retUpdateId;
                    continue;
                }

                XmlNodeExt[] lcs = GetLCS(o, n);

                // No match at all, so the whole list is replaced: inserts go to the slot after the
                // last original child, behind the deleted run.
                if (lcs.Length == 0)
                {
                    retUpdateId = AddChange(o, n, o.Length, origCurrent);
                    if (retUpdateId != 0) return retUpdateId;
                    continue;
                }

                retUpdateId = ProcessLCS(o, n, lcs, origCurrent);
                if (retUpdateId != 0) return retUpdateId;
            }

            return 0;
        }

        /// <summary>
        /// Returns the common subsequence as nodes taken from n, in order. Common leading and
        /// trailing nodes are trimmed first so that the quadratic table covers only the middle.
        /// Example: o = [a,b,c] and n = [a,x,c] trim a and c; the middle b vs x has no match, so
        /// the result is [a,c].
        /// </summary>
        private XmlNodeExt[] GetLCS(XmlNodeExt[] o, XmlNodeExt[] n)
        {
            int start = 0;
            int endO = o.Length - 1;
            int endN = n.Length - 1;

            // Must run before any ConditionalEquals call here, because it sets the flags that
            // switch new nodes to exact comparison.
            PrepareForLCSComparisons(o, n);

            while (start <= endO && start <= endN && o[start].ConditionalEquals(n[start])) { start++; }
            while (start <= endO && start <= endN && o[endO].ConditionalEquals(n[endN])) { endO--; endN--; }

            int lengthO = endO - start + 1;
            int lengthN = endN - start + 1;

            // One side is fully covered by the prefix and suffix. If that side is n, n itself is
            // the answer. Otherwise o is covered, and the answer is n's prefix plus its suffix,
            // which is o.Length nodes.
            if (lengthO <= 0 || lengthN <= 0)
            {
                if (n.Length <= o.Length) return n;
                var t = new XmlNodeExt[o.Length];
                Array.Copy(n, t, start);
                Array.Copy(n, endN + 1, t, start, n.Length - 1 - endN);
                return t;
            }

            // score[i, j] is the LCS length of the first i middle nodes of o and the first j
            // middle nodes of n. Row 0 and column 0 stay 0.
            int[,] score = new int[lengthO + 1, lengthN + 1];

            for (int i = 0; i <= lengthO; i++)
            {
                score[i, 0] = 0;
            }

            for (int j = 1; j <= lengthN; j++)
            {
                score[0, j] = 0;
            }

            for (int i = 1; i <= lengthO; i++)
            {
                int io = i + start - 1;
                for (int j = 1; j <= lengthN; j++)
                {
                    int jo = j + start - 1;
                    if (o[io].ConditionalEquals(n[jo]))
                        score[i, j] = score[i - 1, j - 1] + 1;
                    else
                        score[i, j] = Math.Max(score[i, j - 1], score[i - 1, j]);
                }
            }

            XmlNodeExt[] lcs = new XmlNodeExt[score[lengthO, lengthN]];

            //backtrack the lcs
            int index = lcs.Length - 1;

            // Walks back from the bottom-right cell. On a match the node goes to position score[i,
            // j] - 1, so the array fills from the end. On a tie the walk steps back in n.
            if (index != -1)
            {
                int i = lengthO;
                int j = lengthN;

                while (i > 0 && j > 0)
                {
                    int io = i + start - 1;
                    int jo = j + start - 1;

                    if (o[io].ConditionalEquals(n[jo]))
                    {
                        lcs[score[i, j] - 1] = n[jo];
                        i--;
                        j--;
                    }
                    else if (score[i - 1, j] > score[i, j - 1])
                    {
                        i--;
                    }
                    else
                        j--;
                }
            }

            // Reassembles the trimmed prefix, the middle LCS and the trimmed suffix, all taken
            // from n.
            var ret = new XmlNodeExt[start + lcs.Length + n.Length - 1 - endN];

            Array.Copy(n, ret, start);

            lcs.CopyTo(ret, start);

            Array.Copy(n, endN + 1, ret, start + lcs.Length, n.Length - 1 - endN);

            return ret;
        }

        /// <summary>
        /// Walks o and n forward to each LCS element in turn. Nodes skipped on the o side are
        /// deleted, nodes skipped on the n side are inserted, and both together become one
        /// replacement. Inserts go into slot currentO, just before the matched original child, so a
        /// replacement's deletions directly precede its inserts. Example: o = [a,b,c], n = [a,x,c],
        /// lcs = [a,c]; reaching c skips b and x, so b is deleted and x is inserted in slot 2.
        /// </summary>
        private int ProcessLCS(XmlNodeExt[] o, XmlNodeExt[] n, XmlNodeExt[] lcs, XmlNodeExt parent)
        {
            int retUpdateId;

            int lastO = 0;
            int currentO = 0;
            int lastN = 0;
            int currentN = 0;

            for (int i = 0; i < lcs.Length; i++)
            {
                while (!o[currentO].ConditionalEquals(lcs[i])) currentO++;
                while (!n[currentN].ConditionalEquals(lcs[i])) currentN++;

                if (currentO != lastO)
                {
                    XmlNodeExt[] deletedNodes = new XmlNodeExt[currentO - lastO];
                    Array.Copy(o, lastO, deletedNodes, 0, currentO - lastO);

                    if (currentN != lastN)
                    {
                        XmlNodeExt[] insertedNodes = new XmlNodeExt[currentN - lastN];
                        Array.Copy(n, lastN, insertedNodes, 0, currentN - lastN);

                        retUpdateId = AddChange(deletedNodes, insertedNodes, currentO, parent);
                        if (retUpdateId != 0) return retUpdateId;
                    }
                    else
                    {
                        retUpdateId = AddChange(deletedNodes, -1, parent, Change.del);
                        if (retUpdateId != 0) return retUpdateId;
                    }
                }
                else if (currentN != lastN)
                {
                    XmlNodeExt[] insertedNodes = new XmlNodeExt[currentN - lastN];
                    Array.Copy(n, lastN, insertedNodes, 0, currentN - lastN);

                    retUpdateId = AddChange(insertedNodes, currentO, parent, Change.ins);
                    if (retUpdateId != 0) return retUpdateId;
                }

                // The matched pair is compared, and it is pushed for deeper comparison if needed.
                retUpdateId = CompareXmlNodes(o[currentO], n[currentN], currentO, parent);
                if (retUpdateId != 0) return retUpdateId;

                lastO = currentO = currentO + 1;
                lastN = currentN = currentN + 1;
            }

            // Handles the gaps after the last match; inserts go to slot o.Length, after every
            // original child.
            if (lastO < o.Length)
            {
                XmlNodeExt[] deletedNodes = new XmlNodeExt[o.Length - lastO];
                Array.Copy(o, lastO, deletedNodes, 0, o.Length - lastO);

                if (lastN < n.Length)
                {
                    XmlNodeExt[] insertedNodes = new XmlNodeExt[n.Length - lastN];
                    Array.Copy(n, lastN, insertedNodes, 0, n.Length - lastN);

                    retUpdateId = AddChange(deletedNodes, insertedNodes, o.Length, parent);
                    if (retUpdateId != 0) return retUpdateId;
                }
                else
                {
                    retUpdateId = AddChange(deletedNodes, -1, parent, Change.del);
                    if (retUpdateId != 0) return retUpdateId;
                }
            }
            else if (lastN < n.Length)
            {
                XmlNodeExt[] insertedNodes = new XmlNodeExt[n.Length - lastN];
                Array.Copy(n, lastN, insertedNodes, 0, n.Length - lastN);

                retUpdateId = AddChange(insertedNodes, o.Length, parent, Change.ins);
                if (retUpdateId != 0) return retUpdateId;
            }

            return 0;
        }

        /// <summary>
        /// Exactly equal trees need no change. A pair that differs in name, namespace or attributes
        /// is replaced as a whole. Otherwise the pair is pushed so its children get compared. A
        /// node already deleted by another update counts as a collision, while a node already
        /// SubtreeChanged keeps its earlier id.
        /// </summary>
        private int CompareXmlNodes(XmlNodeExt o, XmlNodeExt n, int index, XmlNodeExt parent)
        {
            if (o.Equals(n))
            {
                return 0;
            }

            if (!o.NodeEquals(n))
            {
                return AddChange(new XmlNodeExt[]{ o }, new XmlNodeExt[]{ n }, index, parent);
            }

            if (o.ChangeType == NodeChangeType.Deleted) return o.UpdateId;

            if (o.ChangeType == NodeChangeType.Unchanged)
            {
                o.ChangeType = NodeChangeType.SubtreeChanged;
                o.UpdateId = updateId;
            }

            oStack.Push(o);
            nStack.Push(n.Node);

            return 0;
        }

        /// <summary>
        /// For del, each node must still be Unchanged. The first node that is not returns its id,
        /// and the nodes marked before it stay marked until the caller reverts. For ins, if the
        /// slot already holds nodes, the id of the first one is returned and nothing is inserted.
        /// </summary>
        private int AddChange(XmlNodeExt[] n, int index, XmlNodeExt parent, Change changeType)
        {
            switch (changeType)
            {
                case Change.del:
                    foreach (XmlNodeExt node in n)
                    {
                        if (node.ChangeType != NodeChangeType.Unchanged)
                        {
                            return node.UpdateId;
                        }

                        node.ChangeType = NodeChangeType.Deleted;
                        node.UpdateId = updateId;
                    }
                    break;
                case Change.ins:
                    if (parent.NewChildNodes == null) throw new Exception("Child nodes haven't been cached yet.");

                    if (parent.NewChildNodes[index] != null && parent.NewChildNodes[index].Count > 0)
                    {
                        return parent.NewChildNodes[index][0].UpdateId;
                    }

                    parent.InsertNewChildRange(n, index, updateId);
                    break;
            }

            return 0;
        }

        /// <summary>
        /// Replacement: deletions are checked and marked as in the del case. Inserts then go into
        /// slot index unless that slot already holds nodes from a different update; nodes from this
        /// same update are appended after them.
        /// </summary>
        private int AddChange(XmlNodeExt[] delNodes, XmlNodeExt[] insNodes, int index, XmlNodeExt parent)
        {
            foreach (XmlNodeExt node in delNodes)
            {
                if (node.ChangeType != NodeChangeType.Unchanged)
                {
                    return node.UpdateId;
                }

                node.ChangeType = NodeChangeType.Deleted;
                node.UpdateId = updateId;
            }

            if (parent.NewChildNodes == null) throw new Exception("Child nodes haven't been cached yet.");

            if (parent.NewChildNodes[index] != null && parent.NewChildNodes[index].Count > 0 && parent.NewChildNodes[index][0].UpdateId != updateId)
            {
                return parent.NewChildNodes[index][0].UpdateId;
            }

            parent.InsertNewChildRange(insNodes, index, updateId);

            return 0;
        }

        /// <summary>
        /// Walks the original tree, descending only into SubtreeChanged nodes. Marks that carry
        /// this updateId become Unchanged with id 0, and inserts that carry it are removed from
        /// every slot. Marks from other updates are kept.
        /// </summary>
        private void RevertAllChanges(XmlNodeExt root)
        {
            // The stacks are reused as scratch space, so any pairs left over from an early return
            // are discarded.
            oStack.Clear();
            nStack.Clear();

            oStack.Push(root);

            while (oStack.Count > 0)
            {
                XmlNodeExt origCurrent = oStack.Pop();

                switch (origCurrent.ChangeType)
                {
                    case NodeChangeType.Deleted:
                        if (origCurrent.UpdateId == updateId)
                        {
                            origCurrent.ChangeType = NodeChangeType.Unchanged;
                            origCurrent.UpdateId = 0;
                        }
                        break;
                    case NodeChangeType.SubtreeChanged:

                        if (origCurrent.UpdateId == updateId)
                        {
                            origCurrent.ChangeType = NodeChangeType.Unchanged;
                            origCurrent.UpdateId = 0;
                        }

                        if (origCurrent.NewChildNodes != null)
                        {
                            foreach (List<XmlNodeExt> xl in origCurrent.NewChildNodes)
                            {
                                if (xl != null)
                                    xl.RemoveAll(item => item.UpdateId == updateId);
                            }
                        }

                        foreach (XmlNodeExt child in origCurrent.OriginalChildNodes)
                        {
                            oStack.Push(child);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Find further possible LCS start.
        /// </summary>
        private void PrepareForLCSComparisons(XmlNodeExt[] o, XmlNodeExt[] n)
        {
            // A greedy in-order pass flags each new non-token node that has an exactly equal
            // original at or after the previous find. The flag makes ConditionalEquals compare
            // that node by whole subtree instead of by name and attributes, steering the LCS
            // toward exact matches. Word tokens are skipped because they already compare by text.
            int start = 0;

            for (int i = 0; i < n.Length && start < o.Length; i++)
            {
                if (n[i].Node == null) continue;

                //optimizes picking LCS start
                for (int j = start; j < o.Length; j++)
                {
                    if (n[i].Equals(o[j]))
                    {
                        n[i].FullEqualOnConditionalComparison = true;
                        start = j + 1;
                        break;
                    }
                }
            }
        }
    }
}
