using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using ObbeNex.Controls;
using ObbeNex.Base;
using ObbeNex.DocView;

namespace ObbeNex.AssistentBase
{
}
