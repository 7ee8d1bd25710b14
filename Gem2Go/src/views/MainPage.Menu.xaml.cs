using Gem2Go.Contracts.Models;
using Gem2Go.Contracts.Views;
using zentero.data;
using zentero.data.sql;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Gem2Go.views
{
    public partial class MainPage : ContentPage
    {
        public void updateSettingsPage(bool isKiosk = false)
        {
            if (viewContainers != null)
            {
                if (viewContainers.Any(a => a.ContentType == MainPageViewContainer.ViewContentType.Settings))
                {
                    viewContainers.RemoveAll(r => r.ContentType == MainPageViewContainer.ViewContentType.Settings);
                }
            }

            if (settingLayout.Content is Grid)
            {
                ((Grid)settingLayout.Content).Children.Remove(((Grid)settingLayout.Content).Children.Where(x => x is MainPageViewContainer).Where(x => ((MainPageViewContainer)x).Content is SettingsView).FirstOrDefault());

                ((Grid)settingLayout.Content).Children.Add(new MainPageViewContainer()
                {
                    Content = buildSettingsPage(isKiosk),
                    ContentType = MainPageViewContainer.ViewContentType.Settings,
                    ParkPosition = MainPageViewContainer.ViewParking.Visible,
                }, 0, 0);
            }
            isSettingsAktiv = false;
        }

        void showRatingOverlay()
        {
            Tools.piwikTracker.trackAction(null, "Bewertung Overlay");

            overlayRating = new OverlayRating();
            overlayRating.CloseOverlay += delegate // anonymous delegate
            {
                closeRatingOverlay();
            };

            ((AbsoluteLayout)Content).Children.Insert(((AbsoluteLayout)Content).Children.IndexOf(busyIndicator), overlayRating);
        }

        void closeRatingOverlay()
        {
            if (overlayRating != null)
            {
                ((AbsoluteLayout)Content).Children.Remove(overlayRating);
                overlayRating = null;
            }
        }

        private SettingsView buildSettingsPage(bool isKiosk)
        {
            SettingsView sv = new SettingsView(isKiosk, instanceHttpConnection);
            sv.SwitchContent += MainPage_SwitchContent;
            return sv;
        }

        private void closeMenu(bool useTranslation = true, bool onlyMenu = false)
        {
            mainLayout.RemoveAccessibility = false;

            if (rootGrid.Children.Last() is BoxView)
            {
                rootGrid.Children.Remove(rootGrid.Children.Last());
            }

            // show old titel /menu bar elements
            if (viewContainers != null && viewContainers.Any())
            {
                MainPageViewContainer mpvc = viewContainers.Last();
                if (mpvc != null && mpvc.Content is ViewContainer)
                {
                    ((ViewContainer)mpvc.Content).RestoreBarButtons();
                }
            }

            if (settingLayout != null && settingLayout.ParkPosition == MainPageViewContainer.ViewParking.Right)
            {
                settingLayout.TranslationX = LayoutSettings.appContainerWidthCurrent;
            }

            if (useTranslation && App.IsAnimationEnabled() && Device.RuntimePlatform == Device.iOS)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await rootGrid.TranslateTo(LayoutSettings.reduzeFaktor < 1.0 ? LayoutSettings.MainTranslationX : 0.0, LayoutSettings.reduzeFaktor < 1.0 ? LayoutSettings.MainTranslationY : 0.0, 250u);

                    if (Menu != null)
                    {
                        if (!LayoutSettings.isKioskLandscape)
                        {
                            Menu.TranslationX = LayoutSettings.appContainerOutOfBounds;
                        }
                        else
                        {
                            Menu.TranslationX = 0.0;
                        }
                    }
                });
            }
            else
            {
                if (LayoutSettings.reduzeFaktor < 1.0)
                {
                    rootGrid.TranslationX = LayoutSettings.MainTranslationX;
                    rootGrid.TranslationY = LayoutSettings.MainTranslationY;
                }
                else
                {
                    rootGrid.TranslationY = 0.0;
                    rootGrid.TranslationX = 0.0;
                }

                if (Menu != null)
                {
                    if (!LayoutSettings.isKioskLandscape)
                    {
                        Menu.TranslationX = LayoutSettings.appContainerOutOfBounds;
                    }
                    else
                    {
                        Menu.TranslationX = 0.0;
                    }
                }
            }

            if (!onlyMenu)
            {
                CloseBottomInfoSheet();
            }
        }

        private void menuClicked(object sender, MenuItemClickedEventArgs e)
        {
            busyIndicator.setLoading(true);
            menuItem mi = instanceMenuItems.FirstOrDefault(x => x.KachelGid == e.MenuGuid);

            if (mi != null)
            {
                Task.Factory.StartNew(() =>
                {
                    if (Tools.eWorlds == Tools.Worlds.Default) {
                        mi.LastUsed = DateTime.Now;

                        int maxCounter = instanceMenuItems.Count() <= 1 ? 1 : instanceMenuItems.OrderByDescending(x => x.UsedCounter).Skip(instanceMenuItems.Count() / 2).First().UsedCounter;
                        mi.UsedCounter = maxCounter + 1 > mi.UsedCounter ? maxCounter + 1 : mi.UsedCounter + 1;

                        SqlDatabase.gemeindeKachelUpdate(mi);

                        Device.BeginInvokeOnMainThread(() => {

                            MainPage_SwitchContent(sender, new LoadContentEventArgs()
                            {
                                Target = LoadContentEventArgs.SwitchTarget.GenericView,
                                TargetFunktion = mi.KachelFunktion,
                                SourceItemData = mi
                            });

                            // if gem2go uses menu groups and most used group is visible, update list
                            if(menuGroupsView != null && menuGroupsView.Children.Count > 0 && ((menuGroupView)menuGroupsView.Children[0]).MenuGroupReihung == -1)
                            {
                                List<menuItem> lastUsed = GetLastUsedItems();
                                List<Guid> visibleItems = ((menuGroupView)menuGroupsView.Children[0]).GetMenuItems();

                                bool isDifferent = visibleItems.Count != lastUsed.Count ? true : false;
                                for(int s = 0; s < lastUsed.Count && !isDifferent; s++)
                                {
                                    if(visibleItems[s] != lastUsed[s].KachelGid)
                                    {
                                        isDifferent = true;
                                    }
                                }

                                if (isDifferent)
                                {
                                    if(gsv != null)
                                    {
                                        gsv.BuildMostUsed(lastUsed);
                                    }

                                    ((menuGroupView)menuGroupsView.Children[0]).ClearMenuItems();
                                    foreach(menuItem tmp in lastUsed)
                                    {
                                        ((menuGroupView)menuGroupsView.Children[0]).AddMenuItem(tmp);
                                    }
                                }
                            }
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() => {
                            MainPage_SwitchContent(sender, new LoadContentEventArgs()
                            {
                                Target = LoadContentEventArgs.SwitchTarget.GenericView,
                                TargetFunktion = mi.KachelFunktion,
                                SourceItemData = mi
                            });
                        });
                    }
                });
            }
            else
            {
                if(e.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.ppBonusKachel)
                {
                    Device.BeginInvokeOnMainThread(() => {
                        MainPage_SwitchContent(sender, new LoadContentEventArgs()
                        {
                            Target = LoadContentEventArgs.SwitchTarget.GenericView,
                            TargetFunktion = e.KachelFunktion
                        });
                    });
                }
                else if(e.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.CardCode)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Tools.eWorlds = Tools.Worlds.Default;
                        cleanViewContainer(false);
                        instanceHttpConnection = null;
                        MainPage_OnGemeindeSwitch(Tools.instanceConfig.Gnr, FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome);

                    });
                }
                else
                {
                    Logger.Log("Menu not found?");
                    busyIndicator.setLoading(false);
                }
            }
        }

        private List<menuItem> GetLastUsedItems()
        {
            if(App.ApplicationRunAs == App.AppRunAs.IxraLio)
            {
                if (instanceMenuItems == null)
                {
                    return new List<menuItem>();
                }

                return instanceMenuItems.OrderByDescending(x => x.UsedCounter).ThenBy(o => o.Position).ThenBy(o => o.GruppeReihung).Take(3).ToList();
            }
            else if(Tools.IsBonusWorld || Tools.IsTalberexWorld || Tools.IsGemeindekarteWorld || Tools.IsGemCardWorld)
            {
                List<menuItem> menuList = new List<menuItem>();
                if(instanceMenuItems != null)
                {
                    // the games menu item is hidden, if the user requests his game points
                    List<favoritObjektItem> gamesItems = null;
                    if(instanceHttpConnection != null)
                    {
                        gamesItems = SqlDatabase.favoritObjektGetList(instanceHttpConnection.Gnr);
                    }

                    foreach (menuItem tmp in instanceMenuItems.OrderBy(x => x.Position).Take(Tools.IsTalberexWorld ? 4 : 6).ToList())
                    {
                        if(gamesItems != null && Tools.IsBonusWorld)
                        {
                            // games menu item is shown if no game points are available
                            if(tmp.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.spiele)
                            {
                                if(gamesItems.Any(a => a.Funktiontypid == 193))
                                {
                                    continue;
                                }
                            }

                            // statistik menu item is shown if game points are available
                            if(tmp.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.statistik)
                            {
                                if(!gamesItems.Any(a => a.Funktiontypid == 193))
                                {
                                    continue;
                                }
                            }
                        }

                        menuList.Add(tmp);
                    }
                }

                return menuList;
            }
            else
            {
                List<menuItem> kachelListe = instanceMenuItems != null ?  instanceMenuItems.OrderByDescending(x => x.UsedCounter).Take(3).ToList() : new List<menuItem>();
                if(App.KioskGnr > 0 && instanceMenuItems != null)
                {
                    menuItem amtstafel = instanceMenuItems.FirstOrDefault(f => f.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.GetAmtstafelInhalt);
                    if (amtstafel == null)
                    {
                        amtstafel = instanceMenuItems.FirstOrDefault(f => f.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.dms);
                    }

                    if (App.KioskGnr == 2587)
                    {
                        menuItem tourismusKachel = instanceMenuItems.FirstOrDefault(f => f.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.ExternalUrl && f.ExternalLink.Contains("www.donauregion.at/index.php"));
                        if(tourismusKachel != null)
                        {
                            kachelListe = new List<menuItem>();
                            kachelListe.Add(tourismusKachel);

                            if (amtstafel != null)
                            {
                                kachelListe.Add(amtstafel);
                                kachelListe.AddRange(instanceMenuItems.Where(w => w.KachelGid != tourismusKachel.KachelGid && w.KachelGid != amtstafel.KachelGid).OrderByDescending(x => x.UsedCounter).Take(1));
                            }
                            else
                            {
                                kachelListe.AddRange(instanceMenuItems.Where(w => w.KachelGid != tourismusKachel.KachelGid).OrderByDescending(x => x.UsedCounter).Take(2));
                            }
                        }
                        else if (amtstafel != null)
                        {
                            kachelListe = new List<menuItem>();
                            kachelListe.Add(amtstafel);
                            kachelListe.AddRange(instanceMenuItems.Where(w => w.KachelGid != amtstafel.KachelGid).OrderByDescending(x => x.UsedCounter).Take(2));
                        }

                    }
                    else if (amtstafel != null)
                    {
                        kachelListe = new List<menuItem>();
                        kachelListe.Add(amtstafel);
                        kachelListe.AddRange(instanceMenuItems.Where(w => w.KachelGid != amtstafel.KachelGid).OrderByDescending(x => x.UsedCounter).Take(2));
                    }
                }

                if (App.KioskGnr == 0 && IsBottomSheetWorldAvailable && Tools.instanceConfig.HasBonusWelt && !kachelListe.Any(a => a.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.ppBonusKachel))
                {
                    kachelListe.Insert(0, new menuItem() { KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.ppBonusKachel, Text = AppResourceTexts.lblBonusweltKachel, FontChar = FontAwesome.FAGift });
                }

                return kachelListe;
            }
        }

        public void loadContentFromUrl(App.AppStartParameter param)
        {
            if (!isUrlLoading)
            {
                isUrlLoading = true;
                Device.BeginInvokeOnMainThread(() =>
                {
                    loadFromUrl(param);
                });
            }
            else
            {
                Task.Factory.StartNew(async () =>
                {
                    while (isUrlLoading)
                    {
                        await Task.Delay(10);
                    }
                    loadContentFromUrl(param);
                });
            }
        }

        public void loadFromUrl(App.AppStartParameter param)
        {
            retryLoadUrl = 30;

            bool isValidGnr = param != null && param.Gnr > 0 ? true : false;
            if(param != null && param.Gnr == 0 && param.IsListCampain)
            {
                param.Gnr = tools.GetLastUsedGnr(param.Funktion);
                if (param.Gnr > 0)
                {
                    isValidGnr = true;
                }
            }

            if (isValidGnr || (param != null && param.Gnr == 0 && param.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.TerminkalenderList))
            {
                Logger.Log("ViewContainers: " + (viewContainers != null ? viewContainers.Count.ToString() : "null"));
                cleanViewContainer(false);
                Logger.Log("ViewContainers: " + (viewContainers != null ? viewContainers.Count.ToString() : "null"));
            }

            // for tvbadhall app version -> nach namen oder legitimationsnr suchen
            if ((App.ApplicationRunAs == App.AppRunAs.IxraLio || App.ApplicationRunAs == App.AppRunAs.Valvolio) && App.ReloadInitialization != null && !SqlDatabase.getSetting(0, userSetting.SettingType.authLoginDone, false))
            {
                busyIndicator.setLoading(true);
                userAuthentificationDetailView userView = new userAuthentificationDetailView(busyIndicator, true);
                userView.ContentLoaded += (sender, ev) =>
                {
                    if (!(ev is LoadContentEventArgs e))
                        return;
                    switch (e.Target)
                    {
                        case LoadContentEventArgs.SwitchTarget.ViewGemeindeStart:
                            bool isKiosk = false;
                            switch (e.Parameters["kiosk"])
                            {
                                case 1: isKiosk = true; break;
                            }

                            Device.BeginInvokeOnMainThread(() => {
                                MainPage_OnGemeindeSwitch((int)e.Parameters["gnr"], FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome, null, null, false, isKiosk);
                            });
                            break;
                    }
                };

                MainPageViewContainer vcAuth = new MainPageViewContainer()
                {
                    Content = userView,
                    ContentType = MainPageViewContainer.ViewContentType.MainLayout,
                    ParkPosition = MainPageViewContainer.ViewParking.Visible,
                };

                userView.Submit += (sender, e) =>
                {
                    vcAuth.RemoveFromParent();
                    userAuthentificationDetailView.AuthSubmitModel model = sender as userAuthentificationDetailView.AuthSubmitModel;
                    if(model != null)
                    {
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                        {
                            removeViewContainer(viewContainers[viewContainers.IndexOf(viewContainers.First(f => f.ContentType == MainPageViewContainer.ViewContentType.GemeindeStart))]);

                            MainPage_SwitchContent(sender, new LoadContentEventArgs()
                            {
                                Target = LoadContentEventArgs.SwitchTarget.GenericView,
                                DialogTitle = AppResourceTexts.lblSearch,
                                TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.GetGemeindeList,
                                Parameters = new Dictionary<string, dynamic>
                                    {
                                        { "firstName", model.Name },
                                        { "lastName", model.LastName },
                                        { "legitimation", model.LegitimationsNr },
                                        { "isCar", model.IsCar },
                                        { "isBike", model.IsBike },
                                        { "isMobilityScooter", model.IsMobilityScooter },
                                        { "hasRoomKey", model.HasRoomKey },
                                        { "isPoolPass", model.IsPoolPass },
                                    }
                            });
                        });
                    }
                };

                addViewContainer(new MainPageViewContainer()
                {
                    Content = userView,
                    ContentType = MainPageViewContainer.ViewContentType.GemeindeStart,
                    ParkPosition = MainPageViewContainer.ViewParking.Visible,
                });

                userView.LoadDetailData(new Gem2GoHttpConnection(App.IndependentGnr, (int)App.CurrentLanguage, Tools.instanceRootDomain, false), new MasterDetailView.DetailLoadingData()
                {
                    Funktion = Gem2GoHttpConnection.Gem2GoFunktion.ListBadGast
                });

                isUrlLoading = false;
                SetBackButtonAccessibility(false);
                isInitialContentLoading = false;
                return;
            }
            else if(App.ApplicationRunAs == App.AppRunAs.Gem2Go || App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNOREN || App.ApplicationRunAs == App.AppRunAs.Valvolio || App.ApplicationRunAs == App.AppRunAs.Shell || App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNORENShell)
            {
                if(App.KioskGnr == 0)
                {
                    if(viewContainers.Count == 0)
                    {
                        Logger.Log("Create new favview: " + (viewContainers != null ? viewContainers.Count.ToString() : "null"));
                        favoritenLayout = new FavoritenView(busyIndicator, FavoritenView.FavoriteViewMode.ViewFavoriten);
                        favoritenLayout.OnGemeindeSwitch += MainPage_OnGemeindeSwitch;
                        favoritenLayout.SetBarButtons += SetBarButtons;
                        favoritenLayout.OnFavoritesListChanged += favoritenLayout.ReloadFavorites;
                        favoritenLayout.ContentLoaded += (sender, e) =>
                        {
                            // The favourites report the municipality to prepare; a single one is
                            // opened right away.
                            if (e is FavoritenView.FavoriteViewContentLoadedEventArgs fe && fe.GnrToPrepare > 0)
                            {
                                MainPage_OnGemeindeSwitch(fe.GnrToPrepare, fe.SwitchTo ? FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome : FavoritenView.GemeindeSwitchMode.PrepareGemeinde);
                            }

                            if (!(e is LoadContentEventArgs) || ((LoadContentEventArgs)e).Target == LoadContentEventArgs.SwitchTarget.ViewIntro)
                            {
                                isUrlLoading = false;
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    if (introPage != null) removeIntro();
                                    SetBackButtonAccessibility(false);
                                });
                            }
                            else
                            {
                                MainPage_SwitchContent(sender, e);
                            }
                        };

                        favoritenLayout.ResetAllPushes += delegate //anonymous event
                        {
                            isUrlLoading = false;
                        };

                        addViewContainer(new MainPageViewContainer()
                        {
                            Content = favoritenLayout,
                            ContentType = MainPageViewContainer.ViewContentType.FavoritenLayout,
                            ParkPosition = MainPageViewContainer.ViewParking.Visible,
                        });
                    }
                    else
                    {
                        favoritenLayout = (FavoritenView)viewContainers[0].Content;
                    }

                    if (isInitialContentLoading || viewContainers.Count < 2)
                    {
                        busyIndicator.setIntro();
                        Logger.Log("fav startParameterGiven: " + isValidGnr);
                        favoritenLayout.LoadListData(!isValidGnr, param != null && (param.isPush || !string.IsNullOrEmpty(param.InstanceId)));
                    }
                    else
                    {
                        Logger.Log("favview loaded: " + (viewContainers != null ? viewContainers.Count.ToString() : "null"));
                        if (!isValidGnr) isUrlLoading = false;
                    }

                }
                else if (!isValidGnr && viewContainers.Count == 0)
                {
                    // A kiosk terminal starts with its own municipality.
                    isUrlLoading = false;
                    MainPage_OnGemeindeSwitch(App.KioskGnr, FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome);
                }
            }

            if (isValidGnr)
            {
                Task.Factory.StartNew(async () =>
                {
                    // Waits until no municipality is loading.
                    while (App.LoadingGemeinde || isGemeindeLoading) await Task.Delay(100);
                    if (param.isPush || !string.IsNullOrEmpty(param.InstanceId))
                    {
                        // push was clicked -> don't show intro and search for gnr
                    }
                    else
                    {
                        // matomo was clicked
                        Device.BeginInvokeOnMainThread(() => {
                            if (introPage != null) removeIntro();
                        });
                    }

                    await Task.Delay(5000);
                    bool isGnrAvailable = new GemeindeData(App.IndependentGnr).GetGemeindeList().Any(g => g.Gnr == param.Gnr);

                    if (isGnrAvailable)
                    {
                        isUrlLoading = false;
                        Device.BeginInvokeOnMainThread(() => SwitchByStartParam(param));
                    }
                    else
                    {
                        zentero.data.Logger.Log("Guid not fonund? " + param.UrlGid + "-" + param.Gnr);
                        isUrlLoading = false;

                        bool isGMM = Tools.instanceConfig.Gnr > 0 && SqlDatabase.gemeindeKonfigGet(Tools.instanceConfig.Gnr) != null;

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            busyIndicator.setLoading(false);

                            if (!isGMM)
                            {
                                if (introPage != null) removeIntro();

                                busyIndicator.setIntro();
                                showIntro(false);

                                var alert = DisplayAlert(AppResourceTexts.lblWarning, AppResourceTexts.gnrNotAvailable, AppResourceTexts.lblGemeindeSwitch, AppResourceTexts.lblQuit);
                                Task.Factory.StartNew(async () =>
                                {
                                    if (await alert)
                                    {
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            busyIndicator.setLoading(true);
                                            MainPage_OnGemeindeSwitch(this, EventArgs.Empty);
                                        });
                                    }
                                    else
                                    {
#if Api23API
                                        Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
#elif Api26API
                                        Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
#endif
                                    }
                                });
                            }
                            else
                            {
                                busyIndicator.setIntro();
                            }
                        });
                    }
                });
            }

            isInitialContentLoading = false;
        }

        private void SwitchByStartParam(App.AppStartParameter param)
        {
            if(param.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.undefined)
            {
                if (param.MenuKachelId > 0 && instanceMenuItems != null)
                {
                    menuItem mi = instanceMenuItems.FirstOrDefault(f => f.KachelId == param.MenuKachelId);
                    if (mi != null)
                    {
                        MainPage_OnGemeindeSwitch(param.Gnr, FavoritenView.GemeindeSwitchMode.LoadGemeindeNoForeground, () =>
                        {
                            MainPage_SwitchContent(this, new LoadContentEventArgs()
                            {
                                Target = LoadContentEventArgs.SwitchTarget.GenericView,
                                TargetFunktion = mi.KachelFunktion,
                                TargetFunktionGid = mi.KachelGid,
                                SourceItemData = mi
                            });
                        }, param);
                    }
                }
                else
                {
                    MainPage_OnGemeindeSwitch(param.Gnr, FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome, () =>
                    {
                        MainPage_SwitchContent(this, new LoadContentEventArgs()
                        {
                            Target = LoadContentEventArgs.SwitchTarget.GenericView,
                            TargetFunktion = param.Funktion,
                            TargetFunktionGid = param.FunktionGid,
                            Parameters = new Dictionary<string, dynamic>()
                        });
                    }, param);
                }
            }
            else
            {
                param.onr = param.Onr.ToString();
                param.onrgnr = param.OnrGnr.ToString();

                MainPage_OnGemeindeSwitch(param.Gnr, FavoritenView.GemeindeSwitchMode.LoadGemeindeNoForeground, () => SwitchToStartParameter(param), param);
            }
        }

        private void clearViewContainers()
        {
            if(viewContainers != null && viewContainers.Any())
            {
                removeViewContainer();
                clearViewContainers();
            }
        }

        private void showIntro(bool initialShow)
        {
            Device.BeginInvokeOnMainThread(() => {
                mainLayout.RemoveAccessibility = true;
                if(favoritenLayout != null)
                {
                    favoritenLayout.IsVisible = false;
                    favoritenLayout.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                }
            });

            introPage = new IntroPage(initialShow);
            introPage.OnCloseIntro += removeIntro;

            AbsoluteLayout.SetLayoutBounds(introPage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(introPage, AbsoluteLayoutFlags.All);

            RemovePanGestureRecognizer = false;

            ((AbsoluteLayout)Content).Children.Add(introPage);
        }

        private void removeIntro()
        {
            Device.BeginInvokeOnMainThread(() => {
                mainLayout.RemoveAccessibility = false;
                if(favoritenLayout != null)
                {
                    favoritenLayout.TranslationX = 0;
                    favoritenLayout.IsVisible = true;
                }

                if(introPage != null) ((AbsoluteLayout)Content).Children.Remove(introPage);
                introPage = null;
                RemovePanGestureRecognizer = true;
                SetBackButtonAccessibility(false);
                GC.Collect();
            });
        }
    }
}
