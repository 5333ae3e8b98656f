using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;

namespace Validator
{
    /// <summary>
    /// Measures coverage by rasterising the rectangles at one pixel per unit and counting pixels of
    /// an exact ARGB colour.
    /// </summary>
    public class Result
    {

        /// <summary>
        /// Shifts every rectangle so (x, y) becomes pixel (0, 0). The bitmap size is truncated to
        /// int while rectangle sizes are rounded up, so a 2.3-wide field is drawn 3 pixels wide.
        /// Parts outside the bitmap are clipped.
        /// </summary>
        static Bitmap GetImage(double x, double y, double width, double height, ObservableCollection<ShapeModel> field, Brush color)
        {
            Bitmap img1 = new Bitmap((int)width, (int)height);
            Graphics newGraphics1 = Graphics.FromImage(img1);
            foreach (ShapeModel site in field)
            {
                newGraphics1.FillRectangle(color, (int)(site.Xmin - x), (int)(site.Ymin - y), (int)Math.Ceiling(site.Xmax - site.Xmin), (int)Math.Ceiling(site.Ymax - site.Ymin));
            }
            newGraphics1.Dispose();
            return img1;
        }
        static Bitmap deepCopy(Bitmap source)
        {
            Bitmap dest = new Bitmap(source.Width, source.Height);
            using (Graphics g = Graphics.FromImage(dest))
                g.DrawImage(source, 0, 0);
            return dest;
        }
        /// <summary>
        /// Counts pixels that still hold exactly `color` after `secons` is drawn over `first`.
        /// These are care-area pixels the second image did not paint over.
        /// </summary>
        static int GetUnScannedArea(Bitmap first, Bitmap secons, Color color)
        {
            // Draws onto a copy so the caller's care-area bitmap stays unchanged for the next
            // call.
            first = deepCopy(first); 
            Graphics newGraphics1 = Graphics.FromImage(first);
            newGraphics1.DrawImage(secons, 0, 0);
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
            newGraphics1.Dispose();
            first.Dispose();
            return sum;
        }
        /// <summary>
        /// Counts pixels whose ARGB equals `color`. A 128-alpha fill on a blank bitmap stores that
        /// same ARGB value, and that is what makes the match work.
        /// </summary>
        static int GetArea(Bitmap first, Color color)
        {
            first = (Bitmap)first.Clone();
            Graphics newGraphics1 = Graphics.FromImage(first);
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
            newGraphics1.Dispose();
            first.Dispose();
            return sum;
        }
        /// <summary>
        /// Rows are id, xmin, xmax, ymin, ymax. The constructor takes xmin, ymin, xmax, ymax, so
        /// columns 1, 3, 2, 4 are passed in that order.
        /// </summary>
        static void upload(string fileName, bool _isSubField, ObservableCollection<ShapeModel> fields)
        {

            if (File.Exists(fileName))
            {
                using (StreamReader sr = File.OpenText(fileName))
                {
                    string s = null;
                    StringBuilder sb = new StringBuilder();
                    long lineNo = 0;
                    while ((s = sr.ReadLine()) != null)
                    {
                        try
                        {
                            lineNo++;
                            string[] arr = s.Split(',');
                            // Lines with fewer than five fields are skipped silently.
                            if (arr.Length < 5)
                            {
                                continue;
                            }
                            fields.Add(new ShapeModel(Convert.ToDouble(arr[1], CultureInfo.InvariantCulture), Convert.ToDouble(arr[3], CultureInfo.InvariantCulture), Convert.ToDouble(arr[2], CultureInfo.InvariantCulture), Convert.ToDouble(arr[4], CultureInfo.InvariantCulture)));
                        }
                        catch (Exception es)
                        {
                            // A line that fails to parse, such as a header, is logged and reading
                            // carries on with the next line.
                            Console.WriteLine(fileName + "," + es);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Overlays the images in order and saves them as Result.png in the working directory. Each
        /// dataset overwrites the previous file.
        /// </summary>
        static void SaveImage(double width, double height, Bitmap[] image)
        {
            Bitmap img1 = new Bitmap((int)width, (int)height);
            Graphics newGraphics1 = Graphics.FromImage(img1);
            foreach (Bitmap site in image)
            {
                newGraphics1.DrawImage(site, 0, 0);
            }
            string str = "Result.png";
            img1.Save(str);
            newGraphics1.Dispose();
            img1.Dispose();
        }
        /// <summary>
        /// Returns five zeros when no main field is read.
        /// </summary>
        public static double[] StudentResult(string CareAreas_path, string MainField_path, string Subfield_path)
        {
            double[] result = new double[5];
            string[] writeLines = new string[9];
            ObservableCollection<ShapeModel> areas = new ObservableCollection<ShapeModel>();
            ObservableCollection<ShapeModel> mainField = new ObservableCollection<ShapeModel>();
            ObservableCollection<ShapeModel> subField = new ObservableCollection<ShapeModel>();
            upload(CareAreas_path, false, areas);
            upload(MainField_path, false, mainField);
            upload(Subfield_path, false, subField);

            if (mainField.Count != 0)
            {
                string str = "";
                // The bounding box assumes the first main field holds the minimum corner and the
                // last holds the maximum. Rectangles beyond that box are clipped and not counted.
                double x = mainField[0].Xmin;
                double y = mainField[0].Ymin;
                double width = mainField[mainField.Count - 1].Xmax - mainField[0].Xmin;
                double height = mainField[mainField.Count - 1].Ymax - mainField[0].Ymin;
                SolidBrush blueSolidBrush = new SolidBrush(Color.FromArgb(128, 0, 0, 255));
                SolidBrush greenSolidBrush = new SolidBrush(Color.FromArgb(128, 0, 255, 0));
                SolidBrush redSolidBrush = new SolidBrush(Color.FromArgb(128, 255, 0, 0));
                Bitmap img1 = GetImage(x, y, width, height, areas, greenSolidBrush);
                Bitmap img2 = GetImage(x, y, width, height, mainField, redSolidBrush);
                Bitmap img3 = GetImage(x, y, width, height, subField, blueSolidBrush);
                int CareArea = GetArea(img1, greenSolidBrush.Color);
                int subFieldArea = GetArea(img3, blueSolidBrush.Color);
                int UnScannedArea = GetUnScannedArea(img1, img2, greenSolidBrush.Color);
                int UnSubfieldArea = GetUnScannedArea(img1, img3, greenSolidBrush.Color);
                Console.WriteLine(UnScannedArea);
                Console.WriteLine(UnSubfieldArea);
                // Example: CareArea 1000 with 50 pixels left green gives 95. With no care-area
                // pixels this is a double division, which yields NaN and does not throw.
                double Answer = ((double)(CareArea - UnScannedArea) / (double)CareArea) * 100;
                double SubfieldAnswer = ((double)(CareArea - UnSubfieldArea) / (double)CareArea) * 100;
                SaveImage(width, height, new Bitmap[] { img1, img2, img3 });
                img1.Dispose();
                img2.Dispose();
                img3.Dispose();
                blueSolidBrush.Dispose();
                greenSolidBrush.Dispose();
                redSolidBrush.Dispose();
                String consolelog = "";
                consolelog += "Care area Covered by Main Field%: " + Answer + "\n";
                consolelog += "Care area Covered by Sub Field%: " + SubfieldAnswer + "\n";
                // Example: 1250 sub-field pixels against 1000 care-area pixels gives 25. The value
                // is logged before being clamped at 0.
                double ScannedArea = ((double)(subFieldArea - CareArea) / (double)CareArea) * 100;
                consolelog += "Extra scanned area%: " + ScannedArea + "\n";
                if (ScannedArea < 0) { ScannedArea = 0; }
                consolelog += "Main Field count: " + mainField.Count + "\n";
                consolelog += "Sub Field count: " + subField.Count + "\n";
                int mainFieldcount = subField.Count;
                result[0] = Answer;
                result[1] = SubfieldAnswer;
                result[2] = ScannedArea;
                result[3] = mainField.Count;
                result[4] = subField.Count;
            }
            
            return result;
        }
        /// <summary>
        /// Runs the same measurement as StudentResult over a fixed list of folders and different
        /// file names. It writes one line per folder that has main fields.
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
                upload(Path.Combine(dir, csvFiles[0]), false, areas);
                upload(Path.Combine(dir, csvFiles[1]), false, mainField);
                upload(Path.Combine(dir, csvFiles[2]), false, subField);

                if (mainField.Count != 0)
                {
                    string str = "";
                    double x = mainField[0].Xmin;
                    double y = mainField[0].Ymin;
                    double width = mainField[mainField.Count - 1].Xmax - mainField[0].Xmin;
                    double height = mainField[mainField.Count - 1].Ymax - mainField[0].Ymin;
                    SolidBrush blueSolidBrush = new SolidBrush(Color.FromArgb(128, 0, 0, 255));
                    SolidBrush greenSolidBrush = new SolidBrush(Color.FromArgb(128, 0, 255, 0));
                    SolidBrush redSolidBrush = new SolidBrush(Color.FromArgb(128, 255, 0, 0));
                    Bitmap img1 = GetImage(x, y, width, height, areas, greenSolidBrush);
                    Bitmap img2 = GetImage(x, y, width, height, mainField, redSolidBrush);
                    Bitmap img3 = GetImage(x, y, width, height, subField, blueSolidBrush);
                    int CareArea = GetArea(img1, greenSolidBrush.Color);
                    int subFieldArea = GetArea(img3, blueSolidBrush.Color);
                    int UnScannedArea = GetUnScannedArea(img1, img2, greenSolidBrush.Color);
                    int UnSubfieldArea = GetUnScannedArea(img1, img3, greenSolidBrush.Color);
                    Console.WriteLine(UnScannedArea);
                    Console.WriteLine(UnSubfieldArea);
                    double Answer = ((double)(CareArea - UnScannedArea) / (double)CareArea) * 100;
                    double SubfieldAnswer = ((double)(CareArea - UnSubfieldArea) / (double)CareArea) * 100;
                    SaveImage(width, height, new Bitmap[] { img1, img2, img3 });
                    img1.Dispose();
                    img2.Dispose();
                    img3.Dispose();
                    blueSolidBrush.Dispose();
                    greenSolidBrush.Dispose();
                    redSolidBrush.Dispose();
                    String consolelog = "";
                    consolelog += "Care area Covered by Main Field%: " + Answer + "\n";
                    consolelog += "Care area Covered by Sub Field%: " + SubfieldAnswer + "\n";
                    double ScannedArea = ((double)(subFieldArea - CareArea) / (double)CareArea) * 100;
                    consolelog += "Extra scanned area%: " + ScannedArea + "\n";
                    if (ScannedArea < 0) { ScannedArea = 0; }
                    consolelog += "Main Field count: " + mainField.Count + "\n";
                    consolelog += "Sub Field count: " + subField.Count + "\n";
                    int mainFieldcount = subField.Count;
                    // Columns are the dataset index followed by the same five values StudentResult
                    // returns.
                    writeLines[i] = $"{i + 1},{Answer},{SubfieldAnswer},{ScannedArea},{mainField.Count},{subField.Count}";
                    Console.WriteLine(writeLines[i]);
                    i++;
                }
            }
            System.IO.File.WriteAllLines(@"D:\Desktop\MELVATEC\DataSet -with output\baseline.csv", writeLines);
        }
        /// <summary>
        /// Each row holds the dataset number followed by values in StudentResult's result order.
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
