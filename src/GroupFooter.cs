/*
 * Defines the group footer section. Both constructors mark the section type as GroupFooter, and
 * the properties expose layout flags stored in fields of the Section base, tagged for the report's
 * XML serializer and the designer. KeepTogether and PrintAtBottom default to false, and NewPage is
 * written out only when it is not None.
 */
using System.ComponentModel;

namespace DataReports
{
    [ToolboxItem(false),
     ToolboxItemFilterAttribute("DataReports", ToolboxItemFilterType.Prevent)]
    public class GroupFooter : Section
    {
        public GroupFooter()
        {
            _Type = SectionType.GroupFooter;
        }

        /// <summary>
        /// Sets the name after the implicit parameterless base constructor has run.
        /// </summary>
        public GroupFooter(string name)
        {
            _Name = name;
            _Type = SectionType.GroupFooter;
        }

        /// <summary>
        /// Determines whether the section should be printed on a single page
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Determines whether the section should be printed on a single page")]
        [DefaultValue(false)]
        public bool KeepTogether
        {
            // Reads and writes the inherited _KeepTogether field directly.
            get { return _KeepTogether; }
            set { _KeepTogether = value; }
        }

        /// <summary>
        /// Determines whether a new page should be inserted before and/or after printing the section
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Determines whether a new page should be inserted before and/or after printing the section")]
        public NewPage NewPage
        {
            get { return _NewPage; }
            set { _NewPage = value; }
        }
        /// <summary>
        /// Designer serialization writes NewPage only when it differs from None.
        /// </summary>
        public bool ShouldSerializeNewPage()
        {
            return (NewPage != NewPage.None);
        }

        /// <summary>
        /// Determines whether the section should be printed at the bottom of the page immediately before any page footer section
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Determines whether the section should be printed at the bottom of the page immediately before any page footer section")]
        [DefaultValue(false)]
        public bool PrintAtBottom
        {
            get { return _PrintAtBottom; }
            set { _PrintAtBottom = value; }
        }
    }
}
