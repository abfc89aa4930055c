/*
 * Panose: the 10-byte PANOSE classification of a typeface (as stored in the
 * OS/2 table), filled by InputBuffer.ReadPanose in file order.
 */
namespace DataReports
{
    internal class Panose
    {
        internal byte FamilyType;
        internal byte SerifType;
        internal byte Weight;
        internal byte Proportion;
        internal byte Contrast;
        internal byte StrokeVariation;
        internal byte ArmStyle;
        internal byte LetterForm;
        internal byte Midline;
        internal byte XHeight;
    }
}
