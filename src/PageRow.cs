/*
 * Describes one placed instance of a section on a page: its top, height, type, section info,
 * fields, visibility and back color. The GetNew overloads create new rows for the same section,
 * each with an empty field list of the same capacity. They take visibility and color either from
 * this row, when cloning, or fresh from the section. SaveSplitInfo and RestoreSplitInfo record
 * state while a row is split and put the height back afterward.
 */
using System;

namespace DataReports
{
	internal class PageRow
	{
		internal float Top;
		internal float Height;
		internal int PageIndex;
		internal int RowIndex;
		internal SectionType Type;
		internal PageFields PFields;
		internal SectionInfo Info;
		internal System.Drawing.Color BackColor;
		internal bool Visible;
		internal PageFields CrossSectionFields;
		internal SplitInfoPR SplitInfo;

		internal PageRow(int len)
		{
			PFields = new PageFields(len);
		}

		internal PageRow(ref Section s)
		{
			BackColor = s.BackColor;
			Height = s.Height;
			Type = s.Type;
			Info = new SectionInfo(ref s);
		}

		internal PageRow Clone(float top)
		{
			// The returned row shares PFields with this one, so changes to its fields show in
			// both.
			PageRow pr = GetNew(top, true);
			pr.PFields = this.PFields;
			return pr;
		}

		internal PageRow GetNew(float top, bool clone)
		{
			PageRow pr = new PageRow(PFields.Capacity);
			pr.RowIndex = RowIndex;
			pr.Top = top;
			pr.Height = Height;
			pr.Type = Type;
			pr.Info = Info;
			if (clone)
			{
				pr.Visible = Visible;
				pr.BackColor = BackColor;
			}
			else
			{
				pr.Visible = Info.S.Visible;
				pr.BackColor = Info.S.BackColor;
			}

			return pr;
		}

		internal PageRow GetNew(int rowIndex, float top)
		{
			PageRow pr = new PageRow(PFields.Capacity);
			pr.RowIndex = rowIndex;
			pr.Top = top;
			pr.Height = Height;
			pr.Type = Type;
			pr.Info = Info;
			pr.Visible = Info.S.Visible;
			pr.BackColor = Info.S.BackColor;

			return pr;
		}

		internal PageRow GetNew(int rowIndex)
		{
			PageRow pr = new PageRow(PFields.Capacity);
			pr.RowIndex = rowIndex;
			pr.Top = Top;
			pr.Height = Height;
			pr.Type = Type;
			pr.Info = Info;
			pr.Visible = Info.S.Visible;
			pr.BackColor = Info.S.BackColor;

			return pr;
		}

		internal string Name
		{
			get
			{
				return string.Format("{0}{1}", Info.Name, RowIndex);
			}
		}

		internal bool IsSplit
		{
			get
			{
				return SplitInfo == null ? false : true;
			}
		}

		internal static void SaveSplitInfo(ref PageRow pr)
		{
			if (pr.SplitInfo == null)
			{
				pr.SplitInfo = new SplitInfoPR();
			}

			pr.SplitInfo.UpdateParent(ref pr);
		}

		internal static void RestoreSplitInfo(ref PageRow pr)
		{
			if (pr.SplitInfo != null)
			{
				pr.Height = pr.SplitInfo.Height;
			}

			// IsSplit becomes false here, even when nothing was saved.
			pr.SplitInfo = null;
		}
	}
}
