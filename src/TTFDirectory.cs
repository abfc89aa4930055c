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

        internal DirectoryEntry(InputBuffer stream)
        {
            Tag = Encoding.ASCII.GetString(stream.ReadBytes(4));
            CheckSum = stream.ReadULong();
            Offset = (int)stream.ReadULong();
            Length = (int)stream.ReadULong();
        }
    }
    #endregion

    #region TTFDirectory
    internal class TTFDirectory
    {
        #region Variables
        private TTFFile _ttffile;
        private byte[] _sfntVersion;
        private UInt16 _numTables;
        private UInt16 _searchRange;
        private UInt16 _entrySelector;
        private UInt16 _rangeShift;
        private Dictionary<string, DirectoryEntry> _entries = new Dictionary<string, DirectoryEntry>();
        #endregion

        #region Constructors
        internal TTFDirectory(TTFFile ttffile)
        {
            _ttffile = ttffile;
        }
        #endregion

        #region Indexers
        /// <summary>
        /// The record of the table with this four-letter tag (e.g. "head"), or null when the font has no such table.
        /// </summary>
        internal DirectoryEntry this[string tag]
        {
            get
            {
                DirectoryEntry entry;
                return _entries.TryGetValue(tag, out entry) ? entry : null;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Reads the offset table and its table records at the font's offset; a later read replaces the records.
        /// </summary>
        internal void Read(InputBuffer stream)
        {
            stream.Seek((int)_ttffile.Offset);
            _sfntVersion = stream.ReadBytes(4);
            _numTables = stream.ReadUShort();
            _searchRange = stream.ReadUShort();
            _entrySelector = stream.ReadUShort();
            _rangeShift = stream.ReadUShort();

            _entries.Clear();
            for (int i = 0; i < _numTables; i++)
            {
                DirectoryEntry entry = new DirectoryEntry(stream);
                _entries[entry.Tag] = entry;
            }
        }
        #endregion
    }
    #endregion
}
