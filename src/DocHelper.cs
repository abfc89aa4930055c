using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Globalization;

namespace DataReports
{
	/// <summary>
	/// Summary description for DocHelper.
	/// </summary>
	internal class DocHelper
	{
		//M
		private RenderSR _RenderSR_pm;

        private static CultureInfo culInfo_pm = CultureInfo.CurrentCulture;
		
		//textfield
		private ProcessText_zm _processText_pm;

		internal DocHelper( ProcessText_zm txtProcessor_pm )
		{
			_RenderSR_pm = new RenderSR( txtProcessor_pm );
			_processText_pm = txtProcessor_pm;
		}

		//L
		internal PageRow CreatePageRow(int rowId_pm, int colIdx_pm, ref PageRow curPRow_pm,
			ref mainPageRow mPRow_pm, ref PageBreaks PbTop_pm, float top_pm, bool IsGHD_pm)
		{
			float H = 0, ey = 0, rowH_pm = 0;
			int preIdx = 0;
			int curIdx = 0;
			ControlType ControlType_pm;
			PageRow PageRow_pm = mPRow_pm.PRow;
			mainPageField[] PageFields_pm = mPRow_pm.mPageFields;
			// Columns after the first reuse the row created for column 0, so all columns share one
			// PageRow.
			PageRow newPRow_pm = (colIdx_pm > 0) ? curPRow_pm :
				PageRow_pm.GetNew(rowId_pm, top_pm);
			PageFields PFields = newPRow_pm.PFields;
			// In a multicolumn detail each column's fields are placed after the previous columns'
			// fields: column 2 with 4 fields starts at slot 8.
			int index = (colIdx_pm > 0) ? colIdx_pm * PageFields_pm.Length : 0;
			//set first row index
			if(PageFields_pm.Length > 0)
				preIdx = PageFields_pm[0].FRIndex;
			mainPageField mPField_pm = null;
			for(int fIdx = 0; fIdx < PageFields_pm.Length; fIdx++)
			{
				mainPageField pfield_pm = PageFields_pm[fIdx];
				mPField_pm = pfield_pm;
				ControlType_pm = pfield_pm.cType;
				if(ControlType_pm == ControlType.TextBox)
				{
					TextBoxField TextField = TextBoxField.GetNew(ref pfield_pm, colIdx_pm);
					curIdx = pfield_pm.FRIndex;
					if(TextField.Value != null && TextField.textdata.Angle == Angle.Angle0)
						rowH_pm = TextBoxInfo.sizeField(ref TextField, ref pfield_pm.tbxField.bounddata);
					else
						rowH_pm = TextField.Y + TextField.Height;

					//growth rows
					ey = SizeRow(preIdx, curIdx, H, 
						ref PageRow_pm.Info.FieldRowLimit, ey);
					if(ey != 0)
					{
						BoundData.SetY(ref TextField.bounddata, TextField.bounddata.Y + ey);
						rowH_pm += ey;
					}
					PFields.AddToIndex(TextField, index);
				}
				else if(ControlType_pm == ControlType.Label)
				{
					LabelField LabelField_pm = LabelField.GetNew(ref pfield_pm, colIdx_pm);
					curIdx = pfield_pm.FRIndex;
					rowH_pm = LabelField_pm.Y + LabelField_pm.Height;

					//growth rows
					ey = SizeRow(preIdx, curIdx, H, 
						ref PageRow_pm.Info.FieldRowLimit, ey);
					if(ey != 0)
					{
						BoundData.SetY(ref LabelField_pm.bounddata, LabelField_pm.bounddata.Y + ey);
						rowH_pm += ey;
					}
					PFields.AddToIndex(LabelField_pm, index);
				}
				else if(ControlType_pm == ControlType.Line)
				{
					LineField LineField_pm = LineField.GetNew(ref pfield_pm, colIdx_pm);
					curIdx = pfield_pm.FRIndex;	
					rowH_pm = LineField_pm.Y + LineField_pm.Height;

					//growth rows
					ey = SizeRow(preIdx, curIdx, H, 
						ref PageRow_pm.Info.FieldRowLimit, ey);
					if(ey != 0)
					{
						LineBaseData.SetY(ref LineField_pm.linebasedata, ey);
						rowH_pm += ey;
					}
					PFields.AddToIndex(LineField_pm, index);
				}
				else if(ControlType_pm == ControlType.Picture)
				{
					PictureField pField = PictureField.GetNew(ref pfield_pm, colIdx_pm);
					curIdx = pfield_pm.FRIndex;	
					rowH_pm = pField.Y + pField.Height;

					//growth rows
					ey = SizeRow(preIdx, curIdx, H, 
						ref PageRow_pm.Info.FieldRowLimit, ey);
					if(ey != 0)
					{
						BoundData.SetY(ref pField.bounddata, pField.bounddata.Y + ey);
						rowH_pm += ey;
					}
					PFields.AddToIndex(pField, index);
				}
				else if(ControlType_pm == ControlType.CheckBox)
				{
					CheckBoxField CheckField = CheckBoxField.GetNew(ref pfield_pm, colIdx_pm);
					curIdx = pfield_pm.FRIndex;
					rowH_pm = CheckField.Y + CheckField.Height;

					//grow rows
					ey = SizeRow(preIdx, curIdx, H, 
						ref PageRow_pm.Info.FieldRowLimit, ey);
					if(ey != 0)
					{
						BoundData.SetY(ref CheckField.bounddata, CheckField.bounddata.Y + ey);
						rowH_pm += ey;
					}
					PFields.AddToIndex(CheckField, index);
				}
				else if(ControlType_pm == ControlType.Shape)
				{
					ShapeField ShapeField = ShapeField.GetNew(ref pfield_pm, colIdx_pm);
					curIdx = pfield_pm.FRIndex;
					rowH_pm = ShapeField.Y + ShapeField.Height;

					//growth rows
					ey = SizeRow(preIdx, curIdx, H, 
						ref PageRow_pm.Info.FieldRowLimit, ey);
					if(ey != 0)
					{
						BoundData.SetY(ref ShapeField.bounddata, ShapeField.bounddata.Y + ey);
						rowH_pm += ey;
					}
					PFields.AddToIndex(ShapeField, index);
				}
				else if(ControlType_pm == ControlType.RichTextField)
				{
					RichTextField rtf = RichTextField.GetNew(ref pfield_pm, colIdx_pm);
					curIdx = pfield_pm.FRIndex;
					if(!Helper.IsNullString(rtf.RTF))
						rowH_pm = RichTextInfo.sizeField(ref rtf, ref pfield_pm.rtfField.bounddata);
					else
						rowH_pm = rtf.Y + rtf.Height;

					//growth rows
					ey = SizeRow(preIdx, curIdx, H, 
						ref PageRow_pm.Info.FieldRowLimit, ey);
					// SizeRow returns the vertical shift for fields on a later field row: the
					// height reached so far minus the bottom recorded for the previous field row.
					// Example: row 0 limit 0.5, tallest field so far ends at 0.8, so fields on row
					// 1 move down 0.3.
					if(ey != 0)
					{
						BoundData.SetY(ref rtf.bounddata, rtf.bounddata.Y + ey);
						rowH_pm += ey;
					}
					PFields.AddToIndex(rtf, index);
				}
				else if(ControlType_pm == ControlType.SubReport)
				{
					//there may be two subreport fields on one detail band...
					//we need a distinct PageSRField per PageRow..
					PageSRField subreport = PageSRField.GetNew(ref pfield_pm, colIdx_pm);
					curIdx = pfield_pm.FRIndex;
					//render SubReport
					_RenderSR_pm.Render(ref subreport);
					rowH_pm = subreport.Y + subreport.Height;

					//growth rows
					ey = SizeRow(preIdx, curIdx, H, 
						ref PageRow_pm.Info.FieldRowLimit, ey);
					if(ey != 0)
					{
						BoundData.SetY(ref subreport.bounddata, subreport.bounddata.Y + ey);
						rowH_pm += ey;
					}
					PFields.AddToIndex(subreport, index);
				}
				else if(ControlType_pm == ControlType.Barcode)
				{
					BarcodeField barcode = BarcodeField.GetNew(ref pfield_pm, colIdx_pm);
					curIdx = pfield_pm.FRIndex;	
					if(barcode.codeText != null)
						rowH_pm = BarcodeField.sizeField(ref barcode, ref 
							pfield_pm.barField.bounddata);
					else
						rowH_pm = barcode.Y + barcode.Height;

					//growth rows
					ey = SizeRow(preIdx, curIdx, H, 
						ref PageRow_pm.Info.FieldRowLimit, ey);
					if(ey != 0)
					{
						BoundData.SetY(ref barcode.bounddata, barcode.bounddata.Y + ey);
						rowH_pm += ey;
					}
					PFields.AddToIndex(barcode, index);
				}
				else if(ControlType_pm == ControlType.Chart)
				{
					ChartField chart = ChartField.GetNew(ref pfield_pm, colIdx_pm);
					curIdx = pfield_pm.FRIndex;	
					rowH_pm = chart.Y + chart.Height;

					//growth rows
					ey = SizeRow(preIdx, curIdx, H, 
						ref PageRow_pm.Info.FieldRowLimit, ey);
					if(ey != 0)
					{
						BoundData.SetY(ref chart.bounddata, chart.bounddata.Y + ey);
						rowH_pm += ey;
					}
					PFields.AddToIndex(chart, index);
				}
				else if(ControlType_pm == ControlType.PageBreak)
				{
					PageField Page = pfield_pm.pbField;	
					if(((obtaDexPageBreak)Page.control).Enabled)
					{
						curIdx = pfield_pm.FRIndex;	
						ey = SizeRow(preIdx, curIdx, H, 
							ref PageRow_pm.Info.FieldRowLimit, ey);
						// The break position is shifted by the same growth as the fields above it,
						// so the page breaks at the grown position.
						PbTop_pm.Add(Page.bounddata.Y + ey);		
					}
					rowH_pm = Page.Y + Page.Height + ey;
				}
				// The shift computed on a row change is kept in ey and reused for every following
				// field on the same row, because SizeRow returns Delta_pm unchanged when the
				// indexes are equal.
				preIdx = curIdx;
				// H tracks the lowest bottom edge reached so far, including any growth, and feeds
				// the next SizeRow call.
				if(H < rowH_pm) H = rowH_pm;
			}
			// ey now becomes the gap between the last field row's bottom and the section height,
			// so free space under the controls is kept when the row grows or shrinks.
			if(PageRow_pm.Info.FieldRowLimit.Count > 0)
				ey = PageRow_pm.Height - (float)PageRow_pm.Info.FieldRowLimit[
					PageRow_pm.Info.FieldRowLimit.Count-1];
			else
				ey = 0;
			//check section height
			if(PageRow_pm.Info.S.CanGrow && H + ey > PageRow_pm.Height )
				newPRow_pm.Height = H + ey;
			else if(PageRow_pm.Info.S.CanShrink && H + ey < PageRow_pm.Height)
				newPRow_pm.Height = H + ey;
			//process CrossSectionFields
			mainPageField[] cfields = mPRow_pm.mCrossSectionFields;
			if(cfields != null && cfields.Length > 0)
			{
				int size = cfields.Length;
				newPRow_pm.CrossSectionFields = new PageFields( size );
				for(int i=0; i < size; i++)
				{
					mPField_pm = cfields[i];
					newPRow_pm.CrossSectionFields.Add(CrossSectionField.GetNew(ref mPField_pm));
				}
			}
			// measuredHeight records the height after growth or shrink.
			newPRow_pm.Info.S.measuredHeight = newPRow_pm.Height;
			return newPRow_pm;
		}

		internal static void SetFRIndex(ref mainPageField omPF_pm, ref mainPageField mPF_pm,
			ref ArrayList FieldRowLimit_pm)
		{
			// FieldRowLimit holds one bottom edge per field row; controls arrive sorted by top, so
			// only the last entry is compared. The list must already hold an entry, which
			// SetPageRows adds for the first control.
			int idx = FieldRowLimit_pm.Count - 1;
			float Height = (float)FieldRowLimit_pm[idx];
			BoundData oBD = omPF_pm.PF.bounddata, mBD = mPF_pm.PF.bounddata;
			// A control joins the current field row when it has the same top or starts above that
			// row's bottom; otherwise it opens a new row. Example: limit 1.0, control at Y 0.8
			// with height 0.5 joins and raises the limit to 1.3.
			if(mBD.Y == oBD.Y || Height >= mBD.Y)
			{
				mPF_pm.FRIndex = omPF_pm.FRIndex;
				if(Height < mBD.Y + mBD.Height)
					FieldRowLimit_pm[idx] = mBD.Y + mBD.Height;
			}
			else
			{
				mPF_pm.FRIndex = omPF_pm.FRIndex + 1;
				FieldRowLimit_pm.Add(mBD.Y + mBD.Height);
			}
		}
		internal static float SizeRow(int prevIdx_pm, int curIdx_pm, float Height_pm, 
			ref ArrayList FieldRowLimit_pm, float Delta_pm)
		{
			// The shift is only recomputed when the field row index changes; prevIdx_pm must be a
			// valid index into FieldRowLimit_pm.
			if(prevIdx_pm != curIdx_pm)
			{
				float preh = (float)FieldRowLimit_pm[prevIdx_pm];
				// When the content height equals the designed row bottom, Delta_pm passes through
				// unchanged, so an earlier shift is kept.
				if(preh != Height_pm)
					Delta_pm = Height_pm - preh;
			}
			return Delta_pm;
		}

		/// <summary>
		/// Returns true only when the array is non-null, non-empty and every entry is a group; one
		/// non-group entry makes it false.
		/// </summary>
		internal static bool IsDetailOfGroup(ref GroupField[] groupFields_pm)
		{
			bool isGroup = false;
			if(groupFields_pm != null)
			{
				for(int i=0; i < groupFields_pm.Length; i++)
				{
					if(groupFields_pm[i].IsGroup)
						isGroup = true;
					else return false;
				}
			}
			return isGroup;
		}

		internal static bool IsOfGroup(ref SectionInfo GHInfo_pm)
		{
			bool isOfGroup = false;
			GroupField[] groupFields_pm = GHInfo_pm.groupFields;
			if(groupFields_pm != null)
			{
				for(int i=0; i < groupFields_pm.Length; i++)
				{
					if(groupFields_pm[i].IsGroup)
						isOfGroup = true;
					else return false;
				}
			}
			return isOfGroup;
		}

        internal static string FormatValue(ref object data_pm, ref string format_pm)        
        {
            // Null gives an empty string; strings are returned unformatted even when a format is
            // given.
            if (data_pm == null) return string.Empty;
            string str;
            try
            {
                if (data_pm is System.String)
                    return data_pm.ToString();
                if (data_pm is System.DateTime)
                {
                    str = Helper.IsNullString(format_pm) ?
                            System.Convert.ToDateTime(data_pm).ToString(culInfo_pm) : 
                            System.Convert.ToDateTime(data_pm).ToString(format_pm, culInfo_pm);
                }
                else if (data_pm is Int32 || data_pm is System.Single
                    || data_pm is System.Double || data_pm is System.Decimal
                    || data_pm is System.Int64 || data_pm is System.Int16)
                {
                    // All listed numeric types are widened to double before formatting; Decimal
                    // and Int64 values beyond double precision lose digits.
                    str = Helper.IsNullString(format_pm) ?
                            System.Convert.ToDouble(data_pm).ToString(culInfo_pm) : 
                            System.Convert.ToDouble(data_pm).ToString(format_pm, culInfo_pm);                   
                }
                else
                    str = data_pm.ToString();
            }
            catch
            {
                str = string.Empty;
            }
            return str;
        }

        /// <summary>
        /// Checks whether every character of the string is a number.
        /// </summary>
        internal static bool IsNumber(string str_pm)
        {
            foreach (char tmpChar in str_pm)
            {
                if (!Char.IsNumber(tmpChar))
                    return false;
            }
            return true;
        }

		//cut a PageRow
		internal void SplitPageRow(ref mainPageRow mPageRow_pm, ref PageRow oPRow_pm,
			out PageRow nPRow_pm, float PRTop_pm, float cutPos_pm)
		{
			PageField PF;
			float fieldY = 0, preBitmapDis = 0;
			PageFields oPageFields_pm = oPRow_pm.PFields;
			// The row after the cut starts with the full original height and is reduced after the
			// loop.
			nPRow_pm = oPRow_pm.GetNew(PRTop_pm, true);
			//save info
			PageRow.SaveSplitInfo(ref oPRow_pm);
			PageFields oFields = new PageFields( oPageFields_pm.Count);
			PageFields nFields = nPRow_pm.PFields;
			// Fields are sorted by index first so both halves keep a stable drawing order.
			oPageFields_pm.SortByIndex();
			for(int pfIdx = 0, pfIdxCount = oPageFields_pm.Count; pfIdx < pfIdxCount; pfIdx++)
			{
				PF = oPageFields_pm[pfIdx];
				// fieldY is page-absolute, so it is compared directly with cutPos_pm, which is
				// also page-absolute.
				fieldY = oPRow_pm.Top + PF.Y;
				//the field bottom beyond the cut boundary...
				if(fieldY + PF.Height > cutPos_pm)
				{
					if(fieldY >= cutPos_pm)
					{
						PageField.SaveSplitInfo(ref PF);
						// A field wholly below the cut moves into the new row, shifted up by the
						// cut and down by any extra height that text or subreport overflow needs.
						PF.Y = fieldY - cutPos_pm + preBitmapDis;
						nFields.Add(PF);
					}
					else if(fieldY < cutPos_pm)
					{
						PageField.SaveSplitInfo(ref PF);
						//textfield..
						if(PF.Type == ControlType.TextBox)
						{
							TextBoxField pf = (TextBoxField)PF;
							TextData td = pf.textdata;
							PageField nTextField = TextBoxField.Clone(ref pf);
							if(td.Angle == Angle.Angle0)
							{
								float fieldH = pf.Height;
								ProcessTextLines_pm(ref PF, ref nTextField, ref td.Font,
									ref td.OutputFormat, cutPos_pm - fieldY, td.RightToLeft);
								if(nTextField.TextLines != null)
								{
									// dif is how far the continued text reaches below the original
									// field bottom, measured from the field top. Only the largest
									// overrun is kept in preBitmapDis, and it pushes down fields
									// after it.
									float dif = cutPos_pm - fieldY + nTextField.Height;
									if(dif > fieldH)
									{
										dif -= fieldH + 1 / 36f;
										if(dif > preBitmapDis)
											preBitmapDis = dif;
									}
								}
								// The continuation starts just above the new row's top; 1/36 in is
								// the text margin used in ProcessTextLines_pm.
								nTextField.Y = - 1 / 36f;
								
							}
							else
								nTextField.Y = -(cutPos_pm - fieldY);
						
							oFields.Add(PF);
							nFields.Add(nTextField);
						}
						else if(PF.Type == ControlType.Label)
						{
							LabelField pf = (LabelField)PF;
							TextData td = pf.textdata;
							PageField nLabelField = LabelField.Clone(ref pf);
							if(td.Angle == Angle.Angle0)
							{
								float fieldH = pf.Height;
								ProcessTextLines_pm(ref PF, ref nLabelField, ref td.Font,
									ref td.OutputFormat, cutPos_pm - fieldY, td.RightToLeft);
								if(nLabelField.TextLines != null)
								{
									float dif = cutPos_pm - fieldY + nLabelField.Height;
									if(dif > fieldH)
									{
										dif -= fieldH + 1 / 36f;
										if(dif > preBitmapDis)
											preBitmapDis = dif;
									}
								}
								nLabelField.Y = - 1 / 36f;
							}
							else
								nLabelField.Y = -(cutPos_pm - fieldY);
							oFields.Add(PF);
							nFields.Add(nLabelField);
						}
						else if(PF.Type == ControlType.Line)
						{
							LineField pf = (LineField)PF;
							LineField nLineField = LineField.Clone(ref pf);
							nLineField.Y = -(cutPos_pm - fieldY);
							oFields.Add(PF);
							nFields.Add(nLineField);
						}
						else if(PF.Type == ControlType.Picture)
						{
							PictureField pf = (PictureField)PF;
							PictureField nPictureField = PictureField.Clone(ref pf);
							nPictureField.Y = -(cutPos_pm - fieldY);
							oFields.Add(PF);
							nFields.Add(nPictureField);
						}
						else if(PF.Type == ControlType.CheckBox)
						{
							CheckBoxField pf = (CheckBoxField)PF;
							CheckBoxField nCheckBoxField = CheckBoxField.Clone(ref pf);
							nCheckBoxField.Y = -(cutPos_pm - fieldY);
							oFields.Add(PF);
							nFields.Add(nCheckBoxField);
						}
						else if(PF.Type == ControlType.Shape)
						{
							ShapeField pf = (ShapeField)PF;
							ShapeField nShapeField = ShapeField.Clone(ref pf);
							nShapeField.Y = -(cutPos_pm - fieldY);
							oFields.Add(PF);
							nFields.Add(nShapeField);
						}
						else if(PF.Type == ControlType.SubReport)
						{
							PageSRField pf = (PageSRField)PF;
							float fieldH = pf.Height;
							PageSRField nSRField = _RenderSR_pm.SplitSRField(ref pf,
								cutPos_pm - fieldY, this, cutPos_pm - PRTop_pm);
							if(nSRField != null)
							{
								float dif = cutPos_pm - fieldY +
									nSRField.Height;
								if(dif > fieldH)
								{
									dif -= fieldH;
									if(dif > preBitmapDis)
										preBitmapDis = dif;
								}
								nFields.Add(nSRField);								
							}
							oFields.Add(PF);
						}
						else if(PF.Type == ControlType.RichTextField)
						{
							RichTextField pf = (RichTextField)PF;
							RichTextField nRTFField = RichTextField.Split(ref pf,
								cutPos_pm - fieldY);
							oFields.Add(pf);
							nFields.Add(nRTFField);								
						}
						else if(PF.Type == ControlType.Barcode)
						{
							BarcodeField pf = (BarcodeField)PF;
							BarcodeField nBarcodeField = BarcodeField.Clone(ref pf);
							nBarcodeField.Y = -(cutPos_pm - fieldY);
							oFields.Add(PF);
							nFields.Add(nBarcodeField);
						}
						else if(PF.Type == ControlType.Chart)
						{
							ChartField pf = (ChartField)PF;
							ChartField nChartField = ChartField.Clone(ref pf);
							nChartField.Y = -(cutPos_pm - fieldY);
							oFields.Add(PF);
							nFields.Add(nChartField);
						}
					}
				}
				//the field is in the DW...
				else
				{
					oFields.Add(PF);
				}
			}
			oPRow_pm.PFields = oFields;
			//new page row with a updated height
			oPRow_pm.Height = cutPos_pm - oPRow_pm.Top;
			nPRow_pm.Height = nPRow_pm.Height - oPRow_pm.Height + preBitmapDis;
			nPRow_pm.Top = PRTop_pm;			
			//processing crosssectionfields..
			PageFields oCSFields = oPRow_pm.CrossSectionFields;
			if(oCSFields != null && oCSFields.Count > 0)
			{
				oCSFields.SortByIndex();
				int size = oCSFields.Count;
				PageFields oFields2 = new PageFields( size );
				nPRow_pm.CrossSectionFields = new PageFields( size );
				PageFields nFields2 = nPRow_pm.CrossSectionFields;
				for(int pfIdx = 0; pfIdx < size; pfIdx++)
				{
					PF = oCSFields[pfIdx];
					fieldY = oPRow_pm.Top + PF.Y;
					//the field bottom beyond the cut boundary...
					if(fieldY + PF.Height > cutPos_pm)
					{
						if(fieldY >= cutPos_pm)
						{
							PageField.SaveSplitInfo(ref PF);
							PF.Y = fieldY - cutPos_pm + preBitmapDis;
							nFields2.Add(PF);
						}
						if(fieldY < cutPos_pm)
						{
							CrossSectionField csField = (CrossSectionField)PF;
							csField = CrossSectionField.Clone(ref csField);
							csField.Y = -(cutPos_pm - fieldY);
							// Cross-section clones also grow by the overflow so their lines reach
							// the new row's bottom.
							csField.Height += preBitmapDis;
							oFields2.Add(PF);
							nFields2.Add(csField);
						}
					}
					//the field is in the DW...
					else
					{
						oFields2.Add(PF);
					}
				}
				oPRow_pm.CrossSectionFields = oFields2;
			}
		}

		private void ProcessTextLines_pm(ref PageField oField_pm, ref PageField nField_pm,
			ref Font font_pm, ref string outputFormat_pm, float cutH, bool isRightToLeft)
		{
			// 1/36 in margin on each side of the text; the wrap width and the usable cut height
			// are both reduced by twice this value.
			float textMargin = 1 / 36f;
			TextLineBase[] lines_pm = oField_pm.TextLines;			
			//text field containts real data, don't need process ctrl's string value..

			//compute lines and height
			if(lines_pm == null)
			{
				object value = oField_pm.Value;
				if(value != null) 
				{
					//from original propcess code...
					string strOut = Helper.IsNullString( outputFormat_pm)?
						value.ToString() : FormatValue(ref value, ref outputFormat_pm);
					lines_pm = _processText_pm.Process(ref font_pm, ref strOut,
						oField_pm.Width - 2 * textMargin, isRightToLeft);
				}
			}
			//cut it
			if(lines_pm != null)
			{
				TextLineBase tl;
				float cy_pm = cutH - 2 * textMargin, Y = 0;
				int i = 0;
				for(; i < lines_pm.Length; i++)
				{
					tl = lines_pm[i];
					// Counts the whole lines that fit above the cut; a partly fitting line moves
					// entirely to the next page.
					if(Y + tl.Height > cy_pm)
						break;
					Y += tl.Height;
				}
				if(i > 0)
				{
					if(i < lines_pm.Length)
					{
						oField_pm.TextLines = new TextLineBase[i];
						Array.Copy(lines_pm, oField_pm.TextLines, i);
						nField_pm.TextLines = new TextLineBase[lines_pm.Length - i];
						Array.Copy(lines_pm, i, nField_pm.TextLines, 0, lines_pm.Length - i);
						Y = 0;
						for(; i < lines_pm.Length; i++)
							Y += lines_pm[i].Height;
						// The continuation takes the larger of the height its lines need and the
						// space left in the original field below the cut.
						if(Y > oField_pm.Height - cutH - 2 * textMargin)
							nField_pm.Height = Y + textMargin;
						else
							nField_pm.Height = oField_pm.Height - cutH;
					}
					else
					{
						oField_pm.TextLines = lines_pm;
						nField_pm.Height = oField_pm.Height - cutH;
						// All lines fit above the cut; the clone keeps the remaining box height
						// but prints nothing.
						nField_pm.Value = string.Empty;
					}
					oField_pm.Height = cutH + textMargin;
				}
				else
				{
					// Not even one line fits, so the original prints no text and all lines move to
					// the continuation.
					oField_pm.TextLines = ProcessText_zm.DummyLines;
					Y = 0;
					for(; i < lines_pm.Length; i++)
						Y += lines_pm[i].Height;
					nField_pm.TextLines = lines_pm;
					nField_pm.Height = Y + textMargin;
				}
			}			
		}

		internal void AddSplitPageRow(ref PageRow oPRow, ref PageRow nPRow)
		{
			PageField PF;
			PageFields oFields = oPRow.PFields;
			PageFields nFields = nPRow.PFields;
			foreach(PageField nPF in nFields)
			{
				//north sub report...spliter the last split
				if(nPF.Type == ControlType.SubReport)
				{
					PageSRField PSRF = (PageSRField)nPF;
					// A subreport split before is merged back by the renderer; any other field has
					// its pre-split state restored and goes back into the original row.
					if(PSRF.IsSplit)
					{
                        DocHelper DH = this;
                        _RenderSR_pm.AddSRField(ref PSRF, ref DH);
					}
					else
					{
						PF = nPF;
						PageField.RestoreSplitInfo(ref PF);
						oFields.Add(nPF);
					}
				}
				else
				{
                    PF = nPF;
                    PageField.RestoreSplitInfo(ref PF);
					// Clones made by the split are dropped; only fields that were moved whole come
					// back.
					if(!nPF.IsClone)  
						oFields.Add(nPF);
				}			
			}
			//crosssectionfields..
			PageFields nCSFields = nPRow.CrossSectionFields;
			if(nCSFields != null && nCSFields.Count > 0)
			{
				PageFields oCSFields = oPRow.CrossSectionFields;
				foreach(PageField pF in nCSFields)
				{
					PF = pF;
					PageField.RestoreSplitInfo(ref PF);
					if(!pF.IsClone)
						oCSFields.Add(pF);
				}
				oCSFields.SortByIndex();
			}
			// Restore and sort last, after all fields are back, so indexes and height come from
			// the state saved before the split.
			PageRow.RestoreSplitInfo(ref oPRow);
			oFields.SortByIndex();
		}

		private void SetCrossSectionControls_pm(obtaDexReport rpt, ref mainPageRow mPRow_pm,
			Section section_pm)
		{
			mainPageField mfield_pm = null;
			int index = 0;
			float Y1 = 0, Y2 = 0;
			CrossSectionVertex_zm bVertex = CrossSectionVertex_zm.None;
			CrossSectionControlCollection controls = rpt.CrossSectionControls;
			if(controls == null || controls.Count == 0) return;
			int size = controls.Count;
			mainPageField[] mfields = new mainPageField[size];
			for( int i = 0; i < size; i++ )
			{
				obtaDexControl ctrl_pm = controls[i];	
				Y1 = 0;
				Y2 = 0;
				bVertex = CrossSectionVertex_zm.None;
				CrossSectionControl control = ctrl_pm as CrossSectionControl;
				if(control.StartSection == null || control.EndSection == null)
					continue;
				// Controls starting in a later section are skipped. Sections between the start and
				// end get a full-height piece from 0 to the section height.
				if(control.StartSection.index_zm > section_pm.index_zm)
					continue;
				else if(control.StartSection.index_zm < section_pm.index_zm)
					Y1 = 0;
				//attention: ==..
				else if(control.StartSection == section_pm)
				{
					bVertex = CrossSectionVertex_zm.Top;
					Y1 = control.StartPointY;
				}
				else continue;
				if(control.EndSection.index_zm > section_pm.index_zm)
				{
					Y2 = section_pm.Height;
				}
				//attention: ==
				else if(control.EndSection == section_pm)
				{
					// Vertex tells which ends of the control fall in this section: Top, Bottom,
					// Both or None for a middle section.
					bVertex = bVertex == CrossSectionVertex_zm.None ?
						CrossSectionVertex_zm.Bottom : CrossSectionVertex_zm.Both;
					Y2 = control.EndPointY;
				}
				else continue;
				mainPageField.SetMainCrossSectionControl(ref mfield_pm, ref ctrl_pm);
				mfield_pm.crossSectionField.Info.Vertex = bVertex;
				mfield_pm.crossSectionField.bounddata = new BoundData(
					control.StartPointX, Y1, control.Width, Y2 - Y1, false);
				// Sections with no matching control leave mCrossSectionFields unset, not an empty
				// array.
				mfields.SetValue(mfield_pm, index++);
			}
			if(index > 0)
			{
				mainPageField[] nfields = mfields;
				mfields = new mainPageField[index];
				Array.Copy(nfields, mfields, index);
				mPRow_pm.mCrossSectionFields = mfields;
			}
		}

		internal void SetPageRows(Document doc, PageSRField PSrField, bool IsSubReport)
		{
			SectionCollection sections;
			ArrayList groupFieldArr_pm = new ArrayList(5);
			int gLevel = -1;//grouping level
			FieldsCollection fields, dbFields;
			FieldSR fieldSR = null;
			mainPageRow mPageHeader_pm = null;
			mainPageRow mPageFooter_pm = null;
			mainPageRow mReportHeader_pm = null;
			mainPageRow mReportFooter_pm = null;
			mainPageField[] mDetailFields_pm = null;
			mainPageRows mPageRows_pm; 
			int dIdx = 0;//detail index
			mainPageRow mPageRow = null;
			mainPageField mfield_pm = null;
			mainPageField prevField_pm = null;
			obtaDexReport report = null;
			if(IsSubReport)
			{
				fieldSR = PSrField.FieldSR;
				sections = fieldSR.Sections;
				fields = fieldSR.Fields;
				dbFields = fieldSR.Report.boundFields;
				report = fieldSR.Report;
			}
			else
			{
				sections = doc.Sections;
				fields = doc.Fields;
				dbFields = doc.Report.boundFields;
				report = doc.Report;
			}
			mPageRows_pm = new mainPageRows(sections.Count); 
			for(int secidx = 0; secidx < sections.Count; secidx++)
			{
				Section section = sections[secidx];
				//convert section DW to inch measurement
				section.ConvertToInch_zm();
				int cCount = section.Controls.Count;
				SectionType secType = section.Type;
				if(secType == SectionType.PageHeader || secType == SectionType.PageFooter)
				{
					obtaDexControlCollection curControls = section.Controls;
					curControls.SetIndex();
					mPageRow = new mainPageRow(ref section, cCount);
					if(secType == SectionType.PageHeader)
						mPageHeader_pm = mPageRow;
					else
						mPageFooter_pm = mPageRow;
					int fieldIndex = 0;
					for(int cIdx = 0; cIdx < cCount; cIdx++)
					{
						obtaDexControl ctrl_pm = curControls[cIdx];
						//convert the control'
						ctrl_pm.ConvertToInch_zm();
						if(ctrl_pm.Type == ControlType.TextBox)
						{
							mainPageField.SetMainTextField(ref mfield_pm, ref ctrl_pm);
							mPageRow.mPageFields.SetValue(mfield_pm, fieldIndex++);
						}
						else if(ctrl_pm.Type == ControlType.Label)
						{
							mainPageField.SetMainLabel(ref mfield_pm, ref ctrl_pm);
							mPageRow.mPageFields.SetValue(mfield_pm, fieldIndex++);
						}
						else if(ctrl_pm.Type == ControlType.Line)
						{
							mainPageField.SetMainLine(ref mfield_pm, ref ctrl_pm);
							mPageRow.mPageFields.SetValue(mfield_pm, fieldIndex++);
						}
						else if(ctrl_pm.Type == ControlType.Picture)
						{
							mainPageField.SetMainPicture(ref mfield_pm, ref ctrl_pm);
							mPageRow.mPageFields.SetValue(mfield_pm, fieldIndex++);
						}
						else if(ctrl_pm.Type == ControlType.CheckBox)
						{
							mainPageField.SetMainCheck(ref mfield_pm, ref ctrl_pm);
							mPageRow.mPageFields.SetValue(mfield_pm, fieldIndex++);
						}
						else if(ctrl_pm.Type == ControlType.Shape)
						{
							mainPageField.SetMainShape(ref mfield_pm, ref ctrl_pm);
							mPageRow.mPageFields.SetValue(mfield_pm, fieldIndex++);
						}
						else if(ctrl_pm.Type == ControlType.RichTextField)
						{
							RichTextField rtf = new RichTextField(ref ctrl_pm);
							mainPageField.SetMainRichText(ref mfield_pm, ref rtf);
							mPageRow.mPageFields.SetValue(mfield_pm, fieldIndex++);
						}
						else if(ctrl_pm.Type == ControlType.Barcode)
						{
							mainPageField.SetMainBarcode(ref mfield_pm, ref ctrl_pm);
							mPageRow.mPageFields.SetValue(mfield_pm, fieldIndex++);
						}
						else if(ctrl_pm.Type == ControlType.Chart)
						{
							mainPageField.SetMainChart(ref mfield_pm, ref ctrl_pm);
							mPageRow.mPageFields.SetValue(mfield_pm, fieldIndex++);
						}
					}
					mPageRow.Trim( fieldIndex );
				}
				//handle other section
				else
				{ 
					float Top = -1, Right = -1;
					bool MC = false;//multicolumn
					if(secType == SectionType.Detail)
					{
						Detail det = (Detail)section;
						MultiColumn mC = det.MultiColumn;
						mC.ConvertToInch_zm();
						if(mC.ColumnCount > 1)
							MC = true;
					}
					bool pgSeted = false;
					obtaDexControl[] curControls;
					// Controls are sorted by top because SetFRIndex only compares against the last
					// field row.
					section.Controls.SortByTop(out curControls);
					mPageRow = new mainPageRow(ref section, curControls.Length);
					PageRow pRow_pm = mPageRow.PRow;
					int fxIdx = 0, fieldIndex = 0;
					bool isDetail = true;
					if(secType == SectionType.GroupHeader)
					{
						GroupHeader GH = (GroupHeader)section;
						string[] gtmpFields_pm = GH.GroupFields;
						if(gtmpFields_pm != null && gtmpFields_pm.Length != 0)
						{
							for(int gi = 0; gi < gtmpFields_pm.Length; gi++)
							{
								obtaDexField df = fields[gtmpFields_pm[gi]];
								if(df != null)
									groupFieldArr_pm.Add( new GroupField(ref df));
							}
							// An explicit group field list replaces grouping by bound textboxes,
							// so such textboxes are then not added as group fields.
							isDetail = false;
						}
						//If in GroupHeader don't MultiColumn
						MC = false;
					}
					int sCount = section.Controls.Count;
					for(int cIdx = 0; cIdx < sCount; cIdx++)
					{
						obtaDexControl ctrl_pm = curControls[cIdx];
						//convert the control'
						ctrl_pm.ConvertToInch_zm();
						if(MC)
						{
 							if(ctrl_pm.Type == ControlType.Line)
 							{
 								float left, right;
 								obtaDexLine temp = (obtaDexLine)ctrl_pm;
                                if (temp.X1 < temp.X2)
 								{
 									left = temp.X1;
 									right = temp.X2;
 								}
 								else
 								{
 									left = temp.X2;
 									right = temp.X1;
 								}
 								// Top and Right hold the leftmost and rightmost X over all
 								// controls, despite the name Top; their difference is the column
 								// width for SetMutliColFields.
 								if (Top == -1 || Top > left)
 									Top = left;
 								if(Right == -1 || Right < right)
 									Right = right;
							}
							else
							{
								if(Top == -1 || Top > ctrl_pm.Left)
									Top = ctrl_pm.Left;
								if(Right == -1 || Right < ctrl_pm.Left + ctrl_pm.Width)
									Right = ctrl_pm.Left + ctrl_pm.Width;
							}
						}
						if(ctrl_pm.Type == ControlType.TextBox)
						{
							mainPageField.SetMainTextField(ref mfield_pm, ref ctrl_pm);
							TextBoxField textField = mfield_pm.tbxField;
							//special for textfield...
							obtaDexTextBox txt = textField.Info.TextBox;
							if(!Helper.IsNullString(txt.DataField))
							{
								obtaDexField df = fields[txt.DataField];
								if(df != null)
								{
									// Each bound control gets its own field, named control.field,
									// so two controls on one data field keep separate values and
									// summaries.
									obtaDexField newField = new obtaDexField(ctrl_pm.Name + "." + df.Name, df);
									dbFields.Add(newField);
									TextBoxInfo textInfo = textField.Info;
									textInfo.Field = newField;
									if(secType == SectionType.GroupHeader)
									{
										if(isDetail)
											groupFieldArr_pm.Add(new GroupField(ref newField ));
										txt.Field = newField;
									}
									else if(secType == SectionType.GroupFooter || 
										secType == SectionType.ReportFooter)
									{
										if(txt.SummaryFunc != 0)
										{
											//summary field whether it in groupfooter or reportfooter...
											textInfo.Field.Stored = true;
											mPageRow.FxTextFields.SetValue(textField, fxIdx++);
										}
									}
									else
									{
										if(txt.SummaryRunning != 0)
											mPageRow.FxTextFields.SetValue(textField, fxIdx++);
										txt.Field = newField;
									}
								}
							}
							
							mPageRow.mPageFields.SetValue(mfield_pm, fieldIndex++);
						}
						else if(ctrl_pm.Type == ControlType.Label)
						{
							mainPageField.SetMainLabel(ref mfield_pm, ref ctrl_pm);
							mPageRow.mPageFields.SetValue(mfield_pm, fieldIndex++);
						}
						else if(ctrl_pm.Type == ControlType.Line)
						{
							mainPageField.SetMainLine(ref mfield_pm, ref ctrl_pm);
							mPageRow.mPageFields.SetValue(mfield_pm, fieldIndex++);
						}
						else if(ctrl_pm.Type == ControlType.Picture)
						{
							mainPageField.SetMainPicture(ref mfield_pm, ref ctrl_pm);
							PictureInfo PInfo = mfield_pm.picField.Info;
							obtaDexPicture picture = PInfo.Picture;
							if(picture.DataField != null)
							{
								obtaDexField df = fields[picture.DataField];
								if(df != null)
								{
									obtaDexField newField = new obtaDexField(ctrl_pm.Name + "." + df.Name, df);
									dbFields.Add(newField);
									PInfo.Field = newField;
									picture.Field = newField;
								}
							}
							mPageRow.mPageFields.SetValue(mfield_pm, fieldIndex++);
						}
						else if(ctrl_pm.Type == ControlType.CheckBox)
						{
							mainPageField.SetMainCheck(ref mfield_pm, ref ctrl_pm);
							CheckBoxInfo CInfo = mfield_pm.cbxField.Info;
							obtaDexCheckBox check = CInfo.CheckBox;
							if(check.DataField != null)
							{
								obtaDexField df = fields[check.DataField];
								if(df != null)
								{
									obtaDexField newField = new obtaDexField(ctrl_pm.Name + "." + df.Name, df);
									dbFields.Add(newField);
									CInfo.Field = newField;
									check.Field = newField;
								}
							}
							mPageRow.mPageFields.SetValue(mfield_pm, fieldIndex++);
						}
						else if(ctrl_pm.Type == ControlType.Shape)
						{
							mainPageField.SetMainShape(ref mfield_pm, ref ctrl_pm);
							mPageRow.mPageFields.SetValue(mfield_pm, fieldIndex++);
						}
						else if(ctrl_pm.Type == ControlType.PageBreak)
						{
							pgSeted = true;
							if(!IsSubReport)
							{
								mainPageField.SetMainPageBreak(ref mfield_pm, ref ctrl_pm);
								mPageRow.mPageFields.SetValue(mfield_pm, fieldIndex);
								if(pRow_pm.Type == SectionType.Detail)
								{
									doc.IsPageBreakDetail = true;
									MC = false; //PageBreak in Detail don't Multicolumn
								}
								else if(pRow_pm.Type == SectionType.GroupHeader || 
									pRow_pm.Type == SectionType.GroupFooter)
									doc.IsPageBreakGroup = true;
								fieldIndex++;
							}
							else continue;
						}
						else if(ctrl_pm.Type == ControlType.SubReport)
						{
							PageSRField SRfield = new PageSRField(ref ctrl_pm);	
							mainPageField.SetMainSubReport(ref mfield_pm, ref SRfield);
							mPageRow.mPageFields.SetValue(mfield_pm, fieldIndex);
							fieldIndex++;
						}
						else if(ctrl_pm.Type == ControlType.RichTextField)
						{
							RichTextField RTField = new RichTextField(ref ctrl_pm, ref fields);	
							mainPageField.SetMainRichText(ref mfield_pm, ref RTField);
							RichTextInfo rtInfo = RTField.Info;
							obtaDexRichText rtf = rtInfo.RichText;
							if(rtf.DataField != null)
							{
								obtaDexField df = fields[rtf.DataField];
								if(df != null)
								{
									obtaDexField newField = new obtaDexField(ctrl_pm.Name + "." + df.Name, df);
									dbFields.Add(newField);
									rtInfo.Field = newField;
									rtf.Field = newField;
								}
							}
							mPageRow.mPageFields.SetValue(mfield_pm, fieldIndex);
							fieldIndex++;
						}
						else if(ctrl_pm.Type == ControlType.Barcode)
						{
							mainPageField.SetMainBarcode(ref mfield_pm, ref ctrl_pm);
							BarcodeInfo BInfo = mfield_pm.barField.Info;
							obtaDexBarcode barcode = BInfo.Barcode;
							if(barcode.DataField != null)
							{
								obtaDexField df = fields[barcode.DataField];
								if(df != null)
								{
									obtaDexField newField = new obtaDexField(ctrl_pm.Name + "." + df.Name, df);
									dbFields.Add(newField);
									BInfo.Field = newField;
									barcode.Field = newField;
								}
							}
							mPageRow.mPageFields.SetValue(mfield_pm, fieldIndex++);
						}
						else if(ctrl_pm.Type == ControlType.Chart)
						{
							mainPageField.SetMainChart(ref mfield_pm, ref ctrl_pm);
							ChartInfo CInfo = mfield_pm.chartField.Info;
							obtaDexChart chart = CInfo.Chart;
							if(chart.DataField != null)
							{
								obtaDexField df = fields[chart.DataField];
								if(df != null)
								{
									obtaDexField newField = new obtaDexField(ctrl_pm.Name + "." + df.Name, df);
									dbFields.Add(newField);
									CInfo.Field = newField;
									chart.Field = newField;
								}
							}
							mPageRow.mPageFields.SetValue(mfield_pm, fieldIndex++);
						}
						// The first control starts field row 0; every later one is placed by
						// SetFRIndex against the previous control.
						if(cIdx == 0)
						{
							pRow_pm.Info.FieldRowLimit.Add(
								mfield_pm.PF.bounddata.Y + mfield_pm.PF.bounddata.Height);
							//record prv control..
							prevField_pm = mfield_pm;
						}
						else
						{
							DocHelper.SetFRIndex(ref prevField_pm, ref mfield_pm,
								ref pRow_pm.Info.FieldRowLimit);
							prevField_pm = mfield_pm;
						}
					}
					mPageRow.TrimFxTextField(fxIdx);
					if(fieldIndex != curControls.Length)
						mPageRow.Trim(fieldIndex);
					if(secType == SectionType.GroupHeader)
					{
						mPageRows_pm.Add(mPageRow);
						pRow_pm.Info.AddGroupField(groupFieldArr_pm, gLevel);
						// gLevel is passed as the previous level to the next group header, so
						// nested headers build on the outer ones.
						gLevel = groupFieldArr_pm.Count - 1;
						if(!pgSeted)
						{
							GroupHeader GH = pRow_pm.Info.GH;
							if(GH.RepeatAllPages)
							{
								doc.groupRepeatList.UpdateKey( GH.Name );
								doc.isGroupRepeatAllPage = true;
							}
						}
					}
					else if(secType == SectionType.GroupFooter)
					{
						mPageRows_pm.Add(mPageRow);
						// This index expression locates the group header row paired with this
						// footer; it depends on the order rows were added to mPageRows_pm.
						PageRow grow = mPageRows_pm[dIdx - mPageRows_pm.Count+1+dIdx].PRow; 
						pRow_pm.Info.ParentGHInfo = grow.Info;
					}
					else if(secType == SectionType.ReportHeader)
						mReportHeader_pm = mPageRow;
					else if(secType == SectionType.ReportFooter)
						mReportFooter_pm = mPageRow;
					else if(secType == SectionType.Detail)
					{
						mDetailFields_pm = mPageRow.mPageFields;
						mPageRows_pm.Add(mPageRow);
						dIdx = mPageRows_pm.Count - 1;
						if(MC)
							mPageRow.SetMutliColFields(Right - Top);
					}
					else
						mPageRows_pm.Add(mPageRow);
				}
				// Cross-section pieces are built for every section, including page header and
				// footer.
				SetCrossSectionControls_pm(report, ref mPageRow, section);
			}//end for
			//special process for crosssectionfield(textfield):notice mDetailFields_pm and summary calculate
			if(mDetailFields_pm != null && 
				mPageFooter_pm != null && mPageFooter_pm.mPageFields.Length > 0)
			{
				SetFxTextFieldPF(ref mPageFooter_pm, ref mDetailFields_pm, fields);
			}
			if(!IsSubReport)
			{
				doc.mPageHeader = mPageHeader_pm;
				doc.mPageFooter = mPageFooter_pm;
				doc.mReportHeader = mReportHeader_pm;
				doc.mReportFooter = mReportFooter_pm;
				doc.mPageRows = mPageRows_pm;
				doc.GroupFields = SetGroupFields_pm(groupFieldArr_pm);
			}
			else
			{
				fieldSR.mPageHeader = mPageHeader_pm;
				fieldSR.mPageFooter = mPageFooter_pm;
				fieldSR.mReportHeader = mReportHeader_pm;
				fieldSR.mReportFooter = mReportFooter_pm;
				fieldSR.mPageRows = mPageRows_pm;
				fieldSR.GroupFields = SetGroupFields_pm(groupFieldArr_pm);
			}
		}

		private GroupField[] SetGroupFields_pm(ArrayList groupFields_pm)
		{
			if(groupFields_pm != null && groupFields_pm.Count > 0)
			{
				GroupField[] groupFields = new GroupField[groupFields_pm.Count];
				for(int i=0; i < groupFields_pm.Count; i++)
				{
					groupFields[i] = (GroupField)groupFields_pm[i];
				}
				return groupFields;
			}
			else return null;
		}

		/*
		 * fieldPageRow summaryStr..., especfield in FieldTextBox< who need fx process >
		 * roll back and find the controle textbox has same datafield of fx textbox
		 */
		internal void SetFxTextFieldPF(ref mainPageRow mPFRow_pm,
			ref mainPageField[] mDetailFields_pm, FieldsCollection fields_pm)
		{
			obtaDexField dfield, newField;
			TextBoxInfo fxInfo;
			string datafield;
			int nSize = 0;
			mainPageField[] pFields = mPFRow_pm.mPageFields;
			FxTextFieldPF[] fxfields = new FxTextFieldPF[pFields.Length];
			foreach(mainPageField mPfield in pFields)
			{
				if(mPfield.cType == ControlType.TextBox)
				{
					fxInfo = mPfield.tbxField.Info;
					obtaDexTextBox txt = fxInfo.TextBox;
					datafield = txt.DataField;
					if((int)txt.SummaryFunc != 0 && !Helper.IsNullString(datafield))
					{
						dfield = fields_pm[datafield];
						if(dfield != null)
						{
							foreach(mainPageField detailm_pm in mDetailFields_pm)
							{
								// Labels, lines and other controls have no text box field, and an
								// unbound text box has no data field.
								newField = (detailm_pm.cType == ControlType.TextBox && detailm_pm.tbxField.Info.Field != null)
									? detailm_pm.tbxField.Info.Field.dbField : null;
								// A footer summary is paired with the first detail textbox bound
								// to the same data field, and that field is marked Stored so its
								// values are kept for aggregation.
								if(detailm_pm.cType == ControlType.TextBox && dfield == newField)
								{
									newField.Stored = true;
									fxInfo.Field = newField;
									FxTextFieldPF fxField = new FxTextFieldPF();
									fxField.tbxField = mPfield.tbxField;
									fxField.DetailControl = detailm_pm.tbxField.control;
									fxfields.SetValue(fxField, nSize++);
									break;
								}
							}
						}
					}
				}
			}
			if(nSize > 0)
			{
				if(nSize < pFields.Length)
				{
					FxTextFieldPF[] fxfieldsrc = fxfields;
					fxfields = new FxTextFieldPF[nSize];
					Array.Copy(fxfieldsrc, fxfields, nSize);
				}
				mPFRow_pm.fxTextFieldPF = fxfields;
			}
		}

		internal static void CalSummaryRunning(ref mainPageRow mPageRow, bool reset_pm)
		{
			TextBoxField[] fxfields = mPageRow.FxTextFields;
			foreach(TextBoxField fxfield in fxfields)
			{
				//fxfield is CalSummaryRunning
				object obj_pm;
				obtaDexTextBox txt = fxfield.Info.TextBox;
				SummaryRunning runtSum = txt.SummaryRunning;
				AggregateType summaryFunc = txt.SummaryFunc;
				obtaDexField dfield = fxfield.Info.Field;
				// Running sums only work for Sum and Count; other aggregates leave the value
				// untouched.
				if((int)runtSum != 0  && (summaryFunc == AggregateType.Sum || summaryFunc == AggregateType.Count))
				{
					//for bug#1194-- if it is IsFirstDetail group summaryrunning field is clear to null
					if(runtSum == SummaryRunning.Group && mPageRow.IsFirstDetail)
					{
						// On the first detail of a group a group running total restarts from this
						// record alone: 1 or 0 for Count, the raw value for Sum.
						obj_pm = (summaryFunc == AggregateType.Count) ? ((txt.IgnoreNullValue &&
							(dfield.Value == null || dfield.Value == DBNull.Value)) ? (object)0  : (object)1) : dfield.Value;
					}
					else
					{
						object cur_obj_pm = fxfield.Info.memValue;
						object dif_obj_pm = dfield.Value;
						//for bug#903 --if the value is not a string, ..
						if(summaryFunc != AggregateType.Count && 
							(dfield.Typecode == TypeCode.String || dfield.Typecode == TypeCode.DateTime))
						{ obj_pm = dif_obj_pm; }
						else
						{
							try
							{
								//for bug#659
								if(summaryFunc == AggregateType.Count)
								{
									obj_pm = 
										(cur_obj_pm == null ? 0 : (int)cur_obj_pm) + 
										((txt.IgnoreNullValue && (dfield.Value == null || dfield.Value == DBNull.Value)) ? 0 : 1);
								}
								else
								{
									// Both values are unboxed as the field's exact type; any
									// mismatch or null throws and the catch falls back to the
									// current value.
									if(dfield.Typecode == TypeCode.Int32)
										obj_pm = (int)cur_obj_pm + (int)dif_obj_pm;
									else if(dfield.Typecode == TypeCode.Single)
										obj_pm = (float)cur_obj_pm + (float)dif_obj_pm;
									else if(dfield.Typecode == TypeCode.Decimal)
										obj_pm = (decimal)cur_obj_pm + (decimal)dif_obj_pm;
									else if(dfield.Typecode == TypeCode.Double)
										obj_pm = (double)cur_obj_pm + (double)dif_obj_pm;
									else if(dfield.Typecode == TypeCode.Empty)
										//empty--nullfield--but can t add and sum..
										obj_pm = dif_obj_pm;
									else
										obj_pm = dif_obj_pm;
								}
							}
							catch 
							{
								//if can't add and sum
								obj_pm = dif_obj_pm;
							}
						}
					}
					dfield.Value = obj_pm;
					// With reset, the stored total starts again from 0 while the displayed value
					// keeps this record's result.
					fxfield.Info.memValue = reset_pm ? (object)0 : obj_pm;
				}
			}
		}

		internal void RunFx(ref TextBoxField[] fxTextFields_pm, int index_pm, int endIndex_pm)
		{
			TextBoxInfo fInfo;
			foreach(TextBoxField fxField_pm in fxTextFields_pm)
			{
				if(fxField_pm.Type==ControlType.TextBox)
				{
					fInfo = fxField_pm.Info;
					obtaDexTextBox txt = fInfo.TextBox;
					// Each summary is computed over records index_pm to endIndex_pm of its bound
					// field.
					txt.Value = fInfo.Field.Aggregate(index_pm, endIndex_pm, txt.SummaryFunc);
				}
			}
		}

		internal void Dispose()
		{
			_RenderSR_pm = null;
		}
	}
}
