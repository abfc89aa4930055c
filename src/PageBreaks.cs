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
        private float[] _PbTop;
        private int _size;
        internal PageBreaks()
        {
            _PbTop = new float[10];
            _size = 0;
        }
        internal float this[int idx]
        {
            get { return _PbTop[idx]; }
        }
        internal int Count
        {
            get { return _size; }
        }
        internal void Add(float pbtop)
        {
            CheckCapacity();
            _PbTop.SetValue(pbtop, _size);
            _size++;
        }

        private void CheckCapacity()
        {
            // Grows by a fixed 10 slots each time rather than doubling: 10, then 20, then 30.
            if (_size >= _PbTop.Length)
            {
                float[] tmparr = new float[_PbTop.Length + 10];
                System.Array.Copy(_PbTop, tmparr, _size);
                _PbTop = tmparr;
            }
        }
        /// <summary>
        /// Enumerates only the used slots.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return new ArrayEnumerator(_PbTop, _size);
        }
    }
}
