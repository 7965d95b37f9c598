/*
 * Holds the paragraphs under one parent in order, each with a tracked position, and applies
 * inserts and removals in memory. Commit then writes back only the entries that changed. After
 * every change, entries with negative tracked positions sit first and are numbered -n to -1, and
 * all other entries are numbered 1 upward. The expected order is construct, change, then Commit
 * within the same transaction. Each operation locks a per-instance object.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.Rdb;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnomex.Tara.BusinessServices.Paragraphs
{
    public sealed class ParagraphTracker
    {
        private readonly object _syncRoot;
        private readonly ParagraphManager _paragraphManager;
        private readonly List<ParagraphState> _paragraphList;

        public ParagraphTracker(ParagraphManager paragraphManager, IEnumerable<ParagraphDTO> paragraphs)
        {
            _syncRoot = new object();
            _paragraphManager = paragraphManager;
            // The entries are sorted and renumbered at once. Stored positions with gaps, such as 2
            // and 5, become 1 and 2, so both entries count as changed on Commit.
            _paragraphList = paragraphs.OrderBy(p => p.Position).Select(p => new ParagraphState(p)).ToList();
            ReassignPositionToParagraphs();
        }

        public void Commit(RdbTransaction trans, LoginContext loginContext)
        {
            lock (_syncRoot)
            {
                // The filter runs lazily inside the loop, and HasChange is checked per entry
                // before it is saved.
                var paragraphsWithChange = _paragraphList.Where(ps => ps.HasChange);
                foreach (var state in paragraphsWithChange)
                {
                    // The tracked position is copied onto the DTO before saving. Writing back the
                    // returned id clears HasChange for new entries, so a second Commit does not
                    // insert them again.
                    state.Paragraph.Position = state.TrackedPosition;
                    var id = _paragraphManager.SaveParagraphToDb(loginContext, trans, state.Paragraph);
                    state.Paragraph.ObjectId = id;
                }
            }
        }

        public void AddRelativelyToParentParagraph(ParagraphDTO dto, bool isAddBefore)
        {
            lock (_syncRoot)
            {
                // Before the parent means the last negative slot (-1). After the parent means the
                // first positive slot (+1).
                var targetPosition = isAddBefore ? -1 : +1;

                var newIndex = 0;
                var hasParagraphs = _paragraphList.Any();
                if (hasParagraphs)
                {
                    // With A(-1), B(1), adding before finds A and inserts after it: A(-1), N(-1),
                    // B(1). Renumbering then gives A=-2, N=-1, B=1. With A(1), B(2), adding after
                    // finds A and inserts at index 0, which gives N=1, A=2, B=3.
                    var targetIndex = _paragraphList.FindIndex(p => p.TrackedPosition == targetPosition);
                    if (targetIndex != -1)
                    {
                        newIndex = targetIndex + (isAddBefore ? 1 : 0);
                    }
                    else
                    {
                        // When no slot matches, adding after goes to the end and adding before
                        // goes to the front.
                        newIndex = (!isAddBefore && _paragraphList.Count != 0) ? _paragraphList.Count : 0;
                    }
                }

                _paragraphList.Insert(newIndex, new ParagraphState(dto) { TrackedPosition = targetPosition });
                ReassignPositionToParagraphs();
            }
        }

        public void AddRelativelyToChildParagraph(string relativeChildParagraphId, ParagraphDTO dto, bool isAddBefore)
        {
            lock (_syncRoot)
            {
                // Uses exact, case-sensitive equality. Deletion below ignores case.
                var targetIndex = _paragraphList.FindIndex(ps => ps.ParagraphId?.Equals(relativeChildParagraphId) ?? false);
                if (targetIndex == -1)
                {
                    throw new ArgumentOutOfRangeException($"Child Paragraph '{relativeChildParagraphId}' not found.");
                }
                var targetState = _paragraphList[targetIndex];
                // The new entry takes the anchor's tracked position, so it keeps the same sign.
                // For example, A(1), B(2) with N added after A gives A=1, N=2, B=3.
                var newIndex = targetIndex + (isAddBefore ? 0 : 1);
                _paragraphList.Insert(newIndex, new ParagraphState(dto, targetState.TrackedPosition));
                ReassignPositionToParagraphs();
            }
        }

        public void DeleteParagraphFromTracker(string paragraphId)
        {
            lock (_syncRoot)
            {
                var index = _paragraphList.FindIndex(ps => ps.ParagraphId?.Equals(paragraphId, StringComparison.OrdinalIgnoreCase) ?? false);
                if (index == -1)
                {
                    throw new ArgumentOutOfRangeException($"Paragraph '{paragraphId}' not found.");
                }
                _paragraphList.RemoveAt(index);
                ReassignPositionToParagraphs();
            }
        }

        /// <summary>
        /// Walks the list in order. Negative entries get -count up to -1, and the rest get 1
        /// upward, with 0 counted as non-negative. Example: [-5, -2, 0, 7] becomes [-2, -1, 1, 2].
        /// </summary>
        private void ReassignPositionToParagraphs()
        {
            var negativeCounter = _paragraphList.Count(p => p.TrackedPosition < 0);
            var positiveCounter = 0;
            foreach (var state in _paragraphList)
            {
                state.TrackedPosition = (state.TrackedPosition >= 0) ? ++positiveCounter : -negativeCounter--;
            }
        }

        internal sealed class ParagraphState
        {
            public ParagraphDTO Paragraph { get; }
            public int TrackedPosition { get; set; }
            /// <summary>
            /// An entry needs saving when its tracked position differs from its stored Position, or
            /// when it has never been saved (ObjectId 0).
            /// </summary>
            public bool HasChange => (Paragraph.Position != TrackedPosition) || (Paragraph.ObjectId == 0);
            public string ParagraphId => Paragraph?.ParagraphId;

            public ParagraphState(ParagraphDTO paragraphDto, int? position = null)
            {
                Paragraph = paragraphDto;
                // If no position is given, the tracked position starts as the stored one.
                TrackedPosition = position ?? Paragraph.Position;
            }
        }
    }
}
