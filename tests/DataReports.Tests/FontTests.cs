/*
 * Right-to-left Arabic text: TrueType metrics read by ComplexFont, Arabic shaping, and a report
 * whose right-to-left text box holds Arabic text, measured through ComplexFont.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using DataReports;
using Xunit;

public class FontTests
{
    const string DejaVu = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";

    static int U16(byte[] d, int at) { return (d[at] << 8) | d[at + 1]; }

    /// <summary>
    /// Offset of a table, read straight from the sfnt table directory at face.
    /// </summary>
    static int TableOffset(byte[] d, int face, string tag)
    {
        for (int i = 0; i < U16(d, face + 4); i++)
            if (Encoding.ASCII.GetString(d, face + 12 + 16 * i, 4) == tag)
                return (U16(d, face + 20 + 16 * i) << 16) | U16(d, face + 22 + 16 * i);
        throw new Exception(tag);
    }

    static TTFFile Ttf(ComplexFont font)
    {
        return (TTFFile)typeof(ComplexFont).GetField("_ttffile",
            BindingFlags.NonPublic | BindingFlags.Instance).GetValue(font);
    }

    /// <summary>
    /// Width in inches of a space, measured by GDI+ as the text box layout measures it.
    /// </summary>
    static float SpaceWidth(Font font)
    {
        Graphics g = obtaDexGraphics.GetGraphics();
        GraphicsUnit unit = g.PageUnit;
        g.PageUnit = GraphicsUnit.Point;
        ProcessText.sf.SetMeasurableCharacterRanges(new[] { new CharacterRange(0, 1) });
        float width = g.MeasureCharacterRanges(" ", font, new RectangleF(0, 0, 1000, 999999),
            ProcessText.sf)[0].GetBounds(g).Width / 72f;
        g.PageUnit = unit;
        return width;
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)] // the same face inside a one-font .ttc
    public void ComplexFontGivesTheFileMetrics(bool collection)
    {
        byte[] d = File.ReadAllBytes(DejaVu);
        string file = DejaVu;
        if (collection)
        {
            // "ttcf", version 1.0, one font at 16; table offsets count from the file start.
            byte[] c = new byte[d.Length + 16];
            Encoding.ASCII.GetBytes("ttcf").CopyTo(c, 0);
            c[5] = 1; c[11] = 1; c[15] = 16;
            d.CopyTo(c, 16);
            for (int i = 0; i < U16(d, 4); i++)
            {
                int at = 16 + 20 + 16 * i, offset = ((U16(c, at) << 16) | U16(c, at + 2)) + 16;
                c[at] = (byte)(offset >> 24); c[at + 1] = (byte)(offset >> 16);
                c[at + 2] = (byte)(offset >> 8); c[at + 3] = (byte)offset;
            }
            file = Path.Combine(Path.GetTempPath(), "DejaVuSans-font-test.ttc");
            File.WriteAllBytes(file, c);
        }
        int hhea = TableOffset(d, 0, "hhea"), hmtx = TableOffset(d, 0, "hmtx");
        int unitsPerEm = U16(d, TableOffset(d, 0, "head") + 18);
        float scale = 1000f / unitsPerEm;

        ComplexFont font = new ComplexFont("DejaVu Sans", file, FontStyle.Regular);
        TTFFile ttf = new TTFFile();
        ttf.Read(d);

        Assert.Equal(2048, unitsPerEm);
        Assert.Equal(unitsPerEm, ttf.Head.UnitsPerEm);
        Assert.Equal((float)Math.Round((short)U16(d, hhea + 4) * scale), font.GetAscent(1000));
        Assert.Equal((float)Math.Round((short)U16(d, hhea + 6) * scale), font.GetDescent(1000));
        for (int g = 0; g < U16(d, hhea + 34); g++)
            Assert.Equal(U16(d, hmtx + 4 * g) * scale, font.GlyphWidth((ushort)g), 3);
    }

    [Theory]
    [InlineData("\u0643\u062A\u0627\u0628", "\uFEDB\uFE98\uFE8E\uFE8F")] // kitab: initial, medial, final, isolated
    [InlineData("\u0633\u0644\u0627\u0645", "\uFEB3\uFEFC\uFEE1")] // salam: lam + alef as final ligature
    [InlineData("\u0639\u064E\u0644\u0649", "\uFECB\u064E\uFEE0\uFEF0")] // fatha is transparent
    [InlineData("\u0640\u0628 \u0644\u0622", "\u0640\uFE90 \uFEF5")] // tatweel joins; isolated lam-alef madda
    public void ShapingGivesPresentationForms(string word, string shaped)
    {
        ArabicShaping shaper = new ArabicShaping(8);
        Assert.Equal(shaped, shaper.shape(word));
        Assert.False(shaper.Error);
    }

    [Fact]
    public void ShapingWithAnUnsupportedOptionReportsAnError()
    {
        ArabicShaping shaper = new ArabicShaping(0x10);
        Assert.Equal("\u0643\u062A\u0627\u0628", shaper.shape("\u0643\u062A\u0627\u0628"));
        Assert.True(shaper.Error);
    }

    [Theory]
    [InlineData("\u0645\u0631\u062D\u0628\u0627 \u0628\u0643\u0645 \u0641\u064A \u062A\u0642\u0631\u064A\u0631 \u0627\u0644\u0645\u0628\u064A\u0639\u0627\u062A \u0627\u0644\u0634\u0647\u0631\u064A \u0644\u0647\u0630\u0627 \u0627\u0644\u0639\u0627\u0645")]
    [InlineData("Sales report \u062A\u0642\u0631\u064A\u0631 \u0627\u0644\u0645\u0628\u064A\u0639\u0627\u062A 2024 for the year \u0644\u0647\u0630\u0627 \u0627\u0644\u0639\u0627\u0645")]
    public void RightToLeftArabicTextBoxWrapsWithinItsWidth(string sentence)
    {
        // Long enough to run over a page break, where the text is laid out line by line.
        string text = string.Join(" ", Enumerable.Repeat(sentence, 25));
        DataTable t = new DataTable("T");
        t.Columns.Add("Text", typeof(string));
        t.Rows.Add(text);
        obtaDexReport report = ReportTests.DetailReport(t);
        obtaDexTextBox box = (obtaDexTextBox)report.Sections[0].Controls[0];
        box.RightToLeft = true;
        box.TextFont = new Font("DejaVu Sans", 12);
        box.Left = 96;
        box.Width = 144;
        box.Height = 24;
        report.Generate();

        Document doc = report.Document;
        Assert.True(doc.Pages.MaxPages > 1);

        // The box's font, read through gdi32's GetFontData, has the metrics of the DejaVu file.
        ComplexFont read = new ComplexFont(box.TextFont);
        ComplexFont file = new ComplexFont("DejaVu Sans", DejaVu, FontStyle.Regular);
        Assert.False(read.IsError);
        Assert.Equal(Ttf(file).Head.UnitsPerEm, Ttf(read).Head.UnitsPerEm);
        Assert.Equal(file.GetAscent(1000), read.GetAscent(1000));
        Assert.Equal(file.GetDescent(1000), read.GetDescent(1000));
        for (int g = 0; g < Ttf(file).HMtx.Count; g++)
            Assert.Equal(file.GlyphWidth((ushort)g), read.GlyphWidth((ushort)g));

        // The box's lines on all pages. From the second on (Latin words before the first Arabic
        // one are measured by GDI+), each starts at the word that the box's width less its
        // margins cannot hold after the ones before it, by the widths of the shaped words; a
        // space keeps the width GDI+ gives it.
        List<TextLineBase> lines = new List<TextLineBase>();
        for (int p = 0; p < doc.Pages.MaxPages; p++)
            foreach (PageRow row in doc.Pages.GetPage(p).PageRows)
                foreach (PageField field in row.PFields)
                    if (field is TextBoxField && field.TextLines != null)
                        lines.AddRange(field.TextLines.Where(l => l.Data != null));
        float bound = 144 / 96f - 2 * (1 / 36f), space = SpaceWidth(box.TextFont), acc = 0;
        List<int> starts = new List<int>();
        foreach (Match m in Regex.Matches(text.Substring(lines[1].StartIndex), " |[^ ]+"))
        {
            float w = m.Value == " " ? space :
                file.GetTextWidth(new ArabicShaping(8).shape(m.Value), 12) / 72f;
            if (acc + w > bound || starts.Count == 0)
            {
                starts.Add(lines[1].StartIndex + m.Index);
                acc = 0;
            }
            acc += w;
        }
        Assert.Equal(starts, lines.Skip(1).Select(l => l.StartIndex));

        // Display, as on screen: libgdiplus misplaces DrawString's layout box in points.
        using (Bitmap bmp = ReportTests.Print(doc, 0, 96, 96, GraphicsUnit.Display))
        {
            // Ink only between the box's edges, and down the page.
            int left = (int)(doc.PrintBound.X * 96) + 96, top = (int)(doc.PrintBound.Y * 96);
            int outside = 0, lowerHalf = 0;
            for (int y = 0; y < bmp.Height; y++)
                for (int x = 0; x < bmp.Width; x++)
                    if (bmp.GetPixel(x, y).GetBrightness() < 0.5f)
                    {
                        if (x < left || x >= left + 144) outside++;
                        if (y >= bmp.Height / 2) lowerHalf++;
                    }
            Assert.Equal(0, outside);
            Assert.True(lowerHalf > 100);
        }
    }
}
