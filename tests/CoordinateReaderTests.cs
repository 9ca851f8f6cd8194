using System.Drawing;
using System.Globalization;
using System.IO;
using Xunit;

namespace QuasaVia.Tests
{
    // Reads files through CoordinateReader as ImportForm does, with space and comma as delimiters.
    public class CoordinateReaderTests
    {
        static CoordinateReader Read(string content, string pattern, out bool read)
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            string path = Path.GetTempFileName();
            File.WriteAllText(path, content);
            CoordinateReader reader = new CoordinateReader(path, " ,", pattern, 2);
            read = reader.ReadFile();
            return reader;
        }

        [Fact]
        public void SkipsCommentsAndBlankLinesAndRounds()
        {
            CoordinateReader reader = Read("; yorum\n1.23456,  2 3\n/ yorum\n\n , ,\n4 5,6\n", "X Y Z", out bool read);
            Assert.True(read);
            Assert.Equal(new double[] { 1.23, 4 }, reader.XList);
            Assert.Equal(new double[] { 2, 5 }, reader.YList);
            Assert.Equal(new double[] { 3, 6 }, reader.ZList);
            Assert.Equal(new[] { 2, 6 }, reader.IdList);
        }

        [Fact]
        public void PatternsPlaceTheirColumns()
        {
            CoordinateReader reader = Read("12 2 1 3\n", "Id Y X Z", out bool read);
            Assert.Equal(new[] { 12 }, reader.IdList);
            Assert.Equal(new double[] { 1, 2, 3 }, new[] { reader.XList[0], reader.YList[0], reader.ZList[0] });

            reader = Read("2 1 5\n", "Y X R", out read);
            Assert.Equal(new double[] { 1, 2, 0, 5 }, new[] { reader.XList[0], reader.YList[0], reader.ZList[0], reader.RList[0] });

            reader = Read("1 2 3 10 20 30\n", "X Y Z Red Green Blue", out read);
            Assert.Equal(Color.FromArgb(10, 20, 30), reader.RgbList[0]);
        }

        [Theory]
        [InlineData("1 2 3\n4 5 6\n1 2 3 4 5\n", "X Y Z", "3 nolu satırda eksik ya da fazla veri!\n1 2 3 4 5")]
        [InlineData("1 2 3\n1 2\n", "X Y Z", "Şablon ve dosya satır sayısı farklı!")]
        [InlineData("7 1 2 3\n2.5 1 2 3\n", "Id X Y Z", "2 nolu satırda hata!\n2.5 1 2 3")]
        [InlineData("1 2 3 0 0 0\n1 2 3 0 256 0\n", "X Y Z Red Green Blue", "2 nolu satırda hata!\n1 2 3 0 256 0")]
        public void StopsAtTheBadRowAndNamesItsLine(string content, string pattern, string error)
        {
            CoordinateReader reader = Read(content, pattern, out bool read);
            Assert.False(read);
            Assert.Equal(error, reader.ErrString);
            Assert.Equal(1, reader.XList[0]);
        }
    }
}
