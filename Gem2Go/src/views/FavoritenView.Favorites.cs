/*
 * Builds and runs the favourite-towns list: a row template with image, title and remove icon,
 * swipe-to-remove handling, tap handling, and reloading of the list from the local database.
 * Favourites come from SqlDatabase, are joined with the loaded town list `gemeinden`, and are
 * sorted by LastUsed; in some modes an "add town" row with Gnr 0 is appended. Tapping a row opens
 * the town and moves it to the top. A swipe past a width threshold, or a tap in removal mode, goes
 * through RemoveFavorite, which confirms with a dialog and then raises OnFavoritesListChanged.
 * When the list comes back empty, the nearest town from GPS can be added, after a one-time
 * question whose answer is stored as a setting.
 */
using zentero.data.sql;
using static Gem2Go.App;
using System;
using System.Linq;
using System.Threading.Tasks;
using zentero.data;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using System.Collections.ObjectModel;
using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Control.Helpers;
using SwipeView = Syncfusion.ListView.XForms.SwipeView;
using SwipeStartedEventArgs = Syncfusion.ListView.XForms.SwipeStartedEventArgs;
using SwipeEndedEventArgs = Syncfusion.ListView.XForms.SwipeEndedEventArgs;

namespace Gem2Go.views
{
    public partial class FavoritenView : ViewContainer
    {
        /// <summary>
        /// Returns a template whose factory builds a fresh three-column row for each cell. `even`
        /// only picks the even or odd theme background binding; the row height follows
        /// lvFavoriten.ItemSize, so that value must be set before rows are created.
        /// </summary>
        public DataTemplate GetGemeindeRemoveTemplate(bool even, bool enableSwipe = false, bool isShell = false)
        {
            return new DataTemplate(() =>
            {
                Grid itemRow = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
                itemRow.WidthRequest = LayoutSettings.appContainerWidthCurrent;
                itemRow.HeightRequest = lvFavoriten.ItemSize;

                // Columns are a fixed image column, a star-sized title column taking the remaining
                // width, and a fixed column for the remove icon.
                itemRow.ColumnDefinitions = new ColumnDefinitionCollection()
                {
                    new ColumnDefinition { Width = (GridLength) LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImageWithSpaceing) },
                    new ColumnDefinition(),
                    new ColumnDefinition { Width = (int) LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListWidthIcons) },
                };
                itemRow.RowDefinitions = new RowDefinitionCollection()
                {
                    new RowDefinition { Height = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) },
                };

                itemRow.SetBinding(Grid.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                itemRow.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0);

                CachedImageFF image = new CachedImageFF();
                LayoutSettings.setLayoutImage(image, LayoutSettings.LayoutImage.ListImageWithCorners);
                image.HeightRequest = image.HeightRequest - 1;
                BindableObjectExtensions.SetBinding(image, CachedImageFF.CacheUrlSource, "FavImage", BindingMode.OneWay, imageSrcConverter);
                AutomationProperties.SetIsInAccessibleTree(image, false);

                TorreviaPancake imageBackground = new TorreviaPancake { Border = new TorreviaBorder { Thickness = 0, Color = Color.Transparent }, CornerRadius = 5 * LayoutSettings.reduzeFaktor, Padding = 0, Content = image, HasShadow = false, IsClippedToBounds = true };
                // Width and height of -1 let the image size itself, and PositionProportional with
                // y 0.5 keeps it vertically centred on the left of the cell.
                AbsoluteLayout.SetLayoutBounds(imageBackground, new Rectangle(0, 0.5, -1, -1));
                AbsoluteLayout.SetLayoutFlags(imageBackground, AbsoluteLayoutFlags.PositionProportional);
                itemRow.Children.Add(new AbsoluteLayout { Children = { imageBackground } }, 0, 0);

                var stackMain = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
                var lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);
                AutomationProperties.SetIsInAccessibleTree(lblTitle, false);
                // Only the SOLNOREN app modes cut long titles with a trailing ellipsis; other modes
                // keep the label's default line breaking.
                if (ApplicationRunAs == AppRunAs.Gem2GoSOLNOREN || ApplicationRunAs == AppRunAs.Gem2GoSOLNORENShell)
                {
                    lblTitle.LineBreakMode = LineBreakMode.TailTruncation;
                }
                stackMain.Children.Add(lblTitle);
                itemRow.Children.Add(stackMain, 1, 0);

                StackLayout stackRemove = new StackLayout { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
                var imgRemove = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightListIconLarge);
                // Caps the icon font size at the icon column width so the glyph cannot overflow.
                // For example, a column width of 30 and a preset font size of 36 gives a font size
                // of 30.
                if (LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListWidthIcons) < imgRemove.CustomFontSize)
                {
                    imgRemove.CustomFontSize = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListWidthIcons);
                }
                imgRemove.Text = FontAwesome.FAMinusCircle;
                // The image, title and icon are hidden from accessibility so the whole row can be
                // read as one element.
                AutomationProperties.SetIsInAccessibleTree(imgRemove, false);
                stackRemove.Children.Add(imgRemove);
                itemRow.Children.Add(stackRemove, 2, 0);

                // The handler is attached before the Name binding below, so the first bound title
                // already makes the row accessible and names it "title + remove text". Each later
                // title change renames it.
                lblTitle.PropertyChanged += (object sender, System.ComponentModel.PropertyChangedEventArgs ev) =>
                {
                    if (ev.PropertyName == Label.TextProperty.PropertyName)
                    {
                        AutomationProperties.SetIsInAccessibleTree(itemRow, true);
                        AutomationProperties.SetName(itemRow, lblTitle.Text + " " + AppResourceTexts.sprremovefavorit);
                    }
                };
                lblTitle.SetBinding(Label.TextProperty, "Name", BindingMode.Default);

                // Forces a layout pass on the freshly built row before it is handed to the list as
                // a ViewCell.
                itemRow.ForceLayout();
                return new ViewCell { View = itemRow };
            });
        }

        /// <summary>
        /// A swipe is cancelled when the row has no data, has no town number (for example the "add
        /// town" row), or is the town set as IndependentGnr, which cannot be removed. The same
        /// guard is repeated in the changing and ended handlers.
        /// </summary>
        private void SwView_SwipeStarted(object sender, SwipeStartedEventArgs e)
        {
            if (e.ItemData == null || !(e.ItemData as gemeindeFavorite).HasGnr || (IndependentGnr > 0 && (e.ItemData as gemeindeFavorite).Gnr == IndependentGnr))
            {
                if (sender.GetType() == typeof(TorreviaSfListView))
                {
                    e.Cancel = true;
                }
                return;
            }
        }

        /// <summary>
        /// Runs the removal only when SwipeChanging has marked the swipe item as Execute, that is,
        /// the row was dragged far enough. Otherwise it just resets the swipe.
        /// </summary>
        private void SwView_SwipeEnded(object sender, SwipeEndedEventArgs e)
        {
            if (e.ItemData == null || !(e.ItemData as gemeindeFavorite).HasGnr || (IndependentGnr > 0 && (e.ItemData as gemeindeFavorite).Gnr == IndependentGnr))
            {
                if (sender.GetType() == typeof(TorreviaSfListView))
                {
                    ((TorreviaSfListView)sender).ResetSwipe();
                }
                return;
            }
            swipeStarted = false;

            if (sender.GetType() == typeof(TorreviaSfListView))
            {
                VisualContainer visualContainer = ((TorreviaSfListView)sender).GetVisualContainer();
                if ((visualContainer != null) && (visualContainer.Children != null && visualContainer.Children.Count > 0))
                {
                    // Only the first child of the visual container is checked for the swipe view
                    // that carries the TorreviaSwipeItem.
                    View view = visualContainer.Children[0];
                    if (view is SwipeView)
                    {
                        TorreviaSwipeItem swipeItem = (TorreviaSwipeItem)((SwipeView)view).Content;
                        if (swipeItem != null && swipeItem.Execute)
                        {
                            selectedItem = (e.ItemData as gemeindeFavorite);
                            if (selectedItem != null && selectedItem.Gnr > 0)
                            {
                                // After a 250 ms pause the removal runs on a thread-pool
                                // continuation. RemoveFavorite moves its dialog onto the main
                                // thread itself. The lambda uses the item captured when the
                                // swipe ended.
                                var itemToRemove = selectedItem;
                                Task.Delay(250).ContinueWith(t =>
                                {
                                    RemoveFavorite(itemToRemove);
                                });
                            }
                        }
                    }
                }
            }
            // The swipe is reset in every case, so the row slides back whether or not a removal
            // was started.
            if (sender.GetType() == typeof(TorreviaSfListView))
            {
                ((TorreviaSfListView)sender).ResetSwipe();
            }
        }

        /// <summary>
        /// Gives live feedback while dragging: past 20% of the container width the item turns red
        /// with a white icon and is marked to execute. For example, a width of 400 needs an offset
        /// of at least 80 in either direction.
        /// </summary>
        private void SwView_SwipeChanging(object sender, SwipingEventArgs e)
        {
            if (e.ItemData == null || !(e.ItemData as gemeindeFavorite).HasGnr || (IndependentGnr > 0 && (e.ItemData as gemeindeFavorite).Gnr == IndependentGnr))
            {
                if (sender.GetType() == typeof(TorreviaSfListView))
                {
                    ((TorreviaSfListView)sender).ResetSwipe();
                }
                return;
            }
            swipeStarted = true;

            if (sender.GetType() == typeof(TorreviaSfListView))
            {
                VisualContainer visualContainer = ((TorreviaSfListView)sender).GetVisualContainer();
                if ((visualContainer != null) && (visualContainer.Children != null && visualContainer.Children.Count > 0))
                {
                    View view = visualContainer.Children[0];
                    if (view is SwipeView)
                    {
                        TorreviaSwipeItem swipeItem = (TorreviaSwipeItem)((SwipeView)view).Content;
                        if (swipeItem != null)
                        {
                            if (Math.Abs(e.SwipeOffSet) >= LayoutSettings.appContainerWidthCurrent * 0.2)
                            {
                                //filled background
                                swipeItem.Execute = true;
                                swipeItem.BackgroundColor = Color.Red;
                                ((FontAwesomeIconTextLabel)((StackLayout)swipeItem.Children[0]).Children.FirstOrDefault()).TextColor = Color.White;
                            }
                            else
                            {
                                //normal background
                                swipeItem.Execute = false;
                                // Below the threshold the theme colour bindings are restored,
                                // because the red and white values set above replace those
                                // bindings.
                                swipeItem.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                                ((FontAwesomeIconTextLabel)((StackLayout)swipeItem.Children[0]).Children.FirstOrDefault()).SetBinding(FontAwesomeIconTextLabel.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBlack"));
                            }
                        }
                    }
                }
            }
        }

        private void Swipe_Invoked(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Tapping a row in favourites mode either opens the search (the Gnr 0 "add town" row) or
        /// opens the town. In any other mode the tap removes the favourite.
        /// </summary>
        private void LvFavoriten_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e == null || e.SelectedItem == null) { return; }
            int itemGnr = ((gemeindeFavorite)e.SelectedItem).Gnr;

            switch (favoritenMode)
            {
                case FavoriteViewMode.ViewFavoriten:
                    if (itemGnr == 0)
                    {
                        toggleSearch();
                    }
                    else
                    {
                        // Stamps the town with the current time, saves it, and moves it to index
                        // 0, which matches the LastUsed descending order used when reloading.
                        gemeindeFavorite tmp = favoriteList.Where(x => x.Gnr == itemGnr).First();
                        tmp.LastUsed = DateTime.Now;
                        SqlDatabase.gemeindeFavoriteUpdate(tmp);
                        favoriteList.Remove(tmp);
                        favoriteList.Insert(0, tmp);
                        if (OnGemeindeSwitch != null)
                        {
                            OnGemeindeSwitch?.Invoke(itemGnr, GemeindeSwitchMode.LoadGemeindeWithoutWelcome);
                        }
                    }
                    break;
                default:
                    RemoveFavorite((gemeindeFavorite)e.SelectedItem);
                    break;
            }
            // Clears the selection on whichever list type raised the event, so the same row can
            // raise a selection again on the next tap.
            if (sender is TorreviaColletionView)
            {
                ((TorreviaColletionView)sender).SelectedItem = null;
            }
            else if (sender is SfListView)
            {
                ((SfListView)sender).SelectedItem = null;
            }
            else
            {
                ((TorreviaListView)sender).SelectedItem = null;
            }
        }

        /// <summary>
        /// In the Shell modes the dialog offers only a cancel button, and its callback returns
        /// before anything is removed or reloaded. In other modes OK removes the favourite, and the
        /// list is reloaded whether the user confirmed or cancelled.
        /// </summary>
        private void RemoveFavorite(gemeindeFavorite item)
        {
            var isOnFrequentlyUsed = App.ApplicationRunAs == AppRunAs.Shell || App.ApplicationRunAs == AppRunAs.Gem2GoSOLNORENShell;
            Device.BeginInvokeOnMainThread(() =>
            {
                showDialog(AppResourceTexts.dlgTitleRemoveFavorit, AppResourceTexts.dlgTextRemoveFavorit, Tools.cleanUpGemeindename(item.Name), isOnFrequentlyUsed ? AppResourceTexts.btnCancel : AppResourceTexts.btnRemove, isOnFrequentlyUsed ? "" : AppResourceTexts.btnCancel, null, (object s, MessageBoxResult mbr) =>
                {
                    if (isOnFrequentlyUsed)
                    {
                        return;
                    }
                    if (mbr.ButtonClicked == MessageBoxButtons.Ok)
                    {
                        gemeindeData.RemoveFavorite(item);
                    }

                    ReloadFavorites();
                });
            });
        }

        /// <summary>
        /// Asks through the app's message box: the text with the subject on a line of its own.
        /// A first button text answers Ok, a second Cancel, a third No; an empty one is left out.
        /// </summary>
        private void showDialog(string title, string text, string subject, string firstButton, string secondButton, string thirdButton, MessageBoxButtonCallback callback)
        {
            MessageBoxButtons buttons = MessageBoxButtons.None;
            if (!string.IsNullOrEmpty(firstButton))
                buttons |= MessageBoxButtons.Ok;
            if (!string.IsNullOrEmpty(secondButton))
                buttons |= MessageBoxButtons.Cancel;
            if (!string.IsNullOrEmpty(thirdButton))
                buttons |= MessageBoxButtons.No;
            GetMessageBoxDialog(title, string.IsNullOrEmpty(subject) ? text : text + "\n" + subject, buttons, callback);
        }

        /// <summary>
        /// Stores a favourite only when the number is positive, belongs to a loaded town and is not
        /// stored yet, so repeated calls add nothing twice. The fixed old LastUsed value sorts the
        /// new entry behind any favourite that has been opened.
        /// </summary>
        public void appendFavorit(int gnr)
        {
            if (gnr > 0 && gemeinden.Any(w => w.Gnr == gnr) && !SqlDatabase.gemeindeFavoriteGetList().Where(x => x.Gnr == gnr).Any())
            {
                SqlDatabase.gemeindeFavoriteAddFavorite(Tools.GetFavoriteFromGemeindeItem(gemeinden.FirstOrDefault(w => w.Gnr == gnr), new DateTime(2000, 1, 1)));
            }
        }

        /// <summary>
        /// Only notifies listeners; rebuilding the list is left to whoever handles
        /// OnFavoritesListChanged.
        /// </summary>
        private void ReloadFavorites()
        {
            if (OnFavoritesListChanged != null)
            {
                OnFavoritesListChanged(this, null);
            }
        }

        /// <summary>
        /// First reapplies the current font size to the existing items and refreshes the rows, then
        /// rebuilds the list from the database. The inner join drops stored favourites whose Gnr is
        /// not in `gemeinden`, and each item is rebuilt from the town data while keeping its stored
        /// LastUsed.
        /// </summary>
        public void ReloadFavorites(object sender, EventArgs e)
        {
            if (favoriteList != null)
            {
                foreach (gemeindeFavorite fav in favoriteList)
                {
                    fav.CustomFontSize = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFavoriteView).CustomFontSize;
                }
                lvFavoriten.RefreshListViewItem(-1, -1, true);
            }
            var favoritList = SqlDatabase.gemeindeFavoriteGetList();
            if (favoritList != null && favoritList.Any())
            {
                favoriteList = new ObservableCollection<gemeindeFavorite>(favoritList.Join(gemeinden, fav => fav.Gnr, gmd => gmd.Gnr, (fav, gmd) => 
                {
                    return Tools.GetFavoriteFromGemeindeItem(gmd, fav.LastUsed);
                }).OrderByDescending(x => x.LastUsed));
            }
            else
            {
                favoriteList = new ObservableCollection<gemeindeFavorite>();
            }

            // This empty check must come before the "add town" row is appended below, or the list
            // would never count as empty.
            if (favoriteList == null || favoriteList.Count < 1)
            {
                OnResetAllPushes(this, null);
                // addHomeGemeinde makes the nearest-town offer happen at most once per set flag.
                if (addHomeGemeinde)
                {
                    addHomeGemeinde = false;
                    // The stored setting records the answer to the GPS question. None means the
                    // user was never asked. For example, on the first empty list the dialog
                    // appears; choosing Cancel stores "Cancel", so later empty lists neither ask
                    // again nor add a town. A stored "Ok" adds the nearest town without asking.
                    MessageBoxButtons messageBoxButtons = (MessageBoxButtons)Enum.Parse(typeof(MessageBoxButtons), SqlDatabase.getSetting(0, userSetting.SettingType.UseGPSGemeindesuche, MessageBoxButtons.None.ToString()));
                    if (messageBoxButtons == MessageBoxButtons.None)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            GetMessageBoxDialog(AppResourceTexts.dlgTitleGps, AppResourceTexts.dlgTextGpsDistance, MessageBoxButtons.Ok | MessageBoxButtons.Cancel, (object s, MessageBoxResult mbr) =>
                            {
                                SqlDatabase.setSetting(0, userSetting.SettingType.UseGPSGemeindesuche, mbr.ButtonClicked.ToString());
                                if (mbr.ButtonClicked == MessageBoxButtons.Ok)
                                {
                                    InsertHomeFav(true);
                                }
                            });
                        });
                    }
                    else
                    {
                        if (messageBoxButtons == MessageBoxButtons.Ok)
                        {
                            InsertHomeFav(true);
                        }
                    }
                }
            }

            // Outside the Shell modes, favourites mode ends the list with a pseudo entry: Gnr 0
            // marks it for the tap and swipe handlers, and DateTime.MinValue keeps it last.
            if (favoritenMode == FavoriteViewMode.ViewFavoriten && ApplicationRunAs != AppRunAs.Shell && ApplicationRunAs != AppRunAs.Gem2GoSOLNORENShell)
            {
                favoriteList.Add(new gemeindeFavorite { Gnr = 0, Name = AppResourceTexts.gemeindeHinzufuegen, LastUsed = DateTime.MinValue });
            }

            lvFavoriten.ItemsSource = this.favoriteList;
        }

        /// <summary>
        /// Runs the location lookup on a new task so the UI thread is not blocked. InsertHomeFav
        /// itself is passed to CheckPermission as the callback.
        /// </summary>
        private void InsertHomeFav(bool allowed)
        {
            if (allowed)
            {
                Task t = new Task(() =>
                {
                    if (CheckPermission(new AppPermission[] { AppPermission.Location }, true, InsertHomeFav))
                    {
                        var location = GetGpsLocation(false);
                        Device.BeginInvokeOnMainThread(() => gpsLocation = location);

                        if (location != null)
                        {
                            // Picks the town nearest to the GPS position, skipping towns with Blnr
                            // 11 and towns that have entries in `nachbarn`. Only its Gnr is kept.
                            var userHomeGmd = gemeinden.Where(w => w.Blnr != 11)
                                .Where(lst => !lst.nachbarn.Any())
                                .OrderBy(lst => gpsTools.Distance2Postition(location.lat, location.lng, lst.Latitude, lst.Longitude))
                                .Select(lst => new SearchListItem { Gnr = lst.Gnr })
                                .Take(1)
                                .FirstOrDefault();

                            if (userHomeGmd != null)
                            {
                                // In Shell mode, towns whose Depend equals IndependentGnr count as
                                // the same place, so having any of them as a favourite blocks the
                                // insert. The SOLNOREN modes compare only the nearest town's Gnr.
                                var shells = App.ApplicationRunAs == App.AppRunAs.Shell ? gemeinden.Where(w => IndependentGnr != 0 && w.Depend == IndependentGnr) : null;
                                var existingItem = favoriteList.Where(x => x.HasGnr).Where(x => App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNOREN || App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNORENShell ? (x.Gnr == userHomeGmd.Gnr) : (x.Gnr == userHomeGmd.Gnr || (shells != null && shells.Any(s => s.Gnr == x.Gnr)))).FirstOrDefault();
                                if (existingItem == null)
                                {
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        // The favourite is built from a fresh database read of the
                                        // town and added on the main thread through gemeindeData.
                                        gemeindeData.AddHomeFavorite(Tools.GetFavoriteFromGemeindeItem(SqlDatabase.gemeindeGet().Where(w => w.Gnr == userHomeGmd.Gnr).FirstOrDefault(), new DateTime(2000, 1, 1)));
                                        ReloadFavorites();
                                    });
                                }
                            }
                        }
                    }
                });
                t.Start();
            }
        }

        /// <summary>
        /// Reloads the town list (forceNewList is passed straight to GetGemeindeList). The search
        /// results are then rebuilt on the main thread by clearing them and replaying a text change
        /// from " " to "", and the placeholder is set again.
        /// </summary>
        public void UpdateSearchView(bool forceNewList = false)
        {
            gemeinden = gemeindeData.GetGemeindeList(forceNewList);
            Device.BeginInvokeOnMainThread(() =>
            {
                searchList.Clear();
                EntrySearch_TextChanged(this, new TextChangedEventArgs(" ", ""));
                setPlaceholderText();
            });
        }
    }
}
