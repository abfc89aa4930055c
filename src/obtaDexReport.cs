/*
 * Holds everything a report layout carries: page settings kept in a PageSettings object, section
 * and cross-section collections created on first use, a data source and adapter, script settings,
 * free header texts, and image bytes written to temporary bitmap files whose paths are kept.
 * Layouts are read and written through XmlSerialize, and every load or save clears the generated
 * flag, so the next Generate call rebuilds the Document. Report production code calls the internal
 * Call* methods, which raise whatever handlers were attached through the custom event accessors
 * and tell the caller whether any ran. Values for the current record come from a DataManager that
 * other code sets, and key lookups come from an assigned DataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Data.Common;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.IO;
using System.Drawing.Printing;
using System.Reflection;
namespace DataReports
{
    /// <summary>
    /// Kept off the toolbox. ISupportInitialize lets designer-generated code wrap its property
    /// assignments in BeginInit and EndInit calls.
    /// </summary>
    [ToolboxItem(false)]
    public class obtaDexReport : Component, System.ComponentModel.ISupportInitialize
    {
        // Declaration of Variables 
        internal EventHandler dataInitialize;
        internal EventHandler dataFetch;
        internal EventHandler noData;
        internal EventHandler reportEnd;
        internal EventHandler reportStart;
        internal EventHandler dataSourceChanged;
        internal DataReports.PageInitializeHandler pageInitialize;
        /// <summary>
        /// An empty path means no image file yet. The matching ImageFile setter writes a new temp
        /// file only while the path is empty or names a file that no longer exists.
        /// </summary>
        private string _Image1FilePath = "";
        private string _Image2FilePath = "";
        private string _Image3FilePath = "";
        private string _Image4FilePath = "";
        private string _ImageSignaturePath = "";
        private string _ReportNo = "";
        /// <summary>
        /// These texts start as empty strings rather than null, so reading their Length is safe
        /// until a caller assigns null.
        /// </summary>
        private string _InfoText1 = "";
        private string _InfoText2 = "";
        private string _InfoText3 = "";
        private string _InfoText4 = "";
        private string _InfoText5 = "";
        private string _InfoText6 = "";
        private string _InfoText7 = "";
        private string _InfoText8 = "";
        private string _InfoText9 = "";
        private string _InfoText10 = "";
        private string _InfoComments = "";
        private string _QueryPromptText = "";
        private string _QueryResultsText = "";
        private long _PageCount = 0;
        private string _customFlds = "";
        private string _TextColor = "0";
        private string _BackgroundColor = "-1";
        /// <summary>
        /// Created once here. The WaterMark property has no setter and is marked for content
        /// serialization, so the designer persists the settings inside this same instance.
        /// </summary>
        private WaterMark _waterMark = new WaterMark();
        private string _Version;
        private float _ReportWidth;
        private bool _IsDirty;
        private long _MaxPages;
        private obtaDexReport _ParentReport;
        /// <summary>
        /// Left null until the Sections or CrossSectionControls getter first runs. The
        /// embedded-resource LoadLayout overload replaces _Sections with an empty collection
        /// before it deserializes.
        /// </summary>
        private SectionCollection _Sections;
        private CrossSectionControlCollection _CrossSectionControls;
        private string _Script;
        private ScriptLanguage _Lang;
        private FieldsCollection _Fields;
        private DataAdapter _dataadapter;
        private object _datasource;
        private bool _EOF;
        /// <summary>
        /// _document is built on demand by the Document property. _generated records whether
        /// Document.Generate has run since the last load or save.
        /// </summary>
        private Document _document;
        private bool _generated;
        /// <summary>
        /// Set only through the internal DataManager property. While it is null, both
        /// GetCurrentDBValue overloads return DBNull.Value.
        /// </summary>
        private DataManager _dataManager;
        private object _tag;
        private string[] _scriptRefAssemblies;
        private string[] _scriptRefNameSpaces;
        /// <summary>
        /// Margins, Orientation, PaperKind, PaperWidth, PaperHeight and ReportWidth all read and
        /// write through this object. Replacing it via PageSetting changes what every one of them
        /// reports.
        /// </summary>
        protected DataReports.PageSettings pagesetting;
        internal FieldsCollection boundFields;
        private string _clientDirectory;
        private bool _rightToLeftLayout;
        private ReportUnits _rptUnits;
        private bool _showGrid;
        private bool _showMargin;
        private bool _useRollPaper ;
        /// <summary>
        /// Backing state for BookmarkTitle and BookmarkTemplates. The list is created once in the
        /// constructor and the property hands out that same instance, so callers add templates to
        /// it directly.
        /// </summary>
        internal string bookmarkTitle;
        internal List<Bookmark> bookmarkTemplates;
        internal bool bookmarkInitialized;

        /// <summary>
        /// Sets the defaults that the DefaultValue attributes and ShouldSerialize methods compare
        /// against: inch units, grid shown, margins hidden and no roll paper. The version string
        /// assigned here is fixed, because Version has no setter.
        /// </summary>
        public obtaDexReport()
        {
            _Version = "7.5.0.0";
            pagesetting = new DataReports.PageSettings();
            _Lang = DataReports.ScriptLanguage.CSharp;
            _Fields = new FieldsCollection();
            boundFields = new FieldsCollection();
            _EOF = false;
            _MaxPages = 0;
            _generated = false;
            _rightToLeftLayout = false;
            _rptUnits = ReportUnits.Inch;
            _showGrid = true;
            _showMargin = false;
            _useRollPaper = false;
            bookmarkTitle = string.Empty;
            bookmarkTemplates = new List<Bookmark>();
            bookmarkInitialized = false;
        }

        /// <summary>
        /// A path assigned directly is kept by ImageFile1 for as long as the file it names exists.
        /// </summary>
        [Category("Design"), Description("stores logo filepath for Report")]
        public string Image1FilePath
        {
            get { return _Image1FilePath; }
            set { _Image1FilePath = value; }
        }
        public string Image2FilePath
        {
            get { return _Image2FilePath; }
            set { _Image2FilePath = value; }
        }
        public string Image3FilePath
        {
            get { return _Image3FilePath; }
            set { _Image3FilePath = value; }
        }
        public string Image4FilePath
        {
            get { return _Image4FilePath; }
            set { _Image4FilePath = value; }
        }
        public string ImageSignaturePath
        {
            get { return _ImageSignaturePath; }
            set { _ImageSignaturePath = value; }
        }
        /// <summary>
        /// Write-only. It stores the bytes as a .bmp in the temp folder and records that file's
        /// path, but only when no existing file is already recorded. If _Image1FilePath names a
        /// file that still exists, the new bytes are discarded and the old image stays.
        /// </summary>
        public byte[] ImageFile1
        {
            set
            {
                // A recorded path whose file has been deleted is cleared, so the block below
                // writes a fresh file.
                if (_Image1FilePath.Length > 0)
                {
                    if (!File.Exists(_Image1FilePath))
                    {
                        _Image1FilePath = "";
                    }
                }

                if (_Image1FilePath.Length == 0)
                { 
                    string tmpdir=string.Format("{0}",Path.GetTempPath());
                    string myTmpFile = CreateUniqueID().Substring(0, 8);
                    if (!tmpdir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    {
                        tmpdir = tmpdir + Path.DirectorySeparatorChar;
                    }
                    myTmpFile = string.Format("{0}{1}.bmp", tmpdir, myTmpFile);
                    
                    // WriteAllBytes creates or overwrites the file. It throws on a null array or
                    // an unwritable folder, and in that case the recorded path stays empty.
                    File.WriteAllBytes(myTmpFile, value);

                    // The path is recorded only after the file is confirmed to exist.
                    if (File.Exists(myTmpFile))
                    {
                        _Image1FilePath = myTmpFile;
                    }
                    
                }
                value = null;
            }
        }

        /// <summary>
        /// Same rules as ImageFile1, applied to _Image2FilePath. Once a path is recorded and its
        /// file exists, later assignments keep the first image.
        /// </summary>
        public byte[] ImageFile2
        {
            set
            {
                // A recorded path whose file is gone is cleared, so a new file is written below.
                if (_Image2FilePath.Length > 0)
                {
                    if (!File.Exists(_Image2FilePath))
                    {
                        _Image2FilePath = "";
                    }
                }
                
                if (_Image2FilePath.Length == 0)
                {
                    string tmpdir=string.Format("{0}",Path.GetTempPath());
                    string myTmpFile = CreateUniqueID().Substring(0, 8);
                    if (!tmpdir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    {
                        tmpdir = tmpdir + Path.DirectorySeparatorChar;
                    }
                    myTmpFile = string.Format("{0}{1}.bmp", tmpdir, myTmpFile);
                    
                    // The path is stored only if the file exists after writing. A write exception
                    // leaves it empty.
                    File.WriteAllBytes(myTmpFile, value);

                    if (File.Exists(myTmpFile))
                    {
                        _Image2FilePath = myTmpFile;
                    }
                   
                }
                value = null;
            }
        }

        /// <summary>
        /// Same rules as ImageFile1, applied to _Image3FilePath. New bytes are written only while
        /// no existing file is recorded.
        /// </summary>
        public byte[] ImageFile3
        {
            set
            {
                // A stale path to a deleted file is cleared first, so the image is written again.
                if (_Image3FilePath.Length > 0)
                {
                    if (!File.Exists(_Image3FilePath))
                    {
                        _Image3FilePath = "";
                    }
                }
                
                if (_Image3FilePath.Length == 0)
                {
                    string tmpdir=string.Format("{0}",Path.GetTempPath());
                    string myTmpFile = CreateUniqueID().Substring(0, 8);
                    if (!tmpdir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    {
                        tmpdir = tmpdir + Path.DirectorySeparatorChar;
                    }
                    myTmpFile = string.Format("{0}{1}.bmp", tmpdir, myTmpFile);
                    
                    // The temp file gets the same name scheme as ImageFile1, built from the first
                    // 8 characters of CreateUniqueID.
                    File.WriteAllBytes(myTmpFile, value);

                    if (File.Exists(myTmpFile))
                    {
                        _Image3FilePath = myTmpFile;
                    }
                  
                }
            
                value = null;
            }
        }
        
        /// <summary>
        /// Same rules as ImageFile1, applied to _Image4FilePath. An existing recorded file blocks
        /// replacement.
        /// </summary>
        public byte[] ImageFile4
        {
            set
            {
                // A path to a missing file is reset to empty, so the write below happens.
                if (_Image4FilePath.Length > 0)
                {
                    if (!File.Exists(_Image4FilePath))
                    {
                        _Image4FilePath = "";
                    }
                }
                
                if (_Image4FilePath.Length == 0)
                {
                    string tmpdir=string.Format("{0}",Path.GetTempPath());
                    string myTmpFile = CreateUniqueID().Substring(0, 8);
                    if (!tmpdir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    {
                        tmpdir = tmpdir + Path.DirectorySeparatorChar;
                    }
                    myTmpFile = string.Format("{0}{1}.bmp", tmpdir, myTmpFile);
                    
                    // The file is written with File.WriteAllBytes, and its path is recorded only
                    // when the file exists afterwards.
                    File.WriteAllBytes(myTmpFile, value);

                    if (File.Exists(myTmpFile))
                    {
                        _Image4FilePath = myTmpFile;
                    }
                   
                }
            
                value = null;
            }
        }
        
        /// <summary>
        /// Same rules as ImageFile1, applied to the signature image path. Clear ImageSignaturePath
        /// or delete its file first to store a different signature.
        /// </summary>
        public byte[] ImageSignature
        {
            set
            {
                // A missing signature file clears the path, so the bytes below are written to a
                // new temp file.
                if (_ImageSignaturePath.Length > 0)
                {
                    if (!File.Exists(_ImageSignaturePath))
                    {
                        _ImageSignaturePath = "";
                    }
                }
                
                if (_ImageSignaturePath.Length == 0)
                {
                    string tmpdir=string.Format("{0}",Path.GetTempPath());
                    string myTmpFile = CreateUniqueID().Substring(0, 8);
                    if (!tmpdir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    {
                        tmpdir = tmpdir + Path.DirectorySeparatorChar;
                    }
                    myTmpFile = string.Format("{0}{1}.bmp", tmpdir, myTmpFile);
                    
                    // The signature bytes go to a temp .bmp named from CreateUniqueID. The path is
                    // kept only after an existence check.
                    File.WriteAllBytes(myTmpFile, value);

                    if (File.Exists(myTmpFile))
                    {
                        _ImageSignaturePath = myTmpFile;
                    }
                  
                }
            
                value = null;
            }
        }

        /// <summary>
        /// Returns 32 upper-case hexadecimal characters: a new GUID's default 36-character text
        /// with its four hyphens removed. The image setters keep only the first 8.
        /// </summary>
        private string CreateUniqueID()
        {
            return Guid.NewGuid().ToString().ToUpper().Replace("-", "");
        }
        public string ReportNumber
        {
            get { return _ReportNo; }
            set { _ReportNo = value; }
        }

        /// <summary>
        /// InfoText1 to InfoText10, InfoComments and the query texts are stored exactly as given,
        /// with no validation or trimming.
        /// </summary>
        public string InfoText1
        {
            get { return _InfoText1; }
            set { _InfoText1 = value; }
        }

        public string InfoText2
        {
            get { return _InfoText2; }
            set { _InfoText2 = value; }
        }

        public string InfoText3
        {
            get { return _InfoText3; }
            set { _InfoText3 = value; }
        }

        public string InfoText4
        {
            get { return _InfoText4; }
            set { _InfoText4 = value; }
        }

        public string InfoText5
        {
            get { return _InfoText5; }
            set { _InfoText5 = value; }
        }

        public string InfoText6
        {
            get { return _InfoText6; }
            set { _InfoText6 = value; }
        }

        public string InfoText7
        {
            get { return _InfoText7; }
            set { _InfoText7 = value; }
        }

        public string InfoText8
        {
            get { return _InfoText8; }
            set { _InfoText8 = value; }
        }

        public string InfoText9
        {
            get { return _InfoText9; }
            set { _InfoText9 = value; }
        }

        public string InfoText10
        {
            get { return _InfoText10; }
            set { _InfoText10 = value; }
        }

        public string InfoComments
        {
            get { return _InfoComments; }
            set { _InfoComments = value; }
        }

        public string QueryPromptText
        {
            get { return _QueryPromptText; }
            set { _QueryPromptText = value; }
        }

        public string QueryResultsText
        {
            get { return _QueryResultsText; }
            set { _QueryResultsText = value; }
        }

        /// <summary>
        /// Colours are held as strings and nothing here parses them, so callers must supply
        /// whatever format the consumer expects.
        /// </summary>
        public string TextColor
        {
            get { return _TextColor; }
            set { _TextColor = value; }
        }

        public string BackgroundColor
        {
            get { return _BackgroundColor; }
            set { _BackgroundColor = value; }
        }

        /// <summary>
        /// Backed by _UseTodayDate, which is declared further down and defaults to false.
        /// </summary>
        public bool UseTodayDate
        {
            get { return _UseTodayDate; }
            set { _UseTodayDate = value; }
        }

        /// <summary>
        /// Count the number of pages in the report document
        /// </summary>
        public long PageCount
        {
            // Reads the field, not the Document property, so it never creates a document. Before
            // one exists it reports 1; afterwards it reports the document's page count, which may
            // be 0.
            get
            {
                if (_document != null)
                {
                    return _document.Pages.Count;
                }
                else
                {
                    return 1;
                }
            }
            set
            {
                _PageCount = value;
            }
        }
        /// <summary>
        /// The table can only be assigned from outside. While it is null, which is the default,
        /// every lookup returns "-1".
        /// </summary>
        private DataTable _lkupTbl = null;
        public DataTable LookupTable
        {
            set
            {
                _lkupTbl = value;
            }
        }
        // To return Value of Lookup 
        public string LookupValueByKey(string keyValue, string columnName)
        {
            if (_lkupTbl != null)
            {
                foreach (DataRow row in _lkupTbl.Rows)
                {
                    // The first cell and the requested cell are cast to string. A DBNull or
                    // non-string value throws InvalidCastException, and an unknown columnName
                    // throws from the row indexer.
                    String sKey = (string)row[0];
                    if (sKey == keyValue)
                    {
                        return (string)row[columnName];
                    }
                }
            }

            return "-1";
        }


        public string CustomFieldNames
        {
            get { return _customFlds; }
            set { _customFlds = value; }
        }
        private bool _UseTodayDate;

        /// <summary>
        /// Indicates Version of Report
        /// </summary>
        [Category("Design"), Description("Indicates Version of Report")]
        public string Version
        {
            get { return _Version; }
        }

        /// <summary>
        /// Indicates Script Language Used by End-User-Designer Based Reports.
        /// </summary>
        [Category("Design"), Description("Indicates Script Language Used by End-User-Designer Based Reports.")]
        public DataReports.ScriptLanguage ScriptLanguage
        {
            get { return _Lang; }
            set { _Lang = value; }
        }

        /// <summary>
        /// Indicates Script Referenced Assemblies Used by End-User-Designer Based Reports.
        /// </summary>
        [Category("Design"),
        Description("Indicates Script Referenced Assemblies Used by End-User-Designer Based Reports."),
        Editor(typeof(DataReports.UITypeEditorList), typeof(UITypeEditor))]
        public string[] ScriptRefAssemblies
        {
            get { return _scriptRefAssemblies; }
            set { _scriptRefAssemblies = value; }
        }

        /// <summary>
        /// Indicates Script Referenced NameSpaces Used by End-User-Designer Based Reports.
        /// </summary>
        [Category("Design"),
        Description("Indicates Script Referenced NameSpaces Used by End-User-Designer Based Reports."),
        Editor(typeof(DataReports.UITypeEditorList), typeof(UITypeEditor))]
        public string[] ScriptRefNameSpaces
        {
            get { return _scriptRefNameSpaces; }
            set { _scriptRefNameSpaces = value; }
        }

        /// <summary>
        /// Indicates whether to Draw Grid at Design Time.
        /// </summary>
        [Category("Design"), Description("Indicates whether to Draw Grid at Design Time.")]
        [DefaultValue(true)]
        public bool ShowGrid
        {
            get
            {
                return _showGrid;
            }
            set
            {
                _showGrid = value;
            }
        }

        /// <summary>
        /// Indicates whether to Draw Margins at Design Time.
        /// </summary>
        [Category("Design"), Description("Indicates whether to Draw Margins at Design Time.")]
        [DefaultValue(false),
        Browsable(false),EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShowMargin
        {
            get
            {
                return _showMargin;
            }
            set
            {
                _showMargin = value;
            }
        }

        /// <summary>
        /// Specifies units of measurement used.
        /// </summary>
        [Category("Design"), Description("Specifies units of measurement used.")]
        public ReportUnits ReportUnits
        {
            get
            {
                return _rptUnits;
            }
            set
            {
                _rptUnits = value;
            }
        }
        /// <summary>
        /// Designer serialization writes ReportUnits only when it differs from Inch, the
        /// constructor's default.
        /// </summary>
        public bool ShouldSerializeReportUnits()
        {
            return (ReportUnits != ReportUnits.Inch);
        }

        [Browsable(false)]
        public string Script
        {
            get
            {
                return _Script;
            }
            set
            {
                _Script = value;
            }
        }

        /// <summary>
        /// No setter: callers add templates to the list returned here, which is the one created in
        /// the constructor.
        /// </summary>
        [Browsable(false)]
        public List<Bookmark> BookmarkTemplates
        {
            get
            {
                return bookmarkTemplates;
            }
        }

        [Browsable(false)]
        public string BookmarkTitle
        {
            get
            {
                return bookmarkTitle;
            }
            set
            {
                bookmarkTitle = value;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public float ReportWidth
        {
            // Computed by the page settings on every read and hidden from designer serialization,
            // so it is never persisted with the layout.
            get
            {
                return pagesetting.GetReportWidth();
            }
            set
            { }
        }
        [Browsable(false)]
        public bool IsDirty
        {
            get { return _IsDirty; }
            set { _IsDirty = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool EOF
        {
            get { return _EOF; }
            set { _EOF = value; }
        }
        [Browsable(false)]
        public long MaxPages
        {
            get { return _MaxPages; }
            set { _MaxPages = value; }
        }

        /// <summary>
        /// Hidden from designer serialization. The page values still reach the layout through
        /// Margins, Orientation, PaperKind, PaperWidth and PaperHeight, which forward to this
        /// object.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DataReports.PageSettings PageSetting
        {
            get { return pagesetting; }
            set { pagesetting = value; }
        }
        [Browsable(false)]
        public obtaDexReport ParentReport
        {
            get { return _ParentReport; }
            set { _ParentReport = value; }
        }



        /// <summary>
        /// Content visibility makes the designer serialize the items inside the collection. The
        /// getter creates an empty collection on first read, so it never returns null.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        public SectionCollection Sections
        {
            get
            {
                if (_Sections == null)
                {
                    _Sections = new SectionCollection();
                }

                return _Sections;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        public CrossSectionControlCollection CrossSectionControls
        {
            get
            {
                if (_CrossSectionControls == null)
                {
                    _CrossSectionControls = new CrossSectionControlCollection();
                }

                return _CrossSectionControls;
            }
        }



        [Browsable(false)]
        public FieldsCollection Fields
        {
            get { return _Fields; }
        }

        /// <summary>
        /// Raises the data source change event only when a different reference is assigned,
        /// including when null replaces an adapter. The sender passed to handlers is the new
        /// adapter, not this report.
        /// </summary>
        [Category("Data"),
        Description("")]
        public DataAdapter DataAdapter
        {
            get { return _dataadapter; }
            set
            {
                if (_dataadapter != value)
                {
                    _dataadapter = value;

                    if (dataSourceChanged != null)
                    {
                        dataSourceChanged(this._dataadapter, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same rule as DataAdapter: the change event fires only on a new reference,
        /// and the new value is the sender. Handlers shared by both properties cannot tell from the
        /// arguments which one changed.
        /// </summary>
        [TypeConverter(typeof(TypeConverterDataSource)),
        Category("Data"),
        Description("")]
        public object DataSource
        {
            get { return _datasource; }
            set
            {
                if (_datasource != value)
                {
                    _datasource = value;

                    if (dataSourceChanged != null)
                    {
                        dataSourceChanged(_datasource, EventArgs.Empty);
                    }
                }
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Document Document
        {
            // Created on first access with this report as its owner. LoadLayout and SaveLayout
            // never replace it; they only clear the generated flag.
            get
            {
                if (_document == null)
                {
                    _document = new Document(this);
                }

                return _document;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                _tag = value;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string ClientDirectory
        {
            get
            {
                return _clientDirectory;
            }
            set
            {
                _clientDirectory = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal DataManager DataManager
        {
            get { return _dataManager; }
            set { _dataManager = value; }
        }

        /// <summary>
        /// Indicates WaterMark Text Shown While Printing and Not Design Time.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Appearance"), Description("")]
        public WaterMark WaterMark
        {
            get { return _waterMark; }
        }

        /// <summary>
        /// Indicates whether report layout is right to left.
        /// </summary>
        [Category("Appearance"), Description("Indicates whether report layout is right to left.")]
        [DefaultValue(false)]
        public bool RightToLeftLayout
        {
            get
            {
                return _rightToLeftLayout;
            }
            set
            {
                _rightToLeftLayout = value;
            }
        }

        /// <summary>
        /// Get or Set the Margins of the Report.
        /// </summary>
        [Category("PageSettings"), Description("Get or Set the Margins of the Report.")]
        public Margins Margins
        {
            // Both get and set go straight to the page settings object.
            get
            {
                return pagesetting.Margins;
            }
            set
            {
                pagesetting.Margins = value;
            }
        }

        /// <summary>
        /// The margins are persisted unless all four equal 1. For example, Top=1, Right=1,
        /// Bottom=1, Left=2 is written out.
        /// </summary>
        public bool ShouldSerializeMargins()
        {
            return !(Margins.Top == 1 && Margins.Right == 1 && Margins.Bottom == 1 && Margins.Left == 1);
        }

        /// <summary>
        /// Get or Set the Orientation of the Report.
        /// </summary>
        [Category("PageSettings"), Description("Get or Set the Orientation of the Report.")]
        public PageOrientation Orientation
        {
            get
            {
                return pagesetting.Orientation;
            }
            set
            {
                pagesetting.Orientation = value;
            }
        }

        /// <summary>
        /// Orientation is persisted only when it is not Portrait.
        /// </summary>
        public bool ShouldSerializeOrientation()
        {
            return (Orientation != PageOrientation.Portrait);
        }

        [Category("PageSettings"), Description("")]
        [TypeConverter(typeof(TypeConverterPaperSize))]
        public float PaperHeight
        {
            get
            {
                return pagesetting.PaperHeight;
            }
            set
            {
                pagesetting.PaperHeight = value;
            }
        }

        /// <summary>
        /// PaperHeight is persisted only when PaperKind is Custom. For any other kind, the height
        /// is left out of the serialized layout.
        /// </summary>
        public bool ShouldSerializePaperHeight()
        {
            return pagesetting.PaperKind == PaperKind.Custom;
        }

        [Category("PageSettings"),
        Description("")]
        [TypeConverter(typeof(TypeConverterPaperSize))]
        public float PaperWidth
        {
            get
            {
                return pagesetting.PaperWidth;
            }
            set
            {
                pagesetting.PaperWidth = value;
            }
        }

        /// <summary>
        /// PaperWidth follows the same rule as PaperHeight: it is written only for
        /// PaperKind.Custom.
        /// </summary>
        public bool ShouldSerializePaperWidth()
        {
            return pagesetting.PaperKind == PaperKind.Custom;
        }

        /// <summary>
        /// RefreshProperties.All makes the property grid reread every value after a change. This
        /// matters because PaperWidth and PaperHeight switch between persisted and not persisted as
        /// the kind changes.
        /// </summary>
        [Category("PageSettings"),
        Description(""),
        RefreshProperties(RefreshProperties.All)]
        public PaperKind PaperKind
        {
            get
            {
                return pagesetting.PaperKind;
            }
            set
            {
                // Only a different kind is passed on, so reassigning the current kind never
                // reaches the page settings setter.
                if (!(pagesetting.PaperKind == value))
                {
                    pagesetting.PaperKind = value;
                }
            }
        }

        /// <summary>
        /// PaperKind is persisted only when it differs from A4.
        /// </summary>
        public bool ShouldSerializePaperKind()
        {
            return (pagesetting.PaperKind != PaperKind.A4);
        }

        /// <summary>
        /// Indicates whether to use RollPaper for report.
        /// </summary>
        [Category("PageSettings"), Description("Indicates whether to use RollPaper for report.")]
        [DefaultValue(false)]
        public bool UseRollPaper
        {
            get
            {
                return _useRollPaper;
            }
            set
            {
                _useRollPaper = value;
            }
        }

        /// <summary>
        /// Code Generation Function.
        /// </summary>
        public void Generate()
        {
            // Runs Document.Generate at most once until a LoadLayout or SaveLayout overload clears
            // _generated, so a second call in between does nothing. The flag is set only after
            // Generate returns, so an exception leaves it false and the next call tries again.
            if (!_generated)
            {
                this.Document.Generate();
                _generated = true;
            }
        }

        /// <summary>
        /// Delegates to the attached DataManager. Without one it returns DBNull.Value rather than
        /// null, so callers should compare against DBNull.Value.
        /// </summary>
        public object GetCurrentDBValue(string columnname)
        {
            if (this._dataManager != null)
            {
                return this._dataManager.GetCurrentDBValue(columnname);
            }
            else
                return DBNull.Value;
        }

        /// <summary>
        /// Index-based form of the column lookup, with the same DBNull.Value result when no
        /// DataManager is attached.
        /// </summary>
        public object GetCurrentDBValue(int columnindex)
        {
            if (this._dataManager != null)
            {
                return this._dataManager.GetCurrentDBValue(columnindex);
            }
            else
                return DBNull.Value;
        }

        /// <summary>
        /// Load Layout from Resource Embedded in an assembly.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="Resource"></param>
        public void LoadLayout(Type type, string Resource)
        {
            // The resource name must match a manifest resource in the assembly that defines type;
            // GetManifestResourceStream returns null when it does not. Unlike the other overloads,
            // this one replaces the section collection with an empty one before deserializing and
            // passes a null password.
            Stream stream = Assembly.GetAssembly(type).GetManifestResourceStream(Resource);
            _Sections = new SectionCollection();
            XmlSerialize.DeSerialize(stream, this, (string)null);
            _generated = false;
        }

        /// <summary>
        /// Load Layout from a file.
        /// </summary>
        /// <param name="fileName"></param>
        public void LoadLayout(string fileName)
        {
            // Uses an empty password. Like every load overload, it clears the generated flag
            // afterwards.
            LoadLayout(fileName, string.Empty);
        }
        

        /// <summary>
        /// Load Layout from a File.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="password"></param>
        public void LoadLayout(string fileName, string password)
        {
            // The flag is cleared only after DeSerialize returns. If loading throws, the old
            // generated state remains.
            XmlSerialize.DeSerialize(fileName, this, password);
            _generated = false;
        }

        /// <summary>
        /// Load Layout from a Stream.
        /// </summary>
        /// <param name="stream"></param>
        public void LoadLayout(ref Stream stream)
        {
            // Passes the stream by reference with an empty password to the password overload.
            LoadLayout(ref stream, string.Empty);
        }

        /// <summary>
        /// Load Layout from a Stream.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="password"></param>
        public void LoadLayout(ref Stream stream, string password)
        {
            XmlSerialize.DeSerialize(stream, this, password);
            _generated = false;
        }

        /// <summary>
        /// Load Layout from a File.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="host"></param>
        public void LoadLayout(string fileName, IDesignerHost host)
        {
            // This overload hands the designer host on to the deserializer with an empty password.
            LoadLayout(fileName, host, string.Empty);
        }
        
        /// <summary>
        /// Load Layout from a File.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="host"></param>
        /// <param name="password"></param>
        public void LoadLayout(string fileName, IDesignerHost host, string password)
        {
            XmlSerialize.DeSerialize(fileName, this, host, password);
            _generated = false;
        }

        /// <summary>
        /// Load Layout from a Stream.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="host"></param>
        public void LoadLayout(ref Stream stream, IDesignerHost host)
        {
            LoadLayout(ref stream, host, string.Empty);
        }

        /// <summary>
        /// Load Layout from a Stream.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="host"></param>
        /// <param name="password"></param>
        public void LoadLayout(ref Stream stream, IDesignerHost host, string password)
        {
            // The host and password both go to XmlSerialize. Generate must be called again
            // afterwards to rebuild the document.
            XmlSerialize.DeSerialize(stream, this, host, password);
            _generated = false;

        }

        /// <summary>
        /// Save Layout to a Stream.
        /// </summary>
        /// <param name="stream"></param>
        public void SaveLayout(ref Stream stream)
        {
            // Saves with an empty password.
            SaveLayout(ref stream, string.Empty);
        }

        /// <summary>
        /// Save Layout to a Stream.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="password"></param>
        public void SaveLayout(ref Stream stream, string password)
        {
            // The stream is passed by ref, so whatever Serialize leaves in the variable is what
            // the caller gets back. Saving also clears _generated, so the next Generate
            // rebuilds the document.
            XmlSerialize.Serialize(ref stream, this, password);
            _generated = false;

        }

        /// <summary>
        /// Save Layout to a File.
        /// </summary>
        /// <param name="fileName"></param>
        public void SaveLayout(string fileName)
        {
            SaveLayout(fileName, string.Empty);
        }

        /// <summary>
        /// Save Layout to a File.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="password"></param>
        public void SaveLayout(string fileName, string password)
        {
            // Writes the layout to the named file, then clears the generated flag just as a load
            // does.
            XmlSerialize.Serialize(fileName, this, password);
            _generated = false;
        }

        /// <summary>
        /// Hidden from the property grid and editor. It attaches handlers to the same list the
        /// DataAdapter and DataSource setters raise.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler DataSourceChanged
        {
            add
            {
                dataSourceChanged += value;
            }
            remove
            {
                dataSourceChanged -= value;
            }
        }

        /// <summary>
        /// Each public event stores its handlers in the matching internal field, so the Call*
        /// methods below can raise it.
        /// </summary>
        [Category("Events"),
        Description("")]
        public event EventHandler ReportStart
        {
            add
            {
                reportStart += value;
            }
            remove
            {
                reportStart -= value;
            }
        }

        [Category("Events"),
        Description("")]
        public event EventHandler DataInitialize
        {
            add
            {
                dataInitialize += value;
            }
            remove
            {
                dataInitialize -= value;
            }
        }

        [Category("Events"),
        Description("")]
        public event EventHandler DataFetch
        {
            add
            {
                dataFetch += value;
            }
            remove
            {
                dataFetch -= value;
            }
        }

        [Category("Events"),
        Description("")]
        public event EventHandler NoData
        {
            add
            {
                noData += value;
            }
            remove
            {
                noData -= value;
            }
        }

        [Category("Events"),
        Description("")]
        public event EventHandler ReportEnd
        {
            add
            {
                reportEnd += value;
            }
            remove
            {
                reportEnd -= value;
            }
        }

        [Category("Events"),
        Description("")]
        public event DataReports.PageInitializeHandler PageInitialize
        {
            add
            {
                pageInitialize += value;
            }
            remove
            {
                pageInitialize -= value;
            }
        }

        /// <summary>
        /// Raises ReportStart with this report as sender. It returns true when at least one handler
        /// was attached and ran, and false when none is attached. Exceptions from handlers pass
        /// through to the caller.
        /// </summary>
        internal bool CallReportStart()
        {
            if (reportStart != null)
            {
                reportStart(this, EventArgs.Empty);
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Returns whether any DataInitialize handler was attached and ran.
        /// </summary>
        internal bool CallDataInitialize()
        {
            if (dataInitialize != null)
            {
                dataInitialize(this, EventArgs.Empty);
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Raises DataFetch once per call and returns false when no handler is attached.
        /// </summary>
        internal bool CallDataFetch()
        {
            if (dataFetch != null)
            {
                dataFetch(this, EventArgs.Empty);
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Returns true only if a NoData handler exists and ran.
        /// </summary>
        internal bool CallNoData()
        {
            if (noData != null)
            {
                noData(this, EventArgs.Empty);
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Raises ReportEnd with empty event arguments and returns whether a handler ran.
        /// </summary>
        internal bool CallReportEnd()
        {
            if (reportEnd != null)
            {
                reportEnd(this, EventArgs.Empty);
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Handlers receive the caller's renderArgs object unchanged. The return value tells
        /// whether any PageInitialize handler was attached.
        /// </summary>
        internal bool CallPageInitialize(PageInitializeArgs renderArgs)
        {
            if (pageInitialize != null)
            {
                pageInitialize(this, renderArgs);
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// To Implement ISupportInitialize.BeginInit
        /// </summary>
        public void BeginInit() { }
        /// <summary>
        /// To Implement ISupportInitialize.EndInit
        /// </summary>
        public void EndInit() { }
    }
}
