/*
 * A report section (band) and its kinds. A section holds its controls and a height in pixels at 96
 * per inch until ConvertToInch turns it into inches once, before the report is laid out. The
 * kinds keep their layout flags in the protected fields of Section, as GroupFooter.cs does. The
 * Initialize event is raised before a section is laid out and the OnPrint event before a row of it
 * is drawn; the Call* methods tell whether a handler ran, so the report's script runs otherwise.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace DataReports
{
    /// <summary>
    /// Section cannot be created directly: each concrete kind below sets _Type in both of its
    /// constructors. Its parameterless constructor leaves _Name null, so such a section has a name
    /// only once it is sited.
    /// </summary>
    [ToolboxItem(false)]
    public abstract class Section : Component
    {
        /// <summary>
        /// Backing name, read only when the section has no Site; a sited section reports the site's
        /// name even if this field is set.
        /// </summary>
        protected string _Name;
        /// <summary>
        /// Never changed after construction, so a section's Type is fixed by its class.
        /// </summary>
        protected SectionType _Type;
        /// <summary>
        /// These three flags are shared by every kind, but only the kinds that declare a
        /// KeepTogether, NewPage or PrintAtBottom property expose them. In the other kinds they
        /// keep the defaults set here.
        /// </summary>
        protected bool _KeepTogether = false;
        protected NewPage _NewPage = NewPage.None;
        protected bool _PrintAtBottom = false;
        internal int index;
        internal bool hasBookmark;
        internal float measuredHeight;

        private obtaDexControlCollection _controls = new obtaDexControlCollection();
        /// <summary>
        /// Default height of 24 pixels, which ConvertToInch turns into 24 / 96 = 0.25 inch.
        /// </summary>
        private float _height = 24f;
        private Color _backColor = Color.Transparent;
        private bool _visible = true;
        private bool _canGrow = true;
        private bool _canShrink = false;
        /// <summary>
        /// Set by ConvertToInch so that the division by 96 happens at most once per section
        /// instance.
        /// </summary>
        private bool _isInch = false;
        /// <summary>
        /// Backing delegates of the custom event accessors. The Call* methods read them directly to
        /// learn whether any handler is attached.
        /// </summary>
        private EventHandler _initialize;
        private EventHandler _onPrint;

        /// <summary>
        /// A section sited in a designer takes the site's name.
        /// </summary>
        [Browsable(false)]
        public string Name
        {
            // Designer-sited sections take their name from the site, so renaming the component in
            // the designer changes Name without touching _Name.
            get { return (Site != null) ? Site.Name : _Name; }
        }

        [Browsable(false)]
        public SectionType Type
        {
            get { return _Type; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(false)]
        public obtaDexControlCollection Controls
        {
            get { return _controls; }
        }

        /// <summary>
        /// The setter stores the value as given. Before ConvertToInch it is treated as pixels;
        /// after it, a value assigned here is kept as inches and is not converted again.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [TypeConverter(typeof(TypeConverterReportUnit))]
        [Category("Layout"), Description("Indicates the height of the section")]
        public float Height
        {
            get { return _height; }
            set { _height = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the background color of the section")]
        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        }
        /// <summary>
        /// Follows the ShouldSerialize naming pattern the designer looks for, so BackColor is
        /// written only when it differs from its Transparent default.
        /// </summary>
        public bool ShouldSerializeBackColor()
        {
            return _backColor != Color.Transparent;
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Behavior"), Description("Indicates whether the section is printed")]
        [DefaultValue(true)]
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Behavior"), Description("Indicates whether the section grows to fit its controls")]
        [DefaultValue(true)]
        public bool CanGrow
        {
            get { return _canGrow; }
            set { _canGrow = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Behavior"), Description("Indicates whether the section shrinks to fit its controls")]
        [DefaultValue(false)]
        public bool CanShrink
        {
            get { return _canShrink; }
            set { _canShrink = value; }
        }

        /// <summary>
        /// Raised with the section as sender before the section is laid out.
        /// </summary>
        [Category("Events")]
        public event EventHandler Initialize
        {
            add { _initialize += value; }
            remove { _initialize -= value; }
        }

        /// <summary>
        /// Raised with the row's SectionContext as sender before a row of the section is drawn;
        /// a handler may change the row's controls or hide it.
        /// </summary>
        [Category("Events")]
        public event EventHandler OnPrint
        {
            add { _onPrint += value; }
            remove { _onPrint -= value; }
        }

        /// <summary>
        /// Runs every attached handler in order, with the section as sender. It returns true if at
        /// least one handler exists; an exception from a handler propagates to the caller before
        /// true is returned.
        /// </summary>
        internal bool CallInitialize()
        {
            if (_initialize != null)
            {
                _initialize(this, EventArgs.Empty);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike CallInitialize, the sender passed to handlers is the row's SectionContext, not
        /// the section. Handlers should cast sender to SectionContext to reach the row's controls.
        /// </summary>
        internal bool CallOnPrint(SectionContext context)
        {
            if (_onPrint != null)
            {
                _onPrint(context, EventArgs.Empty);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Turns the height from pixels into inches; a second call changes nothing.
        /// </summary>
        internal void ConvertToInch()
        {
            // Without this guard a second call would divide again, e.g. 48 px -> 0.5 in -> 0.0052
            // in.
            if (!_isInch)
            {
                // 96 is the pixels-per-inch base the height is kept in until now, so 96 px becomes
                // 1 inch.
                _height /= 96f;
                _isInch = true;
            }
        }
    }

    [ToolboxItem(false)]
    public class ReportHeader : Section
    {
        /// <summary>
        /// Exposed only on ReportHeader; the shown code only stores it and does not read it.
        /// </summary>
        private bool _printBeforePageHeader = false;

        public ReportHeader()
        {
            _Type = SectionType.ReportHeader;
        }

        public ReportHeader(string name)
        {
            _Name = name;
            _Type = SectionType.ReportHeader;
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Determines whether a new page should be inserted before and/or after printing the section")]
        [DefaultValue(NewPage.None)]
        public NewPage NewPage
        {
            // Reads and writes the protected field from Section, so the value lives in the base
            // class like the other shared flags.
            get { return _NewPage; }
            set { _NewPage = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Determines whether the report header is printed above the page header of the first page")]
        [DefaultValue(false)]
        public bool PrintBeforePageHeader
        {
            get { return _printBeforePageHeader; }
            set { _printBeforePageHeader = value; }
        }
    }

    [ToolboxItem(false)]
    public class ReportFooter : Section
    {
        /// <summary>
        /// ReportFooter is the kind here that exposes KeepTogether, NewPage and PrintAtBottom
        /// together.
        /// </summary>
        public ReportFooter()
        {
            _Type = SectionType.ReportFooter;
        }

        public ReportFooter(string name)
        {
            _Name = name;
            _Type = SectionType.ReportFooter;
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Determines whether the section should be printed on a single page")]
        [DefaultValue(false)]
        public bool KeepTogether
        {
            get { return _KeepTogether; }
            set { _KeepTogether = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Determines whether a new page should be inserted before and/or after printing the section")]
        [DefaultValue(NewPage.None)]
        public NewPage NewPage
        {
            get { return _NewPage; }
            set { _NewPage = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Determines whether the section should be printed at the bottom of the page immediately before any page footer section")]
        [DefaultValue(false)]
        public bool PrintAtBottom
        {
            // Backed by the shared protected _PrintAtBottom field rather than a field of
            // ReportFooter itself.
            get { return _PrintAtBottom; }
            set { _PrintAtBottom = value; }
        }
    }

    [ToolboxItem(false)]
    public class PageHeader : Section
    {
        /// <summary>
        /// PageHeader and PageFooter add no properties, so their shared flags always keep the base
        /// defaults.
        /// </summary>
        public PageHeader()
        {
            _Type = SectionType.PageHeader;
        }

        public PageHeader(string name)
        {
            _Name = name;
            _Type = SectionType.PageHeader;
        }
    }

    [ToolboxItem(false)]
    public class PageFooter : Section
    {
        public PageFooter()
        {
            _Type = SectionType.PageFooter;
        }

        public PageFooter(string name)
        {
            _Name = name;
            _Type = SectionType.PageFooter;
        }
    }

    [ToolboxItem(false)]
    public class GroupHeader : Section
    {
        /// <summary>
        /// Null by default; a null or empty array means the group is decided by the header's bound
        /// text boxes instead.
        /// </summary>
        private string[] _groupFields;
        /// <summary>
        /// Group-wide keep-together choice, separate from KeepTogether, which applies to the header
        /// section alone.
        /// </summary>
        private GroupKeepTogether _groupKeepTogether = GroupKeepTogether.None;
        private bool _repeatAllPages = false;

        public GroupHeader()
        {
            _Type = SectionType.GroupHeader;
        }

        public GroupHeader(string name)
        {
            _Name = name;
            _Type = SectionType.GroupHeader;
        }

        /// <summary>
        /// The fields whose values start a new group when they change. With none, the header's
        /// bound text boxes decide. The layout file writes them in an attribute of their own.
        /// </summary>
        [Category("Data"), Description("Indicates the fields whose change starts a new group")]
        public string[] GroupFields
        {
            get { return _groupFields; }
            set { _groupFields = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Determines whether the whole group should be printed on a single page")]
        [DefaultValue(GroupKeepTogether.None)]
        public GroupKeepTogether GroupKeepTogether
        {
            get { return _groupKeepTogether; }
            set { _groupKeepTogether = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Determines whether the section should be printed on a single page")]
        [DefaultValue(false)]
        public bool KeepTogether
        {
            // Same shared _KeepTogether field as in ReportFooter and Detail, so a group header's
            // flag applies to this header only.
            get { return _KeepTogether; }
            set { _KeepTogether = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Determines whether a new page should be inserted before and/or after printing the section")]
        [DefaultValue(NewPage.None)]
        public NewPage NewPage
        {
            get { return _NewPage; }
            set { _NewPage = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Determines whether the group header is printed again on each page the group spans")]
        [DefaultValue(false)]
        public bool RepeatAllPages
        {
            // Stored here only; nothing in the shown code repeats the header, so the layout code
            // that reads it decides its effect.
            get { return _repeatAllPages; }
            set { _repeatAllPages = value; }
        }
    }

    [ToolboxItem(false)]
    public class Detail : Section
    {
        /// <summary>
        /// Created with the section and never replaced, since MultiColumn has no setter. Content
        /// serialization makes the designer write the object's own properties rather than a new
        /// instance.
        /// </summary>
        private MultiColumn _multiColumn = new MultiColumn();

        public Detail()
        {
            _Type = SectionType.Detail;
        }

        public Detail(string name)
        {
            _Name = name;
            _Type = SectionType.Detail;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Layout"), Description("Indicates how records are placed in columns")]
        public MultiColumn MultiColumn
        {
            // Callers change column settings through this returned object, which is shared for the
            // section's lifetime.
            get { return _multiColumn; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Determines whether the section should be printed on a single page")]
        [DefaultValue(false)]
        public bool KeepTogether
        {
            // Backed by the shared protected _KeepTogether field, so the value is stored in
            // Section.
            get { return _KeepTogether; }
            set { _KeepTogether = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Determines whether a new page should be inserted before and/or after printing the section")]
        [DefaultValue(NewPage.None)]
        public NewPage NewPage
        {
            get { return _NewPage; }
            set { _NewPage = value; }
        }
    }
}
