/*
 * TTFDirectory and DirectoryEntry: the table directory of one TrueType font
 * (the offset table at the font's start, or at its face offset inside a .ttc)
 * and its records, which give each table's tag, checksum, offset and length.
 */
namespace DataReports
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    #region DirectoryEntry
    /// <summary>
    /// One table record of the directory. Offset counts from the start of the file, also in a .ttc.
    /// </summary>
    internal class DirectoryEntry
    {
        internal string Tag;
        internal UInt32 CheckSum;
        internal int Offset;
        internal int Length;

        internal DirectoryEntry(InputBuffer stream_pm)
        {
            Tag = Encoding.ASCII.GetString(stream_pm.ReadBytes(4));
            CheckSum = stream_pm.ReadULong();
            Offset = (int)stream_pm.ReadULong();
            Length = (int)stream_pm.ReadULong();
        }
    }
    #endregion

    #region TTFDirectory
    internal class TTFDirectory
    {
        #region Variables
        private TTFFile _ttffile_pm;
        private byte[] _sfntVersion_pm;
        private UInt16 _numTables_pm;
        private UInt16 _searchRange_pm;
        private UInt16 _entrySelector_pm;
        private UInt16 _rangeShift_pm;
        private Dictionary<string, DirectoryEntry> _entries_pm = new Dictionary<string, DirectoryEntry>();
        #endregion

        #region Constructors
        internal TTFDirectory(TTFFile ttffile_pm)
        {
            _ttffile_pm = ttffile_pm;
        }
        #endregion

        #region Indexers
        /// <summary>
        /// The record of the table with this four-letter tag (e.g. "head"), or null when the font has no such table.
        /// </summary>
        internal DirectoryEntry this[string tag_pm]
        {
            get
            {
                DirectoryEntry entry_lm;
                return _entries_pm.TryGetValue(tag_pm, out entry_lm) ? entry_lm : null;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Reads the offset table and its table records at the font's offset; a later read replaces the records.
        /// </summary>
        internal void Read(InputBuffer stream_pm)
        {
            stream_pm.Seek((int)_ttffile_pm.Offset);
            _sfntVersion_pm = stream_pm.ReadBytes(4);
            _numTables_pm = stream_pm.ReadUShort();
            _searchRange_pm = stream_pm.ReadUShort();
            _entrySelector_pm = stream_pm.ReadUShort();
            _rangeShift_pm = stream_pm.ReadUShort();

            _entries_pm.Clear();
            for (int i_lm = 0; i_lm < _numTables_pm; i_lm++)
            {
                DirectoryEntry entry_lm = new DirectoryEntry(stream_pm);
                _entries_pm[entry_lm.Tag] = entry_lm;
            }
        }
        #endregion
    }
    #endregion
}
