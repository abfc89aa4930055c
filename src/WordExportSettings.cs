/*
 * Holds the title and subject strings for a word-processing export behind properties grouped under
 * one category with descriptions. Each property has a ShouldSerialize method that is true whenever
 * its field is non-null, and the constructor's Reset call sets the starting values.
 */
namespace DataReports
{
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;

#region WordExportSettings

    /// <summary>
    /// Provides a list of settings that effect the output of a Word Document.
    /// </summary>
    public class WordExportSettings
    {
        private string _title;
        private string _subject;

        /// <summary>
        /// Creates a new WordExportSettings
        /// </summary>
        public WordExportSettings()
        {
            // After construction Title is an empty string and Subject is null, because Reset
            // assigns only the title field.
            Reset();
        }

        /// <summary>
        /// Resets the title to its default.
        /// </summary>
        public void Reset()
        {
            _title = string.Empty;
        }

        [Category("General Settings")]
        [LocalizedDescription("y1", "Title of the Word Document.")]
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }
        public bool ShouldSerializeTitle()
        {
            return _title != null;
        }

        [Category("General Settings")]
        [LocalizedDescription("y2", "Subject of the Word Document.")]
        public string Subject
        {
            get { return _subject; }
            set { _subject = value; }
        }
        /// <summary>
        /// Subject stays null until it is set, so this returns false for a new instance, while
        /// setting it to an empty string makes it true.
        /// </summary>
        public bool ShouldSerializeSubject()
        {
            return _subject != null;
        }
    }
    #endregion
}
