/*
 * Holds the options for a PDF export as plain fields, with properties grouped into general, user
 * security and owner security categories for a property editor. The constructor calls Reset, so
 * every instance starts with compression and font embedding on, an empty title and passwords, and
 * all permissions off. The designer decides what to persist in two ways: DefaultValue attributes
 * for the booleans and ShouldSerialize methods for the strings.
 */
using System.ComponentModel;

namespace DataReports
{
    public class PdfExportSettings
    {
        #region Members
        /// <summary>
        /// Backing fields for the properties below. No setter checks its input, so any string,
        /// including null, can be stored.
        /// </summary>
        private string _title;
        private bool _compress;
        private bool _embedfont;
        private string _ownerpwd;
        private string _userpwd;
        private bool _allowCopy;
        private bool _allowEdit;
        private bool _allowPrint;
        private bool _allowFormFilling;
        #endregion

        public PdfExportSettings()
        {
            Reset();
        }

        /// <summary>
        /// These values must stay in step with the DefaultValue attributes below, because the
        /// property editor compares the current value against those attributes to decide what is
        /// bold and what gets saved.
        /// </summary>
        public void Reset()
        {
            _title = string.Empty;
            _compress = true;
            _embedfont = true;
            _ownerpwd = string.Empty;
            _userpwd = string.Empty;
            _allowCopy = false;
            _allowEdit = false;
            _allowPrint = false;
            _allowFormFilling = false;
        }

        [Category("General Settings"),
        LocalizedDescription("g1", "Title of the PDF Document.")]
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
            }
        }

        /// <summary>
        /// Only null counts as unset here, so the empty-string default from Reset still returns
        /// true and is written out.
        /// </summary>
        public bool ShouldSerializeTitle()
        {
            return _title != null;
        }

        /// <summary>
        /// DefaultValue(true) matches Reset and lets the designer skip saving an unchanged value,
        /// so the booleans need no ShouldSerialize methods.
        /// </summary>
        [Category("General Settings"),
        LocalizedDescription("g2", "Determines whether to compress content stream."),
        DefaultValue(true)]
        public bool Compress
        {
            get
            {
                return _compress;
            }
            set
            {
                _compress = value;
            }
        }

        [Category("General Settings"),
        LocalizedDescription("g3", "Determines whether to embed font file into PDF."),
        DefaultValue(true)]
        public bool EmbedFont
        {
            get
            {
                return _embedfont;
            }
            set
            {
                _embedfont = value;
            }
        }

        [Category("User Security Settings"),
        LocalizedDescription("g4", "User password used to encrypt the PDF file.")]
        public string UserPassword
        {
            get
            {
                return _userpwd;
            }
            set
            {
                _userpwd = value;
            }
        }

        /// <summary>
        /// Same null-only check as Title, so the empty default password is still reported as
        /// needing serialization.
        /// </summary>
        public bool ShouldSerializeUserPassword()
        {
            return _userpwd != null;
        }

        [Category("Owner Security Settings"),
        LocalizedDescription("g5", "Owner password for the PDF Document.")]
        public string OwnerPassword
        {
            get
            {
                return _ownerpwd;
            }
            set
            {
                _ownerpwd = value;
            }
        }

        /// <summary>
        /// Follows the same rule as the other string properties: any non-null value, empty
        /// included, is persisted.
        /// </summary>
        public bool ShouldSerializeOwnerPassword()
        {
            return _ownerpwd != null;
        }

        /// <summary>
        /// The four permission flags all default to false, matching Reset, so a fresh instance
        /// grants none of them until they are set.
        /// </summary>
        [Category("Owner Security Settings"),
        LocalizedDescription("g6", "Determines whether to AllowCopy."),
        DefaultValue(false)]
        public bool AllowCopy
        {
            get
            {
                return _allowCopy;
            }
            set
            {
                _allowCopy = value;
            }
        }

        [Category("Owner Security Settings"),
        LocalizedDescription("g7", "Determines whether to AllowEdit."),
        DefaultValue(false)]
        public bool AllowEdit
        {
            get
            {
                return _allowEdit;
            }
            set
            {
                _allowEdit = value;
            }
        }

        [Category("Owner Security Settings"),
        LocalizedDescription("g8", "Determines whether to AllowPrint."),
        DefaultValue(false)]
        public bool AllowPrint
        {
            get
            {
                return _allowPrint;
            }
            set
            {
                _allowPrint = value;
            }
        }

        [Category("Owner Security Settings"),
        LocalizedDescription("g9", "Determines whether to AllowFormFilling."),
        DefaultValue(false)]
        public bool AllowFormFilling
        {
            get
            {
                return _allowFormFilling;
            }
            set
            {
                _allowFormFilling = value;
            }
        }
    }
}
