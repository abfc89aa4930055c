/*
 * Rows pair a PageRow with fixed-size arrays of computed fields and function text boxes that start
 * at an upper-bound length, are filled elsewhere, and are then cut to the real count by Trim and
 * TrimFxTextField. For a detail section with more than one column, SetMutliColFields hands each
 * field the column count and step and gives PageFields one slot per field per column. mainPageRows
 * holds rows in a fixed-capacity array; call Trim before enumerating, because the enumerator walks
 * the whole array, including empty slots past Count.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DataReports
{
  internal class mainPageRow
  {
    internal PageRow PRow;
    internal mainPageField[] mPageFields; //storing statically calculated 
                                          //PageFields as a mainPageField container
    internal TextBoxField[] FxTextFields;
    internal bool IsFirstDetail;
    internal FxTextFieldPF[] fxTextFieldPF;
    internal Int32 ColCount;
    internal mainPageField[] mCrossSectionFields;

    internal mainPageRow(ref Section s, Int32 len)
    {
      PRow = new PageRow(ref s);
      PRow.PFields = new PageFields(len);

      mPageFields = new mainPageField[len];
      FxTextFields = new TextBoxField[len];

      IsFirstDetail = false;
      // Stays -1 unless SetMutliColFields finds a multi-column detail section.
      ColCount = -1;
    }

    /// <summary>
    /// PageFields is rebuilt at the new size rather than copied.
    /// </summary>
    internal void Trim(Int32 len)
    {
      PRow.PFields = new PageFields(len);
      TrimPageField(len);
    }

    internal void TrimFxTextField(Int32 len)
    {
      if (len == 0)
      {
        FxTextFields = new TextBoxField[0];
        return; //this can happen if there are no textboxes w/functions
      }
      TextBoxField[] tempPFtext = FxTextFields;

      // len must not exceed the current length, or Array.Copy throws.
      FxTextFields = new TextBoxField[len];
      Array.Copy(tempPFtext, FxTextFields, len);
    }

    //for Multi-column
    internal void SetMutliColFields(float delW)
    {
      SectionInfo sectInfo = this.PRow.Info;
      Int32 lenPm = mPageFields.Length;

      if (sectInfo.Type == SectionType.Detail &&
        sectInfo.D.MultiColumn.ColumnCount > 1 && lenPm > 0)
      {
        ColCount = sectInfo.D.MultiColumn.ColumnCount;
        // The step passed to each field is the caller's width plus the configured column spacing.
        delW += sectInfo.D.MultiColumn.ColumnSpacing;

        for (int i = 0; i < lenPm; i++)
        {
          mPageFields[i].SetMutliColBounds(ColCount, delW);
        }

        // This gives one slot per field per column: 4 fields over 3 columns gives 4 + 4 * 2 = 12.
        PRow.PFields.Reset(lenPm + lenPm * (ColCount - 1));
      }
    }

    private void TrimPageField(Int32 len)
    {
      mainPageField[] temp_checkpm = mPageFields;

      mPageFields = new mainPageField[len];
      Array.Copy(temp_checkpm, mPageFields, len);
    }
  }

  internal class mainPageRows : IEnumerable
  {
    private mainPageRow[] _mPRows;
    private Int32 _len;

    internal mainPageRows(Int32 len)
    {
      _mPRows = new mainPageRow[len];
      _len = 0;
    }

    internal mainPageRow this[Int32 index]
    {
      get
      {
        return _mPRows[index];
      }
    }

    /// <summary>
    /// Never grows the array, so the constructor's capacity must cover every row added.
    /// </summary>
    internal void Add(mainPageRow mPRow)
    {
      _mPRows[_len] = mPRow;
      _len++;
    }

    internal Int32 Count
    {
      get { return _len; }
    }

    internal void Trim()
    {
      mainPageRow[] temp_checkpm = _mPRows;
      // Slots past Count are dropped.
      _mPRows = new mainPageRow[_len];
      Array.Copy(temp_checkpm, _mPRows, _len);
    }

    public IEnumerator GetEnumerator()
    {
      return _mPRows.GetEnumerator();
    }

  }
}
