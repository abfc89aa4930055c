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
        private string _title_pm;
        private bool _compress_pm;
        private bool _embedfont_pm;
        private string _ownerpwd_pm;
        private string _userpwd_pm;
        private bool _allowCopy_pm;
        private bool _allowEdit_pm;
        private bool _allowPrint_pm;
        private bool _allowFormFilling_pm;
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
            _title_pm = string.Empty;
            _compress_pm = true;
            _embedfont_pm = true;
            _ownerpwd_pm = string.Empty;
            _userpwd_pm = string.Empty;
            _allowCopy_pm = false;
            _allowEdit_pm = false;
            _allowPrint_pm = false;
            _allowFormFilling_pm = false;
        }

        [Category("General Settings"),
        LocalizedDescription("g1", "Title of the PDF Document.")]
        public string Title
        {
            get
            {
                return _title_pm;
            }
            set
            {
                _title_pm = value;
            }
        }

        /// <summary>
        /// Only null counts as unset here, so the empty-string default from Reset still returns
        /// true and is written out.
        /// </summary>
        public bool ShouldSerializeTitle()
        {
            return _title_pm != null;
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
                return _compress_pm;
            }
            set
            {
                _compress_pm = value;
            }
        }

        [Category("General Settings"),
        LocalizedDescription("g3", "Determines whether to embed font file into PDF."),
        DefaultValue(true)]
        public bool EmbedFont
        {
            get
            {
                return _embedfont_pm;
            }
            set
            {
                _embedfont_pm = value;
            }
        }

        [Category("User Security Settings"),
        LocalizedDescription("g4", "User password used to encrypt the PDF file.")]
        public string UserPassword
        {
            get
            {
                return _userpwd_pm;
            }
            set
            {
                _userpwd_pm = value;
            }
        }

        /// <summary>
        /// Same null-only check as Title, so the empty default password is still reported as
        /// needing serialization.
        /// </summary>
        public bool ShouldSerializeUserPassword()
        {
            return _userpwd_pm != null;
        }

        [Category("Owner Security Settings"),
        LocalizedDescription("g5", "Owner password for the PDF Document.")]
        public string OwnerPassword
        {
            get
            {
                return _ownerpwd_pm;
            }
            set
            {
                _ownerpwd_pm = value;
            }
        }

        /// <summary>
        /// Follows the same rule as the other string properties: any non-null value, empty
        /// included, is persisted.
        /// </summary>
        public bool ShouldSerializeOwnerPassword()
        {
            return _ownerpwd_pm != null;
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
                return _allowCopy_pm;
            }
            set
            {
                _allowCopy_pm = value;
            }
        }

        [Category("Owner Security Settings"),
        LocalizedDescription("g7", "Determines whether to AllowEdit."),
        DefaultValue(false)]
        public bool AllowEdit
        {
            get
            {
                return _allowEdit_pm;
            }
            set
            {
                _allowEdit_pm = value;
            }
        }

        [Category("Owner Security Settings"),
        LocalizedDescription("g8", "Determines whether to AllowPrint."),
        DefaultValue(false)]
        public bool AllowPrint
        {
            get
            {
                return _allowPrint_pm;
            }
            set
            {
                _allowPrint_pm = value;
            }
        }

        [Category("Owner Security Settings"),
        LocalizedDescription("g9", "Determines whether to AllowFormFilling."),
        DefaultValue(false)]
        public bool AllowFormFilling
        {
            get
            {
                return _allowFormFilling_pm;
            }
            set
            {
                _allowFormFilling_pm = value;
            }
        }
    }
}
