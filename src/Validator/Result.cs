/*
 * Measures how well main fields and sub fields cover care areas by rasterizing each set of
 * rectangles into its own half-transparent bitmap and counting pixels. StudentResult loads three
 * CSV files with LoadFields, sizes one canvas from the main fields, draws each set with GetImage,
 * compares the layers through GetArea and GetUnScannedArea, and composites them into a picture
 * with SaveImage. Within one call all bitmaps share the same origin and size, so pixel (w, h)
 * means the same point in every layer. BaseLine repeats the calculation over a fixed directory
 * list, and BaseValue returns a constant table.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;

namespace Validator
{
    public class Result
    {

        /// <summary>
        /// Paints every shape of one set onto a new canvas, shifted by (x, y) so that point (x, y)
        /// lands on pixel (0, 0); a shape with Xmin 105 drawn with x = 100 starts at column 5.
        /// Canvas size and shape positions are truncated to int while shape widths and heights are
        /// rounded up, and anything outside the canvas is clipped.
        /// </summary>
        static Bitmap GetImage(double x, double y, double width, double height, ObservableCollection<ShapeModel> field, Brush color)
        {
            // A new Bitmap starts fully transparent, so pixels not covered by any shape never
            // match a brush color.
            Bitmap image = new Bitmap((int)width, (int)height);
            Graphics graphics = Graphics.FromImage(image);
            foreach (ShapeModel shape in field)
            {
                // With the default source-over blending, a pixel painted by two overlapping shapes
                // of this set ends with a higher alpha than the brush color, so the exact-match
                // counts in GetArea and GetUnScannedArea do not treat it as that color.
                graphics.FillRectangle(color, (int)(shape.Xmin - x), (int)(shape.Ymin - y), (int)Math.Ceiling(shape.Xmax - shape.Xmin), (int)Math.Ceiling(shape.Ymax - shape.Ymin));
            }
            graphics.Dispose();
            return image;
        }
        /// <summary>
        /// Returns a new bitmap of the same size with the source drawn at the origin, so later
        /// drawing on the copy leaves the source bitmap untouched.
        /// </summary>
        static Bitmap DeepCopy(Bitmap source)
        {
            Bitmap dest = new Bitmap(source.Width, source.Height);
            using (Graphics g = Graphics.FromImage(dest))
                g.DrawImage(source, 0, 0);
            return dest;
        }
        /// <summary>
        /// Counts pixels that still hold exactly `color` after `second` is drawn over `first`.
        /// These are care-area pixels the second image did not paint over.
        /// </summary>
        static int GetUnScannedArea(Bitmap first, Bitmap second, Color color)
        {
            // Works on a copy so the caller's care-area image stays unchanged; StudentResult
            // passes the same care-area bitmap to two calls in a row.
            first = DeepCopy(first);
            Graphics graphics = Graphics.FromImage(first);
            // Drawing a half-transparent field color over a green pixel blends the two, so only
            // green pixels under transparent parts of second keep the exact brush color.
            graphics.DrawImage(second, 0, 0);
            int sum = 0;
            for (int h = 0; h < first.Height; h++)
            {
                for (int w = 0; w < first.Width; w++)
                {

                    if (color == first.GetPixel(w, h))
                    {
                        sum++;
                    }
                }
            }
            graphics.Dispose();
            first.Dispose();
            return sum;
        }
        /// <summary>
        /// Counts pixels whose color equals color exactly, row by row; StudentResult uses it for
        /// the care-area and sub-field sizes in pixels. GetPixel reads one pixel per call, so the
        /// cost grows with width times height.
        /// </summary>
        static int GetArea(Bitmap first, Color color)
        {
            int sum = 0;
            for (int h = 0; h < first.Height; h++)
            {
                for (int w = 0; w < first.Width; w++)
                {
                    if (color == first.GetPixel(w, h))
                    {
                        sum++;
                    }
                }
            }
            return sum;
        }
        /// <summary>
        /// Appends one rectangle per usable line of a comma-separated file; a missing file leaves
        /// fields unchanged. Column 0 is ignored and columns 1 to 4 are read as Xmin, Xmax, Ymin,
        /// Ymax, hence the constructor order 1, 3, 2, 4: the line "0,10,20,5,15" gives Xmin 10,
        /// Ymin 5, Xmax 20, Ymax 15.
        /// </summary>
        static void LoadFields(string fileName, ObservableCollection<ShapeModel> fields)
        {

            if (File.Exists(fileName))
            {
                using (StreamReader sr = File.OpenText(fileName))
                {
                    string s = null;
                    while ((s = sr.ReadLine()) != null)
                    {
                        try
                        {
                            string[] arr = s.Split(',');
                            // Lines with fewer than five fields, such as blank lines, are skipped
                            // without any message.
                            if (arr.Length < 5)
                            {
                                continue;
                            }
                            fields.Add(new ShapeModel(Convert.ToDouble(arr[1], CultureInfo.InvariantCulture), Convert.ToDouble(arr[3], CultureInfo.InvariantCulture), Convert.ToDouble(arr[2], CultureInfo.InvariantCulture), Convert.ToDouble(arr[4], CultureInfo.InvariantCulture)));
                        }
                        catch (Exception es)
                        {
                            // A line that fails to parse, such as a text header, is printed with
                            // the file name and skipped, and reading goes on with the next line.
                            Console.WriteLine(fileName + "," + es);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Stacks the layers in array order on a fresh canvas, so later layers blend over earlier
        /// ones. It saves the result as Result.png in the current working directory; each call
        /// replaces the previous file, so after a batch only the last dataset's picture remains.
        /// </summary>
        static void SaveImage(double width, double height, Bitmap[] images)
        {
            Bitmap result = new Bitmap((int)width, (int)height);
            Graphics graphics = Graphics.FromImage(result);
            foreach (Bitmap layer in images)
            {
                graphics.DrawImage(layer, 0, 0);
            }
            result.Save("Result.png");
            graphics.Dispose();
            result.Dispose();
        }
        /// <summary>
        /// Returns five values in the order main-field coverage %, sub-field coverage %, extra scan
        /// %, main-field count and sub-field count, matching the columns ConsolidateResult writes;
        /// when the main-field file is empty or missing, all five stay 0.
        /// </summary>
        public static double[] StudentResult(string CareAreas_path, string MainField_path, string Subfield_path)
        {
            double[] result = new double[5];
            ObservableCollection<ShapeModel> areas = new ObservableCollection<ShapeModel>();
            ObservableCollection<ShapeModel> mainField = new ObservableCollection<ShapeModel>();
            ObservableCollection<ShapeModel> subField = new ObservableCollection<ShapeModel>();
            LoadFields(CareAreas_path, areas);
            LoadFields(MainField_path, mainField);
            LoadFields(Subfield_path, subField);

            // The canvas origin is the first main field's Xmin and Ymin and its far corner the
            // last main field's Xmax and Ymax. It covers every field only when the rows list the
            // top-left field first and the bottom-right one last; e.g. first (0,0,…) and last
            // (…,50,40) give a 50 by 40 canvas.
            if (mainField.Count != 0)
            {
                double x = mainField[0].Xmin;
                double y = mainField[0].Ymin;
                double width = mainField[mainField.Count - 1].Xmax - mainField[0].Xmin;
                double height = mainField[mainField.Count - 1].Ymax - mainField[0].Ymin;
                // Each set gets its own color at alpha 128; the pixel counts below match against
                // these exact brush colors, so the brushes must stay the same ones used for
                // drawing.
                SolidBrush blueSolidBrush = new SolidBrush(Color.FromArgb(128, 0, 0, 255));
                SolidBrush greenSolidBrush = new SolidBrush(Color.FromArgb(128, 0, 255, 0));
                SolidBrush redSolidBrush = new SolidBrush(Color.FromArgb(128, 255, 0, 0));
                Bitmap careAreaImage = GetImage(x, y, width, height, areas, greenSolidBrush);
                Bitmap mainFieldImage = GetImage(x, y, width, height, mainField, redSolidBrush);
                Bitmap subFieldImage = GetImage(x, y, width, height, subField, blueSolidBrush);
                int CareArea = GetArea(careAreaImage, greenSolidBrush.Color);
                int subFieldArea = GetArea(subFieldImage, blueSolidBrush.Color);
                int UnScannedArea = GetUnScannedArea(careAreaImage, mainFieldImage, greenSolidBrush.Color);
                int UnSubfieldArea = GetUnScannedArea(careAreaImage, subFieldImage, greenSolidBrush.Color);
                Console.WriteLine(UnScannedArea);
                Console.WriteLine(UnSubfieldArea);
                // Worked example: CareArea 1000 pixels and UnScannedArea 50 give (1000 - 50) /
                // 1000 * 100 = 95 percent; the sub-field coverage below follows the same formula.
                double MainFieldCoverage = (double)(CareArea - UnScannedArea) / CareArea * 100;
                double SubfieldCoverage = (double)(CareArea - UnSubfieldArea) / CareArea * 100;
                // SaveImage still reads the three bitmaps, so they are disposed only after it
                // runs.
                SaveImage(width, height, new Bitmap[] { careAreaImage, mainFieldImage, subFieldImage });
                careAreaImage.Dispose();
                mainFieldImage.Dispose();
                subFieldImage.Dispose();
                blueSolidBrush.Dispose();
                greenSolidBrush.Dispose();
                redSolidBrush.Dispose();
                String consolelog = "";
                consolelog += "Care area Covered by Main Field%: " + MainFieldCoverage + "\n";
                consolelog += "Care area Covered by Sub Field%: " + SubfieldCoverage + "\n";
                // Extra scan compares total sub-field pixels with the care area: 1200 sub-field
                // pixels over 1000 care pixels gives 20. A smaller sub-field area gives a negative
                // value, which is clamped to 0 before it is stored.
                double ExtraScan = (double)(subFieldArea - CareArea) / CareArea * 100;
                consolelog += "Extra scanned area%: " + ExtraScan + "\n";
                if (ExtraScan < 0) { ExtraScan = 0; }
                consolelog += "Main Field count: " + mainField.Count + "\n";
                consolelog += "Sub Field count: " + subField.Count + "\n";
                result[0] = MainFieldCoverage;
                result[1] = SubfieldCoverage;
                result[2] = ExtraScan;
                result[3] = mainField.Count;
                result[4] = subField.Count;
            }
            
            return result;
        }
        /// <summary>
        /// Runs the same calculation as StudentResult over a fixed list of directories with
        /// different CSV file names. It writes one row per directory that has main fields: index,
        /// main coverage, sub coverage, extra scan and the two counts.
        /// </summary>
        static void BaseLine()
        {
            string[] writeLines = new string[9];
            string[] dirs = {
                @"D:\Desktop\MELVATEC\DataSet -with output\1st",
                 @"D:\Desktop\MELVATEC\DataSet -with output\2nd",
                  @"D:\Desktop\MELVATEC\DataSet -with output\3rd",
                   @"D:\Desktop\MELVATEC\DataSet -with output\4th",
                    @"D:\Desktop\MELVATEC\DataSet -with output\5th",
                     @"D:\Desktop\MELVATEC\DataSet -with output\6th",
                @"D:\Desktop\MELVATEC\DataSet -with output\7th",
                 @"D:\Desktop\MELVATEC\DataSet -with output\8th"
};
            string[] csvFiles = { "CareAreas.csv", "DieFields.csv", "DieSites.csv" };
            int i = 0;
            foreach (string dir in dirs)
            {

                ObservableCollection<ShapeModel> areas = new ObservableCollection<ShapeModel>();
                ObservableCollection<ShapeModel> mainField = new ObservableCollection<ShapeModel>();
                ObservableCollection<ShapeModel> subField = new ObservableCollection<ShapeModel>();
                LoadFields(Path.Combine(dir, csvFiles[0]), areas);
                LoadFields(Path.Combine(dir, csvFiles[1]), mainField);
                LoadFields(Path.Combine(dir, csvFiles[2]), subField);

                if (mainField.Count != 0)
                {
                    double x = mainField[0].Xmin;
                    double y = mainField[0].Ymin;
                    double width = mainField[mainField.Count - 1].Xmax - mainField[0].Xmin;
                    double height = mainField[mainField.Count - 1].Ymax - mainField[0].Ymin;
                    SolidBrush blueSolidBrush = new SolidBrush(Color.FromArgb(128, 0, 0, 255));
                    SolidBrush greenSolidBrush = new SolidBrush(Color.FromArgb(128, 0, 255, 0));
                    SolidBrush redSolidBrush = new SolidBrush(Color.FromArgb(128, 255, 0, 0));
                    Bitmap careAreaImage = GetImage(x, y, width, height, areas, greenSolidBrush);
                    Bitmap mainFieldImage = GetImage(x, y, width, height, mainField, redSolidBrush);
                    Bitmap subFieldImage = GetImage(x, y, width, height, subField, blueSolidBrush);
                    int CareArea = GetArea(careAreaImage, greenSolidBrush.Color);
                    int subFieldArea = GetArea(subFieldImage, blueSolidBrush.Color);
                    int UnScannedArea = GetUnScannedArea(careAreaImage, mainFieldImage, greenSolidBrush.Color);
                    int UnSubfieldArea = GetUnScannedArea(careAreaImage, subFieldImage, greenSolidBrush.Color);
                    Console.WriteLine(UnScannedArea);
                    Console.WriteLine(UnSubfieldArea);
                    double MainFieldCoverage = (double)(CareArea - UnScannedArea) / CareArea * 100;
                    double SubfieldCoverage = (double)(CareArea - UnSubfieldArea) / CareArea * 100;
                    SaveImage(width, height, new Bitmap[] { careAreaImage, mainFieldImage, subFieldImage });
                    careAreaImage.Dispose();
                    mainFieldImage.Dispose();
                    subFieldImage.Dispose();
                    blueSolidBrush.Dispose();
                    greenSolidBrush.Dispose();
                    redSolidBrush.Dispose();
                    String consolelog = "";
                    consolelog += "Care area Covered by Main Field%: " + MainFieldCoverage + "\n";
                    consolelog += "Care area Covered by Sub Field%: " + SubfieldCoverage + "\n";
                    double ExtraScan = (double)(subFieldArea - CareArea) / CareArea * 100;
                    consolelog += "Extra scanned area%: " + ExtraScan + "\n";
                    if (ExtraScan < 0) { ExtraScan = 0; }
                    consolelog += "Main Field count: " + mainField.Count + "\n";
                    consolelog += "Sub Field count: " + subField.Count + "\n";
                    writeLines[i] = $"{i + 1},{MainFieldCoverage},{SubfieldCoverage},{ExtraScan},{mainField.Count},{subField.Count}";
                    Console.WriteLine(writeLines[i]);
                    // The row index only advances for directories that had main fields, so row
                    // numbers count processed datasets rather than list positions.
                    i++;
                }
            }
            System.IO.File.WriteAllLines(@"D:\Desktop\MELVATEC\DataSet -with output\baseline.csv", writeLines);
        }
        /// <summary>
        /// Returns eight fixed rows of six values each, with the same column count and leading
        /// 1-to-8 index as the rows BaseLine writes.
        /// </summary>
        static double[][] BaseValue()
        {
            double[][] baseValues = new double[8][];
            baseValues[0] = new double[] { 1, 100, 100, 0, 169, 169 * 400 };
            baseValues[1] = new double[] { 2, 100, 100, 125, 32, 242 };
            baseValues[2] = new double[] { 3, 100, 100, 0, 529, 529 * 358 };
            baseValues[3] = new double[] { 4, 100, 100, 0, 529, 180406 };
            baseValues[4] = new double[] { 5, 100, 100, 0, 729, 729 * 100 };
            baseValues[5] = new double[] { 6, 100, 100, 0, 4, 4 * 184.5 };
            baseValues[6] = new double[] { 7, 100, 100, 0, 1418, 168702 };
            baseValues[7] = new double[] { 8, 100, 100, 0, 54, 7089 };
            return baseValues;
        }
    }
}
