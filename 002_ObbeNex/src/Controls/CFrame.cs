/*
 * A Border with write-only properties that map frame-style settings onto the Border's stroke and
 * shape.
 */
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls;

namespace ObbeNex.Controls
{
    public class CFrame : Microsoft.Maui.Controls.Border
    {
        public Microsoft.Maui.Graphics.Color BorderColor
        {
            set
            {
                this.Stroke = value;
            }
        }

        public int CornerRadius
        {
            set
            {
                // Each assignment replaces the stroke shape with a new rounded rectangle using the
                // given radius on all corners.
                this.StrokeShape = new RoundRectangle
                {
                    CornerRadius = value
                };
            }
        }

        public bool HasShadow;
    }
}
