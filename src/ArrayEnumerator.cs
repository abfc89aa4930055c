/*
 * Walks an array by position without copying it, optionally stopping at a given size so that a
 * partly filled buffer yields only its used slots. PageBreaks and PageFields enumerate their
 * oversized arrays this way.
 */
using System;
using System.Collections;

namespace DataReports
{
	public class ArrayEnumerator : IEnumerator
	{
        private int _index_pm;
        private int _endIndex_pm;
        private Array _array_pm;
		public ArrayEnumerator(Array array_pm)
		{
            _array_pm = array_pm;
            _index_pm = -1;
            _endIndex_pm = array_pm.Length;
		}
        public ArrayEnumerator(Array array_pm, int size_pm)
        {
            _array_pm = array_pm;
            _index_pm = -1;
            _endIndex_pm = size_pm;
        }
        #region IEnumerator Members

        public void Reset()
        {
            _index_pm = -1;
        }

        public object Current
        {
            get
            {
                if (_index_pm < 0)
                    throw new InvalidOperationException("InvalidOperation_EnumNotStarted");
                if (_index_pm >= _endIndex_pm)
                    throw new InvalidOperationException("InvalidOperation_EnumEnded");
                return _array_pm.GetValue(_index_pm);
            }
        }

        /// <summary>
        /// Once the index reaches the end it stops advancing, so extra calls keep returning false
        /// and Current keeps throwing.
        /// </summary>
        public bool MoveNext()
        {
            if (_index_pm < _endIndex_pm)
            {
                _index_pm++;
                return _index_pm < _endIndex_pm;
            }
            return false;
        }

        #endregion
    }
}
