/*
 * Gives a view of one page row and hands out ControlContext views of its controls. SetContext
 * binds the row together with its normal and cross-section field lists. It must run before any
 * member is read, since they all go through those references. Lookups by name bind the first
 * matching field, lookups by index check the range first, and both pass the field to FillContext,
 * which picks the ControlContext overload for the field's type. ControlContext.ChildSectionContext
 * uses the same binding to step into sub-report rows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DataReports
{
	public class SectionContext
	{
		private PageRow _pagerow;
		private PageFields _pagefields;
		private PageFields _crossSectionFields;

		public SectionContext()
		{
		}

		public float Top { get { return _pagerow.Top; } }
		public float Height { get { return _pagerow.Height; } }
		public SectionType SectionType { get { return _pagerow.Type; } }

		public Color BackColor
		{
			get { return _pagerow.BackColor; }
			set { _pagerow.BackColor = value; }
		}

		public bool Visible
		{
			get { return _pagerow.Visible; }
			set { _pagerow.Visible = value; }
		}

		public bool IsSplit { get { return _pagerow.IsSplit; } }

		public int Count { get { return _pagefields.Count; } }
		internal bool PrintAtBottom { get { return _pagerow.Info.PrintAtBottom; } }

		/// <summary>
		/// A row without cross-section fields reports 0.
		/// </summary>
		public int CrossSectionControlCount
		{
			get
			{
				if (_crossSectionFields == null)
				{
					return 0;
				}
				else
					return _crossSectionFields.Count;
			}
		}

		/// <summary>
		/// Only the first matching field is bound, so later fields with the same name are never
		/// reached; false when none matches.
		/// </summary>
		public bool GetControlContext(ref ControlContext context, string name, bool useMetafile)
		{
			int c = _pagefields.Count;
			PageField field;

			for (int i = 0; i < c; ++i)
			{
				field = _pagefields[i];

				if (field != null && Helper.strCompare(field.Name, name, true))
				{
					return FillContext(ref context, ref field, useMetafile);
				}
			}

			return false;
		}

		/// <summary>
		/// Rebinds the existing ControlContext instance rather than creating one; false means index
		/// lies outside 0 to Count-1.
		/// </summary>
		public bool GetControlContext(ref ControlContext context, int index, bool useMetafile)
		{
			if (index > -1 && index < Count)
			{
				PageField field = _pagefields[index];
				return FillContext(ref context, ref field, useMetafile);
			}

			return false;
		}

		public bool GetCrossSectionControlContext(ref ControlContext context, string name)
		{
			if (_crossSectionFields == null)
			{
				return false;
			}

			int c = _crossSectionFields.Count;
			PageField field;

			for (int i = 0; i < c; ++i)
			{
				field = _crossSectionFields[i];

				if (field != null && Helper.strCompare(field.Name, name, true))
				{
					// useMetafile is fixed to false here; it only affects rich text.
					return FillContext(ref context, ref field, false);
				}
			}

			return false;
		}

		public bool GetCrossSectionControlContext(ref ControlContext context, int index)
		{
			if (index > -1 && index < CrossSectionControlCount)
			{
				PageField field = _crossSectionFields[index];
				return FillContext(ref context, ref field, false);
			}

			return false;
		}

		/// <summary>
		/// A type with no branch returns false and leaves context as it was; CrossSectionBox and
		/// CrossSectionLine share one binding.
		/// </summary>
		private bool FillContext(ref ControlContext context, ref PageField field, bool useMetafile)
		{
			if (field.Type == ControlType.TextBox)
			{
				context.SetContext((TextBoxField)field);
				return true;
			}
			else if (field.Type == ControlType.Label)
			{
				context.SetContext((LabelField)field);
				return true;
			}
			else if (field.Type == ControlType.Picture)
			{
				context.SetContext((PictureField)field);
				return true;
			}
			else if (field.Type == ControlType.Line)
			{
				context.SetContext((LineField)field);
				return true;
			}
			else if (field.Type == ControlType.RichTextField)
			{
				context.SetContext((RichTextField)field, useMetafile);
				return true;
			}
			else if (field.Type == ControlType.CheckBox)
			{
				context.SetContext((CheckBoxField)field);
				return true;
			}
			else if (field.Type == ControlType.Shape)
			{
				context.SetContext((ShapeField)field);
				return true;
			}
			else if (field.Type == ControlType.SubReport)
			{
				context.SetContext((PageSRField)field);
				return true;
			}
			else if (field.Type == ControlType.Barcode)
			{
				context.SetContext((BarcodeField)field);
				return true;
			}
			else if (field.Type == ControlType.Chart)
			{
				context.SetContext((ChartField)field);
				return true;
			}
			else if (field.Type == ControlType.CrossSectionBox || field.Type == ControlType.CrossSectionLine)
			{
				context.SetContext((CrossSectionField)field);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Caches the row's two field lists; the cross-section list is allowed to be null.
		/// </summary>
		internal void SetContext(PageRow row)
		{
			_pagerow = row;

			_pagefields = row.PFields;
			_crossSectionFields = row.CrossSectionFields;
		}
	}
}
