/*
 * Builds the shared pieces of a list page: a full-size filter overlay, deep-link query text,
 * tracking and page titles, and two list cell templates. AddFilter needs alRootLayout to exist
 * already, and it fills the fields slFilter, slFilterContent, slFooterFilter and lblDelFilter. It
 * leaves slFilterContent empty. Its clear action expects controls inside that layout, nested
 * exactly two grids deep, and writes the count of filters still set into lblBadge. The templates
 * build one ViewCell per row, bound by property names such as Title, SubTitle and HasImage, with
 * the row colour chosen by the even flag.
 */
namespace Gem2Go.views
{
    using System;
    using System.Linq;

    using Gem2Go.Contracts.Api;

    using Syncfusion.XForms.Shimmer;

    using Xamarin.Forms;
    using Xamarin.Forms.PancakeView;

    public abstract partial class MasterDetailView : ViewContainer
    {
        #region Filter

        /// <summary>
        /// Builds the filter overlay as a three-row grid (header, scrollable content, footer) and
        /// adds it to alRootLayout. Calling it twice adds a second overlay and replaces the fields,
        /// so the first overlay can no longer be reached from them.
        /// </summary>
        public void AddFilter()
        {
            // The overlay starts hidden and shifted down by twice the app container height, so it
            // sits fully off screen until something resets IsVisible and TranslationY.
            this.slFilter = new StackLayout()
                                {
                                    IsVisible = false,
                                    TranslationY = 2 * LayoutSettings.appContainerHeight
                                };

            // Bound rather than set so the background follows theme changes made through
            // ThemeColor.Instance.
            this.slFilter.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));

            // Rows are Auto, Star, Auto: header and footer take their requested heights and the
            // content row takes all remaining space.
            var gridBabel = new Grid() { RowDefinitions = { new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Star }, new RowDefinition { Height = GridLength.Auto } }, 
                 VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, RowSpacing = 0 };
            var slToolbarFilter = new StackLayout()
                                      {
                                          Spacing = 0,
                                          MinimumHeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar),
                                          HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar),
                                          VerticalOptions = LayoutOptions.FillAndExpand,
                                          BackgroundColor = LayoutSettings.getLayoutColor(LayoutSettings.LayoutColor.ColorDetailBackgroundTitle)
                                      };
            var lblheaderFilter = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderTitle);
            lblheaderFilter.Text = AppResourceTexts.lblFilter;
            lblheaderFilter.VerticalOptions = LayoutOptions.CenterAndExpand;
            lblheaderFilter.VerticalTextAlignment = TextAlignment.Center;

            slToolbarFilter.Children.Add(lblheaderFilter);

            gridBabel.Children.Add(slToolbarFilter, 0, 0);
            // Left empty here. The clear action below only finds controls that are later placed
            // inside it as Grid → Grid → control.
            this.slFilterContent = new StackLayout
                                      {
                                          VerticalOptions = LayoutOptions.FillAndExpand,
                                          HorizontalOptions = LayoutOptions.FillAndExpand,
                                          Padding = new Thickness(0, 0, 0, 0)
                                      };

            // The content goes in a ScrollView so a long list of filters can scroll between the
            // fixed header and footer.
            gridBabel.Children.Add(
                 new ScrollView
                     {
                         VerticalOptions = LayoutOptions.FillAndExpand,
                         HorizontalOptions = LayoutOptions.FillAndExpand,
                         Content = this.slFilterContent
                     },
                 0,
                 1);

            // In kiosk landscape the footer is half a list item tall; otherwise it uses the
            // top/bottom bar height. The same value is used for both the minimum and the requested
            // height.
            this.slFooterFilter = new StackLayout()
                                      {
                                          Spacing = 0,
                                          MinimumHeightRequest = LayoutSettings.isKioskLandscape ? LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) / 2 : LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar),
                                          HeightRequest = LayoutSettings.isKioskLandscape ? LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) / 2 : LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar),
                                          VerticalOptions = LayoutOptions.CenterAndExpand
                                      };
            this.slFooterFilter.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBar"));
            // Column 0 (Auto) holds the clear label and column 1 (Star) holds the apply label.
            // With end alignment in the wider column, apply sits at the right edge.
            var layoutFilter = new Grid() { RowSpacing = 0, ColumnSpacing = 0, RowDefinitions = { new RowDefinition { Height = GridLength.Star } }, ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Auto }, new ColumnDefinition { Width = GridLength.Star } }, Padding = new Thickness(20 * LayoutSettings.reduzeFaktor, 0, 20 * LayoutSettings.reduzeFaktor, 0), VerticalOptions = LayoutOptions.CenterAndExpand };

            this.lblDelFilter = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed);
            // Hidden at first and kept out of the accessibility tree. Whatever shows it again is
            // not in this method.
            this.lblDelFilter.IsVisible = false;
            this.lblDelFilter.LineBreakMode = LineBreakMode.TailTruncation;
            this.lblDelFilter.VerticalTextAlignment = TextAlignment.Center;
            this.lblDelFilter.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
            this.lblDelFilter.Text = AppResourceTexts.lblFilterLoeschen;
            this.lblDelFilter.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
            var deleteFilterRecognizer = new TapGestureRecognizer();
            // Resets every filter control and recounts the badge. Only an exact type match counts
            // at each level, so subclasses of Grid or of the filter controls are skipped. Nothing
            // happens when slFilterContent is empty.
            deleteFilterRecognizer.Tapped += (s, e) =>
                {
                    if (this.slFilterContent != null && this.slFilterContent.Children != null && this.slFilterContent.Children.Any())
                    {
                        // Only single-select combos can add to this count. Multiselect combos,
                        // sliders and checkboxes are reset without counting.
                        var badgeCount = 0;
                        foreach (View fView in this.slFilterContent.Children)
                        {
                            if (fView.GetType() == typeof(Grid) && ((Grid)fView).Children != null)
                            {
                                foreach (View gView in ((Grid)fView).Children)
                                {
                                    if (gView.GetType() == typeof(Grid) && ((Grid)gView).Children != null)
                                    {
                                        foreach (View inGView in ((Grid)gView).Children)
                                        {
                                            if (inGView.GetType() == typeof(FilterCombo))
                                            {
                                                // Multiselect combos are cleared by nulling
                                                // SelectedIndices. Single-select combos go back to
                                                // index 0.
                                                if (((FilterCombo)inGView).IsMultiselect)
                                                {
                                                    ((FilterCombo)inGView).SelectedIndices = null;
                                                }
                                                else
                                                {
                                                    ((FilterCombo)inGView).SelectedIndex = 0;
                                                    int outValue = 0;
                                                    // After the reset, a combo still counts as active if
                                                    // its item at index 0 has a value that parses as an
                                                    // integer above zero. For example, a first item with
                                                    // value "5" adds 1, while "0" or "all" adds nothing.
                                                    if (((FilterCombo)inGView).SelectedItem != null && int.TryParse(((FilterCombo)inGView).SelectedItem.Value.ToString(), out outValue) && outValue > 0)
                                                    {
                                                        badgeCount++;
                                                    }
                                                }
                                            }

                                            // The radius slider goes back to 100.
                                            if (inGView.GetType() == typeof(FilterUmkreisSlider))
                                            {
                                                ((FilterUmkreisSlider)inGView).Value = 100;
                                            }

                                            if (inGView.GetType() == typeof(FilterCheckbox))
                                            {
                                                ((FilterCheckbox)inGView).ClearFilter();
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (this.lblBadge != null)
                        {
                            // The badge is updated through BeginInvokeOnMainThread, so the label
                            // changes happen on the UI thread.
                            Device.BeginInvokeOnMainThread(
                                () =>
                                    {
                                        this.lblBadge.Value = badgeCount;
                                        // Counts above nine are capped in the text but not in
                                        // Value. A count of 12 stores Value 12 and shows "9+". A
                                        // count of 0 hides the badge.
                                        this.lblBadge.Text = badgeCount > 9 ? "9+" : badgeCount.ToString();
                                        this.lblBadge.IsVisible = badgeCount > 0;
                                    });
                        }
                    }
                };
            this.lblDelFilter.GestureRecognizers.Add(deleteFilterRecognizer);
            layoutFilter.Children.Add(this.lblDelFilter, 0, 0);
            var applyFilterLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed);
            applyFilterLabel.LineBreakMode = LineBreakMode.TailTruncation;
            applyFilterLabel.VerticalTextAlignment = TextAlignment.Center;
            applyFilterLabel.HorizontalTextAlignment = TextAlignment.End;
            applyFilterLabel.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
            applyFilterLabel.Text = AppResourceTexts.lblAnwenden;
            var applyFilterRecognizer = new TapGestureRecognizer();
            applyFilterRecognizer.Tapped += (s, e) =>
                {
                    // Apply does not run a filter method of its own; it goes through the page's
                    // back-button handling.
                    this.OnBackButtonPressed();
                };
            applyFilterLabel.GestureRecognizers.Add(applyFilterRecognizer);
            layoutFilter.Children.Add(applyFilterLabel, 1, 0);
            this.slFooterFilter.Children.Add(layoutFilter);

            gridBabel.Children.Add(this.slFooterFilter, 0, 2);
            this.slFilter.Children.Add(gridBabel);
            // Proportional bounds (0, 0, 1, 1) with AbsoluteLayoutFlags.All make the overlay cover
            // the whole root layout.
            AbsoluteLayout.SetLayoutBounds(this.slFilter, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(this.slFilter, AbsoluteLayoutFlags.All);
            this.alRootLayout.Children.Add(this.slFilter);
        }

        /// <summary>
        /// Gets url parameter for deeplink
        /// </summary>
        /// <returns></returns>
        public virtual string getUrlParameter()
        {
            // Without loader data there is nothing to link to, so the result is empty and the
            // caller gets no parameters.
            if (_loaderData == null)
            {
                return "";
            }
            var sbUrl = new System.Text.StringBuilder();
            // Each part starts with '&', so the result can be appended to an existing query. For
            // DetailOnr 12, DetailOnrGnr 3 and KatId "7" the result is "&onr=12&onrgnr=3&cid=7".
            if (_loaderData.DetailOnr > 0)
            {
                sbUrl.AppendFormat("&onr={0}", _loaderData.DetailOnr); // show with exactly onr 
                // onrgnr is only written together with onr. A positive DetailOnrGnr alone adds
                // nothing.
                if (_loaderData.DetailOnrGnr > 0)
                {
                    sbUrl.AppendFormat("&onrgnr={0}", _loaderData.DetailOnrGnr);
                }
            }
            if (!string.IsNullOrEmpty(_loaderData.KatId))
            {
                sbUrl.AppendFormat("&cid={0}", _loaderData.KatId);
            }
            if (!String.IsNullOrEmpty(_loaderData.KalenderTyp))
            {
                sbUrl.AppendFormat("&tid={0}", _loaderData.KalenderTyp);
            }

            return sbUrl.ToString();
        }

        protected virtual void DoSwitchContent(object sender, EventArgs e)
        {
            // Derived pages must override this; the base implementation always throws.
            throw new Exception("--funktion muss überladen werden--");
        }

        #endregion
        #region Tracking and SEO

        /// <summary>
        /// Gibt zurück ob die Seite freigegeben die Sharen Funktion zu verwenden
        /// </summary>
        /// <returns></returns>
        public virtual bool CanShare()
        {
            // Sharing is off unless a derived page returns true.
            return false;
        }

        public override string getTrackingTitle()
        {
            // additionalTitle is appended directly with no separator. "News" plus "/Detail" gives
            // "News/Detail". Without _trackingTitle the fixed placeholder is returned even if
            // additionalTitle is set.
            if (_trackingTitle != null)
            {
                return _trackingTitle + (!string.IsNullOrEmpty(additionalTitle) ? additionalTitle : "");
            }
            return "-unkown-";
        }

        public override string getPageTitle()
        {
            // Falls back to the base page title only when _pageTitle is null. An empty string is
            // returned as it is.
            if (_pageTitle == null)
            {
                return base.getPageTitle();
            }
            return _pageTitle;
        }
        #endregion
        #region Listentemplates
        /// <summary>
        /// Returns a template that builds a person row: an optional rounded image with a loading
        /// shimmer, then Title, SubTitle and, when showPartei is true, ParteiBez, followed by the
        /// list arrow. The even flag only picks the background colour, so even and odd rows need
        /// separate templates.
        /// </summary>
        protected DataTemplate getPersonItemTemplateItem(bool even, bool showPartei = false, bool showImage = true)
        {
            DataTemplate dt = new DataTemplate(
                () =>
                    {
                        Grid layout = new Grid();
                        if (showImage)
                        {
                            // With an image, column 0 has the fixed image width including spacing
                            // and column 1 takes the text. Without an image there is one column,
                            // and the text goes into column 0.
                            layout.ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImageWithSpaceing) }, new ColumnDefinition() };
                        }
                        else
                        {
                            layout.ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition() };
                        }
                        // Every row has the same fixed list item height, so taller text stacks are
                        // clipped to it.
                        layout.RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = (GridLength)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) } };
                        layout.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                        layout.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0);
                        //Image
                        CachedImageFF img = new CachedImageFF(false, true);
                        if (showImage)
                        {
                            LayoutSettings.setLayoutImage(img, LayoutSettings.LayoutImage.ListImageWithCorners);
                            // The image is made one unit shorter than its layout size, and the
                            // shimmer below copies this reduced size so both overlap exactly.
                            img.HeightRequest = img.HeightRequest - 1;

                            // The shimmer shows a row-coloured box with a white wave while the
                            // image is loading. Its custom view is a one-cell grid so the box
                            // fills the shimmer.
                            SfShimmer shimmer = new SfShimmer();
                            var grid = new Grid
                                           {
                                               ColumnDefinitions = {new ColumnDefinition {Width = GridLength.Star}},
                                               RowDefinitions = {new RowDefinition {Height = GridLength.Star}}
                                           };
                            var shimmerBox = new BoxView
                                                  {
                                                      HorizontalOptions = LayoutOptions.FillAndExpand, 
                                                      VerticalOptions = LayoutOptions.FillAndExpand
                                                  };
                            shimmerBox.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                            grid.Children.Add(shimmerBox, 0, 0);
                            shimmer.CustomView = grid;
                            shimmer.SetBinding(SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                            shimmer.SetBinding(SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                            shimmer.WidthRequest = img.WidthRequest;
                            shimmer.HeightRequest = img.HeightRequest;

                            AbsoluteLayout cornerAbsoluteLayout = new AbsoluteLayout();
                            cornerAbsoluteLayout.Children.Add(shimmer);
                            // The shimmer is added first and the image second, so the image draws
                            // on top of it once loaded.
                            cornerAbsoluteLayout.Children.Add(img);
                            
                            // When loading finishes, the shimmer is stopped and hidden on the UI
                            // thread. Until then both views follow HasImage through the bindings
                            // below.
                            img.AfterLoading += (sender, ev) =>
                                {
                                    Device.BeginInvokeOnMainThread(
                                        () =>
                                            {
                                                shimmer.IsActive = false;
                                                shimmer.IsVisible = false;
                                            });
                                };

                            shimmer.SetBinding(SfShimmer.IsActiveProperty, new Binding("HasImage"));
                            img.SetBinding(IsVisibleProperty, new Binding("HasImage"));
                            // The Image property is bound two-way through fvl as the converter.
                            img.SetBinding(CachedImageFF.CacheUrlSource, "Image", BindingMode.TwoWay, fvl);
                            shimmer.SetBinding(IsVisibleProperty, new Binding("HasImage"));

                            AbsoluteLayout.SetLayoutBounds(cornerAbsoluteLayout, new Rectangle(0, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                            AbsoluteLayout.SetLayoutFlags(cornerAbsoluteLayout, AbsoluteLayoutFlags.YProportional);
                            // The pancake view rounds the image corners: clipping plus a corner
                            // radius scaled by reduzeFaktor, with no border or shadow.
                            TorreviaPancake pancake = new TorreviaPancake() { Border = new TorreviaBorder() { Thickness = 0, Color = Color.Transparent }, CornerRadius = 5 * LayoutSettings.reduzeFaktor, Padding = 0, Content = cornerAbsoluteLayout, HasShadow = false, IsClippedToBounds = true };
                            AbsoluteLayout.SetLayoutBounds(pancake, new Rectangle(0, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                            AbsoluteLayout.SetLayoutFlags(pancake, AbsoluteLayoutFlags.YProportional);
                            // The extra AbsoluteLayout lets the pancake keep its auto size and be
                            // centred vertically (Y 0.5) in the fixed-height row.
                            layout.Children.Add(new AbsoluteLayout() { Children = { pancake } }, 0, 0);
                        }

                        //Text
                        var labelGrid = new StackLayout() { VerticalOptions = LayoutOptions.CenterAndExpand };

                        TextLabel lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);
                        // The image's AltText follows the title text, but only in rows that show
                        // an image. Off iOS the AltText starts with the sprbildfor resource text.
                        lblTitle.PropertyChanged += (sender, ev) =>
                            {
                                if (ev.PropertyName == Label.TextProperty.PropertyName)
                                {
                                    if (showImage)
                                    {
                                        img.AltText = (Device.RuntimePlatform != "iOS" ? AppResourceTexts.sprbildfor + " " : "") + " " + lblTitle.Text; 
                                    }
                                }
                            };
                        // The handler is attached before the binding, so the first value the
                        // binding sets already updates AltText.
                        lblTitle.SetBinding(Label.TextProperty, "Title");
                        labelGrid.Children.Add(lblTitle);

                        var lblSubTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
                        lblSubTitle.SetBinding(Label.TextProperty, "SubTitle");
                        lblSubTitle.SetBinding(IsVisibleProperty, "SubTitleVisible");
                        labelGrid.Children.Add(lblSubTitle);

                        if (showPartei)
                        {
                            var lblPartei = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
                            lblPartei.SetBinding(Label.TextProperty, "ParteiBez");
                            lblPartei.SetBinding(IsVisibleProperty, "ParteiBezVisible");
                            labelGrid.Children.Add(lblPartei);
                        }
                        // The text column depends on showImage and must match the column
                        // definitions chosen above.
                        layout.Children.Add(labelGrid, showImage ? 1 : 0, 0);

                        //Add arrow to Grid
                        AddArrowToList(layout);

                        //Add layout to view cell
                        var cell = new ViewCell { View = layout };
                        return cell;
                    });
            return dt;
        }

        /// <summary>
        /// Returns a text-only row template with Title and SubTitle plus the list arrow. The even
        /// flag only picks the background colour.
        /// </summary>
        protected DataTemplate getSimpleItemTemplate(bool even)
        {
            DataTemplate dt = new DataTemplate(
               () =>
                   {
                       // Unlike the person template, the row has no fixed height, so its height
                       // comes from the labels.
                       Grid layout = new Grid()
                                         {
                                             ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition() },
                                             RowDefinitions = new RowDefinitionCollection { new RowDefinition() }
                                         };
                       layout.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                       layout.Padding = new Thickness(
                           LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 
                           0, 
                           LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 
                           0);

                       //Text
                       var labelGrid = new StackLayout() { VerticalOptions = LayoutOptions.CenterAndExpand };

                       TextLabel lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);
                       lblTitle.SetBinding(Label.TextProperty, "Title");
                       labelGrid.Children.Add(lblTitle);

                       var lblSubTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
                       lblSubTitle.SetBinding(Label.TextProperty, "SubTitle");
                       lblSubTitle.SetBinding(IsVisibleProperty, "SubTitleVisible");
                       labelGrid.Children.Add(lblSubTitle);

                       layout.Children.Add(labelGrid, 0, 0);

                       //Add arrow to Grid
                       AddArrowToList(layout);

                       //Add layout to view cell
                       var cell = new ViewCell { View = layout };
                       return cell;
                   });

            return dt;
        }
        #endregion

    }
}
