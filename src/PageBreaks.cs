/*
 * A growable list of float page-break positions, appended in call order and read by index or by
 * enumeration, which exposes only the first Count slots.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace DataReports
{
    internal class PageBreaks : System.Collections.IEnumerable
    {
        private float[] _PbTop_pm;
        private int _size_pm;
        internal PageBreaks()
        {
            _PbTop_pm = new float[10];
            _size_pm = 0;
        }
        internal float this[int idx_pm]
        {
            get { return _PbTop_pm[idx_pm]; }
        }
        internal int Count
        {
            get { return _size_pm; }
        }
        internal void Add(float pbtop_pm)
        {
            CheckCapacity_pm();
            _PbTop_pm.SetValue(pbtop_pm, _size_pm);
            _size_pm++;
        }

        private void CheckCapacity_pm()
        {
            // Grows by a fixed 10 slots each time rather than doubling: 10, then 20, then 30.
            if (_size_pm >= _PbTop_pm.Length)
            {
                float[] tmparr = new float[_PbTop_pm.Length + 10];
                System.Array.Copy(_PbTop_pm, tmparr, _size_pm);
                _PbTop_pm = tmparr;
            }
        }
        /// <summary>
        /// Enumerates only the used slots.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return new ArrayEnumerator(_PbTop_pm, _size_pm);
        }
    }
}
