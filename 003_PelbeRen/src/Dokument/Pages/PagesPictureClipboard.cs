using PelbeRen.Kunden.XMLElement;
using PelbeRen.Base;
using Microsoft.Maui.Controls;
using PelbeRen.Dokument.XMLElement;
using ObbeNex;
using ObbeNex.Base;
using PelbeRen.Pages;
using ObbeNex.Pages;
using ObbeNex.DocView;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using SkiaSharp.Views.Maui.Controls;
using PelbeRen.Dokument.DocView;
using ObbeNex.Controls;
using ObbeNex.XMLHelper;
using ObbeNex.AcrIOReplacement;
using PelbeRen.Dokument.Base;

namespace PelbeRen.Dokument.Pages
{
}
