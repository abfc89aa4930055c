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
        /// Runs parallel to _items_pm: slot i of both arrays belongs to the same key, and both
        /// always have the same length.
        /// </summary>
        private string[] _keys_pm;
        private PageRow[] _items_pm;
        private int _size_pm;
        private float _height_pm;
        private bool _modified_pm;
        private float _prTop_pm;
        private float _prBottom_pm;
        private float _minCutHeight_pm;

        internal GroupRepeatList()
		{
            _size_pm = 0;
            _keys_pm = new string[10];
            _items_pm = new PageRow[10];
		}
		
        internal PageRow this[int index_pm]
        {
            get { return _items_pm[index_pm]; }
        }
        internal int Size
        {
            get { return _size_pm; }
        }

        internal void SetBound(float prTop_pm, float prBottom_pm, float minCutHeight_pm)
        {
            _prTop_pm = prTop_pm;
            _prBottom_pm = prBottom_pm;
            _minCutHeight_pm = minCutHeight_pm;
        }
        /// <summary>
        /// Linear search by string equality; a key that Helper.IsNullString rejects is never found.
        /// </summary>
        private int IndexOf_pm(string key_pm)
        {
            if (Helper.IsNullString(key_pm))
                return -1;
            for (int i = 0; i < _size_pm; i++)
            {
                if (key_pm == _keys_pm[i])
                    return i;
            }
            return -1;
        }
        internal void UpdateKey(string key_pm)
        {
            if (IndexOf_pm(key_pm) == -1)
            {
                CheckCapacity_pm();
                _keys_pm[_size_pm] = key_pm;
                _size_pm++;
            }
        }
        internal void UpdateItem(string key, PageRow val)
        {
            int idx_lm = IndexOf_pm(key);
            if (idx_lm > -1)
            {
                _items_pm[idx_lm] = val;
                _modified_pm = true;
            }
        }

        /// <summary>
        /// Sums the heights of all non-null rows, then returns 0 when they would not fit: with top
        /// 100, rows totalling 300, a minimum cut of 50 and bottom 400, 100 + 300 + 50 = 450
        /// exceeds 400, so the height is 0.
        /// </summary>
        internal float GetHeight()
        {
            if (_modified_pm)
            {
                _height_pm = 0;
                PageRow pr;
                for (int i = 0; i < _items_pm.Length; i++)
                {
                    pr = _items_pm[i];
                    _height_pm += pr != null ? pr.Height : 0;
                }
                _modified_pm = false;
                if (_prTop_pm + _height_pm + _minCutHeight_pm > _prBottom_pm)
                    _height_pm = 0;
            }
            return _height_pm;
        }
        internal void Clear()
        {
            _size_pm = 0;
            _keys_pm = new string[10];
            _items_pm = new PageRow[10];
            _modified_pm = true;
        }
        private void CheckCapacity_pm()
        {
            // Doubles both arrays when they are full, so 10 slots become 20.
            if (_size_pm >= _items_pm.Length)
            {
                string[] tmpKeys = new string[2 * _size_pm];
                System.Array.Copy(_keys_pm, tmpKeys, _size_pm);
                _keys_pm = tmpKeys;

                PageRow[] tmparr = new PageRow[2 * _size_pm];
                System.Array.Copy(_items_pm, tmparr, _size_pm);
                _items_pm = tmparr;
            }
        }
	}
}
