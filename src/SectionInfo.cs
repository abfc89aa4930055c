/*
 * Wraps one report section together with the same object cast to its concrete type, so typed
 * settings such as KeepTogether and PrintAtBottom can be read through one object. Only the typed
 * field matching Type is set and the others stay null; the properties return false or null for
 * types without the setting. It also carries layout state and the group fields whose values decide
 * group breaks.
 */
using System;

namespace DataReports
{
	internal class SectionInfo
	{
		internal ReportHeader RH;
		internal ReportFooter RF;
		internal PageHeader PH;
		internal PageFooter PF;
		internal Detail D;
		internal GroupHeader GH;
		internal GroupFooter GF;
		internal Section S;
		internal SectionType Type;
		internal int PageIndex;
		internal int DataRowIndex;
		internal float StartPoint;
		internal PageRow GHInstance;
		internal SectionInfo ParentGHInfo;
		internal GroupField[] groupFields;
		internal System.Collections.ArrayList FieldRowLimit;

		internal SectionInfo(ref Section s)
		{
			FieldRowLimit = new System.Collections.ArrayList();
			Type = s.Type;
			S = s;
			if (Type == SectionType.Detail)
			{
				D = (Detail)s;
			}
			else if (Type == SectionType.GroupHeader)
			{
				GH = (GroupHeader)s;
			}
			else if (Type == SectionType.GroupFooter)
			{
				GF = (GroupFooter)s;
			}
			else if (Type == SectionType.PageHeader)
			{
				PH = (PageHeader)s;
			}
			else if (Type == SectionType.PageFooter)
			{
				PF = (PageFooter)s;
			}
			else if (Type == SectionType.ReportHeader)
			{
				RH = (ReportHeader)s;
			}
			else if (Type == SectionType.ReportFooter)
			{
				RF = (ReportFooter)s;
			}
		}

		internal void AddGroupField(System.Collections.ArrayList ghlist, int curIdx)
		{
			if (ghlist != null && ghlist.Count > 0)
			{
				groupFields = new GroupField[ghlist.Count];
				int n = 0;
				// Walks the list backwards, so groupFields holds the entries in reverse order.
				// Entries above curIdx are shared with the list; the rest are cloned, giving this
				// section its own Value slots. With three entries and curIdx 1, index 2 is shared
				// while indexes 1 and 0 are copies, landing at positions 0, 1 and 2.
				for (int i = ghlist.Count - 1; i > -1; i--)
				{
					if (i > curIdx)
					{
						groupFields[n] = (GroupField)ghlist[i];
					}
					else
					{
						groupFields[n] = ((GroupField)ghlist[i]).Clone();
					}

					n++;
				}
			}
		}

		/// <summary>
		/// Stores each field's current value, so later IsGroup checks compare against this row.
		/// </summary>
		internal void UpdateGroupFields()
		{
			if (groupFields != null)
			{
				for (int i = 0; i < groupFields.Length; i++)
				{
					groupFields[i].SetValue();
				}
			}
		}

		internal bool KeepTogether
		{
			get
			{
				if (Type == SectionType.Detail)
				{
					return D.KeepTogether;
				}
				else if (Type == SectionType.GroupHeader)
				{
					return GH.KeepTogether;
				}
				else if (Type == SectionType.GroupFooter)
				{
					return GF.KeepTogether;
				}
				else if (Type == SectionType.ReportFooter)
				{
					return RF.KeepTogether;
				}
				else
				{
					return false;
				}
			}
		}

		internal bool PrintAtBottom
		{
			get
			{
				if (Type == SectionType.GroupFooter)
				{
					return GF.PrintAtBottom;
				}
				else if (Type == SectionType.ReportFooter)
				{
					return RF.PrintAtBottom;
				}
				else
				{
					return false;
				}
			}
		}

		internal string Name
		{
			get
			{
				return S.Name;
			}
		}

		internal object GetSection
		{
			get
			{
				if (Type == SectionType.Detail)
				{
					return D;
				}
				else if (Type == SectionType.GroupHeader)
				{
					return GH;
				}
				else if (Type == SectionType.GroupFooter)
				{
					return GF;
				}
				else if (Type == SectionType.PageFooter)
				{
					return PF;
				}
				else if (Type == SectionType.ReportFooter)
				{
					return RF;
				}
				else
				{
					return null;
				}
			}
		}
	}
}
