/*
 * Turns a report's design into page rows and lays those rows out on pages. SetPageRows walks the
 * sections in order and converts each one to inches. It wraps every control in a mainPageField
 * template, gives each bound control its own copy of its data field, and groups the controls into
 * numbered field rows through SetFRIndex. CreatePageRow then builds one PageRow from a template,
 * measures each field, pushes later field rows down by the growth SizeRow returns, and sizes the
 * row according to CanGrow and CanShrink. SplitPageRow cuts a row at a page position into a kept
 * part and a continuation, and AddSplitPageRow merges the two back together. The shared _RenderSR
 * and _processText serve both steps, and the summary helpers fill in aggregate text box values.
 */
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
		private RenderSR _RenderSR;

        /// <summary>
        /// Static and set once when the class is first used, so all formatting in FormatValue uses
        /// the culture that was current at that moment, not the one current at each call.
        /// </summary>
        private static CultureInfo culInfo = CultureInfo.CurrentCulture;
		
		//textfield
		private ProcessText _processText;

		/// <summary>
		/// The same text processor goes both to the subreport renderer and to ProcessTextLines, so
		/// subreport rendering and text splitting measure text the same way.
		/// </summary>
		internal DocHelper( ProcessText txtProcessor )
		{
			_RenderSR = new RenderSR( txtProcessor );
			_processText = txtProcessor;
		}

		//L
		internal PageRow CreatePageRow(int rowId, int colIdx, ref PageRow curPRow,
			ref mainPageRow mPRow, ref PageBreaks PbTop, float top, bool IsGHD)
		{
			// H holds the lowest field bottom seen so far, shifts included. ey holds the current
			// vertical shift, and rowH holds the bottom of the field being handled.
			float H = 0, ey = 0, rowH = 0;
			int preIdx = 0;
			int curIdx = 0;
			ControlType controlType;
			PageRow templateRow = mPRow.PRow;
			mainPageField[] mPageFields = mPRow.mPageFields;
			// A column index above zero means a later column of a multi-column detail, so its
			// fields go into the existing curPRow and no new row is created.
			PageRow newPRow = (colIdx > 0) ? curPRow :
				templateRow.GetNew(rowId, top);
			PageFields PFields = newPRow.PFields;
			// Each column's fields go after those of the earlier columns; for example, with 4
			// template fields and colIdx 2 the fields are added at index 8.
			int index = (colIdx > 0) ? colIdx * mPageFields.Length : 0;
			//set first row index
			if(mPageFields.Length > 0)
				preIdx = mPageFields[0].FRIndex;
			mainPageField mPField = null;
			// Fields are visited in template order, which SetPageRows sorted by top and numbered
			// by field row, so a change in FRIndex marks a move to the next field row.
			for(int fIdx = 0; fIdx < mPageFields.Length; fIdx++)
			{
				mainPageField pfield = mPageFields[fIdx];
				mPField = pfield;
				controlType = pfield.cType;
				if(controlType == ControlType.TextBox)
				{
					TextBoxField TextField = TextBoxField.GetNew(ref pfield, colIdx);
					curIdx = pfield.FRIndex;
					// Horizontal text with a value is measured from its content, so the bottom can
					// grow beyond the design. Rotated or empty text keeps its designed bottom.
					if(TextField.Value != null && TextField.textdata.Angle == Angle.Angle0)
						rowH = TextBoxInfo.sizeField(ref TextField, ref pfield.tbxField.bounddata);
					else
						rowH = TextField.Y + TextField.Height;

					//growth rows
					ey = SizeRow(preIdx, curIdx, H, 
						ref templateRow.Info.FieldRowLimit, ey);
					// A nonzero shift moves the field down and lowers its bottom by the same
					// amount. For example, if the previous row's limit is 1.0 and H is 1.4, then
					// ey is 0.4 and a field designed at Y 1.2 is drawn at 1.6. A negative shift
					// moves fields up.
					if(ey != 0)
					{
						BoundData.SetY(ref TextField.bounddata, TextField.bounddata.Y + ey);
						rowH += ey;
					}
					PFields.AddToIndex(TextField, index);
				}
				else if(controlType == ControlType.Label)
				{
					LabelField labelField = LabelField.GetNew(ref pfield, colIdx);
					curIdx = pfield.FRIndex;
					rowH = labelField.Y + labelField.Height;

					//growth rows
					ey = SizeRow(preIdx, curIdx, H, 
						ref templateRow.Info.FieldRowLimit, ey);
					if(ey != 0)
					{
						BoundData.SetY(ref labelField.bounddata, labelField.bounddata.Y + ey);
						rowH += ey;
					}
					PFields.AddToIndex(labelField, index);
				}
				else if(controlType == ControlType.Line)
				{
					LineField lineField = LineField.GetNew(ref pfield, colIdx);
					curIdx = pfield.FRIndex;	
					rowH = lineField.Y + lineField.Height;

					//growth rows
					ey = SizeRow(preIdx, curIdx, H, 
						ref templateRow.Info.FieldRowLimit, ey);
					if(ey != 0)
					{
						// Unlike the BoundData.SetY calls, which receive the new Y,
						// LineBaseData.SetY receives the shift itself.
						LineBaseData.SetY(ref lineField.linebasedata, ey);
						rowH += ey;
					}
					PFields.AddToIndex(lineField, index);
				}
				else if(controlType == ControlType.Picture)
				{
					PictureField pField = PictureField.GetNew(ref pfield, colIdx);
					curIdx = pfield.FRIndex;	
					rowH = pField.Y + pField.Height;

					//growth rows
					ey = SizeRow(preIdx, curIdx, H, 
						ref templateRow.Info.FieldRowLimit, ey);
					if(ey != 0)
					{
						BoundData.SetY(ref pField.bounddata, pField.bounddata.Y + ey);
						rowH += ey;
					}
					PFields.AddToIndex(pField, index);
				}
				else if(controlType == ControlType.CheckBox)
				{
					CheckBoxField CheckField = CheckBoxField.GetNew(ref pfield, colIdx);
					curIdx = pfield.FRIndex;
					rowH = CheckField.Y + CheckField.Height;

					//grow rows
					ey = SizeRow(preIdx, curIdx, H, 
						ref templateRow.Info.FieldRowLimit, ey);
					if(ey != 0)
					{
						BoundData.SetY(ref CheckField.bounddata, CheckField.bounddata.Y + ey);
						rowH += ey;
					}
					PFields.AddToIndex(CheckField, index);
				}
				else if(controlType == ControlType.Shape)
				{
					ShapeField shapeField = ShapeField.GetNew(ref pfield, colIdx);
					curIdx = pfield.FRIndex;
					rowH = shapeField.Y + shapeField.Height;

					//growth rows
					ey = SizeRow(preIdx, curIdx, H, 
						ref templateRow.Info.FieldRowLimit, ey);
					if(ey != 0)
					{
						BoundData.SetY(ref shapeField.bounddata, shapeField.bounddata.Y + ey);
						rowH += ey;
					}
					PFields.AddToIndex(shapeField, index);
				}
				else if(controlType == ControlType.RichTextField)
				{
					RichTextField rtf = RichTextField.GetNew(ref pfield, colIdx);
					curIdx = pfield.FRIndex;
					if(!Helper.IsNullString(rtf.RTF))
						rowH = RichTextInfo.sizeField(ref rtf, ref pfield.rtfField.bounddata);
					else
						rowH = rtf.Y + rtf.Height;

					//growth rows
					ey = SizeRow(preIdx, curIdx, H, 
						ref templateRow.Info.FieldRowLimit, ey);
					if(ey != 0)
					{
						BoundData.SetY(ref rtf.bounddata, rtf.bounddata.Y + ey);
						rowH += ey;
					}
					PFields.AddToIndex(rtf, index);
				}
				else if(controlType == ControlType.SubReport)
				{
					//there may be two subreport fields on one detail band...
					//we need a distinct PageSRField per PageRow..
					PageSRField subreport = PageSRField.GetNew(ref pfield, colIdx);
					curIdx = pfield.FRIndex;
					//render SubReport
					_RenderSR.Render(ref subreport);
					rowH = subreport.Y + subreport.Height;

					//growth rows
					ey = SizeRow(preIdx, curIdx, H, 
						ref templateRow.Info.FieldRowLimit, ey);
					if(ey != 0)
					{
						BoundData.SetY(ref subreport.bounddata, subreport.bounddata.Y + ey);
						rowH += ey;
					}
					PFields.AddToIndex(subreport, index);
				}
				else if(controlType == ControlType.Barcode)
				{
					BarcodeField barcode = BarcodeField.GetNew(ref pfield, colIdx);
					curIdx = pfield.FRIndex;	
					// A barcode with code text is measured through sizeField; one without code
					// text keeps its designed bottom.
					if(barcode.codeText != null)
						rowH = BarcodeField.sizeField(ref barcode, ref 
							pfield.barField.bounddata);
					else
						rowH = barcode.Y + barcode.Height;

					//growth rows
					ey = SizeRow(preIdx, curIdx, H, 
						ref templateRow.Info.FieldRowLimit, ey);
					if(ey != 0)
					{
						BoundData.SetY(ref barcode.bounddata, barcode.bounddata.Y + ey);
						rowH += ey;
					}
					PFields.AddToIndex(barcode, index);
				}
				else if(controlType == ControlType.Chart)
				{
					ChartField chart = ChartField.GetNew(ref pfield, colIdx);
					curIdx = pfield.FRIndex;	
					rowH = chart.Y + chart.Height;

					//growth rows
					ey = SizeRow(preIdx, curIdx, H, 
						ref templateRow.Info.FieldRowLimit, ey);
					if(ey != 0)
					{
						BoundData.SetY(ref chart.bounddata, chart.bounddata.Y + ey);
						rowH += ey;
					}
					PFields.AddToIndex(chart, index);
				}
				else if(controlType == ControlType.PageBreak)
				{
					PageField pageBreak = pfield.pbField;	
					// Only an enabled break records a position in PbTop, at its designed Y plus
					// the current shift. A break field is never added to PFields, but its bottom
					// still counts toward H.
					if(((obtaDexPageBreak)pageBreak.control).Enabled)
					{
						curIdx = pfield.FRIndex;	
						ey = SizeRow(preIdx, curIdx, H, 
							ref templateRow.Info.FieldRowLimit, ey);
						PbTop.Add(pageBreak.bounddata.Y + ey);		
					}
					// When the break is disabled, ey is not recomputed here, so the value left by
					// the previous field is added.
					rowH = pageBreak.Y + pageBreak.Height + ey;
				}
				// The shift computed on a row change is kept in ey and reused for every following
				// field on the same row, because SizeRow returns Delta unchanged when the
				// indexes are equal.
				preIdx = curIdx;
				// H ends up as the lowest bottom among all fields, which is the content height of
				// the row.
				if(H < rowH) H = rowH;
			}
			// ey is reused here for the space between the last field row's designed bottom and the
			// section height, so the bottom padding is kept. For example, height 2.0 with a last
			// limit of 1.5 gives 0.5; with H at 1.8 a growable row becomes 2.3.
			if(templateRow.Info.FieldRowLimit.Count > 0)
				ey = templateRow.Height - (float)templateRow.Info.FieldRowLimit[
					templateRow.Info.FieldRowLimit.Count-1];
			else
				ey = 0;
			//check section height
			if(templateRow.Info.S.CanGrow && H + ey > templateRow.Height )
				newPRow.Height = H + ey;
			else if(templateRow.Info.S.CanShrink && H + ey < templateRow.Height)
				newPRow.Height = H + ey;
			//process CrossSectionFields
			mainPageField[] cfields = mPRow.mCrossSectionFields;
			// Cross-section fields are copied from the template for each row without being
			// measured or shifted.
			if(cfields != null && cfields.Length > 0)
			{
				int size = cfields.Length;
				newPRow.CrossSectionFields = new PageFields( size );
				for(int i=0; i < size; i++)
				{
					mPField = cfields[i];
					newPRow.CrossSectionFields.Add(CrossSectionField.GetNew(ref mPField));
				}
			}
			// Records the final height, whether grown, shrunk or unchanged.
			newPRow.Info.S.measuredHeight = newPRow.Height;
			return newPRow;
		}

		/// <summary>
		/// Puts a field, in top order, into the same field row as the previous field or into a new
		/// one. It joins the current row when its top equals the previous top or lies at or above
		/// the row's bottom limit, and the limit then widens to its bottom. For example, with a
		/// limit of 1.0, a field at Y 0.8 with height 0.5 joins and raises the limit to 1.3; a
		/// later field at Y 1.5 gets the next index and adds a new limit. FieldRowLimit must not be
		/// empty.
		/// </summary>
		internal static void SetFRIndex(ref mainPageField omPF, ref mainPageField mPF,
			ref ArrayList FieldRowLimit)
		{
			int idx = FieldRowLimit.Count - 1;
			float Height = (float)FieldRowLimit[idx];
			BoundData oBD = omPF.PF.bounddata, mBD = mPF.PF.bounddata;
			if(mBD.Y == oBD.Y || Height >= mBD.Y)
			{
				mPF.FRIndex = omPF.FRIndex;
				if(Height < mBD.Y + mBD.Height)
					FieldRowLimit[idx] = mBD.Y + mBD.Height;
			}
			else
			{
				mPF.FRIndex = omPF.FRIndex + 1;
				FieldRowLimit.Add(mBD.Y + mBD.Height);
			}
		}
		/// <summary>
		/// Returns the shift for the rows after prevIdx as the difference between the measured
		/// height and that row's designed bottom. For example, a limit of 1.0 with Height 1.4 gives
		/// 0.4, and with Height 0.8 gives -0.2, so later rows move up.
		/// </summary>
		internal static float SizeRow(int prevIdx, int curIdx, float Height, 
			ref ArrayList FieldRowLimit, float Delta)
		{
			// The shift is only recomputed when the field row index changes; prevIdx must be a
			// valid index into FieldRowLimit.
			if(prevIdx != curIdx)
			{
				float preh = (float)FieldRowLimit[prevIdx];
				// When the content height equals the designed row bottom, Delta passes through
				// unchanged, so an earlier shift is kept.
				if(preh != Height)
					Delta = Height - preh;
			}
			return Delta;
		}

		/// <summary>
		/// Returns true only when the array is non-null, non-empty and every entry is a group. The
		/// first entry that is not a group returns false, and null or empty returns false.
		/// </summary>
		internal static bool IsDetailOfGroup(ref GroupField[] groupFields)
		{
			bool isGroup = false;
			if(groupFields != null)
			{
				for(int i=0; i < groupFields.Length; i++)
				{
					if(groupFields[i].IsGroup)
						isGroup = true;
					else return false;
				}
			}
			return isGroup;
		}

		/// <summary>
		/// Same test as IsDetailOfGroup, applied to the group fields of the section info passed in.
		/// </summary>
		internal static bool IsOfGroup(ref SectionInfo GHInfo)
		{
			bool isOfGroup = false;
			GroupField[] groupFields = GHInfo.groupFields;
			if(groupFields != null)
			{
				for(int i=0; i < groupFields.Length; i++)
				{
					if(groupFields[i].IsGroup)
						isOfGroup = true;
					else return false;
				}
			}
			return isOfGroup;
		}

        /// <summary>
        /// Null gives an empty string. Strings are returned as they are and ignore the format.
        /// DateTime and the listed numeric types are formatted with culInfo, and numbers pass
        /// through double first, so one format string behaves the same for Int32, Decimal or Int64.
        /// Other types, such as Byte, use plain ToString. Any exception, for example from an
        /// invalid format string, gives an empty string.
        /// </summary>
        internal static string FormatValue(ref object data, ref string format)        
        {
            if (data == null) return string.Empty;
            string str;
            try
            {
                if (data is System.String)
                    return data.ToString();
                if (data is System.DateTime)
                {
                    str = Helper.IsNullString(format) ?
                            System.Convert.ToDateTime(data).ToString(culInfo) : 
                            System.Convert.ToDateTime(data).ToString(format, culInfo);
                }
                else if (data is Int32 || data is System.Single
                    || data is System.Double || data is System.Decimal
                    || data is System.Int64 || data is System.Int16)
                {
                    str = Helper.IsNullString(format) ?
                            System.Convert.ToDouble(data).ToString(culInfo) : 
                            System.Convert.ToDouble(data).ToString(format, culInfo);                   
                }
                else
                    str = data.ToString();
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
        internal static bool IsNumber(string str)
        {
            // An empty string returns true. Char.IsNumber also accepts Unicode numeric characters
            // other than 0 to 9. A null string throws when it is enumerated.
            foreach (char tmpChar in str)
            {
                if (!Char.IsNumber(tmpChar))
                    return false;
            }
            return true;
        }

		//cut a PageRow
		internal void SplitPageRow(ref mainPageRow mPageRow, ref PageRow oPRow,
			out PageRow nPRow, float PRTop, float cutPos)
		{
			// cutPos is a page-absolute position. Fields that end at or above it stay in oPRow.
			// Fields that start at or below it move to nPRow. Fields that cross it are split into
			// a shortened original and a continuation clone. preBitmapDis collects the largest
			// extra height any continuation needs beyond the rest of the row; it is added to the
			// new row's height and to the offsets of moved fields.
			PageField PF;
			float fieldY = 0, preBitmapDis = 0;
			PageFields oPageFields = oPRow.PFields;
			nPRow = oPRow.GetNew(PRTop, true);
			//save info
			PageRow.SaveSplitInfo(ref oPRow);
			PageFields oFields = new PageFields( oPageFields.Count);
			PageFields nFields = nPRow.PFields;
			// Sorting first puts fields in index order, which is the order in which continuations
			// and moved fields are added to the new row.
			oPageFields.SortByIndex();
			for(int pfIdx = 0, pfIdxCount = oPageFields.Count; pfIdx < pfIdxCount; pfIdx++)
			{
				PF = oPageFields[pfIdx];
				// fieldY is page-absolute, so it is compared directly with cutPos, which is
				// also page-absolute.
				fieldY = oPRow.Top + PF.Y;
				//the field bottom beyond the cut boundary...
				if(fieldY + PF.Height > cutPos)
				{
					if(fieldY >= cutPos)
					{
						PageField.SaveSplitInfo(ref PF);
						// For example, with row top 5.0, field Y 3.2 and cut 8.0, fieldY is 8.2,
						// so the field lands at 0.2 plus preBitmapDis in the new row.
						PF.Y = fieldY - cutPos + preBitmapDis;
						nFields.Add(PF);
					}
					else if(fieldY < cutPos)
					{
						PageField.SaveSplitInfo(ref PF);
						//textfield..
						if(PF.Type == ControlType.TextBox)
						{
							TextBoxField pf = (TextBoxField)PF;
							TextData td = pf.textdata;
							PageField nTextField = TextBoxField.Clone(ref pf);
							// Horizontal text is split line by line. Rotated text is only cloned
							// and moved up by the part already shown; for example, fieldY 7.6 with
							// cut 8.0 gives Y -0.4.
							if(td.Angle == Angle.Angle0)
							{
								float fieldH = pf.Height;
								ProcessTextLines(ref PF, ref nTextField, ref td.Font,
									ref td.OutputFormat, cutPos - fieldY, td.RightToLeft);
								if(nTextField.TextLines != null)
								{
									// dif is where the continuation's bottom would fall, measured
									// from the original field top. For example, with field height
									// 1.0, a cut 0.6 into the field and a continuation height of
									// 0.7, dif is 1.3, so 0.3 minus the 1/36 margin can become the
									// new preBitmapDis.
									float dif = cutPos - fieldY + nTextField.Height;
									if(dif > fieldH)
									{
										dif -= fieldH + 1 / 36f;
										if(dif > preBitmapDis)
											preBitmapDis = dif;
									}
								}
								// The continuation starts just above the new row's top; 1/36 in is
								// the text margin used in ProcessTextLines.
								nTextField.Y = - 1 / 36f;
								
							}
							else
								nTextField.Y = -(cutPos - fieldY);
						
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
								ProcessTextLines(ref PF, ref nLabelField, ref td.Font,
									ref td.OutputFormat, cutPos - fieldY, td.RightToLeft);
								if(nLabelField.TextLines != null)
								{
									float dif = cutPos - fieldY + nLabelField.Height;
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
								nLabelField.Y = -(cutPos - fieldY);
							oFields.Add(PF);
							nFields.Add(nLabelField);
						}
						else if(PF.Type == ControlType.Line)
						{
							LineField pf = (LineField)PF;
							LineField nLineField = LineField.Clone(ref pf);
							nLineField.Y = -(cutPos - fieldY);
							oFields.Add(PF);
							nFields.Add(nLineField);
						}
						else if(PF.Type == ControlType.Picture)
						{
							PictureField pf = (PictureField)PF;
							PictureField nPictureField = PictureField.Clone(ref pf);
							nPictureField.Y = -(cutPos - fieldY);
							oFields.Add(PF);
							nFields.Add(nPictureField);
						}
						else if(PF.Type == ControlType.CheckBox)
						{
							CheckBoxField pf = (CheckBoxField)PF;
							CheckBoxField nCheckBoxField = CheckBoxField.Clone(ref pf);
							nCheckBoxField.Y = -(cutPos - fieldY);
							oFields.Add(PF);
							nFields.Add(nCheckBoxField);
						}
						else if(PF.Type == ControlType.Shape)
						{
							ShapeField pf = (ShapeField)PF;
							ShapeField nShapeField = ShapeField.Clone(ref pf);
							nShapeField.Y = -(cutPos - fieldY);
							oFields.Add(PF);
							nFields.Add(nShapeField);
						}
						else if(PF.Type == ControlType.SubReport)
						{
							PageSRField pf = (PageSRField)PF;
							float fieldH = pf.Height;
							// The renderer gets both the cut offset inside the field and the cut
							// offset inside the row. When it returns null, only the original field
							// is kept.
							PageSRField nSRField = _RenderSR.SplitSRField(ref pf,
								cutPos - fieldY, this, cutPos - PRTop);
							if(nSRField != null)
							{
								float dif = cutPos - fieldY +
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
							// The rich text split result is always added to the new row, whatever
							// its content.
							RichTextField nRTFField = RichTextField.Split(ref pf,
								cutPos - fieldY);
							oFields.Add(pf);
							nFields.Add(nRTFField);								
						}
						else if(PF.Type == ControlType.Barcode)
						{
							BarcodeField pf = (BarcodeField)PF;
							BarcodeField nBarcodeField = BarcodeField.Clone(ref pf);
							nBarcodeField.Y = -(cutPos - fieldY);
							oFields.Add(PF);
							nFields.Add(nBarcodeField);
						}
						else if(PF.Type == ControlType.Chart)
						{
							ChartField pf = (ChartField)PF;
							ChartField nChartField = ChartField.Clone(ref pf);
							nChartField.Y = -(cutPos - fieldY);
							oFields.Add(PF);
							nFields.Add(nChartField);
						}
					}
				}
				//the field is in the DW...
				else
				{
					// The field ends at or above the cut, so it stays whole in the old row.
					oFields.Add(PF);
				}
			}
			oPRow.PFields = oFields;
			//new page row with a updated height
			oPRow.Height = cutPos - oPRow.Top;
			nPRow.Height = nPRow.Height - oPRow.Height + preBitmapDis;
			nPRow.Top = PRTop;			
			//processing crosssectionfields..
			PageFields oCSFields = oPRow.CrossSectionFields;
			if(oCSFields != null && oCSFields.Count > 0)
			{
				oCSFields.SortByIndex();
				int size = oCSFields.Count;
				PageFields oFields2 = new PageFields( size );
				nPRow.CrossSectionFields = new PageFields( size );
				PageFields nFields2 = nPRow.CrossSectionFields;
				for(int pfIdx = 0; pfIdx < size; pfIdx++)
				{
					PF = oCSFields[pfIdx];
					fieldY = oPRow.Top + PF.Y;
					//the field bottom beyond the cut boundary...
					if(fieldY + PF.Height > cutPos)
					{
						// Cross-section fields are handled like body fields, except that a
						// crossing field is not split. It stays whole in the old row, and a clone
						// moved up into the new row is stretched by preBitmapDis.
						if(fieldY >= cutPos)
						{
							PageField.SaveSplitInfo(ref PF);
							PF.Y = fieldY - cutPos + preBitmapDis;
							nFields2.Add(PF);
						}
						if(fieldY < cutPos)
						{
							CrossSectionField csField = (CrossSectionField)PF;
							csField = CrossSectionField.Clone(ref csField);
							csField.Y = -(cutPos - fieldY);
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
				oPRow.CrossSectionFields = oFields2;
			}
		}

		/// <summary>
		/// Splits text at cutH, measured from the field top, keeping a 1/36 inch margin top and
		/// bottom. Existing lines are reused; otherwise they are built from the formatted value at
		/// the field width minus both margins. If the lines are null and the value is null, neither
		/// field changes.
		/// </summary>
		private void ProcessTextLines(ref PageField oField, ref PageField nField,
			ref Font font, ref string outputFormat, float cutH, bool isRightToLeft)
		{
			float textMargin = 1 / 36f;
			TextLineBase[] lines = oField.TextLines;			
			//text field containts real data, don't need process ctrl's string value..

			//compute lines and height
			if(lines == null)
			{
				object value = oField.Value;
				if(value != null) 
				{
					//from original propcess code...
					string strOut = Helper.IsNullString( outputFormat)?
						value.ToString() : FormatValue(ref value, ref outputFormat);
					lines = _processText.Process(ref font, ref strOut,
						oField.Width - 2 * textMargin, isRightToLeft);
				}
			}
			//cut it
			if(lines != null)
			{
				TextLineBase tl;
				// Counts the lines that fit in cutH minus both margins. For example, with five
				// lines of 0.2 and cutH 0.5, cy is about 0.444, so two lines fit and three carry
				// over.
				float cy = cutH - 2 * textMargin, Y = 0;
				int i = 0;
				for(; i < lines.Length; i++)
				{
					tl = lines[i];
					if(Y + tl.Height > cy)
						break;
					Y += tl.Height;
				}
				if(i > 0)
				{
					// Some lines fit and some do not, so the lines are divided between the two
					// fields. The continuation gets the height of its lines plus a margin when
					// that is larger than the designed height left, and otherwise it gets the
					// designed height left; for example, 0.6 of lines against a field of 1.2 cut
					// at 0.5 gives 0.7.
					if(i < lines.Length)
					{
						oField.TextLines = new TextLineBase[i];
						Array.Copy(lines, oField.TextLines, i);
						nField.TextLines = new TextLineBase[lines.Length - i];
						Array.Copy(lines, i, nField.TextLines, 0, lines.Length - i);
						Y = 0;
						for(; i < lines.Length; i++)
							Y += lines[i].Height;
						if(Y > oField.Height - cutH - 2 * textMargin)
							nField.Height = Y + textMargin;
						else
							nField.Height = oField.Height - cutH;
					}
					else
					{
						// Every line fits, so the continuation is only the rest of the box's
						// height, with an empty value.
						oField.TextLines = lines;
						nField.Height = oField.Height - cutH;
						nField.Value = string.Empty;
					}
					// The original field always ends one margin below the cut whenever at least
					// one line fits.
					oField.Height = cutH + textMargin;
				}
				else
				{
					// No line fits, so the original gets placeholder lines. Because i is still
					// zero, the loop sums every line, and the continuation takes all of them.
					oField.TextLines = ProcessText.DummyLines;
					Y = 0;
					for(; i < lines.Length; i++)
						Y += lines[i].Height;
					nField.TextLines = lines;
					nField.Height = Y + textMargin;
				}
			}			
		}

		/// <summary>
		/// Undoes SplitPageRow. Fields moved whole are restored and put back in the old row, while
		/// clones are dropped after restore. A subreport still marked as split is merged by the
		/// renderer, and an unsplit one is restored and re-added. Row info is restored last, and
		/// both collections are re-sorted by index.
		/// </summary>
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
					if(PSRF.IsSplit)
					{
                        DocHelper DH = this;
                        _RenderSR.AddSRField(ref PSRF, ref DH);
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
					if(!nPF.IsClone)  
						oFields.Add(nPF);
				}			
			}
			//crosssectionfields..
			PageFields nCSFields = nPRow.CrossSectionFields;
			if(nCSFields != null && nCSFields.Count > 0)
			{
				// The old row is expected to have a cross-section collection whenever the new row
				// has cross-section fields, because SplitPageRow creates them in pairs.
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
			PageRow.RestoreSplitInfo(ref oPRow);
			oFields.SortByIndex();
		}

		/// <summary>
		/// Builds the template fields for cross-section controls that span the given section. The
		/// vertical range starts at StartPointY in the start section and at 0 otherwise, and ends
		/// at EndPointY in the end section and at the section height otherwise. The vertex marks
		/// which ends fall inside this section. For example, a control from section 1 to section 3
		/// gives section 2 a field from 0 to the full height, with vertex None.
		/// </summary>
		private void SetCrossSectionControls(obtaDexReport rpt, ref mainPageRow mPRow,
			Section section)
		{
			mainPageField mfield = null;
			int index = 0;
			float Y1 = 0, Y2 = 0;
			CrossSectionVertex bVertex = CrossSectionVertex.None;
			CrossSectionControlCollection controls = rpt.CrossSectionControls;
			// With no cross-section controls, the row's mCrossSectionFields is left unchanged. The
			// same happens when no control spans this section.
			if(controls == null || controls.Count == 0) return;
			int size = controls.Count;
			mainPageField[] mfields = new mainPageField[size];
			for( int i = 0; i < size; i++ )
			{
				obtaDexControl ctrl = controls[i];	
				Y1 = 0;
				Y2 = 0;
				bVertex = CrossSectionVertex.None;
				CrossSectionControl control = ctrl as CrossSectionControl;
				if(control.StartSection == null || control.EndSection == null)
					continue;
				// Start and end are compared by section index, but the branches that set a vertex
				// require the very same section object; an equal index on another object skips the
				// control.
				if(control.StartSection.index > section.index)
					continue;
				else if(control.StartSection.index < section.index)
					Y1 = 0;
				//attention: ==..
				else if(control.StartSection == section)
				{
					bVertex = CrossSectionVertex.Top;
					Y1 = control.StartPointY;
				}
				else continue;
				if(control.EndSection.index > section.index)
				{
					Y2 = section.Height;
				}
				//attention: ==
				else if(control.EndSection == section)
				{
					bVertex = bVertex == CrossSectionVertex.None ?
						CrossSectionVertex.Bottom : CrossSectionVertex.Both;
					Y2 = control.EndPointY;
				}
				else continue;
				mainPageField.SetMainCrossSectionControl(ref mfield, ref ctrl);
				mfield.crossSectionField.Info.Vertex = bVertex;
				mfield.crossSectionField.bounddata = new BoundData(
					control.StartPointX, Y1, control.Width, Y2 - Y1, false);
				mfields.SetValue(mfield, index++);
			}
			// The array is trimmed to the controls actually kept before it is stored on the row.
			if(index > 0)
			{
				mainPageField[] nfields = mfields;
				mfields = new mainPageField[index];
				Array.Copy(nfields, mfields, index);
				mPRow.mCrossSectionFields = mfields;
			}
		}

		/// <summary>
		/// Works for the main document or for a subreport's own sections, and stores the result on
		/// whichever of the two is being built. Page header and footer controls keep their design
		/// order and get no field rows. Other sections are sorted by top, numbered into field rows,
		/// and have their bound controls given per-control data field copies. Group headers add to
		/// groupFieldArr, and gLevel tracks its last index.
		/// </summary>
		internal void SetPageRows(Document doc, PageSRField PSrField, bool IsSubReport)
		{
			SectionCollection sections;
			ArrayList groupFieldArr = new ArrayList(5);
			int gLevel = -1;//grouping level
			FieldsCollection fields, dbFields;
			FieldSR fieldSR = null;
			mainPageRow mPageHeader = null;
			mainPageRow mPageFooter = null;
			mainPageRow mReportHeader = null;
			mainPageRow mReportFooter = null;
			mainPageField[] mDetailFields = null;
			mainPageRows mPageRows; 
			int dIdx = 0;//detail index
			mainPageRow mPageRow = null;
			mainPageField mfield = null;
			mainPageField prevField = null;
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
			mPageRows = new mainPageRows(sections.Count); 
			for(int secidx = 0; secidx < sections.Count; secidx++)
			{
				Section section = sections[secidx];
				//convert section DW to inch measurement
				section.ConvertToInch();
				int cCount = section.Controls.Count;
				SectionType secType = section.Type;
				if(secType == SectionType.PageHeader || secType == SectionType.PageFooter)
				{
					obtaDexControlCollection curControls = section.Controls;
					curControls.SetIndex();
					mPageRow = new mainPageRow(ref section, cCount);
					if(secType == SectionType.PageHeader)
						mPageHeader = mPageRow;
					else
						mPageFooter = mPageRow;
					int fieldIndex = 0;
					for(int cIdx = 0; cIdx < cCount; cIdx++)
					{
						obtaDexControl ctrl = curControls[cIdx];
						//convert the control'
						ctrl.ConvertToInch();
						if(ctrl.Type == ControlType.TextBox)
						{
							mainPageField.SetMainTextField(ref mfield, ref ctrl);
							mPageRow.mPageFields.SetValue(mfield, fieldIndex++);
						}
						else if(ctrl.Type == ControlType.Label)
						{
							mainPageField.SetMainLabel(ref mfield, ref ctrl);
							mPageRow.mPageFields.SetValue(mfield, fieldIndex++);
						}
						else if(ctrl.Type == ControlType.Line)
						{
							mainPageField.SetMainLine(ref mfield, ref ctrl);
							mPageRow.mPageFields.SetValue(mfield, fieldIndex++);
						}
						else if(ctrl.Type == ControlType.Picture)
						{
							mainPageField.SetMainPicture(ref mfield, ref ctrl);
							mPageRow.mPageFields.SetValue(mfield, fieldIndex++);
						}
						else if(ctrl.Type == ControlType.CheckBox)
						{
							mainPageField.SetMainCheck(ref mfield, ref ctrl);
							mPageRow.mPageFields.SetValue(mfield, fieldIndex++);
						}
						else if(ctrl.Type == ControlType.Shape)
						{
							mainPageField.SetMainShape(ref mfield, ref ctrl);
							mPageRow.mPageFields.SetValue(mfield, fieldIndex++);
						}
						else if(ctrl.Type == ControlType.RichTextField)
						{
							RichTextField rtf = new RichTextField(ref ctrl);
							mainPageField.SetMainRichText(ref mfield, ref rtf);
							mPageRow.mPageFields.SetValue(mfield, fieldIndex++);
						}
						else if(ctrl.Type == ControlType.Barcode)
						{
							mainPageField.SetMainBarcode(ref mfield, ref ctrl);
							mPageRow.mPageFields.SetValue(mfield, fieldIndex++);
						}
						else if(ctrl.Type == ControlType.Chart)
						{
							mainPageField.SetMainChart(ref mfield, ref ctrl);
							mPageRow.mPageFields.SetValue(mfield, fieldIndex++);
						}
					}
					mPageRow.Trim( fieldIndex );
				}
				//handle other section
				else
				{ 
					// Top collects the smallest left edge and Right the largest right edge of the
					// detail controls; their difference is the width given to SetMutliColFields.
					// For example, controls spanning 0.5 to 3.0 give 2.5.
					float Top = -1, Right = -1;
					bool MC = false;//multicolumn
					if(secType == SectionType.Detail)
					{
						Detail det = (Detail)section;
						MultiColumn mC = det.MultiColumn;
						mC.ConvertToInch();
						if(mC.ColumnCount > 1)
							MC = true;
					}
					bool hasPageBreak = false;
					obtaDexControl[] curControls;
					section.Controls.SortByTop(out curControls);
					mPageRow = new mainPageRow(ref section, curControls.Length);
					PageRow pRow = mPageRow.PRow;
					int fxIdx = 0, fieldIndex = 0;
					bool isDetail = true;
					// A group header with GroupFields groups on those fields, and isDetail becomes
					// false. Without them, each bound text box in the header becomes a group field
					// instead.
					if(secType == SectionType.GroupHeader)
					{
						GroupHeader GH = (GroupHeader)section;
						string[] gtmpFields = GH.GroupFields;
						if(gtmpFields != null && gtmpFields.Length != 0)
						{
							for(int gi = 0; gi < gtmpFields.Length; gi++)
							{
								obtaDexField df = fields[gtmpFields[gi]];
								if(df != null)
									groupFieldArr.Add( new GroupField(ref df));
							}
							isDetail = false;
						}
						//If in GroupHeader don't MultiColumn
						MC = false;
					}
					int sCount = section.Controls.Count;
					for(int cIdx = 0; cIdx < sCount; cIdx++)
					{
						obtaDexControl ctrl = curControls[cIdx];
						//convert the control'
						ctrl.ConvertToInch();
						if(MC)
						{
 							if(ctrl.Type == ControlType.Line)
 							{
 								float left, right;
 								obtaDexLine temp = (obtaDexLine)ctrl;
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
 								if (Top == -1 || Top > left)
 									Top = left;
 								if(Right == -1 || Right < right)
 									Right = right;
							}
							else
							{
								if(Top == -1 || Top > ctrl.Left)
									Top = ctrl.Left;
								if(Right == -1 || Right < ctrl.Left + ctrl.Width)
									Right = ctrl.Left + ctrl.Width;
							}
						}
						if(ctrl.Type == ControlType.TextBox)
						{
							mainPageField.SetMainTextField(ref mfield, ref ctrl);
							TextBoxField textField = mfield.tbxField;
							//special for textfield...
							obtaDexTextBox txt = textField.Info.TextBox;
							if(!Helper.IsNullString(txt.DataField))
							{
								obtaDexField df = fields[txt.DataField];
								if(df != null)
								{
									// Each bound control gets its own field named after the
									// control and the data field, added to dbFields, so two
									// controls bound to one data field hold separate values.
									obtaDexField newField = new obtaDexField(ctrl.Name + "." + df.Name, df);
									dbFields.Add(newField);
									TextBoxInfo textInfo = textField.Info;
									textInfo.Field = newField;
									if(secType == SectionType.GroupHeader)
									{
										if(isDetail)
											groupFieldArr.Add(new GroupField(ref newField ));
										txt.Field = newField;
									}
									else if(secType == SectionType.GroupFooter || 
										secType == SectionType.ReportFooter)
									{
										// Footer summaries are marked Stored and join
										// FxTextFields. In other sections, only running summaries
										// join.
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
							
							mPageRow.mPageFields.SetValue(mfield, fieldIndex++);
						}
						else if(ctrl.Type == ControlType.Label)
						{
							mainPageField.SetMainLabel(ref mfield, ref ctrl);
							mPageRow.mPageFields.SetValue(mfield, fieldIndex++);
						}
						else if(ctrl.Type == ControlType.Line)
						{
							mainPageField.SetMainLine(ref mfield, ref ctrl);
							mPageRow.mPageFields.SetValue(mfield, fieldIndex++);
						}
						else if(ctrl.Type == ControlType.Picture)
						{
							mainPageField.SetMainPicture(ref mfield, ref ctrl);
							PictureInfo PInfo = mfield.picField.Info;
							obtaDexPicture picture = PInfo.Picture;
							if(picture.DataField != null)
							{
								obtaDexField df = fields[picture.DataField];
								if(df != null)
								{
									obtaDexField newField = new obtaDexField(ctrl.Name + "." + df.Name, df);
									dbFields.Add(newField);
									PInfo.Field = newField;
									picture.Field = newField;
								}
							}
							mPageRow.mPageFields.SetValue(mfield, fieldIndex++);
						}
						else if(ctrl.Type == ControlType.CheckBox)
						{
							mainPageField.SetMainCheck(ref mfield, ref ctrl);
							CheckBoxInfo CInfo = mfield.cbxField.Info;
							obtaDexCheckBox check = CInfo.CheckBox;
							if(check.DataField != null)
							{
								obtaDexField df = fields[check.DataField];
								if(df != null)
								{
									obtaDexField newField = new obtaDexField(ctrl.Name + "." + df.Name, df);
									dbFields.Add(newField);
									CInfo.Field = newField;
									check.Field = newField;
								}
							}
							mPageRow.mPageFields.SetValue(mfield, fieldIndex++);
						}
						else if(ctrl.Type == ControlType.Shape)
						{
							mainPageField.SetMainShape(ref mfield, ref ctrl);
							mPageRow.mPageFields.SetValue(mfield, fieldIndex++);
						}
						else if(ctrl.Type == ControlType.PageBreak)
						{
							// In a subreport, page breaks are skipped through continue, so they
							// get no field row and are not added to the row. In the main report, a
							// break in the detail turns off multi-column layout for the rest of
							// that section.
							hasPageBreak = true;
							if(!IsSubReport)
							{
								mainPageField.SetMainPageBreak(ref mfield, ref ctrl);
								mPageRow.mPageFields.SetValue(mfield, fieldIndex);
								if(pRow.Type == SectionType.Detail)
								{
									doc.IsPageBreakDetail = true;
									MC = false; //PageBreak in Detail don't Multicolumn
								}
								else if(pRow.Type == SectionType.GroupHeader || 
									pRow.Type == SectionType.GroupFooter)
									doc.IsPageBreakGroup = true;
								fieldIndex++;
							}
							else continue;
						}
						else if(ctrl.Type == ControlType.SubReport)
						{
							PageSRField SRfield = new PageSRField(ref ctrl);	
							mainPageField.SetMainSubReport(ref mfield, ref SRfield);
							mPageRow.mPageFields.SetValue(mfield, fieldIndex);
							fieldIndex++;
						}
						else if(ctrl.Type == ControlType.RichTextField)
						{
							RichTextField RTField = new RichTextField(ref ctrl, ref fields);	
							mainPageField.SetMainRichText(ref mfield, ref RTField);
							RichTextInfo rtInfo = RTField.Info;
							obtaDexRichText rtf = rtInfo.RichText;
							if(rtf.DataField != null)
							{
								obtaDexField df = fields[rtf.DataField];
								if(df != null)
								{
									obtaDexField newField = new obtaDexField(ctrl.Name + "." + df.Name, df);
									dbFields.Add(newField);
									rtInfo.Field = newField;
									rtf.Field = newField;
								}
							}
							mPageRow.mPageFields.SetValue(mfield, fieldIndex);
							fieldIndex++;
						}
						else if(ctrl.Type == ControlType.Barcode)
						{
							mainPageField.SetMainBarcode(ref mfield, ref ctrl);
							BarcodeInfo BInfo = mfield.barField.Info;
							obtaDexBarcode barcode = BInfo.Barcode;
							if(barcode.DataField != null)
							{
								obtaDexField df = fields[barcode.DataField];
								if(df != null)
								{
									obtaDexField newField = new obtaDexField(ctrl.Name + "." + df.Name, df);
									dbFields.Add(newField);
									BInfo.Field = newField;
									barcode.Field = newField;
								}
							}
							mPageRow.mPageFields.SetValue(mfield, fieldIndex++);
						}
						else if(ctrl.Type == ControlType.Chart)
						{
							mainPageField.SetMainChart(ref mfield, ref ctrl);
							ChartInfo CInfo = mfield.chartField.Info;
							obtaDexChart chart = CInfo.Chart;
							if(chart.DataField != null)
							{
								obtaDexField df = fields[chart.DataField];
								if(df != null)
								{
									obtaDexField newField = new obtaDexField(ctrl.Name + "." + df.Name, df);
									dbFields.Add(newField);
									CInfo.Field = newField;
									chart.Field = newField;
								}
							}
							mPageRow.mPageFields.SetValue(mfield, fieldIndex++);
						}
						// The first control opens the first field row limit. Each later control is
						// placed against the control before it, which relies on the top sort
						// above.
						if(cIdx == 0)
						{
							pRow.Info.FieldRowLimit.Add(
								mfield.PF.bounddata.Y + mfield.PF.bounddata.Height);
							//record prv control..
							prevField = mfield;
						}
						else
						{
							DocHelper.SetFRIndex(ref prevField, ref mfield,
								ref pRow.Info.FieldRowLimit);
							prevField = mfield;
						}
					}
					// The template arrays were sized for every control, so they are trimmed to the
					// entries actually filled.
					mPageRow.TrimFxTextField(fxIdx);
					if(fieldIndex != curControls.Length)
						mPageRow.Trim(fieldIndex);
					if(secType == SectionType.GroupHeader)
					{
						mPageRows.Add(mPageRow);
						pRow.Info.AddGroupField(groupFieldArr, gLevel);
						gLevel = groupFieldArr.Count - 1;
						// A group is registered to repeat on all pages only when its header has no
						// page break.
						if(!hasPageBreak)
						{
							GroupHeader GH = pRow.Info.GH;
							if(GH.RepeatAllPages)
							{
								doc.groupRepeatList.UpdateKey( GH.Name );
								doc.isGroupRepeatAllPage = true;
							}
						}
					}
					else if(secType == SectionType.GroupFooter)
					{
						mPageRows.Add(mPageRow);
						// This index expression locates the group header row paired with this
						// footer; it depends on the order rows were added to mPageRows.
						PageRow grow = mPageRows[dIdx - mPageRows.Count+1+dIdx].PRow; 
						// For example, with headers at 0 and 1 and the detail at 2, the first
						// footer makes Count 4 and picks 2*2-4+1 = 1, the inner header. The next
						// footer makes Count 5 and picks 0, the outer header.
						pRow.Info.ParentGHInfo = grow.Info;
					}
					else if(secType == SectionType.ReportHeader)
						mReportHeader = mPageRow;
					else if(secType == SectionType.ReportFooter)
						mReportFooter = mPageRow;
					else if(secType == SectionType.Detail)
					{
						mDetailFields = mPageRow.mPageFields;
						mPageRows.Add(mPageRow);
						// dIdx keeps the detail's position so that later group footers can find
						// their headers.
						dIdx = mPageRows.Count - 1;
						if(MC)
							mPageRow.SetMutliColFields(Right - Top);
					}
					else
						mPageRows.Add(mPageRow);
				}
				// Runs for every section, page header and footer included, with the template row
				// just built for that section.
				SetCrossSectionControls(report, ref mPageRow, section);
			}//end for
			//special process for crosssectionfield(textfield):notice mDetailFields and summary calculate
			if(mDetailFields != null && 
				mPageFooter != null && mPageFooter.mPageFields.Length > 0)
			{
				// Only runs when there is a detail section and a non-empty page footer, because
				// footer summaries are matched against detail text boxes.
				SetFxTextFieldPF(ref mPageFooter, ref mDetailFields, fields);
			}
			if(!IsSubReport)
			{
				doc.mPageHeader = mPageHeader;
				doc.mPageFooter = mPageFooter;
				doc.mReportHeader = mReportHeader;
				doc.mReportFooter = mReportFooter;
				doc.mPageRows = mPageRows;
				doc.GroupFields = SetGroupFields(groupFieldArr);
			}
			else
			{
				fieldSR.mPageHeader = mPageHeader;
				fieldSR.mPageFooter = mPageFooter;
				fieldSR.mReportHeader = mReportHeader;
				fieldSR.mReportFooter = mReportFooter;
				fieldSR.mPageRows = mPageRows;
				fieldSR.GroupFields = SetGroupFields(groupFieldArr);
			}
		}

		/// <summary>
		/// Returns null rather than an empty array when no group fields were found.
		/// </summary>
		private GroupField[] SetGroupFields(ArrayList groupFieldList)
		{
			if(groupFieldList != null && groupFieldList.Count > 0)
			{
				GroupField[] groupFields = new GroupField[groupFieldList.Count];
				for(int i=0; i < groupFieldList.Count; i++)
				{
					groupFields[i] = (GroupField)groupFieldList[i];
				}
				return groupFields;
			}
			else return null;
		}

		/*
		 * fieldPageRow summaryStr..., especfield in FieldTextBox< who need fx process >
		 * roll back and find the controle textbox has same datafield of fx textbox
		 */
		internal void SetFxTextFieldPF(ref mainPageRow mPFRow,
			ref mainPageField[] mDetailFields, FieldsCollection fields)
		{
			// For each page footer text box that has a summary function and a data field, this
			// finds the first detail text box bound to the same field object. It marks that field
			// Stored, points the footer's Info.Field at it, and records the pair. The result array
			// is trimmed to the matches. When nothing matches, fxTextFieldPF is left unchanged.
			obtaDexField dfield, newField;
			TextBoxInfo fxInfo;
			string datafield;
			int nSize = 0;
			mainPageField[] pFields = mPFRow.mPageFields;
			FxTextFieldPF[] fxfields = new FxTextFieldPF[pFields.Length];
			foreach(mainPageField mPfield in pFields)
			{
				if(mPfield.cType == ControlType.TextBox)
				{
					fxInfo = mPfield.tbxField.Info;
					obtaDexTextBox txt = fxInfo.TextBox;
					datafield = txt.DataField;
					if(txt.SummaryFunc != AggregateType.None && !Helper.IsNullString(datafield))
					{
						dfield = fields[datafield];
						if(dfield != null)
						{
							foreach(mainPageField detailm in mDetailFields)
							{
								// Labels, lines and other controls have no text box field, and an
								// unbound text box has no data field.
								newField = (detailm.cType == ControlType.TextBox && detailm.tbxField.Info.Field != null)
									? detailm.tbxField.Info.Field.dbField : null;
								if(detailm.cType == ControlType.TextBox && dfield == newField)
								{
									newField.Stored = true;
									fxInfo.Field = newField;
									FxTextFieldPF fxField = new FxTextFieldPF();
									fxField.tbxField = mPfield.tbxField;
									fxField.DetailControl = detailm.tbxField.control;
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
				mPFRow.fxTextFieldPF = fxfields;
			}
		}

		/// <summary>
		/// Updates running Sum and Count values for the row's summary text boxes by writing the
		/// total into the bound field's Value. On the first detail of a group with a group running
		/// summary, the total restarts: Count becomes 0 or 1, and Sum becomes the current value.
		/// Otherwise memValue is added to the current value, so Count with memValue 3 and a
		/// non-null value gives 4.
		/// </summary>
		internal static void CalSummaryRunning(ref mainPageRow mPageRow, bool reset)
		{
			TextBoxField[] fxfields = mPageRow.FxTextFields;
			foreach(TextBoxField fxfield in fxfields)
			{
				//fxfield is CalSummaryRunning
				object obj;
				obtaDexTextBox txt = fxfield.Info.TextBox;
				SummaryRunning runtSum = txt.SummaryRunning;
				AggregateType summaryFunc = txt.SummaryFunc;
				obtaDexField dfield = fxfield.Info.Field;
				if(runtSum != SummaryRunning.None && (summaryFunc == AggregateType.Sum || summaryFunc == AggregateType.Count))
				{
					//for bug#1194-- if it is IsFirstDetail group summaryrunning field is clear to null
					if(runtSum == SummaryRunning.Group && mPageRow.IsFirstDetail)
					{
						// A null or DBNull value counts as 0 only when IgnoreNullValue is set;
						// otherwise every record counts as 1.
						obj = (summaryFunc == AggregateType.Count) ? ((txt.IgnoreNullValue &&
							(dfield.Value == null || dfield.Value == DBNull.Value)) ? (object)0  : (object)1) : dfield.Value;
					}
					else
					{
						object cur_obj = fxfield.Info.memValue;
						object dif_obj = dfield.Value;
						//for bug#903 --if the value is not a string, ..
						if(summaryFunc != AggregateType.Count && 
							(dfield.Typecode == TypeCode.String || dfield.Typecode == TypeCode.DateTime))
						{ obj = dif_obj; }
						else
						{
							// A failed cast or unboxing, including a null memValue, is caught, and
							// the current value is used as the total. After a reset memValue holds
							// a boxed int 0, so for Single, Decimal or Double fields the next cast
							// fails and the total restarts from the current value.
							try
							{
								//for bug#659
								if(summaryFunc == AggregateType.Count)
								{
									obj = 
										(cur_obj == null ? 0 : (int)cur_obj) + 
										((txt.IgnoreNullValue && (dfield.Value == null || dfield.Value == DBNull.Value)) ? 0 : 1);
								}
								else
								{
									if(dfield.Typecode == TypeCode.Int32)
										obj = (int)cur_obj + (int)dif_obj;
									else if(dfield.Typecode == TypeCode.Single)
										obj = (float)cur_obj + (float)dif_obj;
									else if(dfield.Typecode == TypeCode.Decimal)
										obj = (decimal)cur_obj + (decimal)dif_obj;
									else if(dfield.Typecode == TypeCode.Double)
										obj = (double)cur_obj + (double)dif_obj;
									else if(dfield.Typecode == TypeCode.Empty)
										//empty--nullfield--but can t add and sum..
										obj = dif_obj;
									else
										obj = dif_obj;
								}
							}
							catch 
							{
								//if can't add and sum
								obj = dif_obj;
							}
						}
					}
					dfield.Value = obj;
					// With reset, memValue is set to 0 and the total just written becomes the
					// starting point for no further accumulation. Otherwise the total is kept for
					// the next record.
					fxfield.Info.memValue = reset ? (object)0 : obj;
				}
			}
		}

		/// <summary>
		/// Every entry must have Info.Field set, because its Aggregate call provides the value.
		/// Entries whose Type is not TextBox are left unchanged.
		/// </summary>
		internal void RunFx(ref TextBoxField[] fxTextFields, int index, int endIndex)
		{
			TextBoxInfo fInfo;
			foreach(TextBoxField fxField in fxTextFields)
			{
				if(fxField.Type==ControlType.TextBox)
				{
					fInfo = fxField.Info;
					obtaDexTextBox txt = fInfo.TextBox;
					// Each summary is computed over records index to endIndex of its bound
					// field.
					txt.Value = fInfo.Field.Aggregate(index, endIndex, txt.SummaryFunc);
				}
			}
		}

		/// <summary>
		/// Only the renderer reference is dropped; the text processor stays referenced.
		/// </summary>
		internal void Dispose()
		{
			_RenderSR = null;
		}
	}
}
