/*
 * Wraps each item of a sequence in a new object of a caller-given type and exposes those wrappers
 * as a collection. The constructor builds all wrappers once, so later changes to the source are
 * not seen. Sort and RangeFilter then reorder or trim that same list in place, and enumeration,
 * Count and CopyTo read whatever it holds. Sorting before filtering yields one sorted page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;

namespace Selnomex.Tara.TaraWeb.Code
{
    public class WrapperDataSource : ICollection
    {
        public interface Wrapper
        {
            void init(object obj, object context);
            IComparer GetComparer(string sortExpr, bool descending);
        }

        private IEnumerable _underlying;
        private Type _wrapperType;
        private object _context;
        private ArrayList _wrappers;
        private object _syncRoot;
        
        public WrapperDataSource(IEnumerable underlying, Type wrapperType, object context)
        {
            _underlying = underlying;
            _wrapperType = wrapperType;
            _context = context;

            _syncRoot = new object();
            _wrappers = new ArrayList();

            foreach (object obj in _underlying)
            {
                // The wrapper type needs a public parameterless constructor and must implement
                // Wrapper, or this line throws.
                Wrapper wrapper = (Wrapper)Activator.CreateInstance(_wrapperType);
                wrapper.init(obj, context);
                _wrappers.Add(wrapper);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return _wrappers.GetEnumerator();
        }

        public void Sort(string sortExpr, bool descending)
        {
            if (sortExpr == null) return;
            if (_wrappers.Count == 0) return;

            // The first wrapper supplies the comparer for the whole list, which works because
            // every wrapper has the same type.
            Wrapper wrapper = (Wrapper)_wrappers[0];
            _wrappers.Sort(wrapper.GetComparer(sortExpr, descending));
        }

        public void RangeFilter(int index, int count)
        {
            // An index at or past the end leaves the list unchanged; for example, index 10 on 10
            // items does nothing.
            if ((index + 1) > _wrappers.Count)
            {
                return;
            }
            
            // A range running past the end is clipped: index 8 with count 5 on 10 items keeps 2.
            int number = ((index + count) > _wrappers.Count) ? (_wrappers.Count - index) : count;
            _wrappers = _wrappers.GetRange(index, number);
        }

        public void CopyTo(Array array, int index)
        {
            _wrappers.CopyTo(array, index);
        }

        public int Count
        {
            get { return _wrappers.Count; }
        }

        public object SyncRoot
        {
            get { return _syncRoot; }
        }

        public bool IsSynchronized
        {
            get { return true; }
        }
    }
}
