/*
 * Builds the list-cell template for photo documentation entries: status icons next to a date line,
 * a "für" line, a red error line, and an options button. Each view binds to item properties by
 * name. Tapping the cell plays a press effect and then calls Parent.OnItemAction, and the options
 * button calls Parent.OnItemOption.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using PelbeRen.FotoDoku.DocView;
using PelbeRen.FotoDoku.XmlElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using ObbeNex.ValueConverter;


namespace PelbeRen.FotoDoku.DataTemplates
{
	internal class DataTemplate_FotoDoku
	{
		/// <summary>
		/// One static converter, shared by all cells, turns icon resource names into image sources.
		/// </summary>
		static GetImageSourceFromName Converter = new GetImageSourceFromName();

		public static DataTemplate Create(CFotoDokuMainView Parent)
		{
			// The factory lambda runs once for each created cell, so every cell gets its own
			// views, recognizer and commands.
			DataTemplate Result = new DataTemplate(() =>
			{
				CStackLayout HorzStackLayoutIcons = new CStackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.End,
					Padding = 0
				};
				HorzStackLayoutIcons.Add(

					CreateImage("abbrechen_blueonwhite.png", "IconCancel"),
					CreateImage("Ok_blue.png", "IconOK"),
					CreateImage("aktualisieren_blueonwhite.png", "IconAktualisieren")
				);

				// Dummy-Label erzeugen um den Rahmen automatisch zu bemssen
				CLabel LabelDummyDatum = MFViewCell.CreateTransparentLabel("");
				LabelDummyDatum.LineBreakMode = LineBreakMode.TailTruncation;
				LabelDummyDatum.HorizontalOptions = LayoutOptions.StartAndExpand;
				LabelDummyDatum.SetBinding(Label.TextProperty, "m_ZeileDatum");

				CStackLayout HorzStackLayoutDatum = new CStackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Padding = 0
				};
				HorzStackLayoutDatum.Add(HorzStackLayoutIcons.GetMainView(), LabelDummyDatum);

				// Dummy-Label erzeugen um den Rahmen automatisch zu bemssen
				CLabel LabelDummyFuer = MFViewCell.CreateTransparentLabel("");
				LabelDummyFuer.LineBreakMode = LineBreakMode.TailTruncation;
				LabelDummyFuer.SetBinding(Label.TextProperty, "m_ZeileFuer");


				CLabel LabelFehler = MFViewCell.CreateTransparentLabel("");
				LabelFehler.LineBreakMode = LineBreakMode.WordWrap;
				LabelFehler.TextColor = Colors.Red;
				LabelFehler.SetBinding(Label.TextProperty, "m_ZeileFehler");
				// The error label is visible only while the bound m_ZeileFehlerIsVisible is true.
				LabelFehler.SetBinding(VisualElement.IsVisibleProperty, "m_ZeileFehlerIsVisible");

				CStackLayout DataCell = new CStackLayout
				{
					Orientation = StackOrientation.Vertical,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				DataCell.Add(HorzStackLayoutDatum.GetMainView(), LabelDummyFuer, LabelFehler);


				TapGestureRecognizer TapGestureRecognizer = new TapGestureRecognizer();
				// The "." binding passes the whole bound entry as the command parameter.
				TapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
				TapGestureRecognizer.Command = new Command(async (Item) =>
				{
					await CCommon.ShowPress(DataCell.GetMainView());
					// The as-cast yields null when the parameter is not an entry, and OnItemAction
					// then receives null.
					Parent.OnItemAction(Item as XmlElement_FotoDokuItem);
				});
				DataCell.GetMainView().GestureRecognizers.Add(TapGestureRecognizer);

				MFImageButton OptionButton = CCommon.CreateOptionButton();
				OptionButton.VerticalOptions = LayoutOptions.End;
				OptionButton.HorizontalOptions = LayoutOptions.End;
				OptionButton.SetBinding(MFImageButton.CommandParameterProperty, ".");
				OptionButton.Command = new Command((Item) =>
				{
					// Unlike the tap command, this command ignores parameters that are not
					// entries.
					if (Item is XmlElement_FotoDokuItem)
						Parent.OnItemOption(Item as XmlElement_FotoDokuItem);
				});

				CStackLayout MainStackLayout = new CStackLayout
				{
					Orientation = StackOrientation.Horizontal,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				MainStackLayout.Add(
						DataCell.GetMainView(),
						OptionButton
				);
				return MainStackLayout.GetMainView();
			});
			return Result;
		}

		protected static Image CreateImage_H(string IconResName, string BindingName_IconIsVisible)
		{
			Image Result = CCommon.CreateSmallImageForListView();
			Result.Source = Converter.GetImageSource(IconResName);
			Result.SetBinding(VisualElement.IsVisibleProperty, BindingName_IconIsVisible);
			return Result;
		}

		protected static Image CreateImage(string IconResName, string BindingNameMainName)
		{
			// Builds the visibility binding name from the icon name; for example, "IconOK" becomes
			// "m_IsIconOKVisible".
			return CreateImage_H(IconResName, $"m_Is{BindingNameMainName}Visible");
		}
	}
}
