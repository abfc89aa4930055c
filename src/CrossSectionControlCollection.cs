/*
 * The report's cross-section controls (lines and boxes that run from one section to another), in
 * the order they were added. The section control collection refuses them, so they live here.
 */
using System.Collections;

namespace DataReports
{
    public class CrossSectionControlCollection : IEnumerable
    {
        private ArrayList _al = new ArrayList();

        public int Count
        {
            get { return _al.Count; }
        }

        public CrossSectionControl this[int index]
        {
            get { return (CrossSectionControl)_al[index]; }
        }

        /// <summary>
        /// Returns the position of the added control.
        /// </summary>
        public int Add(CrossSectionControl value)
        {
            return _al.Add(value);
        }

        public void Clear()
        {
            _al.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return _al.GetEnumerator();
        }
    }
}
