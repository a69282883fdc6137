/*
 * A Label subclass with a constructor that sets the text directly.
 */
using Microsoft.Maui.Controls;
using ObbeNex.Base;

namespace ObbeNex.Controls
{
    public class CLabel : Label
    {
        public CLabel()
        {
        }

        public CLabel(string _Text)
        {
            Text = _Text;
        }

        /// <summary>
        /// A private redeclaration that only forwards to the base FontAttributes.
        /// </summary>
        new Microsoft.Maui.Controls.FontAttributes FontAttributes
        {
            get
            {
                return base.FontAttributes;
            }
            set
            {
                base.FontAttributes = value;
            }
        }
    }
}
