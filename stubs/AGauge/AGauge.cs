/*
 * Stand-in for AGauge, an outside dial gauge control (namespace System.Windows.Forms). Draws its
 * base arc, major, inter and minor scale lines, scale numbers and needle with GDI+ from the
 * properties the program sets. The scale runs from MinValue to 400 with a major line every 50.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace System.Windows.Forms
{
    /// <summary>
    /// Value clamps what it is given to the range from MinValue to 400 and repaints. OnPaint turns
    /// values into angles from BaseArcStart, at BaseArcSweep degrees per range. With the defaults,
    /// MinValue -100 gives a range of 500 and 10 major steps. Each step then spans 270 × 50 / 500 =
    /// 27 degrees, so the 11 major lines run from 135 to 405 degrees. The nine minor ticks split
    /// each step into tenths, and the fifth tick is drawn as the inter line.
    /// </summary>
    public enum AGaugeNeedleColor { Gray, Red, Green, Blue, Yellow, Violet, Magenta }

    public enum NeedleType { Advance, Simple }

    public class AGauge : Control
    {
        private const float MaxValue = 400f, MajorStep = 50f;
        private float value;

        public AGauge() { DoubleBuffered = true; }

        public Color BaseArcColor { get; set; } = Color.Gray;
        public int BaseArcRadius { get; set; } = 80;
        public int BaseArcStart { get; set; } = 135;
        public int BaseArcSweep { get; set; } = 270;
        public int BaseArcWidth { get; set; } = 2;
        public Point Center { get; set; } = new Point(100, 100);
        public float MinValue { get; set; } = -100f;
        public AGaugeNeedleColor NeedleColor1 { get; set; }
        public Color NeedleColor2 { get; set; } = Color.DimGray;
        public int NeedleRadius { get; set; } = 80;
        public NeedleType NeedleType { get; set; }
        public int NeedleWidth { get; set; } = 2;
        public Color ScaleLinesInterColor { get; set; } = Color.Red;
        public int ScaleLinesInterInnerRadius { get; set; } = 73;
        public int ScaleLinesInterOuterRadius { get; set; } = 80;
        public int ScaleLinesInterWidth { get; set; } = 1;
        public Color ScaleLinesMajorColor { get; set; } = Color.Black;
        public int ScaleLinesMajorInnerRadius { get; set; } = 70;
        public int ScaleLinesMajorOuterRadius { get; set; } = 80;
        public int ScaleLinesMajorWidth { get; set; } = 2;
        public Color ScaleLinesMinorColor { get; set; } = Color.Gray;
        public int ScaleLinesMinorInnerRadius { get; set; } = 75;
        public int ScaleLinesMinorOuterRadius { get; set; } = 80;
        public int ScaleLinesMinorTicks { get; set; } = 9;
        public int ScaleLinesMinorWidth { get; set; } = 1;
        public Color ScaleNumbersColor { get; set; } = Color.Black;
        public string ScaleNumbersFormat { get; set; }
        public int ScaleNumbersRadius { get; set; } = 95;
        public int ScaleNumbersRotation { get; set; }
        public int ScaleNumbersStartScaleLine { get; set; }
        public int ScaleNumbersStepScaleLines { get; set; } = 1;

        public float Value
        {
            get { return value; }
            set { this.value = Math.Min(Math.Max(value, MinValue), MaxValue); Invalidate(); }
        }

        private PointF At(float angle, float radius)
        {
            double a = angle * Math.PI / 180;
            return new PointF(Center.X + (float)(radius * Math.Cos(a)), Center.Y + (float)(radius * Math.Sin(a)));
        }

        private void Line(Graphics g, Color c, int width, float angle, int inner, int outer)
        {
            using (var pen = new Pen(c, width)) g.DrawLine(pen, At(angle, inner), At(angle, outer));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            if (BaseArcRadius > 0)
                using (var pen = new Pen(BaseArcColor, BaseArcWidth))
                    g.DrawArc(pen, Center.X - BaseArcRadius, Center.Y - BaseArcRadius, 2 * BaseArcRadius, 2 * BaseArcRadius, BaseArcStart, BaseArcSweep);
            float range = MaxValue - MinValue;
            int majors = (int)(range / MajorStep);
            float majorAngle = BaseArcSweep * MajorStep / range;
            int ticks = Math.Max(ScaleLinesMinorTicks, 0);
            for (int i = 0; i <= majors; i++)
            {
                float angle = BaseArcStart + i * majorAngle;
                Line(g, ScaleLinesMajorColor, ScaleLinesMajorWidth, angle, ScaleLinesMajorInnerRadius, ScaleLinesMajorOuterRadius);
                if (i < majors)
                    for (int t = 1; t <= ticks; t++)
                    {
                        float a = angle + t * majorAngle / (ticks + 1);
                        if (ticks % 2 == 1 && t == (ticks + 1) / 2)
                            Line(g, ScaleLinesInterColor, ScaleLinesInterWidth, a, ScaleLinesInterInnerRadius, ScaleLinesInterOuterRadius);
                        else
                            Line(g, ScaleLinesMinorColor, ScaleLinesMinorWidth, a, ScaleLinesMinorInnerRadius, ScaleLinesMinorOuterRadius);
                    }
                int step = Math.Max(ScaleNumbersStepScaleLines, 1);
                if (i >= ScaleNumbersStartScaleLine && (i - ScaleNumbersStartScaleLine) % step == 0)
                {
                    string text = (MinValue + i * MajorStep).ToString(ScaleNumbersFormat);
                    SizeF size = g.MeasureString(text, Font);
                    PointF p = At(angle, ScaleNumbersRadius);
                    var state = g.Save();
                    g.TranslateTransform(p.X, p.Y);
                    if (ScaleNumbersRotation != 0) g.RotateTransform(ScaleNumbersRotation + angle + 90);
                    using (var brush = new SolidBrush(ScaleNumbersColor))
                        g.DrawString(text, Font, brush, -size.Width / 2, -size.Height / 2);
                    g.Restore(state);
                }
            }
            float needle = BaseArcStart + (value - MinValue) * BaseArcSweep / range;
            using (var pen = new Pen(Color.FromName(NeedleColor1.ToString()), NeedleWidth))
            {
                if (NeedleType == NeedleType.Advance) pen.EndCap = LineCap.Triangle;
                g.DrawLine(pen, Center, At(needle, NeedleRadius));
            }
            using (var brush = new SolidBrush(NeedleColor2))
                g.FillEllipse(brush, Center.X - NeedleWidth * 2, Center.Y - NeedleWidth * 2, NeedleWidth * 4, NeedleWidth * 4);
        }
    }
}
