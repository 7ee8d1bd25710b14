using System.Net.Http;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using zentero.data;
using zentero.data.sql;
#if __IOS__
using UIKit;
#endif



namespace Gem2Go.views
{
	public abstract partial class MasterListView : ViewContainer
	{
        protected AbsoluteLayout alRootLayout;

		protected ImageSourceValueConverter imageSrcConverter;

		protected ListSourceValueConverter listSourceValueConverter;

        

        

        #region MasterList Content

        public ObservableCollection<itemBase> Items {get; set;}
        public ObservableCollection<groupItem> GroupItems {get; set;}
        public TorreviaListView lvItems;
        public TorreviaColletionView collectionvItems;

        EntryRender entrySearch;
        StackLayout slSearch;

        public TorreviaStacklayout slHeaderAndList;
        StackLayout slBeforeList;
        TorreviaStacklayout slList;
        TorreviaStacklayout slMap;

        TextLabel lblNoEntries;
        TextLabel lblHeader;
        Grid slNoEntries;
        Grid gHeader;

        protected AbsoluteLayout headerTitleSearch;
        protected bool ShowEmptyLabel = true;

        #endregion

        #region Home and Footer-Content ###########################################
        public StackLayout slActionBar;
        public StackLayout slFooterAction;

        //Filter
        public StackLayout slFilter;
        public StackLayout slFilterContent;
        public TorreviaAbsolutelayout hotButtonFilter;
        public ActionImage hotButtonFilterClose;
        StackLayout slFooterFilter;
        public bool hasFilter;
        bool hasFilterOnly; //& no push selected
        bool hasMoreFilters; // more than one push
        public PushPicker pushPicker;
        public List<TorreviaDatePicker> datePickers;
        protected PushSwitch swPush;
        string typoOnr;
        string hnrId;
        string strassenName;
        string hausnummer;
        #endregion

        BadgeLabel lblBadge;

        FontAwesomeIconTextLabel imgFontFilter;

        double curWidth;

        TextLabel lblDelFilter;
        AbsoluteLayout alProviderPopUp;

        FontAwesomeIconTextLabel imgListIcon;
        FontAwesomeIconTextLabel imgMapIcon;

        public mapView map;
        FontAwesomeIconTextLabel fALabelFilter;
        FontAwesomeIconTextLabel fALabelBack;

        menuItem currentMenuItem;

        Grid FilterGrid;
        List<ActionBarItem> actionItemsData;
        int actionBarItems;
        public bool InitShowFilter;
        List<PushSwitch> pushSwitchesList;
        FontAwesomeIconTextLabel imgFontBonusRechnung;
        FontAwesomeIconTextLabel imgFontBonusCoupon;

        public event SwitchListDelegate SwitchList;
        #region abs Methods ###########################################

        protected MasterListView.ListLoadingData _loaderData { get; private set; }

        public IEnumerable ItemsSource
        {
            get
            {
                if (collectionvItems != null)
                    return collectionvItems.ItemsSource;
                return lvItems.ItemsSource;
            }
            set
            {
                if (this.collectionvItems != null)
                {
                    this.collectionvItems.ItemsSource = value;
                    if(value!=null)
                    {
                        if (value.GetType()==typeof(ObservableCollection<groupItem>))
                        {
                            this.collectionvItems.IsVisible = ((ObservableCollection<groupItem>)this.collectionvItems.ItemsSource).Count > 0;
                        }
                        else
                        {
                            this.collectionvItems.IsVisible = ((ObservableCollection<itemBase>)this.collectionvItems.ItemsSource).Count > 0;
                        }
                        if (slNoEntries!=null)
                        {
                            slNoEntries.IsVisible = !this.collectionvItems.IsVisible;
                        }
                    }
                }
                else
                {
                    lvItems.ItemsSource = value;
                    if(value!=null)
                    {
                        if (value.GetType()==typeof(ObservableCollection<groupItem>))
                        {
                            this.lvItems.IsVisible = ((ObservableCollection<groupItem>)this.lvItems.ItemsSource).Count > 0;
                        }
                        else
                        {
                            this.lvItems.IsVisible = ((ObservableCollection<itemBase>)this.lvItems.ItemsSource).Count > 0;
                        }
                        if (slNoEntries != null)
                        {
                            slNoEntries.IsVisible = !lvItems.IsVisible;
                        }
                    }
                }

            }
        }

        protected abstract Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction();

        protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);
            if ((this.curWidth != width))
            {
                curWidth = width;
                if(hasFilter)
                {
                    if (LayoutSettings.isKioskLandscape)
                    {
                        this.slFooterAction.IsVisible = false;
                        this.slFooterAction.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                        this.hotButtonFilter.TranslationX = 0;
                        this.hotButtonFilter.IsVisible = true;
                    }
                    else
                    {
                        this.slFooterAction.MinimumHeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar);
                        this.slFooterAction.HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar);

                        this.hotButtonFilter.IsVisible = false;
                        this.hotButtonFilter.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                        this.slFooterAction.TranslationX = 0;
                        this.slFooterAction.IsVisible = true;
                        this.hotButtonFilterClose.IsVisible = false;
                        this.hotButtonFilterClose.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                    }
                    if (slFooterFilter != null)
                    {
                        slFooterFilter.MinimumHeightRequest = this.GetBottomSpacerSize();
                        slFooterFilter.HeightRequest = this.GetBottomSpacerSize();
                    }
                }

                AbsoluteLayout.SetLayoutBounds(this.slHeaderAndList, new Rectangle(0.0, 0.0, 1.0, 1.0));
                AbsoluteLayout.SetLayoutFlags(this.slHeaderAndList, AbsoluteLayoutFlags.All);
                if (collectionvItems != null)
                {
                    this.collectionvItems.HorizontalOptions = LayoutOptions.FillAndExpand;
                    this.collectionvItems.VerticalOptions = LayoutOptions.FillAndExpand;
                }
                if (lvItems != null)
                {
                    this.lvItems.HorizontalOptions = LayoutOptions.FillAndExpand;
                    this.lvItems.VerticalOptions = LayoutOptions.FillAndExpand;
                }
                this.IsClippedToBounds = true;
            }
        }

        
        #endregion

        #region public Methods #########################################


        protected ObservableCollection<itemBase> CurrentListItems
        {
            get
            {
                //check type in ItemsSource
                if (this.ItemsSource is ObservableCollection<groupItem>)
                {
                    return new ObservableCollection<itemBase>((from etwas in (ObservableCollection<groupItem>)this.ItemsSource from c in etwas select c));
                }
                
                return (ObservableCollection<itemBase>)this.ItemsSource;
            }
        }

        #region  image List  Type



		public eListImageTyp EListImageTyp
		{
			get
			{
				if (currentMenuItem != null && Enum.IsDefined(typeof(eListImageTyp), currentMenuItem.ListImageTyp))
				{
					if (Items != null && Items.Any())
					{
						if (Items[0].GetType() == typeof(bonusWalletCouponItem))
						{
							return eListImageTyp.Datum;
						}
						if (Items[0].GetType() == typeof(bonusWalletBelegItem))
						{
							return eListImageTyp.Datum;
						}
					}
					if (currentMenuItem.ListImageTyp == 8501)
					{
						if (this.Items != null && this.Items.Any() && this.Items.FirstOrDefault().DateListViewDate != null && this.Items.FirstOrDefault().DateListViewDate.GetType() != typeof(DateTime))
						{
							return eListImageTyp.None;
						}
					}
					return (eListImageTyp)currentMenuItem.ListImageTyp;
				}
				return eListImageTyp.None;
			}
		}


		public event RequestCurrentMenuItem OnRequestCurrentMenuItem;
		#endregion

		/// <summary>
		/// The get URL parameter.
		/// </summary>
		/// <returns>
		/// The URL parameter.
		/// </returns>
		public virtual string getUrlParameter()
		{
			if (_loaderData == null)
			{
				return "";
			}

			StringBuilder stringBuilder = new StringBuilder();
			if (_loaderData.KachelId > 0)
			{
				stringBuilder.AppendFormat("&kid={0}", _loaderData.KachelId);
			}
			if (_loaderData.GelbeSeiteTypId > 0)
			{
				stringBuilder.AppendFormat("&tid={0}", _loaderData.GelbeSeiteTypId);
			}
			if (!string.IsNullOrEmpty(_loaderData.KatId))
			{
				stringBuilder.AppendFormat("&cid={0}", _loaderData.KatId);
			}
			return stringBuilder.ToString();
		}

		public override string getTrackingTitle()
		{
			if (_loaderData == null)
			{
				return base.getTrackingTitle();
			}
			return _loaderData.Capiton;
		}








         public override string getPageTitle()
        {
            if (_loaderData == null)
            {
                return base.getPageTitle();
            }

            return _loaderData.Capiton;
        }

		public itemBase source { set; get; }
		public void LoadListData(Gem2GoHttpConnection connection, ListLoadingData data, bool isReload = false)
		{
			_loaderData = data;

			if (!String.IsNullOrEmpty(_loaderData.Capiton))
			{
				lblHeader.Text = _loaderData.Capiton;
				lblHeader.AltText = lblHeader.Text + " " + AppResourceTexts.lblUeberschrift;
				this.gHeader.IsVisible = true;
				this.slSearch.IsVisible = false;
			}
			else
			{
				this.headerTitleSearch.IsVisible = false;
			}

            this.pushSwitchesList = new List<PushSwitch>();
			Task t1 = new Task(() =>
			{
			bool loaded = false;
				try
				{
					if (OnRequestCurrentMenuItem != null)
					{
						currentMenuItem = this.OnRequestCurrentMenuItem(this, new DefaultImageRequestEventArgs() { KachelId = _loaderData != null ? _loaderData.KachelId : 0, KachelFunktion = _loaderData != null ? _loaderData.Funktion : Gem2GoHttpConnection.Gem2GoFunktion.undefined });
					}
					this.loadListData(connection, _loaderData);
				loaded = true;
				}
				catch (Exception e)
				{

					Logger.Log(e.ToString());
				}
				Device.BeginInvokeOnMainThread(() =>
				{
					if (this.collectionvItems != null)
					{
                        this.collectionvItems.IsVisible = this.Items.Count > 0 || this.GroupItems.Count > 0;
                        this.slNoEntries.IsVisible = !this.collectionvItems.IsVisible && ShowEmptyLabel;
					}
					else
					{
                    	this.lvItems.IsVisible = this.Items.Count > 0 || this.GroupItems.Count>0;
                        this.slNoEntries.IsVisible = !this.lvItems.IsVisible && ShowEmptyLabel;
					}

					if (this.headerTitleSearch.IsVisible && !isReload)
					{
						this.headerTitleSearch.MinimumHeightRequest = this.headerTitleSearch.Height;
						this.gHeader.HeightRequest = this.headerTitleSearch.MinimumHeightRequest;
					}

					this.SetFilterBadge(false, true);

					this.OnContentLoaded(new ContentLoadedEventArgs()
					{
						loadSuccess = loaded,
						connection = connection,
						data = data,
					});
				});
			});
			t1.Start();
		}

		protected virtual void DoSwitchContent(object sender, System.EventArgs e)
		{
			if (e is ItemTappedEventArgs)
			{
				int hnrIdInteger = int.MinValue;
				if (!string.IsNullOrEmpty(hnrId)) int.TryParse(this.hnrId, out hnrIdInteger);
				OnSwitchContent(sender, new LoadContentEventArgs()
				{
					Target = LoadContentEventArgs.SwitchTarget.GenericView,
					TargetFunktion = ItemTappedFunction(),
					KachelPosition = _loaderData.KachelPosition,
					KachelId = _loaderData.KachelId,
					KachelGid = _loaderData.KachelGuid,
					SourceItemData = (itemBase)((ItemTappedEventArgs)e).Item,
                    HnrId = hnrIdInteger,
					ShowAdditionalFilter = _loaderData.ShowAdditionalFilter,
					SenderItem = _loaderData.SenderItem
				});
			}
		}

		protected virtual bool ListHasSubtitle()
		{
			return true;
		}

		protected virtual eListImageTyp ListPicturesTyp()
		{
			return EListImageTyp;
		}


		#region ListView Templates



		protected abstract void loadListData(Gem2GoHttpConnection connection, ListLoadingData data);

        protected virtual DataTemplate getHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                TextLabel lblHeaderListAction = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem, null, false);
                lblHeaderListAction.SetBinding(Label.TextProperty, new Binding("Name"));
                lblHeaderListAction.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));

                #region Layout headerView
                Grid gHeaderView = new Grid()
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    ColumnDefinitions = new ColumnDefinitionCollection(){
                        new ColumnDefinition{ Width = GridLength.Star},
                    },
                    RowDefinitions = new RowDefinitionCollection() {
                        new RowDefinition(),
                    },
                    Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 2, 5 * LayoutSettings.reduzeFaktor, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 5 * LayoutSettings.reduzeFaktor)
                };

                gHeaderView.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));


                StackLayout stHeaderLabel = new StackLayout()
                {
                    VerticalOptions = Xamarin.Forms.LayoutOptions.EndAndExpand,
                };
                stHeaderLabel.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));

                stHeaderLabel.Children.Add(lblHeaderListAction);

                gHeaderView.Children.Add(stHeaderLabel, 0, 0);
                #endregion
                if (this.collectionvItems != null)
                    return gHeaderView;
                return new ListBoxHelper.ViewCellHeaderItem() { View = gHeaderView };
            });
        }

        protected virtual DataTemplate GetFooterTemplate()
        {
            return new DataTemplate(() =>
            {
                StackLayout slFooter = new StackLayout() { Spacing = 0 };
                slFooter.BackgroundColor=Color.Transparent;
                slFooter.MinimumHeightRequest = this.GetBottomSpacerSize();
                slFooter.HeightRequest = this.GetBottomSpacerSize();
                slFooter.VerticalOptions = LayoutOptions.FillAndExpand;
                slFooter.HorizontalOptions = LayoutOptions.FillAndExpand;
				return slFooter;
            });
        }
        


		protected virtual DataTemplate getDataTemplate()
		{
            return GetTemplate(true);

            
		}

        protected virtual DataTemplate GetTemplate(bool even)
        {
            if (Tools.IsBonusWorld)
                return this.BonusTemplate(even);
            
            return this.CreateItemTemplate(even);
            
        }

        private DataTemplate GemeindeTemplate(bool even)
        {
            if (this.ListPicturesTyp() == eListImageTyp.Float)
            {
                DataTemplate dataTemplate = new DataTemplate(delegate
                {

                    TorreviaImage image = new TorreviaImage();
                    #region row 1
                    Label lblRow1Name = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem, null, false);
                    lblRow1Name.SetBinding(Label.TextProperty, new Binding("Name"));
                    lblRow1Name.SetBinding(Label.LineBreakModeProperty, new Binding("ListViewRowHeight", stringFormat: "{0},1", converter: listSourceValueConverter));
                    image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("ListImage.Image", BindingMode.Default, imageSrcConverter, "IconGemeinde"));
                    
                    if (LayoutSettings.isKiosk && (LayoutSettings.screenWidth >= LayoutSettings.screenHeight))
					{
						lblRow1Name.SetBinding(Label.TextProperty, new Binding("Name", converter: this.imageSrcConverter, converterParameter:"ListName"));
						lblRow1Name.SetBinding(BindingContextProperty, new Binding("."));
						lblRow1Name.SetBinding(TextLabel.UseMarkdownProperty, new Binding("."));
						lblRow1Name.SetBinding(TextLabel.PlaceHolderProperty, new Binding("."));
					}
                    #endregion
                    #region row 2
                    Label lblRow2Address = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItemTitle, null, false);
                    lblRow2Address.SetBinding(VisualElement.IsVisibleProperty, "HasAddress");
                    lblRow2Address.SetBinding(Label.LineBreakModeProperty, new Binding("ListViewRowHeight", stringFormat: "{0},1", converter: listSourceValueConverter));
                    lblRow2Address.SetBinding(Label.TextProperty, new Binding("STRASSE.STRASSE1", converter: this.imageSrcConverter, converterParameter: "ListAdress"));
                    
                    #endregion
                    #region row 3
                    Label lblRow3Plz = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem, null, false);
                    lblRow3Plz.SetBinding(VisualElement.IsVisibleProperty, "TELNR_EIGENE_STELLE_ANZEIGEN");
                    lblRow3Plz.SetBinding(Label.LineBreakModeProperty, new Binding("ListViewRowHeight", stringFormat: "{0},1", converter: listSourceValueConverter));
                    lblRow3Plz.SetBinding(Label.TextProperty, new Binding("TELNR_INFO", converter: imageSrcConverter, converterParameter: "PhoneInformation"));
                    #endregion

                    


                    #region Layout itemView
                    TextLabel lblPfeil = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.ArrowLabel, even);
                    Grid gItemView = new Grid()
                    {
                        RowSpacing = 0,
                        ColumnSpacing = 0,
                        ColumnDefinitions = new ColumnDefinitionCollection(){
                            new ColumnDefinition{ Width = GridLength.Auto},
                            new ColumnDefinition{ Width = GridLength.Star},
                            new ColumnDefinition{ Width = GridLength.Auto}
                        },
                        RowDefinitions = new RowDefinitionCollection() {
                            new RowDefinition{ Height = GridLength.Auto},
                            new RowDefinition{ Height = GridLength.Auto},
                            new RowDefinition{ Height = GridLength.Auto},
                        },
                    };
                    gItemView.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));


                    //Labels in Frame
                    StackLayout StInfo = new StackLayout()
                    {
                        Orientation = StackOrientation.Vertical,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                    };
                    StInfo.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorListAlwayWhite)));

                    StInfo.Children.Add(lblRow1Name);
                    StInfo.Children.Add(lblRow2Address);
                    StInfo.Children.Add(lblRow3Plz);


                    int columnBias = 0;
                    int rowbias = 0;
                    gItemView.Children.Add(image, columnBias, 1, rowbias, rowbias + 3);
                    columnBias += 1;

                    gItemView.Children.Add(StInfo, columnBias, columnBias + 1, rowbias, rowbias + 3);

                    if ((LayoutSettings.isKiosk && (LayoutSettings.screenWidth >= LayoutSettings.screenHeight)))
                    {
                        TextLabel LblUnterstrich = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LineLabel, even);
                        LblUnterstrich.SetBinding(VisualElement.IsVisibleProperty, "HasAddress");
                        gItemView.Children.Add(lblPfeil, columnBias + 1, columnBias + 2, rowbias, rowbias + 1);
                        gItemView.Children.Add(LblUnterstrich, columnBias + 1, columnBias + 2, rowbias + 1, rowbias + 3);
                    }
                    else
                    {
                        gItemView.Children.Add(lblPfeil, columnBias + 1, columnBias + 2, rowbias, rowbias + 3);
                    }


                    #endregion
                    if (this.collectionvItems != null)
                    {
                        return gItemView;
                    }
                    return new ViewCell { View = gItemView };
                    
                });
                

                return dataTemplate;
            }
            else
            {
                DataTemplate dataTemplate = new DataTemplate(delegate
                {

                    #region row 1
                    Label lblRow1Name = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem, null, false);
                    lblRow1Name.SetBinding(Label.TextProperty, new Binding("Name"));
                    lblRow1Name.SetBinding(Label.LineBreakModeProperty, new Binding("ListViewRowHeight", stringFormat: "{0},1", converter: listSourceValueConverter));

                    if (LayoutSettings.isKiosk && (LayoutSettings.screenWidth >= LayoutSettings.screenHeight))
					{
						lblRow1Name.SetBinding(Label.TextProperty, new Binding("Name", converter: this.imageSrcConverter, converterParameter: "ListName"));
						lblRow1Name.SetBinding(BindingContextProperty, new Binding("."));
						lblRow1Name.SetBinding(TextLabel.UseMarkdownProperty, new Binding("."));
						lblRow1Name.SetBinding(TextLabel.PlaceHolderProperty, new Binding("."));
					}
                    #endregion
                    #region row 2
                    Label lblRow2Address = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItemTitle, null, false);
                    lblRow2Address.SetBinding(VisualElement.IsVisibleProperty, "HasAddress");
                    lblRow2Address.SetBinding(Label.LineBreakModeProperty, new Binding("ListViewRowHeight", stringFormat: "{0},1", converter: listSourceValueConverter));
                    lblRow2Address.SetBinding(Label.TextProperty, new Binding("STRASSE.STRASSE1", converter: this.imageSrcConverter, converterParameter: "ListAdress"));
                    
                    #endregion
                    #region row 3
                    Label lblRow3Plz = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem, null, false);
                    lblRow3Plz.SetBinding(VisualElement.IsVisibleProperty, "TELNR_EIGENE_STELLE_ANZEIGEN");
                    lblRow3Plz.SetBinding(Label.LineBreakModeProperty, new Binding("ListViewRowHeight", stringFormat: "{0},1", converter: listSourceValueConverter));
                    lblRow3Plz.SetBinding(Label.TextProperty, new Binding("TELNR_INFO", converter: imageSrcConverter, converterParameter: "PhoneInformation"));
                    #endregion
                    


                    #region Layout itemView
                    TextLabel lblPfeil = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.ArrowLabel, even);
                    Grid gItemView = new Grid()
                    {
                        RowSpacing = 0,
                        ColumnSpacing = 0,
                        ColumnDefinitions = new ColumnDefinitionCollection(){
                            new ColumnDefinition{ Width = GridLength.Star},
                            new ColumnDefinition{ Width = GridLength.Auto}
                        },
                        RowDefinitions = new RowDefinitionCollection() {
                            new RowDefinition{ Height = GridLength.Auto},
                            new RowDefinition{ Height = GridLength.Auto},
                            new RowDefinition{ Height = GridLength.Auto},
                            new RowDefinition{ Height = GridLength.Auto},
                        },
                    };
                    gItemView.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));


                    //Labels in Frame
                    StackLayout StInfo = new StackLayout()
                    {
                        Orientation = StackOrientation.Vertical,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                    };
                    StInfo.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorListAlwayWhite)));

                    StInfo.Children.Add(lblRow1Name);
                    StInfo.Children.Add(lblRow2Address);
                    StInfo.Children.Add(lblRow3Plz);

                    

                    int columnBias = 0;
                    int rowbias = 0;

                    gItemView.Children.Add(StInfo, columnBias, rowbias);

                    if ((LayoutSettings.isKiosk && (LayoutSettings.screenWidth >= LayoutSettings.screenHeight)))
                    {
                        gItemView.Children.Add(lblPfeil, columnBias + 1, rowbias);
                    }
                    else
                    {
                        gItemView.Children.Add(lblPfeil, columnBias + 1, rowbias);
                    }


                    #endregion
                    if (this.collectionvItems != null)
                    {
                        return gItemView;
                    }
                    return new ViewCell { View = gItemView };
                    
                });
                

                return dataTemplate;
            } //norm
            
        }
        #endregion
	}
        #endregion
}
