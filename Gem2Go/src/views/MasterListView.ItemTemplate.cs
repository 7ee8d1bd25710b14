/*
 * Builds the row template used by every list page: one factory, parameterised by whether the row
 * is even or odd, that produces either a bare Grid (when the page uses `collectionvItems`) or a
 * ViewCell wrapping that Grid (for the `lvItems` list view). Column 0 holds an optional picture
 * chosen by `ListPicturesTyp()`, and column 1 holds a stack of title, subtitle and
 * subclass-specific labels. The rest is chosen by runtime type checks on `this`. `this` decides
 * whether the row ends with a push switch, a list arrow or nothing, and which extra labels it
 * gets. Every piece of item data arrives through bindings by property name, so the template only
 * works with items that expose those names.
 */
using System;
using Xamarin.Forms;
using Gem2Go.Contracts;
using FFImageLoading.Forms;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.Shimmer;
using System.Xml.Serialization;
using Syncfusion.ListView.XForms;
using Xamarin.Forms.PancakeView;
using System.Diagnostics;
using ZXing;
using Xamarin.Forms.Maps;
using Plugin.NFC;

namespace Gem2Go.views
{
  public abstract partial class MasterListView : ViewContainer
  {
    /// <summary>
    /// `even` selects the even or odd theme colours for the row background and for the shimmer
    /// placeholder, so callers need one template per parity.
    /// </summary>
    private DataTemplate CreateItemTemplate( bool even )
    {
      // The lambda runs once for each row the list creates. Everything below is therefore rebuilt
      // per row, including the calls to `ListPicturesTyp()` and the registration into
      // `pushSwitchesList`.
      return new DataTemplate(() =>
      {
        Grid itemRow = new Grid
        {
          RowSpacing = 0,
          ColumnSpacing = 0,
        };
        // The background is bound to the theme rather than set once, so it follows theme changes
        // after the row exists.
        itemRow.SetBinding(Grid.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
        // Photo rows get only half the usual left content spacing; for example, a spacing of 20
        // gives 10. Every other image kind, including None, gets the full spacing. The right side
        // always uses the right content spacing.
        itemRow.Padding = new Thickness((ListPicturesTyp() == eListImageTyp.Foto ? LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 2 : LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft)),
          0,
          LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight),
          0);

        // Column 0 is the picture slot and column 1 takes the remaining width for the text. Later
        // code may append further columns to the right.
        itemRow.ColumnDefinitions = new ColumnDefinitionCollection
        {
        new ColumnDefinition
        {
          // None collapses column 0 to width 0. Foto uses the image-with-spacing width. Datum,
          // Ranking and Float use the placeholder width; for Float no view is built below, so the
          // column stays empty but still takes up space.
          Width = (ListPicturesTyp() != eListImageTyp.None ? (ListPicturesTyp() == eListImageTyp.Foto ? LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImageWithSpaceing) : LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImagePlaceholder)) : 0)
        },
        new ColumnDefinition
        {
          Width = GridLength.Star
        },
      };
        // `collectionvItems` being set is what selects the collection-view path, which also
        // decides the return type at the end.
        if (collectionvItems != null)
        {
          itemRow.RowDefinitions = new RowDefinitionCollection
          {
            new RowDefinition
            {
            // With `setRowHeight`, every row has the fixed list-item height; otherwise the row
            // sizes to its content, and a spacer added at the end keeps it from shrinking below
            // that height.
            Height = (collectionvItems.setRowHeight ? LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) : GridLength.Auto)
            },
          };
        }
        else
        {
          // On the list-view path the row starts with a default star-height row. It only switches
          // to Auto on the two platforms given actions, and only when the list view allows uneven
          // rows.
          itemRow.RowDefinitions = new RowDefinitionCollection
          {
            new RowDefinition(),
          };
          // No action is passed for two of the platform slots, so those platforms keep the default
          // row height.
          DeviceExtensions.OnPlatform(
          () =>
          {
            if( lvItems.HasUnevenRows )
            {
              itemRow.RowDefinitions[0].Height = GridLength.Auto;
            }
          },
          null,
          () =>
          {
            if( lvItems.HasUnevenRows )
            {
              itemRow.RowDefinitions[0].Height = GridLength.Auto;
            }
          },
          null
          );
        }
        // The title label is created early because the Verein branch further down places it inside
        // its own horizontal stack instead of directly in the title stack.
        TextLabel LabelTitleListItem = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem, null, false);
        
        // Only one of the three picture branches runs, chosen by the same image kind. A kind with
        // no branch leaves `view` null and adds nothing to column 0.
        if (ListPicturesTyp() != eListImageTyp.None)
        {
          View view = null;
          if  // Vom Veranstaltungskalender (Ausnahme) Date
              ( this.ListPicturesTyp() == MasterListView.eListImageTyp.Datum )
          {
            // The date badge is a one-column, two-row grid with equal star heights: the day on top
            // and the month below.
            Grid kalenderDateGrid = new Grid
            {
              RowSpacing = 0,
              ColumnSpacing = 0,
              ColumnDefinitions = {
                new ColumnDefinition {
                  Width = new GridLength( 1.0, GridUnitType.Star )
                }
              },
              Padding = new Thickness(5.0 * LayoutSettings.reduzeFaktor, 0.0, 0.0, 0.0)
            };
            kalenderDateGrid.RowDefinitions = new RowDefinitionCollection
            {
              new RowDefinition
              {
                Height = GridLength.Star
              },
              new RowDefinition
              {
                Height = GridLength.Star
              }
            };

            // `kaledarDay` and `kalenderMonth` are both the same grid as `kalenderDateGrid`, so
            // both labels end up in one grid, in rows 0 and 1.
            Grid kaledarDay = kalenderDateGrid;
            TextLabel tlLabel1 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListDateItem, null, false);
            // The converter receives "dd" as its parameter, and the binding then applies the
            // string format "{0}.", so the day is followed by a dot.
            tlLabel1.SetBinding(Label.TextProperty, new Binding("DateListViewDate", BindingMode.OneWay, listSourceValueConverter, "dd", "{0}."));
            tlLabel1.HorizontalOptions = LayoutOptions.Center;
            tlLabel1.VerticalOptions = LayoutOptions.End;
            // Anchored to the bottom of the top row, so that together with the month label
            // (anchored to the top of the lower row) the two values sit close to the centre line.
            kaledarDay.Children.Add((View)tlLabel1, 0, 0);

            Grid kalenderMonth = kalenderDateGrid;
            TextLabel tlLabel2 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListDateItem, null, false);
            // Same source property as the day label, but with "MM" as the converter parameter,
            // giving the month followed by a dot.
            tlLabel2.SetBinding(Label.TextProperty, new Binding("DateListViewDate", BindingMode.OneWay, listSourceValueConverter, "MM", "{0}."));
            tlLabel2.HorizontalOptions = LayoutOptions.Center;
            tlLabel2.VerticalOptions = LayoutOptions.Start;
            kalenderMonth.Children.Add((View)tlLabel2, 0, 1);

            ExtendedFrame imageWithFrame = new ExtendedFrame
            {
              Content = (View)kalenderDateGrid,
              BorderWidth = 1,
              BorderRadius = 10,
              VerticalOptions = LayoutOptions.Center,
              HorizontalOptions = LayoutOptions.Center,
              Padding = 0.0,
              BackgroundColor = Color.Transparent,
            };
            imageWithFrame.SetBinding(ExtendedFrame.OutlineColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));
            // Width and height are both 12.5% of the app container width, which makes the badge
            // square; for example, a 400-unit container gives a 50 × 50 frame.
            imageWithFrame.WidthRequest = LayoutSettings.appContainerWidth * 0.125;
            imageWithFrame.HeightRequest = LayoutSettings.appContainerWidth * 0.125;
            view = (View)imageWithFrame;
          }
          else if // Rangliste Ranking
              ( this.ListPicturesTyp() == MasterListView.eListImageTyp.Ranking )
          {
            // Same frame layout as the date badge, but with one star row holding a single centred
            // rank number.
            Grid rankingGrid = new Grid
            {
              RowSpacing = 0,
              ColumnSpacing = 0,
              ColumnDefinitions = {
                new ColumnDefinition {
                  Width = new GridLength( 1.0, GridUnitType.Star )
                }
              },
              Padding = new Thickness(5.0 * LayoutSettings.reduzeFaktor, 0.0, 0.0, 0.0)
            };
            rankingGrid.RowDefinitions = new RowDefinitionCollection
            {
              new RowDefinition
              {
                Height = GridLength.Star
              },
            };
            // The variable name is reused from the date branch; here it refers to the ranking
            // grid.
            Grid kaledarDay = rankingGrid;
            TextLabel tlLabel1 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListRankingItem, null, false);
            // The rank text is taken directly from the item's `Ranking` property, with no
            // converter.
            tlLabel1.SetBinding(Label.TextProperty, "Ranking");
            tlLabel1.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));
            tlLabel1.HorizontalOptions = LayoutOptions.Center;
            tlLabel1.VerticalOptions = LayoutOptions.Center;
            kaledarDay.Children.Add((View)tlLabel1, 0, 0);
            ExtendedFrame imageWithFrame = new ExtendedFrame
            {
              Content = (View)rankingGrid,
              BorderWidth = 2,
              BorderRadius = 10,
              VerticalOptions = LayoutOptions.Center,
              HorizontalOptions = LayoutOptions.Center,
              Padding = 0.0,
            };
            imageWithFrame.SetBinding(ExtendedFrame.OutlineColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));
            imageWithFrame.WidthRequest = LayoutSettings.appContainerWidth * 0.125;
            imageWithFrame.HeightRequest = LayoutSettings.appContainerWidth * 0.125;
            view = (View)imageWithFrame;
          }
          else if // Bild
                    ( ListPicturesTyp() == eListImageTyp.Foto )
          {
            // The photo, a shimmer placeholder and an icon fallback are all stacked in one
            // AbsoluteLayout. Bindings to `HasImage` and `FAHasImage` decide which of them is
            // visible.
            CachedImageFF img = new CachedImageFF();
            img.Aspect = Aspect.AspectFill;
            LayoutSettings.setLayoutImage(img, LayoutSettings.LayoutImage.ListImageWithCorners);
            // The height is reduced by one unit after the layout helper sets it. The shimmer, icon
            // stack and icon font size below all copy or derive from this reduced value, so they
            // must stay after this line.
            img.HeightRequest -= 1.0;

            SfShimmer sfShimmer = new SfShimmer();
            // The shimmer's custom view is a single box filling the cell, coloured with the same
            // even/odd background as the row.
            sfShimmer.CustomView = new Grid
            {
              ColumnDefinitions = {
                new ColumnDefinition {
                  Width = GridLength.Star
                }
              },
              RowDefinitions = {
                new RowDefinition {
                  Height = GridLength.Star
                }
              },
              Children = {
                new BoxView
                {
                  HorizontalOptions = LayoutOptions.FillAndExpand,
                  VerticalOptions = LayoutOptions.FillAndExpand,
                }
              }
            };
            ((Grid)sfShimmer.CustomView).Children[0].SetBinding( BoxView.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>( even == true ? "ColorBackgroundEven" : "ColorBackgroundOdd" ) );
            sfShimmer.SetBinding( SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>( "ColorWhite" ) );
            sfShimmer.SetBinding( SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>( even == true ? "ColorBackgroundEven" : "ColorBackgroundOdd" ) );
            // Copying the image's requested size makes the placeholder occupy exactly the area the
            // photo will fill.
            sfShimmer.WidthRequest = img.WidthRequest;
            sfShimmer.HeightRequest = img.HeightRequest;

            AbsoluteLayout imageLayout = new AbsoluteLayout();
            imageLayout.Children.Add( sfShimmer );
            imageLayout.Children.Add( img );

            FontAwesomeIconTextLabel faImageIcon = LayoutSettings.getFontAwesomeIconsLabel( LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidListIcon, null );
            // The `Item` binding is attached only when a load finishes, and the shimmer is then
            // switched off. The switch-off is posted to the main thread because it changes UI
            // properties from an event handler.
            img.AfterLoading += new CachedImageFF.AfterLoadingEvent( ( object sender, System.EventArgs ev ) =>
            {
              img.SetBinding( CachedImageFF.ItemProperty, "Item" );
              Device.BeginInvokeOnMainThread( () =>
              {
                sfShimmer.IsActive = false;
                sfShimmer.IsVisible = false;
              } );
            } );
            AutomationProperties.SetIsInAccessibleTree( img, false );
            // The shimmer animates and shows only while the item reports `HasImage`, and the load
            // handler above turns it off.
            sfShimmer.SetBinding( SfShimmer.IsActiveProperty, "HasImage" );
            // The image URL comes from the item's `Image` property through `imageSrcConverter`
            // into the control's cache-URL property, not its ordinary source.
            img.SetBinding( CachedImageFF.CacheUrlSource, "Image", BindingMode.OneWay, imageSrcConverter );
            img.SetBinding( CachedImageFF.IsVisibleProperty, "HasImage" );
            sfShimmer.SetBinding( CachedImageFF.IsVisibleProperty, "HasImage" );
            faImageIcon.Padding = new Thickness( 5.0 * LayoutSettings.reduzeFaktor, 5.0 * LayoutSettings.reduzeFaktor, 5.0 * LayoutSettings.reduzeFaktor, 5.0 * LayoutSettings.reduzeFaktor );
            // The icon font size is half the image height, so the glyph scales with the picture
            // slot.
            faImageIcon.CustomFontSize = img.HeightRequest / 2.0;
            faImageIcon.SetBinding( TextLabel.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>( "ColorListArrow" ) );
            faImageIcon.VerticalOptions = LayoutOptions.CenterAndExpand;
            faImageIcon.HorizontalOptions = LayoutOptions.CenterAndExpand;
            faImageIcon.VerticalTextAlignment = TextAlignment.Center;
            faImageIcon.HorizontalTextAlignment = TextAlignment.Center;
            faImageIcon.SetBinding( TextLabel.TextProperty, "FAImage" );
            faImageIcon.SetBinding( TextLabel.IsVisibleProperty, "FAHasImage" );
            AutomationProperties.SetIsInAccessibleTree( faImageIcon, false );

            // The icon sits in its own stack sized like the image. The stack's visibility is bound
            // to `FAHasImage`, so the icon fallback appears or hides independently of the photo.
            StackLayout imageStack = new StackLayout
            {
              Spacing = 0,
            };
            imageStack.WidthRequest = img.WidthRequest;
            imageStack.HeightRequest = img.HeightRequest;
            imageStack.VerticalOptions = LayoutOptions.FillAndExpand;
            imageStack.HorizontalOptions = LayoutOptions.FillAndExpand;
            imageStack.SetBinding( StackLayout.IsVisibleProperty, "FAHasImage" );
            imageStack.Children.Add( faImageIcon );
            imageLayout.Children.Add( imageStack );

            // Only the yellow-pages list adds the association badge. It is hidden by default,
            // shown when the item's `IsVerein` is true, and sized to a quarter of the image
            // height.
            if // GB? -> Vereinsymbol addieren .
               ( this is gelbeseiteListView )
            {
              Image imgAssoziation = new Image
              {
                IsVisible = false,
                HeightRequest = img.HeightRequest / 4.0,
                Source = ImageSource.FromFile( DeviceExtensions.OnPlatform( "vmSign.png", "vmSign.png", "Assets/vmSign.png" ) )
              };
              AutomationProperties.SetIsInAccessibleTree( imgAssoziation, false );
              imgAssoziation.SetBinding( Image.IsVisibleProperty, "IsVerein" );
              // With only X proportional, an X of 1 puts the badge at the right edge of the
              // layout, while the -1 width and height let it size itself. Y stays an absolute
              // value.
              AbsoluteLayout.SetLayoutBounds( imgAssoziation, new Rectangle( 1, -1, -1, -1 ) );
              AbsoluteLayout.SetLayoutFlags( imgAssoziation, AbsoluteLayoutFlags.XProportional );
              imageLayout.Children.Add( imgAssoziation );
            }
            // The pancake panel rounds the corners and clips the stacked image layers to them,
            // with no visible border or shadow.
            TorreviaPancake imagePanel = new TorreviaPancake
            {
              Border = new TorreviaBorder { Color = Color.Transparent, Thickness = 0 },
              CornerRadius = 5.0 * LayoutSettings.reduzeFaktor,
              Padding = 0.0,
              Content = imageLayout,
              HasShadow = false,
              IsClippedToBounds = true
            };
            view = imagePanel;
          }
          if  // Layout ?
              ( view != null )
          {
            // Y proportional 0.5 centres the picture vertically in its cell, while X 0 keeps it at
            // the left. The size of -1 lets the view keep its own requested size.
            AbsoluteLayout.SetLayoutBounds( view, new Rectangle( 0.0, 0.5, -1.0, -1.0 ) );
            AbsoluteLayout.SetLayoutFlags( view, AbsoluteLayoutFlags.YProportional );
            itemRow.Children.Add( new AbsoluteLayout
            {
              Children = {
                view
              }
            }, 0, 0);
          }
        }
        // `CenterAndExpand` centres the text stack vertically in column 1, whatever the row
        // height.
        StackLayout titleStack = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
        LabelTitleListItem.SetBinding(Label.TextProperty, "Title");
        // These four list types show full titles over several lines; all others cut long titles
        // with an ellipsis at the end.
        if (this is amtstafelSolnorenListView || this is amtstafelListView || this is amtswegeListView || this is faqListView)
        {
          LabelTitleListItem.LineBreakMode = LineBreakMode.WordWrap; ;
        }
        else
        {
          LabelTitleListItem.LineBreakMode = LineBreakMode.TailTruncation;
        }
        if (this is snRankingListView)
        {
          // Ranking lists colour the title per item, through `OwnerTextColor`.
          LabelTitleListItem.SetBinding(Label.TextColorProperty, "OwnerTextColor");
        }
        // The star before the title is used only when the list has no pictures. With pictures, the
        // association badge on the image covers the same `IsVerein` case.
        if (this is gelbeseiteListView && ListPicturesTyp() == eListImageTyp.None && ((gelbeseiteListView)this).hasVerein)
        {
          StackLayout titleNameStack = new StackLayout();
          titleNameStack.Orientation = StackOrientation.Horizontal;
          TextLabel LabelVereinTitleListItem = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem, null, false);
          LabelVereinTitleListItem.CustomFont = TextLabel.FontStyle.FontAwesomeLight;
          LabelVereinTitleListItem.Text = FontAwesome.FAStar;
          // On iOS the star glyph is also centred vertically.
          if (Device.RuntimePlatform == Device.iOS)
          {
            LabelVereinTitleListItem.VerticalTextAlignment = TextAlignment.Center;
          }
          LabelVereinTitleListItem.SetBinding(TextLabel.IsVisibleProperty, "IsVerein");
          titleNameStack.Children.Add(LabelVereinTitleListItem);
          titleNameStack.Children.Add(LabelTitleListItem);
          titleStack.Children.Add(titleNameStack);    // Titel zufügen.
        }
        else
        {
          titleStack.Children.Add(LabelTitleListItem);    // Titel zufügen.
        }
        // Subtitle, provider name and their visibility bindings exist only when the page reports
        // having subtitles.
        if (ListHasSubtitle())      // Subtitle?
        {
          TextLabel subTitleStack = LayoutSettings.getLayoutLabel( LayoutSettings.LabelLayout.LabelListSubItem, null, false );
          if // Personalien
             ( this is personListView )
          {
            // Person lists wrap the subtitle only when the app runs as one of the two SOLNOREN
            // variants.
            if ( App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNOREN || App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNORENShell )
            {
              subTitleStack.LineBreakMode = LineBreakMode.WordWrap;
            }
          }
          subTitleStack.SetBinding(Label.TextProperty, "SubTitle");
          subTitleStack.SetBinding(TextLabel.IsVisibleProperty, "SubTitleVisible");
          titleStack.Children.Add(subTitleStack);   // Subtitle zufügen.
          // The provider name line is added only for real-estate lists, and only inside the
          // subtitle case.
          if (this is immobilienListView) // Provider zufügen.
          {
            TextLabel providerStack = LayoutSettings.getLayoutLabel( LayoutSettings.LabelLayout.LabelListSubItem, null, false );
            providerStack.SetBinding( Label.TextProperty, "ProviderName" );
            titleStack.Children.Add( providerStack );
          }
        }
        // The yellow-pages and municipal-business lists both add a two-column grid, shown only
        // when `SubVisible` is true, with the opening text right-aligned in column 1. Only the
        // yellow-pages grid also shows the distance in column 0.
        if // GB: Eintragungen (Firmen) / gbesei.
           ( this is gelbeseiteListView )
        {
          Grid gbSubItemGrid = new Grid
          {
            ColumnDefinitions = {
              new ColumnDefinition(),
              new ColumnDefinition(),
            },
            VerticalOptions = LayoutOptions.CenterAndExpand,
          };
          TextLabel DistanceStackLayout = LayoutSettings.getLayoutLabel( LayoutSettings.LabelLayout.LabelListSubItem, null, false );
          DistanceStackLayout.SetBinding( Label.TextProperty, "Distance" );
          gbSubItemGrid.Children.Add( DistanceStackLayout, 0, 0 );
          TextLabel osStackLayout = LayoutSettings.getLayoutLabel( LayoutSettings.LabelLayout.LabelListSubItem, null, false );
          osStackLayout.SetBinding( Label.TextColorProperty, "OpenColor" );
          osStackLayout.SetBinding( Label.TextProperty, "Oeffnungstext" );
          osStackLayout.HorizontalTextAlignment = TextAlignment.End;
          gbSubItemGrid.SetBinding( Grid.IsVisibleProperty, "SubVisible" );
          gbSubItemGrid.Children.Add( osStackLayout, 1, 0 );
          // The yellow-pages list shows either product categories or branches above the
          // distance/opening grid, never both, depending on the page's `hasProduktKategorien`
          // flag.
          if // GB: ProduktKategorien
            ( ((gelbeseiteListView)this).hasProduktKategorien )
          {
            TextLabel produktKategorienStack = LayoutSettings.getLayoutLabel( LayoutSettings.LabelLayout.LabelListSubItem, null , false );
            produktKategorienStack.LineBreakMode = LineBreakMode.TailTruncation;
            produktKategorienStack.SetBinding( Label.TextProperty, "ProduktKategorien" );
            produktKategorienStack.SetBinding( Label.IsVisibleProperty, "ProduktKategorienVisible" );
            titleStack.Children.Add( produktKategorienStack ); // ProduktKategorien zugefuegt.
            titleStack.Children.Add( gbSubItemGrid );           // gbSubItemGrid zugefuegt.
          }
          else
          {
            TextLabel branchenStack = LayoutSettings.getLayoutLabel( LayoutSettings.LabelLayout.LabelListSubItem, null , false );
            branchenStack.LineBreakMode = LineBreakMode.TailTruncation;
            branchenStack.SetBinding( Label.TextProperty, "Branchen" );
            branchenStack.SetBinding( Label.IsVisibleProperty, "BranchenVisible" );
            titleStack.Children.Add( branchenStack );          // Branchen zugefuegt.
            titleStack.Children.Add( gbSubItemGrid );           // gbSubItemGrid zugefuegt.
          }
          // For yellow-pages rows, the item also controls the spacing between lines of the text
          // stack.
          titleStack.SetBinding( StackLayout.SpacingProperty, "Spacing" );
        }
        else if  // GemeindeBetriebe
                 ( this is gemeindebetriebListView )
        {
          Grid gbSubItemGrid = new Grid
          {
            ColumnDefinitions = {
              new ColumnDefinition(),
              new ColumnDefinition(),
            },
            VerticalOptions = LayoutOptions.CenterAndExpand
          };
          // Column 0 stays empty here, so the opening text lines up with the yellow-pages layout.
          TextLabel osStackLayout = LayoutSettings.getLayoutLabel( LayoutSettings.LabelLayout.LabelListSubItem, null, false );
          osStackLayout.SetBinding( Label.TextColorProperty, "OpenColor" );
          osStackLayout.SetBinding( Label.TextProperty, "Oeffnungstext" );
          osStackLayout.HorizontalTextAlignment = TextAlignment.End;
          gbSubItemGrid.SetBinding( Grid.IsVisibleProperty, "SubVisible" );
          gbSubItemGrid.Children.Add( osStackLayout, 1, 0 );
          titleStack.Children.Add( gbSubItemGrid );           // gbSubItemGrid zugefuegt.
        }
        // Event-calendar rows outside kiosk mode get a push switch instead of the arrow. With a
        // non-zero kiosk number, calendar rows fall through to the arrow branch.
        if  // Veranstaltungskalender? -> Switch und kein rechter Listen Pfeil!
            ( this is kalenderListView && App.KioskGnr == 0 )
        {
          PushSwitch pushSwitch = new PushSwitch();
          pushSwitch.SetBinding( PushSwitch.ItemProperty, "Item" );
          pushSwitch.SetBinding( PushSwitch.IsSwitchOnProperty, "PushSwitchStatus" );
          pushSwitch.OnSwitchStatusChanged += SwitchStatusChange;
          // The switch goes into a new Auto column. Its index is `Count - 1` after the add; for
          // example, it becomes 2 when the row had the picture and text columns.
          itemRow.ColumnDefinitions.Add( new ColumnDefinition { Width = GridLength.Auto } );
          itemRow.Children.Add( pushSwitch, itemRow.ColumnDefinitions.Count - 1, 0 );
          // Every created row adds its switch to the page's shared `pushSwitchesList`, so the list
          // grows with each row that gets built.
          this.pushSwitchesList.Add( pushSwitch );
          itemRow.ForceLayout();
        }
        else
        if( !( this is snRankingListView ) && !(this is gemeindekartePermissionsListView) && !(this is gemeindekarteHistoryListView) )
        {
          AddArrowToList(itemRow);
        }
        // The italic municipality name is always added last in the text stack. Its visibility is
        // left entirely to the item's `GemeindeNameVisible`.
        TextLabel GemeindeNameStackLayout = LayoutSettings.getLayoutLabel( LayoutSettings.LabelLayout.LabelListSubItemItalic, null, false );
        GemeindeNameStackLayout.SetBinding( Label.TextProperty, "GemeindeName" );
        GemeindeNameStackLayout.SetBinding( Label.IsVisibleProperty, "GemeindeNameVisible" );
        titleStack.Children.Add( GemeindeNameStackLayout );
        // The text stack is placed only after all its children are added, always in column 1.
        itemRow.Children.Add( titleStack, 1, 0 );
        if (collectionvItems != null)
        {
          // An Auto-height row could shrink below the list-item height. A one-unit column with a
          // transparent box of that height keeps the row at least that tall.
          if (!collectionvItems.setRowHeight)
          {
            itemRow.ColumnDefinitions.Add(new ColumnDefinition { Width = 1 });
            BoxView bw = new BoxView
            {
              BackgroundColor = Color.Transparent,
              HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem)
            };
            // The spacer goes into the column just appended, which comes after any switch or arrow
            // columns added earlier.
            itemRow.Children.Add(bw, itemRow.ColumnDefinitions.Count - 1, 0);
          }
          // The collection-view path returns the Grid itself, while the list-view path must wrap
          // it in a ViewCell, because a list view's template has to produce cells.
          return itemRow;
        }
        else
        {
          ViewCell viewCell = new ViewCell
          {
            View = itemRow
          };
          return viewCell;
        }
      });
    }
  }
}
