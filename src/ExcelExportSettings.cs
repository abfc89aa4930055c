/*
 * Mirrors the word-processing settings for spreadsheet exports: two string fields behind grouped,
 * described properties, a Reset that assigns only the title, and ShouldSerialize methods that are
 * true whenever the matching field is non-null.
 */
namespace DataReports
{
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;

    #region ExcelExportSettings

    /// <summary>
    /// Provides a list of settings that effect the output of a Excel Document.
    /// </summary>
    public class ExcelExportSettings
    {
        private string _title;
        private string _subject;
        
        /// <summary>
        /// Creates a new ExcelExportSettings
        /// </summary>
        public ExcelExportSettings()
        {
            Reset();
        }

        /// <summary>
        /// Resets the title to its default.
        /// </summary>
        public void Reset()
        {
            // Subject is not touched here, so calling Reset after setting Subject keeps that
            // subject value.
            _title = string.Empty;
        }

        [Category("General Settings")]
        [LocalizedDescription("x1", "Title of the Excel Document.")]
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }
        /// <summary>
        /// The constructor leaves Title as an empty string rather than null, so this is true for a
        /// new instance; only assigning null makes it false.
        /// </summary>
        public bool ShouldSerializeTitle()
        {
            return _title != null;
        }

        [Category("General Settings")]
        [LocalizedDescription("x2", "Subject of the Excel Document.")]
        public string Subject
        {
            get { return _subject; }
            set { _subject = value; }
        }
        public bool ShouldSerializeSubject()
        {
            return _subject != null;
        }
    }
    #endregion
}
