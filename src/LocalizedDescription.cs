/*
 * Description attribute of the export-settings properties: a key that names the text for a
 * translation, and the English text. The library ships English only (see Languages), so the
 * description shown is the English text.
 */
using System;
using System.ComponentModel;

namespace DataReports
{
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedDescription : DescriptionAttribute
    {
        public LocalizedDescription(string resourceKey, string defaultText)
            : base(defaultText)
        {
        }
    }
}
