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
		private PaperInfo[] _items;
		private int _size;

		internal PaperInfos()
		{
      // Starting capacity. CheckCapacity doubles it when full, so the 121st Add grows the array
      // to 240 slots.
      _items = new PaperInfo[120];
		}

		public PaperInfo this[int index]
		{
			get
			{
				if(index >-1 && index < _size)
					return _items[index];
        else return null;
			}
		}

		public PaperInfo this[PaperKind paperkind]
		{
			get
			{
        PaperInfo pi;
				// Only filled slots are scanned, and the first entry with a matching Kind wins.
				for(int i = 0;i<_size;i++)
				{
					pi = _items[i];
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
				return _size;
			}
		}

		internal void Add(PaperInfo paperInfo)
		{
			CheckCapacity();
			_items[_size] = paperInfo;
			_size++;
		}

		private void CheckCapacity()
		{
			if(_size < _items.Length)
			{
				return;
			}
			PaperInfo[] newitems = new PaperInfo[ 2 * _items.Length];
			Array.Copy(_items, newitems, _size);
			_items = newitems;
		}
	}
}
