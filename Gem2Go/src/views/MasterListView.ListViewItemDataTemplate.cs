/*
 * Builds the data template for list rows. Each cell loads an empty item layout from XAML,
 * optionally fills it with the given info list, and takes the view's binding context. The row
 * marked "itemtemplate" gets an auto-height first row. A switch marked "sw" passes its changes to
 * the reminder switch handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Gem2Go.Contracts;
using zentero.data;
using Newtonsoft.Json;
using Sharpnado.Shadows;
using Syncfusion.XForms.Shimmer;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public abstract partial class MasterListView : ViewContainer
    {
        #region Methoden


        private DataTemplate GetListViewItemDataTemplate(List<CmpInfo> inf = default(List<CmpInfo>))
        {

            return new DataTemplate(() =>
            {
            var shell = new ViewCell();

            shell.View = this.LoadFromXaml("Gem2Go.views.sub.MasterListViewItemEmpty.xaml");

            // With no info list, the default, the layout stays as loaded from XAML.
            if (inf != null)
                (shell.View as ContentView).Descendants().OfType<View>().loadData(inf);


            var itemRow = (Grid)(shell.View as ContentView).Descendants().OfType<View>().Where(c => c.IsDefined("id", "itemtemplate")).FirstOrDefault();


            itemRow.RowDefinitions[0].Height = GridLength.Auto;

            try
            {
                // Every created cell adds its own handler. It sets the row height again whenever a
                // lvItems property changes while HasUnevenRows is true.
                this.lvItems.PropertyChanged += delegate {
                    if (this.lvItems.HasUnevenRows)
                    {
                        itemRow.RowDefinitions[0].Height = GridLength.Auto;
                    }
                };
            }
            catch (Exception ex)
            {
            }


            shell.View.BindingContext = this.BindingContext;



            var switch1 = (PushSwitch)shell.View.Descendants().OfType<View>().Where(c => c.IsDefined("id", "sw")).FirstOrDefault();
            // Only the sender and arguments are passed on, so the reminder keys keep their default
            // values.
            if (switch1 != null)
                switch1.OnSwitchStatusChanged +=  (s, e) => this.Sw_OnSwitchStatusChanged(s, e);

            return shell;
            });
        }

        #endregion //Methoden
    }
}
