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

    internal mainPageRow(ref Section s, Int32 len_pm)
    {
      PRow = new PageRow(ref s);
      PRow.PFields = new PageFields(len_pm);

      mPageFields = new mainPageField[len_pm];
      FxTextFields = new TextBoxField[len_pm];

      IsFirstDetail = false;
      // Stays -1 unless SetMutliColFields finds a multi-column detail section.
      ColCount = -1;
    }

    /// <summary>
    /// PageFields is rebuilt at the new size rather than copied.
    /// </summary>
    internal void Trim(Int32 len_pm)
    {
      PRow.PFields = new PageFields(len_pm);
      TrimPageField_pm(len_pm);
    }

    internal void TrimFxTextField(Int32 len_pm)
    {
      if (len_pm == 0)
      {
        FxTextFields = new TextBoxField[0];
        return; //this can happen if there are no textboxes w/functions
      }
      TextBoxField[] tempPFtext = FxTextFields;

      // len_pm must not exceed the current length, or Array.Copy throws.
      FxTextFields = new TextBoxField[len_pm];
      Array.Copy(tempPFtext, FxTextFields, len_pm);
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

    private void TrimPageField_pm(Int32 len_pm)
    {
      mainPageField[] temp_checkpm = mPageFields;

      mPageFields = new mainPageField[len_pm];
      Array.Copy(temp_checkpm, mPageFields, len_pm);
    }
  }

  internal class mainPageRows : IEnumerable
  {
    private mainPageRow[] _mPRows_pm;
    private Int32 _len_pm;

    internal mainPageRows(Int32 len_pm)
    {
      _mPRows_pm = new mainPageRow[len_pm];
      _len_pm = 0;
    }

    internal mainPageRow this[Int32 index_pm]
    {
      get
      {
        return _mPRows_pm[index_pm];
      }
    }

    /// <summary>
    /// Never grows the array, so the constructor's capacity must cover every row added.
    /// </summary>
    internal void Add(mainPageRow mPRow_pm)
    {
      _mPRows_pm[_len_pm] = mPRow_pm;
      _len_pm++;
    }

    internal Int32 Count
    {
      get { return _len_pm; }
    }

    internal void Trim()
    {
      mainPageRow[] temp_checkpm = _mPRows_pm;
      // Slots past Count are dropped.
      _mPRows_pm = new mainPageRow[_len_pm];
      Array.Copy(temp_checkpm, _mPRows_pm, _len_pm);
    }

    public IEnumerator GetEnumerator()
    {
      return _mPRows_pm.GetEnumerator();
    }

  }
}
