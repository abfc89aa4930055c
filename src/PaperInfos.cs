/*
 * Stores paper descriptions in a growable array, looked up by position or by PaperKind; lookups
 * outside the filled part return null.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;

namespace DataReports
{
	public class PaperInfos
	{
		private PaperInfo[] _items_pm;
		private int _size_pm;

		internal PaperInfos()
		{
      // Starting capacity. CheckCapacity_pm doubles it when full, so the 121st Add grows the array
      // to 240 slots.
      _items_pm = new PaperInfo[120];
		}

		public PaperInfo this[int index]
		{
			get
			{
				if(index >-1 && index < _size_pm)
					return _items_pm[index];
        else return null;
			}
		}

		public PaperInfo this[PaperKind paperkind]
		{
			get
			{
        PaperInfo pi;
				// Only filled slots are scanned, and the first entry with a matching Kind wins.
				for(int i = 0;i<_size_pm;i++)
				{
					pi = _items_pm[i];
					if( paperkind == pi.Kind)
					{
						return pi;
					}
				}
				return null;
			}
		}

		public int Size
		{
			get
			{
				return _size_pm;
			}
		}

		internal void Add(PaperInfo paperInfo_pm)
		{
			CheckCapacity_pm();
			_items_pm[_size_pm] = paperInfo_pm;
			_size_pm++;
		}

		private void CheckCapacity_pm()
		{
			if(_size_pm < _items_pm.Length)
			{
				return;
			}
			PaperInfo[] newitems_pm = new PaperInfo[ 2 * _items_pm.Length];
			Array.Copy(_items_pm, newitems_pm, _size_pm);
			_items_pm = newitems_pm;
		}
	}
}
