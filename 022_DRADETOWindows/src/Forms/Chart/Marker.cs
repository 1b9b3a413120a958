using System.Drawing;

namespace DRADETO.Windows.Forms.Chart
{
    /// <summary>
    /// A marked point of a chart: its time (x, in seconds), its value (y), how and in which colour
    /// it is drawn.
    /// </summary>
    public class Marker
    {
        public Marker(double time, double value, MarkerStyle style, Color color)
        {
            Time = time;
            Value = value;
            Style = style;
            Color = color;
        }

        public double Time { get; private set; }

        public double Value { get; private set; }

        public MarkerStyle Style { get; private set; }

        public Color Color { get; private set; }
    }
}
