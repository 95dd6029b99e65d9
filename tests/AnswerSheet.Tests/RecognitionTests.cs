/*
 * Runs the image-recognition pipeline end to end. SheetPainter draws a sheet bitmap, Recognize
 * takes it through the ImageCard steps to a grid of marks, and clsAnswerCardAnalyzer.Analyze turns
 * that grid into the string that GetResultID returns. One test edits a copy of the card XML to
 * make an item binary-coded. Another checks that a page with no frame fails at FindMaxRegion.
 */
using System;
using System.Collections;
using System.IO;
using ImageRecognition;
using Xunit;

namespace AnswerSheet.Tests
{
    public class RecognitionTests
    {
        /// <summary>
        /// Built from the assembly's base directory, so the card is found whatever the current
        /// directory is.
        /// </summary>
        static readonly string CardFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AnswerCard/Standard.xml");

        /// <summary>Runs ImageCard in the order frmMain.ShowResultImage uses, with the automatic threshold.</summary>
        static ImageCard Recognize(clsAnswerCardAnalyzer p_Card, string p_File)
        {
            // Row count, column count and blank-point map all come from the card, so the byResult
            // grid has the card's dimensions.
            ImageCard card = new ImageCard(p_File, p_Card.RowCount, p_Card.ColCount, 0, 0, 0, 0,
                new int[p_Card.RowCount], new int[p_Card.ColCount], 5, 20, p_Card.BlankPointMap, new ArrayList());
            card.AnalyseBmpStream();
            card.ColorToGray();
            // The upper limit is low + (average - low) * average / 255, which always lies between
            // the two values. For example, low 100 and average 230 give about 217.
            byte low = card.GetIterativeThreshold(ref card.intGrayDistribution, card.GrayAverage);
            card.GrayToBlackWhite_ThreeValue(low, Convert.ToByte(low + (card.GrayAverage - low) * card.GrayAverage / 255));
            // The && chain stops at the first step that fails. Splitting it into two asserts lets
            // a missing frame be reported apart from later failures.
            Assert.True(card.ClearBlackMargin() && card.Transmute(ref card.byMap) && card.FindMaxRegion(), "frame not found");
            // Inclination is only read after GetFourVertexes has returned true. Both the working
            // map and the display map are turned by that same angle.
            Assert.True(card.GetFourVertexes() && card.Rotation(ref card.byMap, card.Inclination, true)
                && card.Rotation(ref card.byShowMap, card.Inclination, false) && card.AdjustDirection()
                && card.GetOutskirt() && card.GetResult());
            // The returned card's byResult is the mark grid that Analyze reads.
            return card;
        }

        /// <summary>
        /// The sheet as drawn; lying 16 pixels up and turned 1.5 degrees, so that its top edge is
        /// a few pixels from the page's; with a ragged frame edge; saved with 16 bits per pixel.
        /// </summary>
        [Theory]
        [InlineData(0f, 0, false, 24)]
        [InlineData(1.5f, 16, false, 24)]
        [InlineData(0f, 0, true, 24)]
        [InlineData(0f, 0, false, 16)]
        public void DrawnSheetReadsBackItsMarks(float p_Skew, int p_Up, bool p_Ragged, int p_Bits)
        {
            clsAnswerCardAnalyzer card = new clsAnswerCardAnalyzer(CardFile);
            string file = Path.Combine(ProgramHost.Temp, "recognition-sheet.bmp");
            // Per the painter's rules, the string has one character per SingleItems item: the
            // student number digits, then the paper and answer letters.
            SheetPainter.Paint(card, "20417AABCDABCDAB", file, p_Skew, p_Up, p_Ragged);
            // The 16-bit case is a 5-5-5 copy of the same sheet, so it must read back the same
            // string.
            if (p_Bits == 16)
            {
                SheetPainter.SaveAs16Bit(file, file + "16.bmp");
                file += "16.bmp";
            }
            ImageCard image = Recognize(card, file);
            // A white page that reads darker than 200 points to the colour-to-gray step misreading
            // the pixel format.
            Assert.True(image.GrayAverage > 200, "the white page reads dark: " + image.GrayAverage);
            card.Analyze(image.byResult);
            Assert.Equal("20417AABCDABCDAB", card.GetResultID());
        }

        [Fact]
        public void BinaryCodedDigitSumsTheWeightsOfItsMarks()
        {
            // The first digit of the student number as an Is8421 item: its rows weigh 1, 2, 4, 8.
            string file = Path.Combine(ProgramHost.Temp, "recognition-8421.xml");
            // String.Replace changes every item whose attributes match this exact text, including
            // start row 0 and column 0. It sets four values in place of ten.
            File.WriteAllText(file, File.ReadAllText(CardFile).Replace("Is8421=\"false\" ValueCount=\"10\" DefaultValue=\"\" StartRowIndex=\"0\" StartColIndex=\"0\"",
                "Is8421=\"true\" ValueCount=\"4\" DefaultValue=\"\" StartRowIndex=\"0\" StartColIndex=\"0\""));
            clsAnswerCardAnalyzer card = new clsAnswerCardAnalyzer(file);
            byte[,] marks = new byte[card.RowCount, card.ColCount];
            // Rows 0 and 2 in column 0 weigh 1 and 4, so the first digit is 1 + 4 = 5.
            marks[0, 0] = marks[2, 0] = 1;
            card.Analyze(marks);
            Assert.Equal("5A", card.GetResultID());
        }

        [Fact]
        public void PageWithoutFrameIsRefused()
        {
            clsAnswerCardAnalyzer card = new clsAnswerCardAnalyzer(CardFile);
            string file = Path.Combine(ProgramHost.Temp, "recognition-blank.bmp");
            SheetPainter.PaintWithoutFrame(file);
            ImageCard image = new ImageCard(file, card.RowCount, card.ColCount);
            image.AnalyseBmpStream();
            image.ColorToGray();
            byte low = image.GetIterativeThreshold(ref image.intGrayDistribution, image.GrayAverage);
            // Passing low as both limits leaves no band between them.
            image.GrayToBlackWhite_ThreeValue(low, low);
            // Clearing the margin and Transmute still succeed on this page; the refusal comes only
            // when no frame region is found.
            Assert.True(image.ClearBlackMargin() && image.Transmute(ref image.byMap));
            Assert.False(image.FindMaxRegion());
        }
    }
}
