/*
 * Handles the favourites screen's search list and builds the rows for its lists. When a search
 * result is selected, the handler works on the UI thread. It adds the community to `favoriteList`
 * and the SQL store, or moves it to the top, then hides the search and rebinds `lvFavoriten`.
 * Depending on `favoritenMode`, it then either switches to the community or prepares it.
 * `getTemplate` builds one row cell with an image, a loading shimmer, product badges, a title, a
 * subtitle and a chevron, binding each part to `SearchListItem` properties by name.
 */
using zentero.data;
using zentero.data.sql;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Shimmer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using static Gem2Go.LayoutSettings;

namespace Gem2Go.views
{
    public partial class FavoritenView : ViewContainer
    {
        /// <summary>
        /// Row model bound by `getTemplate`; the bindings use `nameof` of these properties, so
        /// renaming one keeps its binding in step.
        /// </summary>
        public class SearchListItem
        {
            public int Gnr { get; set; }
            public string Name { get; set; }
            public string SubTitle { get; set; }
            public bool IsFavorite { get; set; }
            public string FavImage { get; set; }
            public bool IsPro { get; set; }
            public bool HasAmtswege { get; set; }
            public bool HasMapfinder { get; set; }
            /// <summary>
            /// True only for a positive `Gnr` with none of the three product flags set. For
            /// example, `Gnr` 12 with every flag false gives true, while `Gnr` 0 or any set flag
            /// gives false. It drives the lite badge, so that badge never shows together with the
            /// other three.
            /// </summary>
            public bool IsLight
            {
                get
                {
                    if (Gnr > 0 && !IsPro && !HasAmtswege && !HasMapfinder) return true;
                    return false;
                }
            }
        }
        /// <summary>
        /// Carries a community number to prepare and a flag saying whether to switch to it.
        /// </summary>
        public class FavoriteViewContentLoadedEventArgs : EventArgs
        {
            public int GnrToPrepare { get; set; }
            public bool SwitchTo { get; set; }
        }

        /// <summary>
        /// Reads the selection from the sender rather than from a field. A null selection, such as
        /// the one left by the reset below, is ignored, so the handler does its work once per real
        /// pick.
        /// </summary>
        void onSelectGem(object sender, ItemSelectionChangedEventArgs item)
        {
            if (((Syncfusion.ListView.XForms.SfListView)sender).SelectedItem != null)
            {
                // The loader is switched off by the `PrepareGemeinde` callback or directly in the
                // else branch below. In `OnlyCommunities` mode this method does not switch it off
                // itself.
                busyLoader.setLoading(true);
                // The item is captured before the selection is cleared, because `SelectedItem`
                // reads null afterwards.
                SearchListItem sli = ((SearchListItem)((Syncfusion.ListView.XForms.SfListView)sender).SelectedItem);
                lvSearch.SelectedItem = null;
                Task.Factory.StartNew(() =>
                    {
                        // Only a positive `Gnr` is processed; all list and view changes are pushed
                        // to the main thread because they touch bound collections and views.
                        if (sli != null && sli.Gnr > 0)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // Looks up the community in the in-memory favourites by `Gnr`;
                                // null means it is not a favourite yet.
                                var gfi = favoriteList.Where(x => x.Gnr == sli.Gnr).FirstOrDefault();
                            if (gfi == null)
                            {
                                // Builds a new favourite from the `gemeinden` entry with the same
                                // `Gnr`, stamped with the current time. `First` throws
                                // `InvalidOperationException` if `gemeinden` has no such entry.
                                gfi = Tools.GetFavoriteFromGemeindeItem(gemeinden.Where(x => x.Gnr == sli.Gnr).First(), DateTime.Now);
                                // Index 0 puts the pick on top, and the code below relies on
                                // `favoriteList[0]` being this item.
                                favoriteList.Insert(0, gfi);
                                // Checks the stored list first, so a community already in the
                                // database is not added a second time.
                                if (SqlDatabase.gemeindeFavoriteGetList().Where(x => x.Gnr == gfi.Gnr).Any() == false)
                                    SqlDatabase.gemeindeFavoriteAddFavorite(gfi);
                                // Logging runs on its own task so it does not hold the main
                                // thread. Every add logs `addCommunity`, and non-Pro communities
                                // also log `notProCommunity`.
                                Task.Factory.StartNew(() =>
                                    {
                                        Dictionary<string, string> parameters = new Dictionary<string, string>();
                                        parameters.Add("gemeinde", sli.Name);
                                        App.LogEvent("addCommunity", parameters);
                                        if (!sli.IsPro)
                                        {
                                            parameters = new Dictionary<string, string>();
                                            parameters.Add("gemeinde", sli.Name);
                                            App.LogEvent("notProCommunity", parameters);

                                        }

                                    });
                            }
                            else
                            {
                                // An existing favourite gets a new `LastUsed` time, is saved, and
                                // is moved to the front. For example, [A, B, C] with C picked
                                // becomes [C, A, B].
                                gfi.LastUsed = DateTime.Now;
                                SqlDatabase.gemeindeFavoriteUpdate(gfi);
                                favoriteList.Remove(gfi);
                                favoriteList.Insert(0, gfi);
                            }

                            toggleSearch(); // hide search
                            // Unfocusing the entry drops input focus after the search is hidden.
                            if (searchEntry != null) searchEntry.Unfocus();
                                // Setting null first forces a rebind. Assigning the same list
                                // instance again would not count as a property change, so the view
                                // would not refresh.
                                lvFavoriten.ItemsSource = null;
                                lvFavoriten.ItemsSource = favoriteList;

                                // In this mode the screen switches straight to the picked
                                // community, which is now `favoriteList[0]`, and shows the
                                // welcome.
                                if (favoritenMode == FavoriteViewMode.OnlyCommunities)
                            {
                                    OnGemeindeSwitch(favoriteList[0].Gnr, GemeindeSwitchMode.LoadGemeindeWithWelcome, null, null, false, false);
                                }
                                else
                            {
                                ReloadFavorites();
                                // With exactly one favourite, the community is prepared and the
                                // loader is cleared in the callback once preparing finishes.
                                // Otherwise it is cleared at once.
                                if (favoriteList.Count == 1 && OnGemeindeSwitch != null) OnGemeindeSwitch(favoriteList[0].Gnr, GemeindeSwitchMode.PrepareGemeinde,()=> { busyLoader.setLoading(false); }, null, false, false); // notify, stay on community list
                                    else busyLoader.setLoading(false);
                            }
                            // Scrolls to the picked item after the rebind above, so the scroll
                            // targets the new item source.
                            lvFavoriten.ScrollTo(gfi, Syncfusion.ListView.XForms.ScrollToPosition.End, true);
                        });
                        }
                        else Device.BeginInvokeOnMainThread(() => busyLoader.setLoading(false));
                    });
            }
        }

        /// <summary>
        /// Builds one `ViewCell` for a list row; `even` chooses between the two theme background
        /// keys, giving alternating row colours.
        /// </summary>
        private object getTemplate(bool even)
        {
            // Three columns: image area, text taking the rest, and a fixed icon column whose width
            // is truncated to a whole number.
            Xamarin.Forms.Grid itemRow = new Xamarin.Forms.Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = getLayoutWidth(LayoutWidth.ListImageWithSpaceing) },
                                new ColumnDefinition { Width = GridLength.Star },
                                new ColumnDefinition { Width = (int)getLayoutWidth(LayoutWidth.ListWidthIcons)}
                            },
                RowDefinitions =
                            {
                                new RowDefinition { Height = getLayoutHeight(LayoutHeight.ListItem) },
                            }
            };
            // Bound to the theme rather than set once, so the row follows theme colour changes.
            itemRow.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
            itemRow.Padding = new Thickness(getLayoutWidth(LayoutWidth.ContentSpacingLeft), 0, getLayoutWidth(LayoutWidth.ContentSpacingRight), 0);
            var cil = new CachedImageFF();
            setLayoutImage(cil, LayoutImage.ListImageWithCorners);
            cil.HeightRequest = cil.HeightRequest - 1;
            // Placeholder filling the shimmer; it shares the row background so only the wave is
            // visible.
            BoxView shimmerBox = new BoxView
            {
                HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand
            };
            shimmerBox.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
            SfShimmer shimmer = new SfShimmer
            {
                CustomView = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = GridLength.Star } },
                    RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = GridLength.Star } },
                    Children =
                {
                    shimmerBox
                }
                }
            };
            shimmer.SetBinding(SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
            shimmer.SetBinding(SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
            // The shimmer takes the image's size so it covers exactly the spot where the picture
            // will appear.
            shimmer.WidthRequest = cil.WidthRequest;
            shimmer.HeightRequest = cil.HeightRequest;
            // After the image loads, the shimmer is stopped and hidden on the main thread, since
            // this changes view properties.
            cil.AfterLoading += (sender, ev) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    shimmer.IsActive = false;
                    shimmer.IsVisible = false;
                });
            };
            // The image URL comes from `FavImage` through `imageSrcConverter`.
            cil.SetBinding(CachedImageFF.CacheUrlSource, nameof(SearchListItem.FavImage), BindingMode.OneWay, imageSrcConverter);
            // Proportional position (0, 0.5) keeps the image at the left and vertically centred
            // inside its layout.
            AbsoluteLayout.SetLayoutBounds(cil, new Rectangle(0, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(cil, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout allImage = new AbsoluteLayout
            {
            };
            // The shimmer is added first so the image is drawn on top of it.
            allImage.Children.Add(shimmer);
            allImage.Children.Add(cil);
            // Rounds and clips the image and shimmer to a corner radius of 5 × `reduzeFaktor`.
            TorreviaPancake iPan = new TorreviaPancake
            {
                Border = new TorreviaBorder { Thickness = 0, Color = Xamarin.Forms.Color.Transparent },
                CornerRadius = 5 * reduzeFaktor,
                Padding = 0,
                Content = allImage,
                HasShadow = false,
                IsClippedToBounds = true
            };
            AbsoluteLayout.SetLayoutBounds(iPan, new Rectangle(0, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(iPan, AbsoluteLayoutFlags.PositionProportional);

            AbsoluteLayout fis = new AbsoluteLayout();
            fis.Children.Add(iPan);
            Image imgSignPro = new Image
            {
                IsVisible = false,
                Source = ImageSource.FromFile(DeviceExtensions.OnPlatform("proSign.png", "proSign.png", "Assets/proSign.png"))
            };
            LayoutSettings.setLayoutImage(imgSignPro, LayoutImage.ProImageList);
            // Proportional x for all badges, from the free space in the image column. For example,
            // a column of 100 and an image of 80 give 1 − 0.2 × 0.95 = 0.81.
            double imgSignPos = 1 - ((getLayoutWidth(LayoutWidth.ListImageWithSpaceing) - cil.WidthRequest) / getLayoutWidth(LayoutWidth.ListImageWithSpaceing)) * 0.95;
            imgSignPro.SetBinding(Image.IsVisibleProperty, nameof(SearchListItem.IsPro));
            // All four badges share this spot; the visibility bindings decide which show, and a
            // badge added later is drawn above earlier ones.
            AbsoluteLayout.SetLayoutBounds(imgSignPro, new Rectangle(imgSignPos, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(imgSignPro, AbsoluteLayoutFlags.PositionProportional);
            fis.Children.Add(imgSignPro);

            Image imgSignmGov = new Image
            {
                IsVisible = false,
                Source = ImageSource.FromFile(DeviceExtensions.OnPlatform("mgovSign.png", "mgovSign.png", "Assets/mgovSign.png"))
            };
            LayoutSettings.setLayoutImage(imgSignmGov, LayoutImage.ProImageList);
            imgSignmGov.SetBinding(Image.IsVisibleProperty, nameof(SearchListItem.HasAmtswege));
            AbsoluteLayout.SetLayoutBounds(imgSignmGov, new Rectangle(imgSignPos, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(imgSignmGov, AbsoluteLayoutFlags.PositionProportional);
            fis.Children.Add(imgSignmGov);

            Image imgSignMap = new Image
            {
                IsVisible = false,
                Source = ImageSource.FromFile(DeviceExtensions.OnPlatform("mapSign.png", "mapSign.png", "Assets/mapSign.png"))
            };
            LayoutSettings.setLayoutImage(imgSignMap, LayoutImage.ProImageList);
            imgSignMap.SetBinding(Image.IsVisibleProperty, nameof(SearchListItem.HasMapfinder));
            AbsoluteLayout.SetLayoutBounds(imgSignMap, new Rectangle(imgSignPos, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(imgSignMap, AbsoluteLayoutFlags.PositionProportional);
            fis.Children.Add(imgSignMap);

            Image imgSignLite = new Image
            {
                IsVisible = false,
                Source = ImageSource.FromFile(DeviceExtensions.OnPlatform("liteSign.png", "liteSign.png", "Assets/liteSign.png"))
            };
            LayoutSettings.setLayoutImage(imgSignLite, LayoutImage.ProImageList);
            imgSignLite.SetBinding(Image.IsVisibleProperty, nameof(SearchListItem.IsLight));
            AbsoluteLayout.SetLayoutBounds(imgSignLite, new Rectangle(imgSignPos, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(imgSignLite, AbsoluteLayoutFlags.PositionProportional);
            fis.Children.Add(imgSignLite);

            itemRow.Children.Add(fis, 0, 0);

            StackLayout labelContent = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            
            TextLabel lblTitle = getLayoutLabel(LabelLayout.LabelListItem);
            TextLabel lblSubTitle = getLayoutLabel(LabelLayout.LabelListSubItem);
            lblSubTitle.SetBinding(Label.TextProperty, nameof(SearchListItem.SubTitle));
            // In the two SOLNOREN run modes, long titles are cut off with an ellipsis at the end.
            if (App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNOREN || App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNORENShell)
            {
                lblTitle.LineBreakMode = LineBreakMode.TailTruncation;
            }
            // The chevron sits alone in the third column, centred by `inSl`.
            FontAwesomeIconTextLabel lblArrow = getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularListIconLarge);
            lblArrow.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorListArrow"));
            lblArrow.Text = FontAwesome.FAChevronRight;
            labelContent.Children.Add(lblTitle);
            labelContent.Children.Add(lblSubTitle);

            Grid.SetColumn(labelContent, 1);
            itemRow.Children.Add(labelContent);

            StackLayout inSl = new StackLayout { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            inSl.Children.Add(lblArrow);
            inSl.SetValue(Grid.ColumnProperty, 2);
            itemRow.Children.Add(inSl);
            // Children are hidden from accessibility so the whole row is read as one element,
            // named in the handler below.
            AutomationProperties.SetIsInAccessibleTree(lblTitle, false);
            AutomationProperties.SetIsInAccessibleTree(lblSubTitle, false);
            AutomationProperties.SetIsInAccessibleTree(cil, false);
            AutomationProperties.SetIsInAccessibleTree(imgSignPro, false);
            AutomationProperties.SetIsInAccessibleTree(imgSignmGov, false);
            AutomationProperties.SetIsInAccessibleTree(imgSignMap, false);
            AutomationProperties.SetIsInAccessibleTree(imgSignLite, false);
            AutomationProperties.SetIsInAccessibleTree(lblArrow, false);
            ViewCell vc = new ViewCell();
            vc.View = itemRow;
            // Each time the title text changes, the row becomes accessible and is named as the
            // title plus `AppResourceTexts.spraddfavorit`.
            lblTitle.PropertyChanged += (sender, ev) =>
            {
                if (ev.PropertyName == Label.TextProperty.PropertyName)
                {
                    AutomationProperties.SetIsInAccessibleTree(itemRow, true);
                    AutomationProperties.SetName(itemRow, lblTitle.Text + " " + AppResourceTexts.spraddfavorit);

                }
            };
            // The binding is set after the handler is attached, so the first bound title also
            // names the row.
            lblTitle.SetBinding(Label.TextProperty, nameof(SearchListItem.Name));
            
            return vc;
        }

        void onGps(object s, EventArgs e)
        {
            GetGPS(true, false);
        }

        /// <summary>
        /// Clears the query and refocuses the entry. The focus is queued on the main thread so it
        /// runs after this handler finishes.
        /// </summary>
        void onCancelSearch(object s, EventArgs e)
        {
            searchEntry.Text = "";
            Device.BeginInvokeOnMainThread(() =>
            {
                searchEntry.Focus();
            });
        }
    }
}
