/*
 * The report's cross-section controls (lines and boxes that run from one section to another), in
 * the order they were added. The section control collection refuses them, so they live here.
 */
using System.Collections;

namespace DataReports
{
    public class CrossSectionControlCollection : IEnumerable
    {
        private ArrayList _al_pm = new ArrayList();

        public int Count
        {
            get { return _al_pm.Count; }
        }

        public CrossSectionControl this[int index]
        {
            get { return (CrossSectionControl)_al_pm[index]; }
        }

        /// <summary>
        /// Returns the position of the added control.
        /// </summary>
        public int Add(CrossSectionControl value)
        {
            return _al_pm.Add(value);
        }

        public void Clear()
        {
            _al_pm.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return _al_pm.GetEnumerator();
        }
    }
}
