/*
 * Shows the languages the current app variant offers and switches the app language when the user
 * picks a different one. LoadListData rebuilds the bound collection and preselects the active
 * language. Selecting an item raises LvLanguage_ItemSelected, which calls App.ChangeLanguage only
 * when the language really changes. It then works on a background task: it marks the list data for
 * refresh, resets the stored configurations of the affected municipalities, and raises UpdateFavs
 * on the main thread. The busy indicator is shared with the caller: the constructor hides it and a
 * language change shows it again.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace Gem2Go.views
{
    internal class SprachenListView : ViewContainer
    {
        /// <summary>
        /// Indicator owned by the caller; the constructor hides it once the view is built, and a
        /// language change shows it.
        /// </summary>
        private busyIndicatorView busyLoader;
        /// <summary>
        /// Bound as the ItemsSource, so clearing and adding entries in LoadListData updates the
        /// visible rows directly.
        /// </summary>
        private ObservableCollection<languageItem> LangugesList;
        private AbsoluteLayout alLanguagesView;
        private TorreviaListView lvLanguages;

        override public string getPageTitle() { return AppResourceTexts.lblSprachenVerw; }

        public SprachenListView(busyIndicatorView biv)
        {
            LangugesList = new ObservableCollection<languageItem>();

            busyLoader = biv;
            alLanguagesView = new AbsoluteLayout();
            Content = alLanguagesView;

            lvLanguages = new TorreviaListView();
            lvLanguages.ItemSelected += LvLanguage_ItemSelected;
            lvLanguages.RowHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem);
            lvLanguages.ItemsSource = LangugesList;
            lvLanguages.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
            // Each row is a grid with a content row and a one-unit separator row; the columns hold
            // the flag, the language name, an icon-width gap and, once one is added below, the
            // arrow.
            lvLanguages.ItemTemplate = new DataTemplate(() =>
            {
                Grid rowGrid = new Grid
                {
                    ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = ((double)LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImageWithSpaceing)) },
                            new ColumnDefinition { Width = GridLength.Star },
                            new ColumnDefinition { Width = (int)LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListWidthIcons) }
                        },
                    RowDefinitions =
                        {
                            new RowDefinition(),
                            new RowDefinition { Height = 1}
                        }
                };
                
                TaggedImage img = new TaggedImage();
                LayoutSettings.setLayoutImage(img, LayoutSettings.LayoutImage.ListImage);
                img.SetBinding(TaggedImage.SourceProperty, "Image");
                // An X of 0 with a proportional Y of 0.5 keeps the flag at the left edge, centred
                // vertically in its cell.
                AbsoluteLayout.SetLayoutBounds(img, new Rectangle(0, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                AbsoluteLayout.SetLayoutFlags(img, AbsoluteLayoutFlags.YProportional);

                rowGrid.Children.Add(new AbsoluteLayout
                {
                    Children = { img }
                }, 0, 0);

                var x = new StackLayout
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                TextLabel lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);
                // The accessible text of the flag can only be built once the bound name arrives,
                // so it is rebuilt on every Text change; the handler is attached before SetBinding
                // so the first bound value also triggers it. For "Deutsch" it becomes the
                // sprbildfor text, two spaces, then "Deutsch" on non-iOS platforms, and " Deutsch"
                // on iOS.
                lblTitle.PropertyChanged += (sender, ev) =>
                {
                    if (ev.PropertyName == Label.TextProperty.PropertyName)
                    {
                        img.AltText = (Device.RuntimePlatform != Device.iOS ? AppResourceTexts.sprbildfor + " " : "") + " " + lblTitle.Text;
                    }
                };
                lblTitle.SetBinding(TextLabel.TextProperty, "Language");
                x.Children.Add(lblTitle);
                rowGrid.Children.Add(x, 1, 0);

                // This fourth, auto-width column makes ColumnDefinitions.Count - 1 equal 3, so the
                // arrow goes into it.
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                FontAwesomeIconTextLabel lblArrow = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularListIconLarge);
                lblArrow.Text = FontAwesome.FAChevronRight;
                // The chevron is decorative, so screen readers skip it and read only the flag and
                // the name.
                AutomationProperties.SetIsInAccessibleTree(lblArrow, false);
                lblArrow.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorListArrow"));
                lblArrow.VerticalOptions = LayoutOptions.Center;
                lblArrow.HorizontalOptions = LayoutOptions.Center;
                lblArrow.Padding = new Thickness(5, 0, 0, 0);
                rowGrid.Children.Add(lblArrow, rowGrid.ColumnDefinitions.Count - 1, 0);

                BoxView seperator = new BoxView
                {
                    HeightRequest = 1,
                    VerticalOptions = LayoutOptions.Center
                };
                seperator.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBlack"));
                // The separator sits in the thin second row and spans columns 0 to 2.
                rowGrid.Children.Add(seperator, 0, 1);
                Grid.SetColumnSpan(seperator, 3);


                return new ListBoxHelper.ViewCellLang { View = rowGrid };
            });
            
            StackLayout ListContainer = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            ListContainer.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
            ListContainer.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0,
                                                  LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0);
            ListContainer.Children.Add(lvLanguages);


            // Flags All with bounds (0, 0, 1, 1) make the list container fill the whole
            // AbsoluteLayout.
            AbsoluteLayout.SetLayoutBounds(ListContainer, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(ListContainer, AbsoluteLayoutFlags.All);
            alLanguagesView.Children.Add(ListContainer);

            busyLoader.setLoading(false);
        }

        /// <summary>
        /// Acts only when the selection is a languageItem. Each branch also requires that the
        /// language differs from App.CurrentLanguage, so picking the active language again does
        /// nothing, and neither does the programmatic preselection in LoadListData. A LangId other
        /// than the three handled codes is ignored as well.
        /// </summary>
        private void LvLanguage_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (sender != null && sender is TorreviaListView && (((TorreviaListView)sender).SelectedItem as languageItem) != null)
            {
                bool changedLanguage = false;

                if ((((TorreviaListView)sender).SelectedItem as languageItem).LangId == LanguageCode.ItalianSouthtyrol && App.CurrentLanguage != App.Language.Italian)
                {
                    App.ChangeLanguage(App.Language.Italian);
                    changedLanguage = true;
                }
                else if ((((TorreviaListView)sender).SelectedItem as languageItem).LangId == LanguageCode.English && App.CurrentLanguage != App.Language.English)
                {
                    App.ChangeLanguage(App.Language.English);
                    changedLanguage = true;
                }
                else if ((((TorreviaListView)sender).SelectedItem as languageItem).LangId == LanguageCode.GermanAustria && App.CurrentLanguage != App.Language.German)
                {
                    App.ChangeLanguage(App.Language.German);
                    changedLanguage = true;
                }

                if (changedLanguage)
                {
                    // Only the default branch below uses this instance, to fetch the municipality
                    // list.
                    GemeindeData Data = new GemeindeData();

                    busyLoader.setLoading(true);

                    // The refresh runs off the UI thread; every UI-facing callback goes back
                    // through Device.BeginInvokeOnMainThread.
                    Task.Run(async () =>
                    {
                        SqlDatabase.setSetting(0, userSetting.SettingType.refreshListData, true);
                        // UpdateFavs carries a different sender in each mode: null in kiosk mode,
                        // the boxed IndependentGnr for TVBRalsaZa, and the rebuilt favourites
                        // collection otherwise. Subscribers have to tell these cases apart by the
                        // sender.
                        if (App.KioskGnr > 0)
                        {
                            UpdateGmdKonfig(App.KioskGnr);
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                UpdateFavs?.Invoke(null, null);
                            });
                        }
                        else
                        {
                            if (App.ApplicationRunAs == App.AppRunAs.TVBRalsaZa)
                            {
                                UpdateGmdKonfig(App.IndependentGnr);
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    UpdateFavs?.Invoke(App.IndependentGnr, null);
                                });
                            }
                            else
                            {
                                // In the default mode the municipality list is fetched again in
                                // the new language, stored in bulk and handed to FavoritenView.
                                List<gemeindeListItem> gemeinden = await Data.UpdateGemeindeList();

                                SqlDatabase.gemeindeListItemBulkUpdate(gemeinden);

                                FavoritenView.gemeinden = gemeinden;

                                // The inner join keeps only favourites whose Gnr is still in the
                                // new list, so stale favourites are dropped. They are ordered
                                // newest first: LastUsed values of day 3 and day 1 give the day 3
                                // favourite first.
                                ObservableCollection<gemeindeFavorite> Favorites = new ObservableCollection<gemeindeFavorite>(
                                            (from gmd in gemeinden
                                             join fav in SqlDatabase.gemeindeFavoriteGetList() on gmd.Gnr equals fav.Gnr
                                             select getFavoriteFromGemeindeItem(gmd, fav.LastUsed)
                                            ).OrderByDescending(x => x.LastUsed));

                                // Every remaining favourite gets its stored configuration reset,
                                // not just the currently open municipality.
                                foreach (gemeindeFavorite itb in Favorites)
                                {
                                    UpdateGmdKonfig(itb.Gnr);
                                }

                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    UpdateFavs?.Invoke(Favorites, null);
                                });
                            }
                        }                    
                    }).ContinueWith(t =>
                    {
                        Logger.Log?.Invoke(t.Exception.ToString());
                        Device.BeginInvokeOnMainThread(() => busyLoader.setLoading(false));
                    }, TaskContinuationOptions.OnlyOnFaulted);
                }
            }
        }

        /// <summary>
        /// Does nothing when no configuration is stored for Gnr. Otherwise it writes
        /// DateTime.MinValue back as LastModifyDate, which makes the stored entry older than any
        /// real modification date.
        /// </summary>
        private static void UpdateGmdKonfig(int Gnr)
        {
            gemeindeKonfig gk = SqlDatabase.gemeindeKonfigGet(Gnr);
            if (gk != null)
            {
                gk.LastModifyDate = DateTime.MinValue;
                SqlDatabase.gemeindeKonfigUpdate(gk);
            }
        }

        /// <summary>
        /// The three feature flags become mutually exclusive, with priority HasApp, then
        /// HasAmtswege, then HasMapfinder. For example, HasApp = true and HasAmtswege = true yield
        /// HasAmtswege = false and HasMapfinder = false. Width is taken from the container width at
        /// the moment the favourite is built.
        /// </summary>
        private gemeindeFavorite getFavoriteFromGemeindeItem(gemeindeListItem gmd, DateTime lastUsed)
        {
            return new gemeindeFavorite()
            {
                Gnr = gmd.Gnr,
                Name = gmd.Name,
                HasApp = gmd.HasApp,
                HasAmtswege = (gmd.HasAmtswege && !gmd.HasApp),
                HasMapfinder = (gmd.HasMapfinder && !gmd.HasAmtswege && !gmd.HasApp),
                LastUsed = lastUsed,
                FavImage = gmd.FavImage,
                nachbarn = gmd.nachbarn,
                Width = LayoutSettings.appContainerWidthCurrent
            };
        }

        public delegate void UpdateFavoritenDelegate(object sender, EventArgs e);
        public event UpdateFavoritenDelegate UpdateFavs;

        /// <summary>
        /// Only the two listed app variants produce entries; any other variant leaves the list
        /// empty and the selection null.
        /// </summary>
        internal void LoadListData()
        {
            LangugesList.Clear();
            if (App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNOREN || App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNORENShell)
            {
                languageItem aGerman = new languageItem { Language = "Deutsch", Image = DeviceExtensions.OnPlatform("flagDE.png", "flagDE.png", "Assets/flagDE.png"), LangId = LanguageCode.GermanAustria, IsActive = false };
                LangugesList.Add(aGerman);
                languageItem aItalian = new languageItem { Language = "Italiano", Image = DeviceExtensions.OnPlatform("flagIT.png", "flagIT.png", "Assets/flagIT.png"), LangId = LanguageCode.ItalianSouthtyrol, IsActive = false };
                LangugesList.Add(aItalian);

                // If the current language is neither of the two offered, no entry is marked
                // active.
                if (App.CurrentLanguage == App.Language.German)
                {
                    aGerman.IsActive = true;
                }
                else if (App.CurrentLanguage == App.Language.Italian)
                {
                    aItalian.IsActive = true;
                }
            }
            else if (App.ApplicationRunAs == App.AppRunAs.TVBRalsaZa)
            {
                languageItem aGerman = new languageItem { Language = "Deutsch", Image = DeviceExtensions.OnPlatform("flagDE.png", "flagDE.png", "Assets/flagDE.png"), LangId = LanguageCode.GermanAustria, IsActive = false };
                LangugesList.Add(aGerman);
                languageItem aEnglish = new languageItem { Language = "English", Image = DeviceExtensions.OnPlatform("flagUK.png", "flagUK.png", "Assets/flagUK.png"), LangId = LanguageCode.English, IsActive = false };
                LangugesList.Add(aEnglish);

                if (App.CurrentLanguage == App.Language.German)
                {
                    aGerman.IsActive = true;
                }
                else if (App.CurrentLanguage == App.Language.English)
                {
                    aEnglish.IsActive = true;
                }
            }
            // Setting SelectedItem raises ItemSelected, but the handler sees the current language
            // and changes nothing; it receives null when no entry is active.
            this.lvLanguages.SelectedItem = LangugesList.Where(x => x.IsActive).FirstOrDefault();
        }
    }
}
