/*
 * Lays out a sub-report's rows top to bottom and stores them in the page field's pageRows. The
 * order is report header, page header, then repeated passes over the body sections until the data
 * runs out, then report footer and page footer. Each section is built by a DocHelper that shares
 * this class's text processor. A running top offset places each row directly under the previous
 * one, and the total height can then grow or shrink the field's bounds. Two further methods cut a
 * rendered sub-report into two parts at a vertical position, and merge such a part back into the
 * part it came from.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DataReports
{
    /// <summary>
    /// Keeps the text processor it is given and passes it to every DocHelper that Render creates.
    /// </summary>
    internal class RenderSR
    {
        private ProcessText _processText;

        internal RenderSR(ProcessText txtProcessor)
        {
            _processText = txtProcessor;
        }

        /// <summary>
        /// Fills PSR.pageRows from the sub-report's data and section definitions. The rows are
        /// appended in the order they are built, with each Top taken from the running offset.
        /// </summary>
        internal void Render(ref PageSRField PSR)
        {
            DocHelper docHelper = new DocHelper(_processText);
            mainPageRow mRow;
            PageRow lastPRow = null;
            SectionInfo info;
            // Data index of the last record shown as a detail row. A group footer uses it as the
            // end of the range it aggregates.
            int lastDetailRowIndex = 0;
            // True when a record is already loaded but not yet used by a detail row, so the next
            // step must not fetch again. A group header sets it after fetching, and the detail
            // loop clears it when it uses that record.
            bool isAlreadyFetched = false;
            // curYPos and curTop both grow by each added row's height. curTop gives the next row
            // its Top, and curYPos decides the final bound height.
            float curYPos = 0;
            // Counts the rows created so far and is passed as the first argument of CreatePageRow.
            int newCount = 0;
            int index, cnt;
            float curTop = 0;

            FieldSR fieldSR = PSR.FieldSR;
            // Runs before the data-manager check, so it happens even when no rows are produced.
            fieldSR.ReportInitialize();

            if (fieldSR.IsValidDataManager)
            {
                if (fieldSR.SetPageRows)
                    docHelper.SetPageRows(null, PSR, true);

                GroupField[] groupFields = fieldSR.GroupFields;

                // Report Header
                mRow = fieldSR.mReportHeader;
                if ((mRow != null))
                {
                    info = mRow.PRow.Info;

                    // The section's own CallInitialize is tried first. The script engine's
                    // Initialize method is invoked only when that returns false and the engine is
                    // new. Every section below repeats this pattern before its Visible check, so
                    // the handler can still hide the section.
                    if ((!(info.RH.CallInitialize())) && fieldSR.sEngine.IsNew)
                    {
                        object[] parms = { info.RH, EventArgs.Empty };

                        fieldSR.sEngine.Invoke(info.RH.Name, Methods.Initialize, parms);
                    }

                    if (info.RH.Visible)
                    {
                        PageBreaks b = null;

                        // The row is placed at curTop. Both offsets then advance by its height, so
                        // the next row starts at its bottom edge.
                        lastPRow = docHelper.CreatePageRow(newCount, 0, ref lastPRow, ref mRow, ref b, curTop, false);
                        PSR.pageRows.Add(lastPRow);
                        curYPos = curYPos + lastPRow.Height;
                        curTop = curTop + lastPRow.Height;
                        newCount++;
                    }
                }

                // Page Header
                mRow = fieldSR.mPageHeader;
                if ((mRow != null))
                {
                    info = mRow.PRow.Info;

                    if ((!(info.PH.CallInitialize())) && fieldSR.sEngine.IsNew)
                    {
                        object[] parms = { info.PH, EventArgs.Empty };

                        fieldSR.sEngine.Invoke(info.PH.Name, Methods.Initialize, parms);
                    }

                    if (info.PH.Visible)
                    {
                        PageBreaks b = null;

                        // Unlike the other sections, the page header passes 0 as the first
                        // argument instead of newCount, although newCount is still incremented.
                        lastPRow = docHelper.CreatePageRow(0, 0, ref lastPRow, ref mRow, ref b, curTop, false);
                        PSR.pageRows.Add(lastPRow);
                        curYPos = curYPos + lastPRow.Height;
                        curTop = curTop + lastPRow.Height;
                        newCount++;
                    }
                }

                cnt = fieldSR.mPageRows.Count;

                // Each pass walks the body sections in mPageRows order, running group headers, the
                // detail section and group footers. Passes continue until the data is exhausted.
                while (!fieldSR.EOF)
                {
                    for (index = 0; index < cnt; index++)
                    {
                        mRow = fieldSR.mPageRows[index];
                        lastPRow = mRow.PRow;

                        if (lastPRow.Type == SectionType.GroupHeader)
                        {
                            // A group header fetches its own record unless one is already waiting.
                            // At EOF the break leaves the for loop and the while condition then
                            // ends rendering, so the later sections in that pass are skipped.
                            if (!(isAlreadyFetched))
                            {
                                fieldSR.DataFetch();
                                if (fieldSR.EOF)
                                {
                                    break;
                                }

                                isAlreadyFetched = true;
                            }

                            lastDetailRowIndex = fieldSR.DataIndex;

                            info = lastPRow.Info;
                            // When the current record still belongs to the same group, the header
                            // is not shown again. Otherwise the group fields are refreshed, the
                            // header is rendered, and DataRowIndex stores where the group starts.
                            if (!(DocHelper.IsOfGroup(ref info)))
                            {
                                info.UpdateGroupFields();

                                if ((!(info.GH.CallInitialize())) && fieldSR.sEngine.IsNew)
                                {
                                    object[] parms = { info.GH, EventArgs.Empty };

                                    fieldSR.sEngine.Invoke(info.GH.Name, Methods.Initialize, parms);
                                }

                                if (info.GH.Visible)
                                {
                                    PageBreaks b = null;

                                    lastPRow = docHelper.CreatePageRow(newCount, 0, ref lastPRow, ref mRow, ref b, curTop, false);
                                    newCount++;
                                    PSR.pageRows.Add(lastPRow);
                                    curYPos = curYPos + lastPRow.Height;
                                    curTop = curTop + lastPRow.Height;
                                }

                                info.DataRowIndex = fieldSR.DataIndex;
                            }
                        }
                        else if (lastPRow.Type == SectionType.Detail)
                        {
                            bool hasGroup = false;

                            // Only the first detail row of each run sees IsFirstDetail as true,
                            // because it is reset after every record.
                            mRow.IsFirstDetail = true;

                            if ((groupFields != null) && groupFields.Length > 0)
                                hasGroup = true;

                            // Uses records one by one until the data ends or a record falls
                            // outside the current group.
                            while (!(fieldSR.EOF))
                            {
                                if (!(isAlreadyFetched))
                                {
                                    fieldSR.DataFetch();
                                    if (fieldSR.EOF)
                                    {
                                        // At EOF the last index is recorded and the flag is set,
                                        // so the outer loop does not fetch again.
                                        isAlreadyFetched = true;
                                        lastDetailRowIndex = fieldSR.DataIndex;
                                        break;
                                    }
                                }
                                else
                                    isAlreadyFetched = false;

                                lastDetailRowIndex = fieldSR.DataIndex;

                                // The record starts a new group, so it is stepped back for the
                                // next group header to fetch again. The detail range ends one
                                // index earlier. For example, if DataIndex is 5 when the change is
                                // found, the footer aggregates up to 4.
                                if (hasGroup && !(DocHelper.IsDetailOfGroup(ref groupFields)))
                                {
                                    isAlreadyFetched = false;
                                    lastDetailRowIndex = fieldSR.DataIndex - 1;
                                    fieldSR.MoveBack();

                                    break;
                                }

                                // Running summaries are updated for every record in the run,
                                // before its Initialize event and whether or not the detail row is
                                // visible.
                                DocHelper.CalSummaryRunning(ref mRow, false);

                                info = lastPRow.Info;
                                if ((!(info.D.CallInitialize())) && fieldSR.sEngine.IsNew)
                                {
                                    object[] parms = { info.D, EventArgs.Empty };

                                    fieldSR.sEngine.Invoke(info.D.Name, Methods.Initialize, parms);
                                }

                                if (info.D.Visible)
                                {
                                    PageBreaks b = null;

                                    lastPRow = docHelper.CreatePageRow(newCount, 0, ref lastPRow, ref mRow, ref b, curTop, true);
                                    newCount++;
                                    PSR.pageRows.Add(lastPRow);
                                    curYPos = curYPos + lastPRow.Height;
                                    curTop = curTop + lastPRow.Height;
                                }

                                mRow.IsFirstDetail = false;
                            }
                        }
                        else if (lastPRow.Type == SectionType.GroupFooter)
                        {
                            info = lastPRow.Info;
                            SectionInfo parentInfo = info.ParentGHInfo;

                            // The footer appears only for a group with a parent header, once the
                            // data has ended or the record has left that group. The
                            // non-short-circuit | always calls IsOfGroup. RunFx covers the group's
                            // rows; for example, a group from 3 to 7 aggregates indices 3 through
                            // 7.
                            if ((parentInfo != null) && (fieldSR.EOF | !(DocHelper.IsOfGroup(ref parentInfo))))
                            {
                                docHelper.RunFx(ref mRow.FxTextFields, parentInfo.DataRowIndex, lastDetailRowIndex);

                                if (!(info.GF.CallInitialize()) && fieldSR.sEngine.IsNew)
                                {
                                    object[] parms = { info.GF, EventArgs.Empty };

                                    fieldSR.sEngine.Invoke(info.GF.Name, Methods.Initialize, parms);
                                }

                                if (info.GF.Visible)
                                {
                                    PageBreaks b = null;

                                    lastPRow = docHelper.CreatePageRow(newCount, 0, ref lastPRow, ref mRow, ref b, curTop, false);
                                    newCount++;
                                    PSR.pageRows.Add(lastPRow);
                                    curYPos = curYPos + lastPRow.Height;
                                    curTop = curTop + lastPRow.Height;
                                }
                            }
                        }
                    }
                }

                // Report Footer
                mRow = fieldSR.mReportFooter;
                if ((mRow != null))
                {
                    lastPRow = mRow.PRow;
                    info = lastPRow.Info;
                    // Report footer fields aggregate the whole range, from index 0 to the current
                    // data index.
                    docHelper.RunFx(ref mRow.FxTextFields, 0, fieldSR.DataIndex);

                    if ((!(info.RF.CallInitialize())) && fieldSR.sEngine.IsNew)
                    {
                        object[] parms = { info.RF, EventArgs.Empty };

                        fieldSR.sEngine.Invoke(info.RF.Name, Methods.Initialize, parms);
                    }

                    if (info.RF.Visible)
                    {
                        PageBreaks b = null;

                        lastPRow = docHelper.CreatePageRow(newCount, 0, ref lastPRow, ref mRow, ref b, curTop, false);
                        newCount++;
                        PSR.pageRows.Add(lastPRow);
                        curYPos = curYPos + lastPRow.Height;
                        curTop = curTop + lastPRow.Height;
                    }
                }

                // Page Footer
                mRow = fieldSR.mPageFooter;
                if ((mRow != null))
                {
                    // Page footer text boxes take their value by applying each box's SummaryFunc
                    // through the bound field's Aggregate, before the footer row is built.
                    FxTextFieldPF[] fPGFields = mRow.fxTextFieldPF;

                    if (fPGFields != null)
                    {
                        FxTextFieldPF pf;
                        TextBoxInfo tbxInfo;
                        obtaDexTextBox tbx;

                        for (index = 0; index < fPGFields.Length; index++)
                        {
                            pf = fPGFields[index];
                            tbxInfo = pf.tbxField.Info;
                            tbx = tbxInfo.TextBox;
                            tbx.Value = tbxInfo.Field.Aggregate(tbx.SummaryFunc);
                        }

                    }

                    info = mRow.PRow.Info;

                    if ((!(info.PF.CallInitialize())) && fieldSR.sEngine.IsNew)
                    {
                        object[] parms = { info.PF, EventArgs.Empty };

                        fieldSR.sEngine.Invoke(info.PF.Name, Methods.Initialize, parms);
                    }

                    PageBreaks b1 = null;

                    if (info.PF.Visible)
                    {
                        lastPRow = docHelper.CreatePageRow(newCount, 0, ref lastPRow, ref mRow, ref b1, curTop, false);
                        newCount++;
                        PSR.pageRows.Add(lastPRow);
                        curYPos = curYPos + lastPRow.Height;
                        curTop = curTop + lastPRow.Height;
                    }
                }

                // The bound height follows the content only where allowed. For example, with a
                // bound height of 100 and content of 140, it becomes 140 only if CanGrow is set;
                // with content of 60, it becomes 60 only if CanShrink is set. Equal heights leave
                // it unchanged.
                if ((curYPos > PSR.bounddata.Height) && fieldSR.SR.CanGrow)
                {
                    BoundData.SetHeight(ref PSR.bounddata, curYPos);
                }
                else if ((curYPos < PSR.bounddata.Height) && fieldSR.SR.CanShrink)
                    BoundData.SetHeight(ref PSR.bounddata, curYPos);

            }

            // The report-end step runs even when the data manager is not valid, after the same
            // CallReportEnd-then-engine pattern.
            if ((!(fieldSR.Report.CallReportEnd())) && (fieldSR.sEngine.IsNew))
            {
                object[] parms = { fieldSR.Report, EventArgs.Empty };

                fieldSR.sEngine.Invoke("Report", Methods.End, parms);
            }
        }

        /// <summary>
        /// Splits a rendered sub-report at cutPos, measured from its own top. Rows at or below
        /// the cut move into a new PageSRField whose rows restart at Top 0, and the new part is
        /// linked back to the original through Parent.
        /// </summary>
        internal PageSRField SplitSRField(ref PageSRField oPSrField, float cutPos, DocHelper Hfx, float PRHeight)
        {
            // Stays -1 when no row reaches the cut. The method then returns null and leaves the
            // original unchanged.
            int SplitRowIndex = - 1;
            float newTop = 0;
            PageRow row = null;
            float curHeight = 0;
            // The new part is created before the loop. It is dropped when no row needs to move.
            PageSRField nPSrField = PageSRField.GetNew(ref oPSrField);
            PageRowCollection pRows = oPSrField.pageRows;
            int cnt = pRows.Count;
            int iLoop;
            PageRow nRow;
            mainPageRow mRow;
            PageRowCollection nPRows;
            int rowCnt;
            
            for (iLoop = 0; iLoop < cnt; iLoop++)
            {
                row = pRows.Item(iLoop);
                // A cut lying strictly inside the row lands here. A cut exactly at a row's Top
                // takes the branch below, and a cut on a bottom edge is found as the next row's
                // Top.
                if ((cutPos > row.Top) && (cutPos < row.Top + row.Height))
                {
                    // A KeepTogether row that fits on a full page moves whole to the new part. A
                    // row taller than PRHeight is cut anyway, since moving it would never make
                    // it fit.
                    if (row.Info.KeepTogether && row.Height <= PRHeight)
                    {
                        SplitRowIndex = iLoop;
                        newTop = 0;
                    }
                    else
                    {
                        // The top piece stays in the old part as the same row object, so moving
                        // starts after it. The lower piece nRow becomes the first row of the new
                        // part.
                        SplitRowIndex = iLoop + 1;
                        mRow = GetMainPageRow(ref oPSrField.FieldSR, row.Type);
                        Hfx.SplitPageRow(ref mRow, ref row, out nRow, 0, cutPos);
                        // Rows moved after the piece are stacked from the piece's bottom edge, as
                        // SplitPageRow set its Top.
                        newTop = nRow.Top + nRow.Height;
                        nPSrField.pageRows.Add(nRow);
                        curHeight += nRow.Height;
                    }

                    break;
                }
                else if (cutPos <= row.Top)
                { 
                    SplitRowIndex = iLoop; 
                    newTop = 0; 
                    break; 
                }
            }

            if (SplitRowIndex == -1)
            {
                nPSrField = null;
            }
            else
            {
                nPRows = nPSrField.pageRows;
                rowCnt = oPSrField.pageRows.Count;
                // The index stays at SplitRowIndex because each Remove shifts later rows up;
                // rowCnt was taken before removing. For example, with 5 rows and a split index of
                // 2, three passes each move the row then at index 2.
                for (iLoop = SplitRowIndex; iLoop < rowCnt; iLoop++)
                {
                    row = pRows.Item(SplitRowIndex);
                    // Moved rows are restacked from newTop, so the new part starts at 0, or below
                    // the split piece.
                    row.Top = newTop;
                    newTop += row.Height;
                    nPRows.Add(row);
                    pRows.Remove(row);
                    curHeight += row.Height;
                }
                nPSrField.IsSplit = true;
                nPSrField.Parent = oPSrField;
                // The old part ends exactly at the cut, and the new part's height is the sum of
                // its moved rows and any split piece.
                oPSrField.Height = cutPos;
                nPSrField.Height = curHeight;
                nPSrField.Y = 0;
            }

            return nPSrField;
        }

        /// <summary>
        /// Header and footer types map straight to their fields. Any other type returns the first
        /// entry in mPageRows with that section type, or null if none matches.
        /// </summary>
        private static mainPageRow GetMainPageRow(ref FieldSR fieldSR, SectionType sType)
        {
            if (sType == SectionType.PageHeader)
                return fieldSR.mPageHeader;
            else if (sType == SectionType.PageFooter)
                return fieldSR.mPageFooter;
            else if (sType == SectionType.ReportHeader)
                return fieldSR.mReportHeader;
            else if (sType == SectionType.ReportFooter)
                return fieldSR.mReportFooter;
            else
            {
                mainPageRow mRow;
                mainPageRows mainPRows = fieldSR.mPageRows;
                int cnt = mainPRows.Count;
                int index;

                for (index = 0; index < cnt; index++)
                {
                    mRow = mainPRows[index];

                    if (mRow.PRow.Type == sType)
                        return mRow;
                }

                return null;
            }
        }

        /// <summary>
        /// Reverses SplitSRField by moving the rows of a split-off part back onto the end of its
        /// Parent. nPSrField is left with no rows, and the parent's Height becomes the bottom of
        /// its last row.
        /// </summary>
        internal void AddSRField(ref PageSRField nPSrField, ref DocHelper Hfx)
        {
            // Only a part produced by SplitSRField has a Parent, so nothing happens for other
            // fields.
            if (nPSrField.Parent == null)
                return;
            PageSRField orgPSrField;
            
            // Adding the pageRows of Subordinate Report to the Parent's pageRows
            orgPSrField = nPSrField.Parent;
            PageRowCollection oRows, nRows;
            oRows = orgPSrField.pageRows;
            nRows = nPSrField.pageRows;
            
            float curTop = 0;
            int index=0;
            if (oRows.Count > 0)
            {
                PageRow oRow = oRows.Item(oRows.Count - 1);

                // if the last row of oRows is split and nRows has rows then merge the last row of the oRows and the first row of the nRows 
                if (oRow.IsSplit && nRows.Count > 0)
                {
                    PageRow nRow = nRows.Item(0);

                    Hfx.AddSplitPageRow(ref oRow, ref nRow);
                    // The merged first row is already part of the parent's last row, so copying
                    // starts from the second row.
                    index = 1;
                }
                // Measured after any merge, so the appended rows start at the bottom of the
                // parent's last row.
                curTop = oRow.Top + oRow.Height; // setting curTop to End of oRow
            }
            int cnt = nRows.Count;

            // Add all pageRows of Subordinate Report to the Parent's pageRows
            for (int iLoop = index;iLoop < cnt;iLoop++)
            {
                PageRow row = nRows.Item(iLoop);
                // Each appended row is restacked under the previous one, replacing its Top inside
                // the split part.
                row.Top = curTop;
                curTop += row.Height;
                oRows.Add(row);
            }
            // The rows now belong to the parent, so the split part is emptied.
            nRows.Clear();

            // If both parts had no rows, the parent's height becomes 0.
            orgPSrField.Height = curTop;
        }

    }
}
