/*
 * A report section (band) and its kinds. A section holds its controls and a height in pixels at 96
 * per inch until ConvertToInch_zm turns it into inches once, before the report is laid out. The
 * kinds keep their layout flags in the protected fields of Section, as GroupFooter.cs does. The
 * Initialize event is raised before a section is laid out and the OnPrint event before a row of it
 * is drawn; the Call* methods tell whether a handler ran, so the report's script runs otherwise.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace DataReports
{
    [ToolboxItem(false)]
    public abstract class Section : Component
    {
        protected string _Name_zm;
        protected SectionType _Type_zm;
        protected bool _KeepTogether_zm = false;
        protected NewPage _NewPage_zm = NewPage.None;
        protected bool _PrintAtBottom_zm = false;
        internal int index_zm;
        internal bool hasBookmark;
        internal float measuredHeight;

        private obtaDexControlCollection _controls_pm = new obtaDexControlCollection();
        private float _height_pm = 24f;
        private Color _backColor_pm = Color.Transparent;
        private bool _visible_pm = true;
        private bool _canGrow_pm = true;
        private bool _canShrink_pm = false;
        private bool _isInch_pm = false;
        private EventHandler _initialize_pm;
        private EventHandler _onPrint_pm;

        /// <summary>
        /// A section sited in a designer takes the site's name.
        /// </summary>
        [Browsable(false)]
        public string Name
        {
            get { return (Site != null) ? Site.Name : _Name_zm; }
        }

        [Browsable(false)]
        public SectionType Type
        {
            get { return _Type_zm; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(false)]
        public obtaDexControlCollection Controls
        {
            get { return _controls_pm; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [TypeConverter(typeof(TypeConverterReportUnit_zm))]
        [Category("Layout"), Description("Indicates the height of the section")]
        public float Height
        {
            get { return _height_pm; }
            set { _height_pm = value; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Indicates the background color of the section")]
        public Color BackColor
        {
            get { return _backColor_pm; }
            set { _backColor_pm = value; }
        }
        public bool ShouldSerializeBackColor()
        {
            return _backColor_pm != Color.Transparent;
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Behavior"), Description("Indicates whether the section is printed")]
        [DefaultValue(true)]
        public bool Visible
        {
            get { return _visible_pm; }
            set { _visible_pm = value; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Behavior"), Description("Indicates whether the section grows to fit its controls")]
        [DefaultValue(true)]
        public bool CanGrow
        {
            get { return _canGrow_pm; }
            set { _canGrow_pm = value; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Behavior"), Description("Indicates whether the section shrinks to fit its controls")]
        [DefaultValue(false)]
        public bool CanShrink
        {
            get { return _canShrink_pm; }
            set { _canShrink_pm = value; }
        }

        /// <summary>
        /// Raised with the section as sender before the section is laid out.
        /// </summary>
        [Category("Events")]
        public event EventHandler Initialize
        {
            add { _initialize_pm += value; }
            remove { _initialize_pm -= value; }
        }

        /// <summary>
        /// Raised with the row's SectionContext as sender before a row of the section is drawn;
        /// a handler may change the row's controls or hide it.
        /// </summary>
        [Category("Events")]
        public event EventHandler OnPrint
        {
            add { _onPrint_pm += value; }
            remove { _onPrint_pm -= value; }
        }

        internal bool CallInitialize()
        {
            if (_initialize_pm != null)
            {
                _initialize_pm(this, EventArgs.Empty);
                return true;
            }
            return false;
        }

        internal bool CallOnPrint(SectionContext context)
        {
            if (_onPrint_pm != null)
            {
                _onPrint_pm(context, EventArgs.Empty);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Turns the height from pixels into inches; a second call changes nothing.
        /// </summary>
        internal void ConvertToInch_zm()
        {
            if (!_isInch_pm)
            {
                _height_pm /= 96f;
                _isInch_pm = true;
            }
        }
    }

    [ToolboxItem(false)]
    public class ReportHeader : Section
    {
        private bool _printBeforePageHeader_pm = false;

        public ReportHeader()
        {
            _Type_zm = SectionType.ReportHeader;
        }

        public ReportHeader(string name)
        {
            _Name_zm = name;
            _Type_zm = SectionType.ReportHeader;
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Determines whether a new page should be inserted before and/or after printing the section")]
        [DefaultValue(NewPage.None)]
        public NewPage NewPage
        {
            get { return _NewPage_zm; }
            set { _NewPage_zm = value; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Determines whether the report header is printed above the page header of the first page")]
        [DefaultValue(false)]
        public bool PrintBeforePageHeader
        {
            get { return _printBeforePageHeader_pm; }
            set { _printBeforePageHeader_pm = value; }
        }
    }

    [ToolboxItem(false)]
    public class ReportFooter : Section
    {
        public ReportFooter()
        {
            _Type_zm = SectionType.ReportFooter;
        }

        public ReportFooter(string name)
        {
            _Name_zm = name;
            _Type_zm = SectionType.ReportFooter;
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Determines whether the section should be printed on a single page")]
        [DefaultValue(false)]
        public bool KeepTogether
        {
            get { return _KeepTogether_zm; }
            set { _KeepTogether_zm = value; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Determines whether a new page should be inserted before and/or after printing the section")]
        [DefaultValue(NewPage.None)]
        public NewPage NewPage
        {
            get { return _NewPage_zm; }
            set { _NewPage_zm = value; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Determines whether the section should be printed at the bottom of the page immediately before any page footer section")]
        [DefaultValue(false)]
        public bool PrintAtBottom
        {
            get { return _PrintAtBottom_zm; }
            set { _PrintAtBottom_zm = value; }
        }
    }

    [ToolboxItem(false)]
    public class PageHeader : Section
    {
        public PageHeader()
        {
            _Type_zm = SectionType.PageHeader;
        }

        public PageHeader(string name)
        {
            _Name_zm = name;
            _Type_zm = SectionType.PageHeader;
        }
    }

    [ToolboxItem(false)]
    public class PageFooter : Section
    {
        public PageFooter()
        {
            _Type_zm = SectionType.PageFooter;
        }

        public PageFooter(string name)
        {
            _Name_zm = name;
            _Type_zm = SectionType.PageFooter;
        }
    }

    [ToolboxItem(false)]
    public class GroupHeader : Section
    {
        private string[] _groupFields_pm;
        private GroupKeepTogether _groupKeepTogether_pm = GroupKeepTogether.None;
        private bool _repeatAllPages_pm = false;

        public GroupHeader()
        {
            _Type_zm = SectionType.GroupHeader;
        }

        public GroupHeader(string name)
        {
            _Name_zm = name;
            _Type_zm = SectionType.GroupHeader;
        }

        /// <summary>
        /// The fields whose values start a new group when they change. With none, the header's
        /// bound text boxes decide. The layout file writes them in an attribute of their own.
        /// </summary>
        [Category("Data"), Description("Indicates the fields whose change starts a new group")]
        public string[] GroupFields
        {
            get { return _groupFields_pm; }
            set { _groupFields_pm = value; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Determines whether the whole group should be printed on a single page")]
        [DefaultValue(GroupKeepTogether.None)]
        public GroupKeepTogether GroupKeepTogether
        {
            get { return _groupKeepTogether_pm; }
            set { _groupKeepTogether_pm = value; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Determines whether the section should be printed on a single page")]
        [DefaultValue(false)]
        public bool KeepTogether
        {
            get { return _KeepTogether_zm; }
            set { _KeepTogether_zm = value; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Determines whether a new page should be inserted before and/or after printing the section")]
        [DefaultValue(NewPage.None)]
        public NewPage NewPage
        {
            get { return _NewPage_zm; }
            set { _NewPage_zm = value; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Determines whether the group header is printed again on each page the group spans")]
        [DefaultValue(false)]
        public bool RepeatAllPages
        {
            get { return _repeatAllPages_pm; }
            set { _repeatAllPages_pm = value; }
        }
    }

    [ToolboxItem(false)]
    public class Detail : Section
    {
        private MultiColumn _multiColumn_pm = new MultiColumn();

        public Detail()
        {
            _Type_zm = SectionType.Detail;
        }

        public Detail(string name)
        {
            _Name_zm = name;
            _Type_zm = SectionType.Detail;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Layout"), Description("Indicates how records are placed in columns")]
        public MultiColumn MultiColumn
        {
            get { return _multiColumn_pm; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Determines whether the section should be printed on a single page")]
        [DefaultValue(false)]
        public bool KeepTogether
        {
            get { return _KeepTogether_zm; }
            set { _KeepTogether_zm = value; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Determines whether a new page should be inserted before and/or after printing the section")]
        [DefaultValue(NewPage.None)]
        public NewPage NewPage
        {
            get { return _NewPage_zm; }
            set { _NewPage_zm = value; }
        }
    }
}
