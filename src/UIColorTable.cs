/*
 * Colours an obtaDexButton paints with when given a table: the top and bottom colours of the
 * background gradient and the border colour of its hot (mouse over), pressed and checked looks.
 * An entry set to Color.Empty makes the button use its own colour for that look instead.
 */
using System.Drawing;

namespace DataReports
{
    public class UIColorTable
    {
        public Color m_ItemHotBackground = Color.FromArgb(255, 244, 204);
        public Color m_ItemHotBackground2 = Color.FromArgb(255, 214, 154);
        public Color m_ItemHotBorder = Color.FromArgb(229, 195, 101);

        public Color m_ItemPressedBackground = Color.FromArgb(254, 128, 62);
        public Color m_ItemPressedBackground2 = Color.FromArgb(255, 177, 109);
        public Color m_ItemPressedBorder = Color.FromArgb(200, 120, 40);

        public Color m_ItemCheckedBackground = Color.FromArgb(255, 192, 111);
        public Color m_ItemCheckedBackground2 = Color.FromArgb(255, 223, 154);
        public Color m_ItemCheckedBorder = Color.FromArgb(229, 150, 60);
    }
}
