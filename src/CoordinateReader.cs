/*
 * Reads a delimited text file of points into parallel lists of X, Y, Z, radius, id and colour
 * values, one entry per accepted row. The caller builds a reader with the path, the delimiter
 * characters, a space-separated column pattern and a rounding precision, then calls ReadFile.
 * Afterwards it reads the public lists or, on a false result, ErrString. ReadFile passes each line
 * to ParseRow, which skips comment and blank lines and checks the column count against both the
 * allowed counts and the pattern. ParseRow then appends rounded values to the lists.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace QuasaVia
{
    /// <summary>
    /// Results build up in public lists that nothing here clears, so calling ReadFile a second time
    /// appends to the values from the first call.
    /// </summary>
    public class CoordinateReader
    {
        string FilePath;
        string[] Comments = new string[] { ";", "/"};
        public bool HasError = false;
        string Delimeter;
        string CoordPattern;
        int Presicion; 

        /// <summary>
        /// The pattern is fixed for the reader, so every accepted row takes the same branch. For
        /// each named pattern, XList, YList, ZList and IdList grow together, RList fills only for
        /// radius patterns, and RgbList fills only for the six-column colour patterns.
        /// </summary>
        public List<double> XList = new List<double>();
        public List<double> YList = new List<double>();
        public List<double> ZList = new List<double>();
        public List<double> RList = new List<double>();
        public List<int> IdList = new List<int>();
        public List<Color> RgbList = new List<Color>();

        /// <summary>
        /// Set by ParseRow when a row fails, holding either the 1-based line number with the raw
        /// row or a pattern-mismatch message.
        /// </summary>
        public string ErrString = "";

        /// <summary>
        /// Presicion is the number of decimals passed to Math.Round. It must lie between 0 and 15,
        /// or every rounding call throws and the row is reported as an error.
        /// </summary>
        public CoordinateReader(string FilePath, string Delimeter, string CoordPattern, int Presicion)
        {
            this.FilePath = FilePath;
            this.Delimeter = Delimeter;
            this.CoordPattern = CoordPattern;
            this.Presicion = Presicion;
        }

        public bool ReadFile()
        {
            // ReadAllLines throws if the file is missing or unreadable, and that exception is not
            // caught here, so it reaches the caller.
            string[] lines = System.IO.File.ReadAllLines(FilePath, System.Text.Encoding.Default);
            for (int i = 0; i < lines.Length; i++)
            {
                // The first row that fails ends the read with false, and the rows before it stay
                // in the lists.
                if (!ParseRow(i, lines[i]))
                    return false;
            }
            return true;
        }

        private bool ParseRow(int index, string row)
        {
            // Lines starting with ';' or '/' are comments and count as successfully parsed, but
            // leading whitespace stops the match.
            if (row.StartsWith(";") || row.StartsWith("/"))
                return true;

            // Each character of Delimeter is its own separator, and empty pieces are dropped, so
            // with ", " the row "10,  20" gives the two tokens "10" and "20".
            string[] CoordArr = row.Split(Delimeter.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            var dataCount = CoordArr.Length;
            
            // A blank line, or one made only of separators, has no tokens and is skipped.
            if (dataCount == 0)
                return true;

            // Only two, three, four or six columns are accepted, so a single value, five values or
            // more than six are rejected.
            if ((dataCount < 2) || (dataCount == 5) || (dataCount > 6))
            {
                // The index is zero-based, so the message gives index + 1, the row's line number
                // in the file.
                this.ErrString = (index + 1) + " nolu satırda eksik ya da fazla veri!\n" + row;
                return false;
            }

            // The row must also have exactly as many tokens as the pattern has words, so "Id X Y
            // Z" needs four. This message carries no line number.
            if (dataCount != GetPatternRowDataCount(CoordPattern))
            {
                this.ErrString = "Şablon ve dosya satır sayısı farklı!";
                return false;
            }

            try
            {
                switch (dataCount)
                {
                    case 2:
                        if (CoordPattern == "X Y")
                        {
                            XList.Add(Math.Round(Convert.ToDouble(CoordArr[0]), Presicion));
                            YList.Add(Math.Round(Convert.ToDouble(CoordArr[1]), Presicion));
                        }
                        else if (CoordPattern == "Y X")
                        {
                            YList.Add(Math.Round(Convert.ToDouble(CoordArr[0]), Presicion));
                            XList.Add(Math.Round(Convert.ToDouble(CoordArr[1]), Presicion));
                        }
                        // Two-column rows carry no id or height, so the id is the 1-based line
                        // number and Z is 0.
                        IdList.Add(index + 1);
                        ZList.Add(0);
                        break;

                    case 3:
                        if (CoordPattern == "X Y Z")
                        {
                            XList.Add(Math.Round(Convert.ToDouble(CoordArr[0]), Presicion));
                            YList.Add(Math.Round(Convert.ToDouble(CoordArr[1]), Presicion));
                            ZList.Add(Math.Round(Convert.ToDouble(CoordArr[2]), Presicion));
                        }
                        else if (CoordPattern == "Y X Z")
                        {
                            YList.Add(Math.Round(Convert.ToDouble(CoordArr[0]), Presicion));
                            XList.Add(Math.Round(Convert.ToDouble(CoordArr[1]), Presicion));
                            ZList.Add(Math.Round(Convert.ToDouble(CoordArr[2]), Presicion));
                        }
                        else if (CoordPattern == "X Y R")
                        {
                            XList.Add(Math.Round(Convert.ToDouble(CoordArr[0]), Presicion));
                            YList.Add(Math.Round(Convert.ToDouble(CoordArr[1]), Presicion));
                            RList.Add(Math.Round(Convert.ToDouble(CoordArr[2]), Presicion));
                            // Radius patterns have no height, so Z is set to 0 to keep ZList in
                            // step with XList.
                            ZList.Add(0);
                        }
                        else if (CoordPattern == "Y X R")
                        {
                            YList.Add(Math.Round(Convert.ToDouble(CoordArr[0]), Presicion));
                            XList.Add(Math.Round(Convert.ToDouble(CoordArr[1]), Presicion));
                            RList.Add(Math.Round(Convert.ToDouble(CoordArr[2]), Presicion));
                            ZList.Add(0);
                        }
                        // Three-column rows also take the line number as their id.
                        IdList.Add(index + 1);
                        break;

                    case 4:
                        if (CoordPattern == "Id X Y Z")
                        {
                            // Only the "Id ..." patterns read the id from the file, and it must
                            // parse as a 32-bit integer.
                            IdList.Add(Convert.ToInt32(CoordArr[0]));
                            XList.Add(Math.Round(Convert.ToDouble(CoordArr[1]), Presicion));
                            YList.Add(Math.Round(Convert.ToDouble(CoordArr[2]), Presicion));
                            ZList.Add(Math.Round(Convert.ToDouble(CoordArr[3]), Presicion));
                        }
                        else if (CoordPattern == "Id Y X Z")
                        {
                            IdList.Add(Convert.ToInt32(CoordArr[0]));
                            YList.Add(Math.Round(Convert.ToDouble(CoordArr[1]), Presicion));
                            XList.Add(Math.Round(Convert.ToDouble(CoordArr[2]), Presicion));
                            ZList.Add(Math.Round(Convert.ToDouble(CoordArr[3]), Presicion));
                        }
                        else if (CoordPattern == "X Y Z R")
                        {
                            XList.Add(Math.Round(Convert.ToDouble(CoordArr[0]), Presicion));
                            YList.Add(Math.Round(Convert.ToDouble(CoordArr[1]), Presicion));
                            ZList.Add(Math.Round(Convert.ToDouble(CoordArr[2]), Presicion));
                            RList.Add(Math.Round(Convert.ToDouble(CoordArr[3]), Presicion));
                            // Radius patterns fall back to the line number for the id.
                            IdList.Add(index + 1);
                        }
                        else if (CoordPattern == "Y X Z R")
                        {
                            YList.Add(Math.Round(Convert.ToDouble(CoordArr[0]), Presicion));
                            XList.Add(Math.Round(Convert.ToDouble(CoordArr[1]), Presicion));
                            ZList.Add(Math.Round(Convert.ToDouble(CoordArr[2]), Presicion));
                            RList.Add(Math.Round(Convert.ToDouble(CoordArr[3]), Presicion));
                            IdList.Add(index + 1);
                        }
                        break;

                    case 6:
                        if (CoordPattern == "X Y Z Red Green Blue")
                        {
                            XList.Add(Math.Round(Convert.ToDouble(CoordArr[0]), Presicion));
                            YList.Add(Math.Round(Convert.ToDouble(CoordArr[1]), Presicion));
                            ZList.Add(Math.Round(Convert.ToDouble(CoordArr[2]), Presicion));
                        }
                        else if (CoordPattern == "Y X Z Red Green Blue")
                        {
                            YList.Add(Math.Round(Convert.ToDouble(CoordArr[0]), Presicion));
                            XList.Add(Math.Round(Convert.ToDouble(CoordArr[1]), Presicion));
                            ZList.Add(Math.Round(Convert.ToDouble(CoordArr[2]), Presicion));
                        }
                        IdList.Add(index + 1);
                        // Columns four to six are red, green and blue. Color.FromArgb throws for a
                        // value outside 0 to 255, which the catch turns into a row error.
                        RgbList.Add(Color.FromArgb(
                            Convert.ToInt32(CoordArr[3]),
                            Convert.ToInt32(CoordArr[4]),
                            Convert.ToInt32(CoordArr[5])));
                        break;
                }

            }
            catch
            {
                // Any exception from parsing, rounding or colour building lands here and is
                // reported with the 1-based line number and the raw row.
                ErrString = (index + 1) + " nolu satırda hata!\n" + row;
                return false;
            }

            return true;
        }

        private int GetPatternRowDataCount(string pattern)
        {
            // Splits on single spaces without dropping empties, so "X  Y" with two spaces counts
            // as three words.
            return pattern.Split(new string[] { " " }, StringSplitOptions.None).Length;
        }
    }
}
