using System;
using System.Drawing;
using System.Data.Bind_zm;
using System.Windows.Forms;

namespace DataReports
{
	/// <summary>
	/// A reusable view over one page row (section); SetContext must be called before any member is
	/// used.
	/// </summary>
	public class SectionContext
	{
		private PageRow _pagerow_pm;
		private PageFields _pagefields_pm;
		private PageFields _crossSectionFields_pm;

		public SectionContext()
		{
		}

		public float Top { get { return _pagerow_pm.Top; } }
		public float Height { get { return _pagerow_pm.Height; } }
		public SectionType SectionType { get { return _pagerow_pm.Type; } }

		public Color BackColor
		{
			get { return _pagerow_pm.BackColor; }
			set { _pagerow_pm.BackColor = value; }
		}

		public bool Visible
		{
			get { return _pagerow_pm.Visible; }
			set { _pagerow_pm.Visible = value; }
		}

		public bool IsSplit { get { return _pagerow_pm.IsSplit; } }

		public int Count { get { return _pagefields_pm.Count; } }
		internal bool PrintAtBottom { get { return _pagerow_pm.Info.PrintAtBottom; } }

		public int CrossSectionControlCount
		{
			get
			{
				// Rows without cross-section fields report 0 instead of failing.
				if (_crossSectionFields_pm == null)
				{
					return 0;
				}
				else
					return _crossSectionFields_pm.Count;
			}
		}

		/// <summary>
		/// Finds the first field whose name matches, using a compare with the flag set to true;
		/// later fields with the same name are never reached.
		/// </summary>
		public bool GetControlContext(ref ControlContext context, string name, bool useMetafile)
		{
			int c = _pagefields_pm.Count;
			PageField field_pm;

			for (int i = 0; i < c; ++i)
			{
				field_pm = (PageField)_pagefields_pm[i];

				if (field_pm != null && Helper.strCompare(field_pm.Name, name, true))
				{
					return GetControlContext_pm(ref context, ref field_pm, useMetafile);
				}
			}

			return false;
		}

		public bool GetControlContext(ref ControlContext context, int index, bool useMetafile)
		{
			if (index > -1 && index < Count)
			{
				PageField field_pm = _pagefields_pm[index];
				return GetControlContext_pm(ref context, ref field_pm, useMetafile);
			}

			return false;
		}

		/// <summary>
		/// Cross-section frames are never rendered as metafiles, so false is passed.
		/// </summary>
		public bool GetCrossSectionControlContext(ref ControlContext context, string name)
		{
			if (_crossSectionFields_pm == null)
			{
				return false;
			}

			int c = _crossSectionFields_pm.Count;
			PageField field_pm;

			for (int i = 0; i < c; ++i)
			{
				field_pm = (PageField)_crossSectionFields_pm[i];

				if (field_pm != null && Helper.strCompare(field_pm.Name, name, true))
				{
					return GetControlContext_pm(ref context, ref field_pm, false);
				}
			}

			return false;
		}

		public bool GetCrossSectionControlContext(ref ControlContext context, int index)
		{
			if (index > -1 && index < CrossSectionControlCount)
			{
				PageField field_pm = _crossSectionFields_pm[index];
				return GetControlContext_pm(ref context, ref field_pm, false);
			}

			return false;
		}

		/// <summary>
		/// The context must already exist; it is refilled, not created. Returns false for a kind
		/// not listed, and then the context keeps its previous field.
		/// </summary>
		private bool GetControlContext_pm(ref ControlContext context, ref PageField field_pm, bool useMetafile)
		{
			if (field_pm.Type == ControlType.TextBox)
			{
				context.SetContext((TextBoxField)field_pm);
				return true;
			}
			else if (field_pm.Type == ControlType.Label)
			{
				context.SetContext((LabelField)field_pm);
				return true;
			}
			else if (field_pm.Type == ControlType.Picture)
			{
				context.SetContext((PictureField)field_pm);
				return true;
			}
			else if (field_pm.Type == ControlType.Line)
			{
				context.SetContext((LineField)field_pm);
				return true;
			}
			else if (field_pm.Type == ControlType.RichTextField)
			{
				context.SetContext((RichTextField)field_pm, useMetafile);
				return true;
			}
			else if (field_pm.Type == ControlType.CheckBox)
			{
				context.SetContext((CheckBoxField)field_pm);
				return true;
			}
			else if (field_pm.Type == ControlType.Shape)
			{
				context.SetContext((ShapeField)field_pm);
				return true;
			}
			else if (field_pm.Type == ControlType.SubReport)
			{
				context.SetContext((PageSRField)field_pm);
				return true;
			}
			else if (field_pm.Type == ControlType.Barcode)
			{
				context.SetContext((BarcodeField)field_pm);
				return true;
			}
			else if (field_pm.Type == ControlType.Chart)
			{
				context.SetContext((ChartField)field_pm);
				return true;
			}
			else if (field_pm.Type == ControlType.CrossSectionBox || field_pm.Type == ControlType.CrossSectionLine)
			{
				context.SetContext((CrossSectionField)field_pm);
				return true;
			}

			return false;
		}

		internal void SetContext(PageRow row_pm)
		{
			_pagerow_pm = row_pm;

			_pagefields_pm = row_pm.PFields;
			_crossSectionFields_pm = row_pm.CrossSectionFields;
		}
	}
}
