/*
 * Builds the event handlers behind the master/detail view's action bar, list rows, calendar
 * overlay and push switches. Most factory methods return a lambda that captures its argument (an
 * ActionBarItem or a TapGestureRecognizer) and hands an EventArgs to OnSwitchContent, which does
 * the actual navigation or push tag work. A captured recognizer's CommandParameter is read when
 * the tap happens, not when the handler is built. Handlers that need confirmation open a message
 * box on the main thread and act only on the platform's affirmative button. Push tags are added or
 * removed by sending ActionLoadEventArgs with PushTagAdd or PushTagDel, and the push switch
 * handlers first work out the push time from the three-part selection in pushPicker.
 */
using Xamarin.Forms;
using System.Collections.Generic;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System.Linq;

using static zentero.data.Gem2GoHttpConnection;
using static zentero.data.SqlDatabase;
using static Gem2Go.Tools;
using System;
using System.Threading.Tasks;
using static zentero.data.Logger;


using Syncfusion.SfRating.XForms;
using Syncfusion.SfImageEditor.XForms;
using FFImageLoading;
using FFImageLoading.Views;
using System.Diagnostics;
using Syncfusion.XForms.ComboBox;
using Syncfusion.SfComboBox.XForms;
using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Essentials;
using System.Collections.ObjectModel;
using SkiaSharp.Views.Forms;
using Gem2Go.Api.TalberexMobileApi;
using Gem2Go.Contracts;
using Syncfusion.SfRotator.XForms;
using System.Net.Http;
using Xamarin.Forms.Maps;
using Syncfusion.SfCalendar.XForms;

using static Gem2Go.views.ViewContainer;
using ZXing.Net.Mobile.Forms;
using Plugin.NFC;
using Syncfusion.SfChart.XForms;

namespace Gem2Go.views
{
    public abstract partial class MasterDetailView : ViewContainer
    {
        #region abstract

        /// <summary>
        /// When actionData's runtime type is exactly veranstaltungItem (GetType equality, so
        /// derived types do not match), the user is asked about push registration before the tap's
        /// own action runs; any other data goes straight to OnSwitchContent with
        /// tgr.CommandParameter.
        /// </summary>
        private EventHandler actionGenericClicked(ActionBarItem data, TapGestureRecognizer tgr)
        {
            return (sender, arg) =>
            {
                if (data.actionData != null && data.actionData.GetType() == typeof(veranstaltungItem))
                {
                    // OnPlatform picks one of three button sets; on the third variant the dialog
                    // shows Cancel/Ok, so Ok is what counts as agreement there, matching the check
                    // below.
                    Device.BeginInvokeOnMainThread(() =>
                    App.GetMessageBoxDialog(AppResourceTexts.dlgTitleNote, AppResourceTexts.lblPushVAAnmeldung, 
                    DeviceExtensions.OnPlatform(App.MessageBoxButtons.Yes | App.MessageBoxButtons.No, 
                                                App.MessageBoxButtons.Yes | App.MessageBoxButtons.No,
                                                App.MessageBoxButtons.Cancel | App.MessageBoxButtons.Ok), (se, em) =>
                        {
                            // The tag work and the final forwarding run on a pool thread, so every
                            // OnSwitchContent call in this branch comes from off the UI thread.
                            Task.Factory.StartNew(() =>
                            {
                                if (em.ButtonClicked == DeviceExtensions.OnPlatform(App.MessageBoxButtons.Yes, App.MessageBoxButtons.Yes, App.MessageBoxButtons.Ok))
                                {
                                    // An item with no Dates skips all tag work, but the tap's own
                                    // action still runs below.
                                    veranstaltungItem vaItem = (veranstaltungItem)data.actionData;
                                    if (vaItem !=null && vaItem.Dates != null)
                                    {
                                        
                                        // Old date-bound tags for this event are deleted before
                                        // new ones are added, so confirming twice replaces the
                                        // reminders instead of stacking them.
                                        List<pushTags> gemeindePushTags = gemeindePushList(((itemBase)Tools.instanceConfig).Gnr);

                                        if (gemeindePushTags != null)
                                        {
                                            // Only tags with the same Gnr and Onr and a real
                                            // ObjektAktionsDatum (later than MinValue) are
                                            // removed; tags with no date for the same event are
                                            // kept.
                                            foreach (pushTags pushDateTag in gemeindePushTags.Where(x => x.Gnr == ((itemBase)Tools.instanceConfig).Gnr && x.Onr == vaItem.onrAsInt && x.ObjektAktionsDatum > DateTime.MinValue))
                                            {
                                                
                                                OnSwitchContent(sender, new ActionLoadEventArgs
                                                {
                                                    ActionValue = pushDateTag,
                                                    TypeOfAction = ActionType.PushTagDel
                                                });
                                            }
                                        }
                                        foreach (VeranstaltungDatum datum in vaItem.Dates)
                                        {
                                            // The push goes at least 30 minutes before the start
                                            // and is then rounded down to the hour or half hour;
                                            // seconds are left as they are. Example: start 18:45
                                            // gives 18:15, 15 % 30 = 15, so 18:00; start 19:00
                                            // gives 18:30, 30 % 30 = 0, so 18:30.
                                            DateTime pushDate = datum.datumvon.AddMinutes(-30);
                                            pushDate = pushDate.AddMinutes(-(pushDate.Minute % 30));


                                            // One PushTagAdd per date, so an event with three
                                            // dates produces three tags that share Onr and differ
                                            // in ObjektAktionsDatum and PushDate.
                                            OnSwitchContent(sender, new ActionLoadEventArgs
                                            {
                                                ActionValue = new pushTags()
                                                {
                                                    Gnr = ((itemBase)Tools.instanceConfig).Gnr,
                                                    Bez = vaItem.Bezeichnung,
                                                    OnrGnr = vaItem.onrGnrAsInt,

                                                    Onr = vaItem.onrAsInt,
                                                    ObjektAktionsDatum = datum.datumvon,
                                                    PushDate = pushDate,

                                                },
                                                TypeOfAction = ActionType.PushTagAdd
                                            });
                                        }
                                    }
                                }
                                // This runs whatever button was pressed, and only after the tag
                                // messages above, so the tap's original action is never blocked by
                                // the dialog.
                                OnSwitchContent(sender, (EventArgs)tgr.CommandParameter);
                            });
                        }));

                }
                else
                {
                    OnSwitchContent(sender, (EventArgs)tgr.CommandParameter);
                }
            };
        }

        /// <summary>
        /// Asks for confirmation and, on agreement, opens the AppSettings_SNProfil generic view
        /// with actionData as its source item; declining does nothing.
        /// </summary>
        private EventHandler createProfileClicked(ActionBarItem data)
        {
            return (sender, arg) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                App.GetMessageBoxDialog(AppResourceTexts.dlgTitleNote, AppResourceTexts.txtCreateSNProfil,
                DeviceExtensions.OnPlatform(App.MessageBoxButtons.Yes | App.MessageBoxButtons.No,
                                            App.MessageBoxButtons.Yes | App.MessageBoxButtons.No,
                                            App.MessageBoxButtons.Cancel | App.MessageBoxButtons.Ok), (se, em) =>
                {
                    if (em.ButtonClicked == DeviceExtensions.OnPlatform(App.MessageBoxButtons.Yes, App.MessageBoxButtons.Yes, App.MessageBoxButtons.Ok))
                    {
                        OnSwitchContent(sender, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoFunktion.AppSettings_SNProfil, SourceItemData = (itemBase)data.actionData });
                    }
                }));
            };
        }

        private EventHandler itemKontaktAufnehmenClicked()
        {
            return (sender, arg) =>
            {
                LoadContactBottomSheet();
            };
        }

        private EventHandler itemSwitchContentClicked(TapGestureRecognizer tgr)
        {
            return (sender, arg) =>
            {
                OnSwitchContent(sender, (EventArgs)tgr.CommandParameter);
            };
        }

        /// <summary>
        /// Scrolls the shared scrollView until the end of the View stored in actionData is visible,
        /// animated; the returned task is not awaited, so the handler returns at once.
        /// </summary>
        private EventHandler itemScrollToClicked(ActionBarItem data)
        {
            return (sender, arg) =>
            {
                scrollView.ScrollToAsync((View)data.actionData, ScrollToPosition.End, true);
            };
        }

        /// <summary>
        /// Unlike itemSwitchContentClicked, the command parameter is forwarded only after the user
        /// agrees to the txtschnitzeljagdrestart prompt; declining leaves the view unchanged.
        /// </summary>
        private EventHandler itemActionClickedReminder(TapGestureRecognizer tgr)
        {
            return (sender, arg) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                App.GetMessageBoxDialog(AppResourceTexts.dlgTitleNote, AppResourceTexts.txtschnitzeljagdrestart, DeviceExtensions.OnPlatform(App.MessageBoxButtons.Yes | App.MessageBoxButtons.No, App.MessageBoxButtons.Yes | App.MessageBoxButtons.No, App.MessageBoxButtons.Cancel | App.MessageBoxButtons.Ok), (se, em) =>
                {

                    if (em.ButtonClicked == DeviceExtensions.OnPlatform(App.MessageBoxButtons.Yes, App.MessageBoxButtons.Yes, App.MessageBoxButtons.Ok))
                    {
                        OnSwitchContent(sender, (EventArgs)tgr.CommandParameter);
                    }
                }));
            };
        }

        private EventHandler itemActionLoadFavoritAdd()
        {
            // Fire-and-forget: the click returns at once, the server response is ignored and
            // exceptions end up in the log, so the UI gets no feedback on failure.
            return (sender, e) => Task.Run(async () =>
            {
                try
                {
                    var response = await this.connection.setBonusFavorit(this._loaderData.DetailOnr, this._loaderData.DetailOnrGnr, true);
                }
                catch (Exception ex)
                {
                    Log.Invoke($"failed to delete favorit: {ex.ToString()}");
                }
            });
        }

        private EventHandler itemActionLoadFavoritDel()
        {
            // Same pattern as itemActionLoadFavoritAdd, with the flag set to false.
            return (sender, e) => Task.Run(async () =>
            {
                try
                {
                    var response = await this.connection.setBonusFavorit(this._loaderData.DetailOnr, this._loaderData.DetailOnrGnr, false);
                }
                catch (Exception ex)
                {
                    Log.Invoke($"failed to add favorit: {ex.ToString()}");
                }
            });
        }

        /// <summary>
        /// Two-step flow: the click only shows an info sheet, and its confirm button (tgrPushInfo)
        /// subscribes the item's three push types and then shows a second sheet that offers the
        /// settings.
        /// </summary>
        private EventHandler itemActionConfigurePushBell(ActionBarItem data)
        {
            return (sender, args) =>
            {
                TapGestureRecognizer tgrPushInfo = new TapGestureRecognizer();
                tgrPushInfo.Tapped += (s, e) =>
                {
                    var cachedGemeindePushList = gemeindePushList(((itemBase)Tools.instanceConfig).Gnr);

                    // Candidate tags for coupons, news and events, all for the item in actionData
                    // under the current Gnr; Gnr is set here but not compared in the duplicate
                    // check below.
                    var needToAdd = new List<pushTags>
                    {
                        new pushTags() { Onr = ((itemBase)data.actionData).onrAsInt, Gnr = ((itemBase)Tools.instanceConfig).Gnr, OnrGnr = ((itemBase)data.actionData).onrGnrAsInt, FunktionTypId = (int)Gem2GoFunktion.Services_Gemeinde, Bez = AppResourceTexts.lblPushCoupons }
                        ,new pushTags() { Onr = ((itemBase)data.actionData).onrAsInt, Gnr = ((itemBase)Tools.instanceConfig).Gnr, OnrGnr = ((itemBase)data.actionData).onrGnrAsInt, FunktionTypId = (int)Gem2GoFunktion.Gemeinde_NeuesAktuelles, Bez = AppResourceTexts.lblPushNews }
                        ,new pushTags() { Onr = ((itemBase)data.actionData).onrAsInt, Gnr = ((itemBase)Tools.instanceConfig).Gnr, OnrGnr = ((itemBase)data.actionData).onrGnrAsInt, FunktionTypId = (int)Gem2GoFunktion.Gemeinde_VeranstaltungenKalender, Bez = AppResourceTexts.lblPushVeranstaltungen }
                    };

                    pushTags pushTagAdded = null;
                    foreach (var pushTagToAdd in needToAdd)
                    {
                        // A candidate counts as present when the cached list already has the same
                        // Onr, FunktionTypId and OnrGnr; only missing ones are stored, so pressing
                        // confirm twice adds nothing the second time.
                        if (cachedGemeindePushList.Where(x => x.Onr == pushTagToAdd.Onr && x.FunktionTypId == pushTagToAdd.FunktionTypId && x.OnrGnr == pushTagToAdd.OnrGnr).FirstOrDefault() == null)
                        {
                            gemeindePushTagAdd(pushTagToAdd);
                            // pushTagAdded holds only the last tag stored in this loop, so at most
                            // one PushTagAdd message is sent even when all three were new.
                            pushTagAdded = pushTagToAdd;
                        }

                    }

                    if (pushTagAdded != null)
                    {
                        // This message is sent with a null sender, unlike the other
                        // OnSwitchContent calls in this handler.
                        OnSwitchContent(null, new ActionLoadEventArgs
                        {
                            ActionValue = pushTagAdded,
                            TypeOfAction = ActionType.PushTagAdd
                        });
                        
                    }

                    // Rebinds the bell icon's text colour to the theme highlight colour, whether
                    // or not any tag was newly added.
                    if (pushAboImgFont != null)
                    {
                        pushAboImgFont.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorHighlightFilterAction"));
                    }

                    TapGestureRecognizer tgrPushConfirm = new TapGestureRecognizer
                    {
                        CommandParameter = new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoFunktion.AppSettings_SNProfil_Beitreten, SourceItemData = (itemBase)data.actionData }
                    };
                    // The manage-settings tap first opens the AppSettings_SNProfil_Beitreten view,
                    // then sends an empty LoadBottomInfoSheetEventArgs with the recognizer's
                    // sender; the order of these two calls is kept as shown.
                    tgrPushConfirm.Tapped += (object a, EventArgs i) =>
                    {
                        OnSwitchContent(sender, (EventArgs)tgrPushConfirm.CommandParameter);
                        OnSwitchContent(a, new LoadBottomInfoSheetEventArgs());
                    };

                    // Second sheet: green status with a check icon, and the text formatted with
                    // the item's actionText.
                    var loadArgs2 = this.GetBottomInfoSheetItem(string.Format(AppResourceTexts.lblBonusActionSheetPushInfoConfirmUnternehmen, data.actionText), FontAwesome.FACheckCircle, LoadBottomInfoSheetEventArgs.Status.Green, false, AppResourceTexts.lblBonusActionSheetEinstellungVerwalten, tgrPushConfirm);
                    OnSwitchContent(sender, loadArgs2);
                };

                // First sheet: purple (Lila) status with a warning icon; nothing is stored until
                // its confirm button triggers tgrPushInfo.
                var loadArgs = this.GetBottomInfoSheetItem(string.Format(AppResourceTexts.lblBonusActionSheetPushInfoUnternehmen, data.actionText), FontAwesome.FAExclamationCircle, LoadBottomInfoSheetEventArgs.Status.Lila, false, AppResourceTexts.lblBonusActionSheetBestaetigen, tgrPushInfo);
                OnSwitchContent(sender, loadArgs);
            };
        }

        #endregion

        #region Switch Content Handling

        /// <summary>
        /// Stores the chosen calendar sync option as a string setting under id 0; the cast assumes
        /// the combo's entries carry string values.
        /// </summary>
        private void pushPickerSettingChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs ev)
        {
            var combo = (FilterCombo)sender;
            string pushSetting = (string)combo.SelectedItem.Value;
            SqlDatabase.setSetting<string>(0, userSetting.SettingType.KalenderAnbindungsoperation, pushSetting);              
        }

        /// <summary>
        /// Restores the last-used calendar when CalenderItems contains an entry with that value,
        /// passing an empty callback; otherwise the picker state is read from the grid instead.
        /// </summary>
        private void loadCalendarDates(Grid grid, string lastUsedCal)
        {
            if (CalenderItems != null && CalenderItems.Items.Any(a => (string)a.Value == lastUsedCal))
            {
                SetCalenderPickerSelectedItem(CalenderItems.Items.FirstOrDefault(x => (string)x.Value == lastUsedCal), delegate { });
            }
            else
            {
                GetCalenderPickerSelectedItem(grid);
            }
        }

        private void showCalendarOverlay()
        {
            // The overlay is added to alRootLayout each time it is shown; hideCalendarOverlay
            // removes it again, so calls should come in show/hide pairs.
            overlayPopUp.IsVisible = true;
            alRootLayout.Children.Add(overlayPopUp);
        }

        private void hideCalendarOverlay()
        {
            // The removal is posted to the main thread, so this may be called from any thread; it
            // takes effect later, not before the method returns.
            Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    overlayPopUp.IsVisible = false;
                    alRootLayout.Children.Remove(overlayPopUp);
                });
            });
        }

        private void calendarCancelClicked(object s, EventArgs ev)
        {
            hideCalendarOverlay();
        }

        /// <summary>
        /// The returned handler forwards with the sender given to this factory, not the button that
        /// was clicked, and reads btnSaveCalenderOK's parameter at click time, so the parameter has
        /// to be set before the click.
        /// </summary>
        private EventHandler calendarSaveClicked(object sender)
        {
            return (s, eb) =>
            {
                ActionLoadEventArgs calendarArgs = (ActionLoadEventArgs)btnSaveCalenderOK.CommandParameter;
                CalendarData calendarData = (CalendarData)calendarArgs.ActionValue;

                // Only the first date is checked: if it starts exactly at midnight,
                // RemindTimeMinutes becomes -360 (six hours in minutes); an empty or null Daten
                // leaves the stored value as it is.
                if (calendarData.Daten != null && calendarData.Daten.Any())
                {
                    VeranstaltungDatum firstDate = calendarData.Daten[0];
                    if (firstDate.dtVon.Hour == 0 && firstDate.dtVon.Minute == 0)
                    {
                        calendarData.RemindTimeMinutes = -360;
                    }
                }

                // The overlay removal is queued before the calendar action is sent on.
                hideCalendarOverlay();
                OnSwitchContent(sender, calendarArgs);
            };
        }

        #endregion

        #region Events und Handling

        /// <summary>
        /// The sender has to be a CachedImageFF; its UrlSource is wrapped in a new fotogalerieItem
        /// so the fullscreen photo view can show it.
        /// </summary>
        private void img_PhotoClicked(object sender, EventArgs e)
        {
          var img= (CachedImageFF)sender;
            OnSwitchContent(sender, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.FullscreenFotoView, SourceItemData = new fotogalerieItem { Foto = img.UrlSource } });
        }

        private EventHandler detailItemClicked(TapGestureRecognizer tgr)
        {
            // Accepts any EventArgs in CommandParameter; the handlers below cast to
            // ActionLoadEventArgs and throw InvalidCastException on a different non-null type.
            return (sender, e) => OnSwitchContent(sender, (EventArgs)tgr.CommandParameter);
        }

        /// <summary>
        /// Like the next five factories, this forwards the captured recognizer's
        /// ActionLoadEventArgs unchanged; they differ only in where they are attached.
        /// </summary>
        private EventHandler listPickerItemClicked(TapGestureRecognizer tgr)
        {
            return (sender, e) => OnSwitchContent(sender, (ActionLoadEventArgs)tgr.CommandParameter);
        }

        private EventHandler configurePushItemClicked(TapGestureRecognizer tgr)
        {
            return (sender, e) => OnSwitchContent(sender, (ActionLoadEventArgs)tgr.CommandParameter);
        }

        private EventHandler settingItemClicked(TapGestureRecognizer tgr)
        {
            return (sender, e) => OnSwitchContent(sender, (ActionLoadEventArgs)tgr.CommandParameter);
        }

        private EventHandler skyshareItemClicked(TapGestureRecognizer tgr)
        {
            return (sender, e) => OnSwitchContent(sender, (ActionLoadEventArgs)tgr.CommandParameter);
        }

        private EventHandler lizenzItemClicked(TapGestureRecognizer tgr)
        {
            return (sender, e) => OnSwitchContent(sender, (ActionLoadEventArgs)tgr.CommandParameter);
        }

        private EventHandler soundItemClicked(TapGestureRecognizer tgr)
        {
            return (sender, e) => OnSwitchContent(sender, (ActionLoadEventArgs)tgr.CommandParameter);
        }


        /// <summary>
        /// Handles a push switch toggle; the switch's Tag must be the pushTags it controls, and
        /// lblRemindDate is shown or hidden to match the new state.
        /// </summary>
        private EventHandler<PushSwitchSwitchedEventArgs> pushMeSettingChanged(TextLabel lblRemindDate)
        {
            return (s, e) =>
            {
                object selectedItem = this.pushPicker != null ? this.pushPicker.SelectedItem : null;

                // The push time is worked out only when the picker has exactly three selected
                // entries: [0] day offset, [1] hour, [2] minute; otherwise the tag keeps its
                // existing PushDate.
                if (selectedItem != null && ((ObservableCollection<object>)selectedItem).Count == 3)
                {
                    DateTime objectActionDate = ((pushTags)((PushSwitch)s).Tag).ObjektAktionsDatum;

                    // MinValue and MaxValue are replaced by a fixed day so that ToLocalTime and
                    // the day offset below do not run into the DateTime limits, where a negative
                    // AddDays at MinValue would throw.
                    if (objectActionDate == DateTime.MinValue || objectActionDate == DateTime.MaxValue)
                    {
                        objectActionDate = new DateTime(2000, 1, 1);
                    }
                    else
                    {
                        // ToLocalTime treats the stored value as UTC unless its Kind is Local;
                        // only the local calendar day is used, and the time comes from the picker.
                        objectActionDate = objectActionDate.ToLocalTime();
                    }

                    // Example: entries -1, 9 and 30 give 09:30 local time on the day before the
                    // event, which is then stored in PushDate as UTC.
                    DateTime localTimeForPush = new DateTime(objectActionDate.Year, objectActionDate.Month, objectActionDate.Day, (int)((ListBoxHelper.ListBoxEntry)((ObservableCollection<object>)selectedItem)[1]).Value, (int)((ListBoxHelper.ListBoxEntry)((ObservableCollection<object>)selectedItem)[2]).Value, 0, DateTimeKind.Local);

                    localTimeForPush = localTimeForPush.AddDays((int)((ListBoxHelper.ListBoxEntry)((ObservableCollection<object>)selectedItem)[0]).Value);

                    ((pushTags)((PushSwitch)s).Tag).PushDate = localTimeForPush.ToUniversalTime();
                }

                // The add or delete message goes out on every toggle, also when the picker had no
                // usable selection.
                OnSwitchContent(s, new ActionLoadEventArgs
                {
                    ActionValue = ((PushSwitch)s).Tag,
                    TypeOfAction = e.NewState ? ActionType.PushTagAdd : ActionType.PushTagDel
                });

                if (e.NewState)
                {
                    var remindText = GetRemindTime((pushTags)((PushSwitch)s).Tag);

                    // When reminders are switched on but GetRemindTime returns empty, the label is
                    // left exactly as it was.
                    if (!string.IsNullOrEmpty(remindText))
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            lblRemindDate.Text = remindText;
                            lblRemindDate.IsVisible = true;
                        });
                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        lblRemindDate.Text = "";
                        lblRemindDate.IsVisible = false;
                    });
                }
            };
        }

        /// <summary>
        /// Same time calculation and add/delete message as pushMeSettingChanged; the difference is
        /// the label, which here stays visible and shows lblNoReminderSet when switched off instead
        /// of being hidden.
        /// </summary>
        private EventHandler<PushSwitchSwitchedEventArgs> pushSettingChanged(TextLabel lblRemindDate)
        {
            return (s, e) =>
            {
                object selectedItem = this.pushPicker != null ? this.pushPicker.SelectedItem : null;

                // The three-entry check and entry order are the same as in pushMeSettingChanged;
                // any other selection keeps the tag's current PushDate.
                if (selectedItem != null && ((ObservableCollection<object>)selectedItem).Count == 3)
                {
                    DateTime objectActionDate = ((pushTags)((PushSwitch)s).Tag).ObjektAktionsDatum;

                    if (objectActionDate == DateTime.MinValue || objectActionDate == DateTime.MaxValue)
                    {
                        objectActionDate = new DateTime(2000, 1, 1);
                    }
                    else {
                        objectActionDate = objectActionDate.ToLocalTime();
                    }

                    DateTime localTimeForPush = new DateTime(objectActionDate.Year, objectActionDate.Month, objectActionDate.Day, (int)((ListBoxHelper.ListBoxEntry)((ObservableCollection<object>)selectedItem)[1]).Value, (int)((ListBoxHelper.ListBoxEntry)((ObservableCollection<object>)selectedItem)[2]).Value, 0, DateTimeKind.Local);

                    localTimeForPush = localTimeForPush.AddDays((int)((ListBoxHelper.ListBoxEntry)((ObservableCollection<object>)selectedItem)[0]).Value);

                    ((pushTags)((PushSwitch)s).Tag).PushDate = localTimeForPush.ToUniversalTime();
                }

                OnSwitchContent(s, new ActionLoadEventArgs
                {
                    ActionValue = ((PushSwitch)s).Tag,
                    TypeOfAction = e.NewState ? ActionType.PushTagAdd : ActionType.PushTagDel
                });
                
                if (e.NewState)
                {
                    var remindText = GetRemindTime((pushTags)((PushSwitch)s).Tag);

                    // Only the text is updated here; the label's visibility is not changed in
                    // either branch.
                    if (!string.IsNullOrEmpty(remindText)) {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            lblRemindDate.Text = remindText;
                        });
                    }
                }else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        lblRemindDate.Text = AppResourceTexts.lblNoReminderSet;
                    });
                }
            };
        }

        #endregion
    }
}
