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
        private int _index;
        private int _endIndex;
        private Array _array;
		public ArrayEnumerator(Array array)
		{
            _array = array;
            _index = -1;
            _endIndex = array.Length;
		}
        public ArrayEnumerator(Array array, int size)
        {
            _array = array;
            _index = -1;
            _endIndex = size;
        }
        #region IEnumerator Members

        public void Reset()
        {
            _index = -1;
        }

        public object Current
        {
            get
            {
                if (_index < 0)
                    throw new InvalidOperationException("InvalidOperation_EnumNotStarted");
                if (_index >= _endIndex)
                    throw new InvalidOperationException("InvalidOperation_EnumEnded");
                return _array.GetValue(_index);
            }
        }

        /// <summary>
        /// Once the index reaches the end it stops advancing, so extra calls keep returning false
        /// and Current keeps throwing.
        /// </summary>
        public bool MoveNext()
        {
            if (_index < _endIndex)
            {
                _index++;
                return _index < _endIndex;
            }
            return false;
        }

        #endregion
    }
}
