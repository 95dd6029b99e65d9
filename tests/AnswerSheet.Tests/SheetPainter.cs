using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using AnswerSheet;

namespace AnswerSheet.Tests
{
    /// <summary>
    /// Draws a scanned answer sheet that ImageCard reads: a 640x480 white page, one solid black
    /// frame, the orientation block in its top-left step, a dark scanner strip on the left edge,
    /// and one ellipse per option cell, filled where marked. Saved as a 24-bit BMP.
    /// </summary>
    static class SheetPainter
    {
        const int X0 = 26, Y0 = 24, X1 = 613, Y1 = 455, Frame = 4;

        /// <summary>
        /// p_Values holds one character for each item of the card's SingleItems, in order:
        /// a digit or a letter marks that option, '-' leaves the item blank. The page can lie
        /// p_Up pixels higher and turned by p_Skew degrees about its centre, and the frame's top
        /// edge can be ragged (a black tooth two pixels high above every other pixel of it).
        /// </summary>
        public static void Paint(clsAnswerCardAnalyzer p_Card, string p_Values, string p_File,
            float p_Skew = 0, int p_Up = 0, bool p_Ragged = false)
        {
            int rows = p_Card.RowCount, cols = p_Card.ColCount;
            int sr = (Y1 - Y0) / (rows + 2), sc = (X1 - X0) / (cols + 2);
            using (Bitmap bmp = new Bitmap(640, 480, PixelFormat.Format24bppRgb))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                g.TranslateTransform(320, 240 - p_Up);
                g.RotateTransform(p_Skew);
                g.TranslateTransform(-320, -240);
                for (int x = X0; p_Ragged && x <= X1; x += 2)
                    g.FillRectangle(Brushes.Black, x, Y0 - 2, 1, 2);
                g.FillRectangle(Brushes.Black, X0, Y0, X1 - X0 + 1, Y1 - Y0 + 1);
                g.FillRectangle(Brushes.White, X0 + Frame, Y0 + Frame, X1 - X0 + 1 - 2 * Frame, Y1 - Y0 + 1 - 2 * Frame);
                g.FillRectangle(Brushes.Black, X0, Y0, System.Math.Min(sr, sc) + 2, System.Math.Min(sr, sc) + 2);
                g.FillRectangle(Brushes.Black, 0, 0, 6, 480);
                for (int k = 0; k < p_Card.SingleItems.Count; k++)
                {
                    SingleAnserCardItem item = (SingleAnserCardItem)p_Card.SingleItems[k];
                    char mark = k < p_Values.Length ? p_Values[k] : '-';
                    int marked = char.IsDigit(mark) ? mark - '0' : (char.IsLetter(mark) ? mark - 'A' : -1);
                    for (int v = 0; v < item.ValueCount; v++)
                    {
                        bool byRow = item.Rank.ToLower() == "row";
                        int i = item.StartRowIndex + (byRow ? 0 : v), j = item.StartColIndex + (byRow ? v : 0);
                        int top = Y0 + (Y1 - Y0) * (i + 1) / (rows + 2), left = X0 + (X1 - X0) * (j + 1) / (cols + 2);
                        int rx = (int)(sc * .32), ry = (int)(sr * .30);
                        Rectangle r = new Rectangle(left + sc / 2 - rx, top + sr / 2 - ry, 2 * rx, 2 * ry);
                        if (v == marked)
                            g.FillEllipse(Brushes.Black, r);
                        g.DrawEllipse(Pens.Black, r);
                    }
                }
                bmp.Save(p_File, ImageFormat.Bmp);
            }
        }

        /// <summary>Saves a copy of a 640x480 sheet as an uncompressed 16-bit (5-5-5) BMP.</summary>
        public static void SaveAs16Bit(string p_Source, string p_File)
        {
            using (Bitmap bmp = new Bitmap(p_Source))
            using (BinaryWriter w = new BinaryWriter(File.Create(p_File)))
            {
                int size = 640 * 480 * 2;
                w.Write((short)0x4D42); w.Write(54 + size); w.Write(0); w.Write(54);
                w.Write(40); w.Write(640); w.Write(480); w.Write((short)1); w.Write((short)16);
                w.Write(0); w.Write(size); w.Write(new byte[16]);
                for (int y = 479; y >= 0; y--)
                    for (int x = 0; x < 640; x++)
                    {
                        Color c = bmp.GetPixel(x, y);
                        w.Write((short)((c.R >> 3) << 10 | (c.G >> 3) << 5 | c.B >> 3));
                    }
            }
        }

        /// <summary>A page that is no answer sheet: white, with one blot and no frame.</summary>
        public static void PaintWithoutFrame(string p_File)
        {
            using (Bitmap bmp = new Bitmap(640, 480, PixelFormat.Format24bppRgb))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                g.FillEllipse(Brushes.Black, 300, 200, 40, 30);
                bmp.Save(p_File, ImageFormat.Bmp);
            }
        }
    }
}
