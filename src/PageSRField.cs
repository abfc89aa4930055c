/*
 * A page field for a sub-report control, holding the FieldSR that renders its report and the page
 * rows produced for it. Both GetNew overloads make a fresh field that shares the source's control
 * and FieldSR and takes visibility and border from the sub-report control.
 */
using System;

namespace DataReports
{
	internal class PageSRField : PageField
	{
		internal FieldSR FieldSR;
		internal bool IsSplit;
		internal PageSRField Parent;
		internal PageRowCollection pageRows;

		internal PageSRField()
		{
			pageRows = new PageRowCollection();
		}

		internal PageSRField(ref obtaDexControl c)
            : base(ref c)
        {
			obtaDexSubReport sr = (obtaDexSubReport)c;
			pageRows = new PageRowCollection();
			FieldSR = new FieldSR(ref sr);
        }

		internal static PageSRField GetNew(ref mainPageField mPField, int colIdx)
		{
			PageSRField field = mPField.srField;
			PropertiesChanged propertieschanged = mPField.propertieschanged;
			obtaDexSubReport sr = field.FieldSR.SR;
			PageSRField pField = new PageSRField();
			pField.control = field.control;
			pField.visible = sr.Visible;
			pField.border = sr.Border;
			pField.FieldSR = field.FieldSR;
			// When the bounds were changed, the field takes the sub-report's current Left, Top,
			// Width and Height. Otherwise a column after the first reuses its per-column bounds if
			// there are any, else the template's bounds.
			if (propertieschanged.Bound != BoundChanged.None)
			{
				pField.bounddata = new BoundData(sr.Left, sr.Top, sr.Width, sr.Height, true);
			}
			else
			{
				pField.bounddata = (colIdx > 0 && mPField.colBoundData != null) ? mPField.colBoundData[colIdx] : field.bounddata;
			}
			
			return pField;
		}

		internal static PageSRField GetNew(ref PageSRField srField)
		{
			obtaDexSubReport sr = srField.FieldSR.SR;
			PageSRField pField = new PageSRField();
			pField.control = srField.control;
			pField.visible = sr.Visible;
			pField.border = sr.Border;
			pField.FieldSR = srField.FieldSR;
			pField.bounddata = new BoundData(srField.X, srField.Y, srField.Width, srField.Height, true);
			
			return pField;
		}

		internal PageRow GetPdRow(SectionType sType)
		{
			PageRow pr;
			int n = 0;
			for (; n < pageRows.Count; n++)
			{
				pr = pageRows.Item(n);
				if (sType == pr.Type)
				{
					return pr;
				}
			}

			return null;
		}
	}
}
