/*
 * Options of the barcode renderers and of obtaDexBarcode.
 */
namespace DataReports.Barcodes
{
    public enum BarCodeType
    {
        Codabar,
        Code11,
        Code128,
        Code39,
        Code39Extended,
        Code93,
        Code93Extended,
        EAN128,
        EAN13,
        EAN8,
        Industrial2of5,
        Interleaved2of5,
        Matrix2of5,
        MSI,
        PostNet,
        UPCA,
        UPCE,
    }

    public enum Orientation
    {
        Angle0,
        Angle90,
        Angle180,
        Angle270,
    }

    public enum TextAlignment
    {
        Left,
        Center,
        Right,
    }

    public enum CaptionType
    {
        None,
        Top,
        Bottom,
        TopAndBottom,
    }

    public enum ImageQuality
    {
        Default,
        AntiAlias,
    }

    /// <summary>
    /// The add-on symbol drawn after an EAN/UPC symbol: none, two digits or five digits.
    /// </summary>
    public enum UPCSupplement
    {
        None,
        Digits2,
        Digits5,
    }

    /// <summary>
    /// MSI check digits: none, one modulo 10, two modulo 10, or modulo 11 followed by modulo 10.
    /// </summary>
    public enum MSICheckSum
    {
        None,
        Mod10,
        Mod10Mod10,
        Mod11Mod10,
    }

    /// <summary>
    /// Code 11 check digits: none, C only, or C and K.
    /// </summary>
    public enum Code11CheckSum
    {
        None,
        OneDigit,
        TwoDigits,
    }

    /// <summary>
    /// The start and stop characters of a Codabar symbol.
    /// </summary>
    public enum CodaBarStartStopPair
    {
        AT,
        BN,
        CStar,
        DE,
    }
}
