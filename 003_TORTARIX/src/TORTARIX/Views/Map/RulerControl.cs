using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace TORTARIX.Views.Map
{
    /// <summary>
    /// Draws a ruler of the map into the canvas it is given: a mark and a label at each major interval,
    /// smaller marks between them, and tells its listener where each major mark stands.
    /// </summary>
    public class RulerControl
    {
        #region Enums

        public enum OrientationType
        {
            Horizontal,
            Vertical
        }

        public enum RulerAlignmentType
        {
            Left,
            Right
        }

        public enum ScaleModeType
        {
            CmAnd10mmMajorIntervals
        }

        #endregion

        #region Fields

        private readonly Canvas _canvas;

        #endregion

        #region Events

        /// <summary>
        /// Occurs for each major mark drawn, with its position in pixels from the start of the ruler.
        /// </summary>
        public event DrawMajorIntervalMarkingLineHandler DrawMajorIntervalMarkingLineEvent;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a ruler that draws into the canvas.
        /// </summary>
        public RulerControl(Canvas canvas)
        {
            _canvas = canvas;
            Divisions = 10;
            DivisionMarkFactor = 5;
            MiddleMarkFactor = 3;
            ZoomFactor = 1;
        }

        #endregion

        #region Properties

        public OrientationType Orientation { get; set; }

        public RulerAlignmentType RulerAlignment { get; set; }

        public ScaleModeType ScaleMode { get; set; }

        /// <summary>
        /// Gets or sets the map value at the start of the ruler, in map units.
        /// </summary>
        public double StartValue { get; set; }

        /// <summary>
        /// Gets or sets the pixels per map unit.
        /// </summary>
        public float UnitPixelValue { get; set; }

        /// <summary>
        /// Gets or sets the map units between two major marks.
        /// </summary>
        public float MajorInterval { get; set; }

        /// <summary>
        /// Gets or sets the number of small marks in a major interval.
        /// </summary>
        public int Divisions { get; set; }

        /// <summary>
        /// Gets or sets how much shorter than a major mark a small mark is.
        /// </summary>
        public int DivisionMarkFactor { get; set; }

        /// <summary>
        /// Gets or sets how much shorter than a major mark the middle mark is.
        /// </summary>
        public int MiddleMarkFactor { get; set; }

        public double ZoomFactor { get; set; }

        public double ScaleHeight { get; set; }

        public double ScaleWidth { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Clears the ruler.
        /// </summary>
        public void InitScale()
        {
            _canvas.Children.Clear();
        }

        /// <summary>
        /// Draws the ruler again from its properties.
        /// </summary>
        public void DrawControl()
        {
            InitScale();
            if (UnitPixelValue <= 0 || MajorInterval <= 0)
            {
                return;
            }

            double length = Orientation == OrientationType.Horizontal ? ScaleWidth : ScaleHeight;
            double thickness = Orientation == OrientationType.Horizontal ? ScaleHeight : ScaleWidth;
            double majorPixels = MajorInterval * UnitPixelValue * ZoomFactor;
            double firstMajorValue = Math.Ceiling(StartValue / MajorInterval) * MajorInterval;
            double firstMajorPixel = (firstMajorValue - StartValue) * UnitPixelValue * ZoomFactor;
            int divisions = Math.Max(Divisions, 1);

            for (int majorIndex = -1; firstMajorPixel + majorIndex * majorPixels <= length; majorIndex++)
            {
                double majorPixel = firstMajorPixel + majorIndex * majorPixels;
                for (int division = 1; division < divisions; division++)
                {
                    double markPixel = majorPixel + division * majorPixels / divisions;
                    if (markPixel >= 0 && markPixel <= length)
                    {
                        double factor = division * 2 == divisions ? MiddleMarkFactor : DivisionMarkFactor;
                        DrawMark(markPixel, thickness / Math.Max(factor, 1));
                    }
                }

                if (majorPixel < 0)
                {
                    continue;
                }

                DrawMark(majorPixel, thickness);
                DrawLabel(majorPixel, firstMajorValue + majorIndex * MajorInterval);

                if (DrawMajorIntervalMarkingLineEvent != null)
                {
                    DrawMajorIntervalMarkingLineEvent(this, majorPixel);
                }
            }
        }

        private void DrawMark(double position, double markLength)
        {
            Line mark = new Line { Stroke = Brushes.Black, StrokeThickness = 1 };
            double thickness = Orientation == OrientationType.Horizontal ? ScaleHeight : ScaleWidth;
            double from = RulerAlignment == RulerAlignmentType.Right ? thickness - markLength : 0;
            if (Orientation == OrientationType.Horizontal)
            {
                mark.X1 = mark.X2 = position;
                mark.Y1 = from;
                mark.Y2 = from + markLength;
            }
            else
            {
                mark.Y1 = mark.Y2 = position;
                mark.X1 = from;
                mark.X2 = from + markLength;
            }

            _canvas.Children.Add(mark);
        }

        private void DrawLabel(double position, double value)
        {
            TextBlock label = new TextBlock
            {
                Text = Math.Round(value, 2).ToString(CultureInfo.CurrentCulture),
                FontSize = 9
            };

            if (Orientation == OrientationType.Horizontal)
            {
                Canvas.SetLeft(label, position + 2);
                Canvas.SetTop(label, 0);
            }
            else
            {
                label.LayoutTransform = new RotateTransform(-90);
                Canvas.SetLeft(label, 0);
                Canvas.SetTop(label, position + 2);
            }

            _canvas.Children.Add(label);
        }

        #endregion
    }
}
