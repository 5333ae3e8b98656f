/*
 * Holds an axis-aligned rectangle given by minimum and maximum X and Y, together with an id, a
 * sequence number and a border value, and raises PropertyChanged whenever a property setter runs.
 * Result builds these from CSV rows and reads only the four bounds. The overlap, area and
 * intersection methods compare two rectangles using those same bounds.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Validator
{
    public class ShapeModel : INotifyPropertyChanged
    {
        int _id;
        int _squence;
        double _xmin;
        double _ymin;
        double _xmax;
        double _ymax;
        double _border;
        public double Xmin { get { return this._xmin; } set { this._xmin = value; NotifyPropertyChanged(); } }
        public double Ymin { get { return this._ymin; } set { this._ymin = value; NotifyPropertyChanged(); } }
        public double Xmax { get { return this._xmax; } set { this._xmax = value; NotifyPropertyChanged(); } }
        public double Ymax { get { return this._ymax; } set { this._ymax = value; NotifyPropertyChanged(); } }
        public int Id { get { return this._id; } set { this._id = value; NotifyPropertyChanged(); } }
        public int Squence { get { return this._squence; } set { this._squence = value; NotifyPropertyChanged(); } }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the name of the calling property, so each setter reports
        /// itself without passing a string.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public double Border { get { return this._border; } set { this._border = value; NotifyPropertyChanged(); } }
        /// <summary>
        /// Constructors write the backing fields directly, so no PropertyChanged event fires during
        /// construction; this overload sets Id to -1 and Squence to 0.
        /// </summary>
        public ShapeModel(double xmin, double ymin, double xmax, double ymax)
        {
            _id = -1;
            _xmin = xmin;
            _ymin = ymin;
            _xmax = xmax;
            _ymax = ymax;
            _squence = 0;
        }
        public ShapeModel(int id, double xmin, double ymin, double xmax, double ymax)
        {
            _id = id;
            _xmin = xmin;
            _ymin = ymin;
            _xmax = xmax;
            _ymax = ymax;
            _squence = 0;
        }
        public ShapeModel(int id, double xmin, double ymin, double xmax, double ymax, int squence)
        {
            _id = id;
            _xmin = xmin;
            _ymin = ymin;
            _xmax = xmax;
            _ymax = ymax;
            _squence = squence;
        }
        public ShapeModel GetObject
        {
            get { return this; }
        }
        public override string ToString()
        {
            // Writes the bounds in constructor order Xmin, Ymin, Xmax, Ymax, formatted with the
            // current culture.
            return this.Xmin + "," + this.Ymin + "," + this.Xmax + "," + this.Ymax;
        }
        #region Area Calculation 
        /// <summary>
        /// Uses strict comparisons, so rectangles that only touch along an edge or at a corner
        /// count as overlapping.
        /// </summary>
        public bool IsOverlap(ShapeModel rectangle)
        {
            if (this.Xmin > rectangle.Xmax || rectangle.Xmin > this.Xmax)
            {
                return false;
            }
            if (this.Ymin > rectangle.Ymax || rectangle.Ymin > this.Ymax)
            {
                return false;
            }
            return true;
        }
        // Returns Area of two intersecting rectangles. 
        public double GetArea(ShapeModel rec1)
        {
            double left = Math.Max(this.Xmin, rec1.Xmin);
            double right = Math.Min(this.Xmax, rec1.Xmax);
            double top = Math.Max(this.Ymin, rec1.Ymin);
            double bottom = Math.Min(this.Ymax, rec1.Ymax);
            // Negative spans are clamped to 0, so disjoint rectangles give 0; for (0,0,4,4) and
            // (2,1,6,3) the overlap is 2 by 2, area 4.
            return Math.Max(0, right - left) * Math.Max(0, bottom - top);
        }
        /// <summary>
        /// Returns the overlap rectangle with Id -2, or null when IsOverlap is false; rectangles
        /// that only touch give a rectangle of zero width or height.
        /// </summary>
        public ShapeModel GetIntersectedBoundry(ShapeModel rec1)
        {
            if (this.IsOverlap(rec1))
            {
                double left = Math.Max(this.Xmin, rec1.Xmin);
                double right = Math.Min(this.Xmax, rec1.Xmax);
                double top = Math.Max(this.Ymin, rec1.Ymin);
                double bottom = Math.Min(this.Ymax, rec1.Ymax);
                return new ShapeModel(-2, left, top, right, bottom);
            }
            return null;
        }
        #endregion
    }
}
