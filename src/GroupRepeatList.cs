/*
 * Keeps a growable set of string keys, each paired with one PageRow, and reports the total height
 * of those rows. A key must be registered with UpdateKey before UpdateItem can attach a row to it;
 * rows for unknown keys are dropped. GetHeight caches its sum and recomputes it only after a row
 * changes, checking the sum against the bounds given to SetBound.
 */
namespace DataReports
{
	internal class GroupRepeatList
	{
        /// <summary>
        /// Runs parallel to _items: slot i of both arrays belongs to the same key, and both
        /// always have the same length.
        /// </summary>
        private string[] _keys;
        private PageRow[] _items;
        private int _size;
        private float _height;
        private bool _modified;
        private float _prTop;
        private float _prBottom;
        private float _minCutHeight;

        internal GroupRepeatList()
		{
            _size = 0;
            _keys = new string[10];
            _items = new PageRow[10];
		}
		
        internal PageRow this[int index]
        {
            get { return _items[index]; }
        }
        internal int Size
        {
            get { return _size; }
        }

        internal void SetBound(float prTop, float prBottom, float minCutHeight)
        {
            _prTop = prTop;
            _prBottom = prBottom;
            _minCutHeight = minCutHeight;
        }
        /// <summary>
        /// Linear search by string equality; a key that Helper.IsNullString rejects is never found.
        /// </summary>
        private int IndexOf(string key)
        {
            if (Helper.IsNullString(key))
                return -1;
            for (int i = 0; i < _size; i++)
            {
                if (key == _keys[i])
                    return i;
            }
            return -1;
        }
        internal void UpdateKey(string key)
        {
            if (IndexOf(key) == -1)
            {
                CheckCapacity();
                _keys[_size] = key;
                _size++;
            }
        }
        internal void UpdateItem(string key, PageRow val)
        {
            int idx = IndexOf(key);
            if (idx > -1)
            {
                _items[idx] = val;
                _modified = true;
            }
        }

        /// <summary>
        /// Sums the heights of all non-null rows, then returns 0 when they would not fit: with top
        /// 100, rows totalling 300, a minimum cut of 50 and bottom 400, 100 + 300 + 50 = 450
        /// exceeds 400, so the height is 0.
        /// </summary>
        internal float GetHeight()
        {
            if (_modified)
            {
                _height = 0;
                PageRow pr;
                for (int i = 0; i < _items.Length; i++)
                {
                    pr = _items[i];
                    _height += pr != null ? pr.Height : 0;
                }
                _modified = false;
                if (_prTop + _height + _minCutHeight > _prBottom)
                    _height = 0;
            }
            return _height;
        }
        internal void Clear()
        {
            _size = 0;
            _keys = new string[10];
            _items = new PageRow[10];
            _modified = true;
        }
        private void CheckCapacity()
        {
            // Doubles both arrays when they are full, so 10 slots become 20.
            if (_size >= _items.Length)
            {
                string[] tmpKeys = new string[2 * _size];
                System.Array.Copy(_keys, tmpKeys, _size);
                _keys = tmpKeys;

                PageRow[] tmparr = new PageRow[2 * _size];
                System.Array.Copy(_items, tmparr, _size);
                _items = tmparr;
            }
        }
	}
}
