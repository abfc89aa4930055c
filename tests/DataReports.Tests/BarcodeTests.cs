/*
 * Barcodes: each symbology drawn from obtaDexBarcode settings is read back with zbarimg, or, for
 * the codes zbar cannot read, measured bar by bar against the symbology's pattern.
 */
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using DataReports;
using DataReports.Barcodes;
using Xunit;

public class BarcodeTests
{
    static obtaDexBarcode Barcode(BarCodeType type, string text)
    {
        obtaDexBarcode bc = new obtaDexBarcode("bc");
        bc.BarcodeType = type;
        bc.CodeText = text;
        return bc;
    }

    /// <summary>
    /// The control's barcode as the page renderer gets it: a bitmap at DpiX x DpiY (300), where
    /// the 0.3 mm module is 4 px and a wide element of ratio 3 is 12 px.
    /// </summary>
    static Bitmap Draw(obtaDexBarcode bc)
    {
        obtaDexControl c = bc;
        BarcodeField field = new BarcodeField(ref c);
        return BarcodeField.GetBarcodeGraphics(field).SaveAsBitmap(bc.CodeText, bc.DpiX, bc.DpiY);
    }

    /// <summary>
    /// The symbols zbarimg reads, sorted and joined by '|', e.g. "EAN-13:5901234123457".
    /// </summary>
    static string Zbar(Bitmap bmp)
    {
        string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
        bmp.Save(path, ImageFormat.Png);
        ProcessStartInfo psi = new ProcessStartInfo("zbarimg", "-q --nodbus -Supca.enable -Supce.enable -Sean2.enable -Sean5.enable " + path);
        psi.RedirectStandardOutput = true;
        psi.UseShellExecute = false;
        using (Process p = Process.Start(psi))
        {
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            File.Delete(path);
            return string.Join("|", output.Split('\n').Where(s => s.Length > 0).OrderBy(s => s, System.StringComparer.Ordinal));
        }
    }

    /// <summary>
    /// The first page of a report whose detail holds the barcode, printed at 300 dpi: in inches,
    /// or in Display units scaled from 96 to 300 per inch.
    /// </summary>
    static Bitmap PrintPage(obtaDexBarcode bc, int detailHeight, GraphicsUnit unit)
    {
        obtaDexReport report = new obtaDexReport();
        Detail detail = new Detail("Detail");
        detail.Height = detailHeight;
        detail.Controls.Add(bc);
        report.Sections.Add(detail);
        System.Data.DataTable table = new System.Data.DataTable();
        table.Rows.Add();
        report.DataSource = table;
        report.Generate();
        Bitmap page = new Bitmap((int)(report.Document.PageWidth * 300), (int)(report.Document.PageHeight * 300));
        page.SetResolution(300, 300);
        using (Graphics g = Graphics.FromImage(page))
        {
            g.Clear(Color.White);
            g.PageUnit = unit;
            if (unit == GraphicsUnit.Display)
                g.ScaleTransform(300 / 96f, 300 / 96f);
            report.Document.PrintPage(g, 0, 0);
        }
        return page;
    }

    /// <summary>
    /// Widths in modules of the bars and spaces along row y, from the first bar to the last.
    /// </summary>
    static string Runs(Bitmap bmp, int y, int module)
    {
        StringBuilder sb = new StringBuilder();
        int x = 0;
        while (bmp.GetPixel(x, y).R > 127) x++;
        while (x < bmp.Width)
        {
            bool dark = bmp.GetPixel(x, y).R <= 127;
            int start = x;
            while (x < bmp.Width && (bmp.GetPixel(x, y).R <= 127) == dark) x++;
            if (x < bmp.Width) sb.Append((x - start) / module);
        }
        return sb.ToString();
    }

    /// <summary>
    /// A barcode control in a report's detail section, generated and printed at 300 dpi: valid
    /// data reads back, and letters in EAN-13 data leave only the control's border.
    /// </summary>
    [Theory]
    [InlineData(BarCodeType.EAN13, "590123412345", "EAN-13:5901234123457")]
    [InlineData(BarCodeType.Code128, "Page 1", "CODE-128:Page 1")]
    [InlineData(BarCodeType.EAN13, "59012341234A", "")]
    public void ReportPageShowsTheBarcode(BarCodeType type, string text, string expected)
    {
        obtaDexBarcode bc = Barcode(type, text);
        bc.Width = 300;
        bc.Height = 100;
        bc.BorderTopStyle = bc.BorderBottomStyle = bc.BorderLeftStyle = bc.BorderRightStyle = BorderLineStyle.Solid;
        Bitmap page = PrintPage(bc, 120, GraphicsUnit.Inch);
        Assert.Equal(expected, Zbar(page));
        // The border runs around (300, 300)-(1237, 612): 1 in page margin, 300 x 100 at 96 dpi.
        bool blankInside = true;
        for (int y = 310; y < 600; y++)
            for (int x = 310; x < 1225; x++)
                blankInside &= page.GetPixel(x, y).R > 127;
        Assert.Equal(expected.Length == 0, blankInside);
    }

    /// <summary>
    /// An auto-sized barcode on a page drawn in Display units, scaled to 300 dpi: the symbol is
    /// drawn at the size computed for it, inside its border, not at one bitmap pixel a unit.
    /// </summary>
    [Fact]
    public void AutoSizeBarcodeIsDrawnAtItsComputedSize()
    {
        foreach (Orientation angle in new[] { Orientation.Angle0, Orientation.Angle90 })
        {
            obtaDexBarcode bc = Barcode(BarCodeType.Code128, "AUTOSIZE-12345");
            bc.AutoSize = true;
            bc.Width = bc.Height = 96;
            bc.Orientation = angle;
            Bitmap page = PrintPage(bc, 300, GraphicsUnit.Display);
            Assert.Equal("CODE-128:AUTOSIZE-12345", Zbar(page));
        }
    }

    [Theory]
    [InlineData(BarCodeType.EAN13, "590123412345", UPCSupplement.None, "", "EAN-13:5901234123457")]
    [InlineData(BarCodeType.EAN13, "590123412345", UPCSupplement.Digits5, "52495", "EAN-13:5901234123457|EAN-5:52495")]
    [InlineData(BarCodeType.EAN8, "9638507", UPCSupplement.Digits2, "12", "EAN-2:12|EAN-8:96385074")]
    [InlineData(BarCodeType.UPCA, "03600029145", UPCSupplement.Digits5, "00000", "EAN-5:00000|UPC-A:036000291452")]
    [InlineData(BarCodeType.UPCE, "0123456", UPCSupplement.None, "", "UPC-E:01234565")]
    [InlineData(BarCodeType.UPCE, "0100252", UPCSupplement.Digits2, "99", "EAN-2:99|UPC-E:01002520")]
    public void EanUpcDecodeWithCheckDigitAndAddOn(BarCodeType type, string text, UPCSupplement supplement, string addOn, string expected)
    {
        foreach (Orientation angle in new[] { Orientation.Angle0, Orientation.Angle90 })
        {
            obtaDexBarcode bc = Barcode(type, text);
            bc.UPCSupplement = supplement;
            bc.UPCSupplementText = addOn;
            bc.CodeTextVisible = true;
            bc.Orientation = angle;
            Assert.Equal(expected, Zbar(Draw(bc)));
        }
    }

    [Theory]
    [InlineData(BarCodeType.Code39, "CODE-39", true, 3f, "CODE-39:CODE-39P")]
    [InlineData(BarCodeType.Code39, "CODE 39", false, 2.5f, "CODE-39:CODE 39")]
    [InlineData(BarCodeType.Code39Extended, "Ab!", false, 2f, "CODE-39:A+B/A")]
    [InlineData(BarCodeType.Code93, "CODE 93/X", true, 3f, "CODE-93:CODE 93/X")]
    [InlineData(BarCodeType.Code93Extended, "Code93 ext!", true, 3f, "CODE-93:Code93 ext!")]
    [InlineData(BarCodeType.Code128, "A\tB\rc 0123456789", true, 3f, "CODE-128:A\tB\rc 0123456789")]
    [InlineData(BarCodeType.EAN128, "0101234567890128#10ABC", true, 3f, "CODE-128:0101234567890128\u001d10ABC")]
    [InlineData(BarCodeType.Codabar, "1234567890", true, 3f, "Codabar:A12345678903A")]
    [InlineData(BarCodeType.Codabar, "1234567890", false, 2f, "Codabar:B1234567890B")]
    [InlineData(BarCodeType.Interleaved2of5, "123456", true, 3f, "I2/5:01234565")]
    [InlineData(BarCodeType.Interleaved2of5, "12345", false, 2.5f, "I2/5:012345")]
    public void LinearCodesDecode(BarCodeType type, string text, bool checkSum, float ratio, string expected)
    {
        foreach (Orientation angle in new[] { Orientation.Angle0, Orientation.Angle90 })
        {
            obtaDexBarcode bc = Barcode(type, text);
            bc.EnableCheckSum = checkSum;
            bc.WideNarrowRatio = ratio;
            bc.StartStopPair = (ratio == 2f) ? CodaBarStartStopPair.BN : CodaBarStartStopPair.AT;
            bc.Orientation = angle;
            Assert.Equal(expected, Zbar(Draw(bc)));
        }
    }

    /// <summary>
    /// Code 11 "12" has C = 4 and K = 0; MSI "12" has the Luhn digit 5, twice 5 5, or modulo 11
    /// digit 4 and Luhn 8; the 2 of 5 codes add 3. Wide is 2 modules in Code 11 and MSI, 3 in the
    /// 2 of 5 codes.
    /// </summary>
    [Theory]
    [InlineData(BarCodeType.Code11, 1, "11221" + "1" + "21112" + "1" + "12112" + "1" + "11212" + "1" + "11221")]
    [InlineData(BarCodeType.Code11, 2, "11221" + "1" + "21112" + "1" + "12112" + "1" + "11212" + "1" + "11112" + "1" + "11221")]
    [InlineData(BarCodeType.MSI, 1, "21" + "12121221" + "12122112" + "12211221" + "121")]
    [InlineData(BarCodeType.MSI, 2, "21" + "12121221" + "12122112" + "12211221" + "12211221" + "121")]
    [InlineData(BarCodeType.MSI, 3, "21" + "12121221" + "12122112" + "12211212" + "21121212" + "121")]
    [InlineData(BarCodeType.Industrial2of5, 0, "313111" + "3111111131" + "1131111131" + "3131111111" + "31113")]
    [InlineData(BarCodeType.Matrix2of5, 0, "411111" + "311131" + "131131" + "331111" + "41111")]
    public void WidthCodesFollowTheirPatterns(BarCodeType type, int checkSum, string modules)
    {
        obtaDexBarcode bc = Barcode(type, "12");
        bc.Code11CheckSumType = (Code11CheckSum)checkSum;
        bc.MSICheckSumType = (MSICheckSum)checkSum;
        bc.DpiY = 600; // a DpiX/DpiY swap would make the 4 px module 7 px
        Bitmap bmp = Draw(bc);
        Assert.Equal(modules, Runs(bmp, bmp.Height / 2, 4));
    }

    /// <summary>
    /// POSTNET "12" with check digit 7: frame, 00011, 00101, 10001, frame ('1' full height),
    /// bars and spaces one module each, half bars standing on the same line as full ones.
    /// </summary>
    [Fact]
    public void PostNetBarsFollowTheDigitWeights()
    {
        obtaDexBarcode bc = Barcode(BarCodeType.PostNet, "12");
        Bitmap bmp = Draw(bc);
        int top = 48, bottom = bmp.Height - 50;
        Assert.Equal(new string('1', 33), Runs(bmp, bottom, 4));
        string heights = new string(Enumerable.Range(0, 17).Select(i => bmp.GetPixel(48 + 8 * i, top).R < 128 ? '1' : '0').ToArray());
        Assert.Equal("1" + "00011" + "00101" + "10001" + "1", heights);
    }
}
