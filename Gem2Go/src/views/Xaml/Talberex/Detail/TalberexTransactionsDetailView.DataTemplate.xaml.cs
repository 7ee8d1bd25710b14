/*
 * Builds the data template that draws one access-card transaction as a rounded card. Each time the
 * template is instantiated, its factory lambda creates a new outer frame holding a two-column
 * grid. The grid stacks a status banner, the booking number and time, a nested grid with product,
 * quantity, unit price and total, and then terminal, community and card number. Value labels bind
 * by property name against the item in their BindingContext, so the same template serves every
 * TransactionsData item. Text colours follow dynamic resources, while the card background is read
 * once for each instance.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Gem2Go.Contracts.Models.Api.AccessControl.Transactions;
using Gem2Go.Contracts.ViewModels.Talberex.Detail;

namespace Gem2Go.views.Xaml.Talberex.Detail
{
    public partial class TalberexTransactionsDetailView: MasterDetailView
    {
        /// <summary>
        /// Returns a template that builds no views until it is instantiated. Each instantiation
        /// runs the lambda below and produces a separate view tree.
        /// </summary>
        private DataTemplate LoadDataTemplate()
        {
            // All controls are created inside the factory, so every item gets its own instances; a
            // view can have only one parent, so they cannot be shared between items.
            return new DataTemplate(() =>
            {
                // The background is read through the resource indexer and cast to Color at
                // creation time, so unlike the SetDynamicResource colours below, it does not
                // follow later changes to that resource.
                var frame = new Frame { HasShadow = false, CornerRadius = 5, BackgroundColor = (Color)Application.Current.Resources["TalberexLightBlue"] };

                // LoadData Grid
                var btn = new Grid();
                // Star widths 1 and 1.5 split the width 2:3, so 400 units give captions 160 and
                // values 240.
                btn.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                btn.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.5, GridUnitType.Star) });
                // Rows 0 to 6 are filled below, in this order: status, booking number, booking
                // time, item frame, terminal, community and card number. Each Auto row takes the
                // height of its tallest child.
                btn.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                btn.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                btn.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                btn.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                btn.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                btn.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                btn.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                btn.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // The status banner spans both columns of row 0, so it runs across the full card
                // width.
                var cstatus = new Frame { HasShadow = false, CornerRadius = 5, Padding = new Thickness(5), Margin = new Thickness(0, 5, 0, 0) };
                Grid.SetColumn(cstatus, 0);
                Grid.SetColumnSpan(cstatus, 2);
                Grid.SetRow(cstatus, 0);
                // The binding has no explicit source, so it resolves StatusColor on the
                // BindingContext, which is the transaction item that the template is showing.
                cstatus.SetBinding(
                    VisualElement.BackgroundColorProperty,
                    new Binding(nameof(TransactionsData.StatusColor))
                );

                var txSt = new TextLabel { FontAttributes = FontAttributes.Bold, TorreviaFontSize = 24 };
                // A dynamic resource reference keeps the text colour tied to the "White" key, so
                // it updates if that resource is replaced.
                txSt.SetDynamicResource(Label.TextColorProperty, "White");
                txSt.SetBinding(Label.TextProperty, new Binding(nameof(TransactionsData.Status)));

                cstatus.Content = txSt;

                var textBuchungsnummer = new TextLabel { Text = $"Buchungsnummer: ", TorreviaFontSize = 24 };
                Grid.SetRow(textBuchungsnummer, 1);
                Grid.SetColumn(textBuchungsnummer, 0);
                textBuchungsnummer.SetDynamicResource(Label.TextColorProperty, "White");

                var cBuchungsNummer = new TextLabel { TorreviaFontSize = 24 };
                Grid.SetRow(cBuchungsNummer, 1);
                Grid.SetColumn(cBuchungsNummer, 1);
                cBuchungsNummer.SetDynamicResource(Label.TextColorProperty, "White");
                cBuchungsNummer.SetBinding(Label.TextProperty, new Binding(nameof(TransactionsData.Id)));

                var textBuchungszeit = new TextLabel { Text = $"Buchungszeit: ", TorreviaFontSize = 24 };
                Grid.SetRow(textBuchungszeit, 2);
                Grid.SetColumn(textBuchungszeit, 0);
                textBuchungszeit.SetDynamicResource(Label.TextColorProperty, "White");
                var cBuchungszeit = new TextLabel { TorreviaFontSize = 24 };
                Grid.SetRow(cBuchungszeit, 2);
                Grid.SetColumn(cBuchungszeit, 1);
                cBuchungszeit.SetDynamicResource(Label.TextColorProperty, "White");
                // Both placeholders read the same value, index 0, so one DateTime gives the date
                // as day.month.year, then the literal "um", then the time to the second.
                cBuchungszeit.SetBinding(Label.TextProperty, new Binding(nameof(TransactionsData.DateTime), stringFormat: "{0:dd.MM.yyyy} um {0:HH:mm:ss}"));

                // Subgrid
                var itemGrid = new Grid();

                // ItemGrid
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // Two equal star columns share whatever width the Auto price column leaves. For
                // example, 300 units with an 80-unit price column give 110 each to product and
                // quantity.
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // The Auto column is as wide as its widest child: the price header, the unit
                // price, the divider or the total value.
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var product = new TextLabel { Text = "Produkt", FontAttributes = FontAttributes.Bold, TorreviaFontSize = 24 };
                Grid.SetColumn(product, 0);
                Grid.SetRow(product, 0);
                product.SetDynamicResource(Label.TextColorProperty, "ColorBlack");
                var quantity = new TextLabel { Text = "Menge", FontAttributes = FontAttributes.Bold, TorreviaFontSize = 24 };
                Grid.SetColumn(quantity, 1);
                Grid.SetRow(quantity, 0);
                quantity.SetDynamicResource(Label.TextColorProperty, "ColorBlack");
                var price = new TextLabel { Text = "Preis(EH)", FontAttributes = FontAttributes.Bold, TorreviaFontSize = 24, HorizontalTextAlignment = TextAlignment.End };
                Grid.SetColumn(price, 2);
                Grid.SetRow(price, 0);
                price.SetDynamicResource(Label.TextColorProperty, "ColorBlack");

                var productName = new TextLabel { FontAttributes = FontAttributes.Italic, TorreviaFontSize = 24 };
                Grid.SetColumn(productName, 0);
                Grid.SetRow(productName, 1);
                productName.SetDynamicResource(Label.TextColorProperty, "ColorBlack");
                productName.SetBinding(Label.TextProperty, new Binding(nameof(TransactionsData.ProductName)));
                var quantityWithUnit = new TextLabel { FontAttributes = FontAttributes.Italic, TorreviaFontSize = 24 };
                Grid.SetColumn(quantityWithUnit, 1);
                Grid.SetRow(quantityWithUnit, 1);
                quantityWithUnit.SetDynamicResource(Label.TextColorProperty, "ColorBlack");
                quantityWithUnit.SetBinding(Label.TextProperty, new Binding(nameof(TransactionsData.QuantityWithUnit)));
                var priceWithUnit = new TextLabel { TorreviaFontSize = 24, FontAttributes = FontAttributes.Italic, HorizontalTextAlignment = TextAlignment.End };
                Grid.SetColumn(priceWithUnit, 2);
                Grid.SetRow(priceWithUnit, 1);
                priceWithUnit.SetDynamicResource(Label.TextColorProperty, "ColorBlack");
                priceWithUnit.SetBinding(Label.TextProperty, new Binding(nameof(TransactionsData.PriceUnit)));

                var divider = new BoxView { HorizontalOptions = LayoutOptions.FillAndExpand, HeightRequest = 2 };
                // The divider sits only under the price column in row 2, drawing a 2-unit line
                // between the unit price and the total. A column span of 1 is the default.
                Grid.SetColumn(divider, 2);
                Grid.SetColumnSpan(divider, 1);
                Grid.SetRow(divider, 2);
                divider.SetDynamicResource(BoxView.ColorProperty, "ColorBlack");

                var totalPrice = new TextLabel { Text = "Gesamtpreis: ", TorreviaFontSize = 24, FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.End };
                // The total caption spans the product and quantity columns and is right-aligned,
                // so it ends next to the total value in column 2.
                Grid.SetColumn(totalPrice, 0);
                Grid.SetColumnSpan(totalPrice, 2);
                Grid.SetRow(totalPrice, 3);
                totalPrice.SetDynamicResource(Label.TextColorProperty, "ColorBlack");
                var totalPriceWithUnit = new TextLabel { TorreviaFontSize = 24, FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.End };
                Grid.SetColumn(totalPriceWithUnit, 2);
                Grid.SetRow(totalPriceWithUnit, 3);
                totalPriceWithUnit.SetDynamicResource(Label.TextColorProperty, "ColorBlack");
                totalPriceWithUnit.SetBinding(Label.TextProperty, new Binding(nameof(TransactionsData.PriceTotalUnit)));
                
                // Add Items
                itemGrid.Children.Add(product);
                itemGrid.Children.Add(quantity);
                itemGrid.Children.Add(price);
                itemGrid.Children.Add(productName);
                itemGrid.Children.Add(quantityWithUnit);
                itemGrid.Children.Add(priceWithUnit);
                itemGrid.Children.Add(divider);
                itemGrid.Children.Add(totalPrice);
                itemGrid.Children.Add(totalPriceWithUnit);

                // The item grid is wrapped in its own frame so that it gets the separate
                // ColorBackgroundEven background and padding inside the outer card.
                var itemFrame = new Frame { HasShadow = false, CornerRadius = 5, Padding = new Thickness(5), Margin = new Thickness(0, 5, 0, 0), Content = itemGrid };
                Grid.SetColumn(itemFrame, 0);
                Grid.SetColumnSpan(itemFrame, 2);
                // Row 3 of the outer grid, spanning both columns, so the item block uses the full
                // card width.
                Grid.SetRow(itemFrame, 3);
                itemFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "ColorBackgroundEven");

                // Subgrid End

                var textTerminal = new TextLabel { Text = "Terminal: ", TorreviaFontSize = 18 };
                Grid.SetRow(textTerminal, 4);
                Grid.SetColumn(textTerminal, 0);
                textTerminal.SetDynamicResource(Label.TextColorProperty, "White");

                var cTerminal = new TextLabel { TorreviaFontSize = 18 };
                Grid.SetRow(cTerminal, 4);
                Grid.SetColumn(cTerminal, 1);
                cTerminal.SetDynamicResource(Label.TextColorProperty, "White");
                // A dotted path reads Name from the nested Terminal object. If Terminal is null,
                // the path cannot resolve and the label gets no text.
                cTerminal.SetBinding(Label.TextProperty, new Binding(nameof(TransactionsData.Terminal) + ".Name"));

                var textCommunity = new TextLabel { Text = "Gemeinde: ", TorreviaFontSize = 18 };
                Grid.SetRow(textCommunity, 5);
                Grid.SetColumn(textCommunity, 0);
                textCommunity.SetDynamicResource(Label.TextColorProperty, "White");

                var cCommunity = new TextLabel { TorreviaFontSize = 18 };
                Grid.SetRow(cCommunity, 5);
                Grid.SetColumn(cCommunity, 1);
                cCommunity.SetDynamicResource(Label.TextColorProperty, "White");
                cCommunity.SetBinding(Label.TextProperty, new Binding(nameof(TransactionsData.CommunityName)));

                var textCardNumber = new TextLabel { Text = "Kartennummer: ", TorreviaFontSize = 24 };
                Grid.SetRow(textCardNumber, 6);
                Grid.SetColumn(textCardNumber, 0);
                textCardNumber.SetDynamicResource(Label.TextColorProperty, "White");

                var cCardNumber = new TextLabel { TorreviaFontSize = 24 };
                Grid.SetRow(cCardNumber, 6);
                Grid.SetColumn(cCardNumber, 1);
                cCardNumber.SetDynamicResource(Label.TextColorProperty, "White");
                cCardNumber.SetBinding(Label.TextProperty, new Binding(nameof(TransactionsData.CardNumber)));

                // The row and column were already set as attached properties before each child is
                // added here; the grid reads them at layout time.
                btn.Children.Add(cstatus);
                btn.Children.Add(textBuchungsnummer);
                btn.Children.Add(cBuchungsNummer);
                btn.Children.Add(textBuchungszeit);
                btn.Children.Add(cBuchungszeit);
                btn.Children.Add(itemFrame);
                btn.Children.Add(textTerminal);
                btn.Children.Add(cTerminal);
                btn.Children.Add(textCommunity);
                btn.Children.Add(cCommunity);
                btn.Children.Add(textCardNumber);
                btn.Children.Add(cCardNumber);

                // The outer frame, which is new for each instantiation, becomes the view that the
                // template hands back for the item.
                frame.Content = btn;

                // return
                return frame;
            });
        }
    }
}
