/*
 * Builds the detail page of one funding programme. The record is requested by detail number and
 * municipality number, and only the first entry is loaded into a foerderungItem. On the main
 * thread the page parts are then appended in a fixed order. An optional file action comes first,
 * then the title block, the HTML text, the contact persons list and the grouped forms, each later
 * section separated from the one before by a line. Tapped persons switch to the person view
 * through DoSwitchContent, and tapped forms open either a download or a web page.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Gem2Go.views
{
	public class foerderungDetailView : MasterDetailView
	{
		private foerderungItem itemData
		{
			get;
			set;
		}

		public foerderungDetailView() : base()
		{
		}

		public override bool CanShare()
		{
			return true;
		}

		/// <summary>
		/// Only list taps are forwarded, with the tapped item as source data and fnkt as target;
		/// any other event kind is ignored.
		/// </summary>
		protected virtual void DoSwitchContent(object sender, EventArgs e, Gem2GoHttpConnection.Gem2GoFunktion fnkt)
		{
			if (e is ItemTappedEventArgs)
			{
				OnSwitchContent(sender, new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = fnkt, SourceItemData = ((ItemTappedEventArgs)e).Item as itemBase });
			}
		}

		protected override void loadDetailData(Gem2GoHttpConnection connection, MasterDetailView.DetailLoadingData data)
		{
			// .Result blocks until the request finishes. The as-cast gives null for any other
			// result type, which the check below treats like an empty reply.
			var foerderunglist = connection.getDataList<jsonFoerderungListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()), new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result as List<jsonFoerderungListItem>;
			if (foerderunglist != null && foerderunglist.Count > 0)
			{
				// The views are built inside BeginInvokeOnMainThread, since Xamarin.Forms views
				// are to be changed on the UI thread.
				Device.BeginInvokeOnMainThread(() => {
					itemData = new foerderungItem();

					// Set by each section, so every section after the first gets a separating line
					// above it.
					var infoItemAdded = false;

					//aktuell wird immer nur EIN item geladen
					itemData.loadFromJson(connection.Gnr, false, foerderunglist[0]);

					// The file item must exist before LoadStartElements runs, because its argument
					// !hasActionBarItems() depends on it.
					if (!string.IsNullOrEmpty(itemData.datei))
					{
						addActionBarItem(ActionType.File, new FileData() { FileUrl = itemData.datei, FileSize = itemData.dateisize, FileBez = itemData.dateibez, FileExtension = itemData.dateiExtension }, AppResourceTexts.lblFile, null, null, false);
					}

					//Bild Titel
					LoadStartElements(itemData.Image, itemData.Title, null, !hasActionBarItems(), false, true, false);

					//actionGrid
					addActionsGrid(false);

					//foerderTxt
					if (!string.IsNullOrEmpty(itemData.text))
					{
						if (infoItemAdded)
						{
							addContainer(MasterDetailView.ContainerType.Line, LayoutSettings.getLayoutLine());
						}
						infoItemAdded = true;

						var webViewTxt = new WebViewRender(false, false, true) { NoBounces = true };

						// On iOS the web view does not resize itself and fills the available space
						// instead.
						if (Device.RuntimePlatform == Device.iOS)
						{
							webViewTxt.NoWebViewResize = true;
							webViewTxt.VerticalOptions = LayoutOptions.FillAndExpand;
							webViewTxt.HorizontalOptions = LayoutOptions.FillAndExpand;
						}

						addContainer(MasterDetailView.ContainerType.FullWidth, webViewTxt);
						webViewTxt.HtmlBodyContent = itemData.text;
					}

					//Kontaktpersonen
					if (itemData.personen != null ? itemData.personen.Count > 0 : false)
					{
						if (infoItemAdded)
						{
							addContainer(MasterDetailView.ContainerType.Line, LayoutSettings.getLayoutLine());
						}
						infoItemAdded = true;

						var lv = new TorreviaListView(false);
						lv.CanScroll = false;
						lv.ItemTapped += (object sender, ItemTappedEventArgs e) =>
						{
							DoSwitchContent(sender, e, Gem2GoHttpConnection.Gem2GoFunktion.personDetail);
							// Clearing the selection lets the same row be tapped again.
							lv.SelectedItem = null;
						};

						lv.RowHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem);

						var templateSelector = new AlternateColorDataTemplateSelector();
						// Rows alternate between two templates; the third argument is false only
						// when the app runs as Gem2GoSOLNOREN.
						templateSelector.EvenTemplate = getPersonItemTemplateItem(true, false, (App.ApplicationRunAs != App.AppRunAs.Gem2GoSOLNOREN));
						templateSelector.OddTemplate = getPersonItemTemplateItem(false, false, (App.ApplicationRunAs != App.AppRunAs.Gem2GoSOLNOREN));
						lv.ItemTemplate = templateSelector;

						lv.ItemsSource = new System.Collections.ObjectModel.ObservableCollection<itemBase>(itemData.personen);
						// Since the list cannot scroll, its height must fit every row: a row
						// height of 50 with 3 persons gives 3 × 50 + 5 = 155.
						lv.HeightRequest = (lv.RowHeight * itemData.personen.Count) + 5;

						addContainer(MasterDetailView.ContainerType.ListOnDetail, lv);
					}

					//zugeordnete Formulare zeigen
					if (itemData.formulare != null ? itemData.formulare.Count > 0 : false)
					{
						if (infoItemAdded)
						{
							addContainer(MasterDetailView.ContainerType.Line, LayoutSettings.getLayoutLine());
						}
						infoItemAdded = true;

						var headerLbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
						headerLbl.Text = AppResourceTexts.lblFormulare;
						headerLbl.AltText = headerLbl.Text + " " + AppResourceTexts.lblUeberschrift;
						addContainer(MasterDetailView.ContainerType.Content, headerLbl);

						foreach (var formularObj in itemData.formulare)
						{

							// A group without a forms list is skipped entirely, header included.
							if (formularObj.formulare != null)
							{
								//header
								var innerHeaderLbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
								innerHeaderLbl.Text = formularObj.Bezeichnung;
								innerHeaderLbl.AltText = innerHeaderLbl.Text + " " + AppResourceTexts.lblUeberschrift;

								var slForms = new StackLayout();

								foreach (var formularItm in formularObj.formulare)
								{
									var innerLbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);
									innerLbl.Text = formularItm.Bezeichnung;
									innerLbl.HorizontalTextAlignment = TextAlignment.Center;
									innerLbl.LineBreakMode = LineBreakMode.WordWrap;

									var innerLblGestReg = new TapGestureRecognizer();
									// The form travels as CommandParameter and is read back from
									// TappedEventArgs.Parameter inside the handler.
									innerLblGestReg.CommandParameter = formularItm;
									innerLblGestReg.Tapped += (object sender, EventArgs e) =>
									{
										if (((TappedEventArgs)e).Parameter is formularItem)
										{
											var formUrl = (((TappedEventArgs)e).Parameter as formularItem).Url;
											if (formUrl != null)
											{
												// A URL containing getdocument.ashx in any letter
												// case opens as a file download, with name, size and
												// extension taken from the form. Every other URL
												// opens as a web page.
												if (formUrl.ToLower().Contains("getdocument.ashx"))
												{
													//it is a download link
													OnSwitchContent(this, new ActionLoadEventArgs() { TypeOfAction = ActionType.File, ActionValue = new FileData() { FileBez = (((TappedEventArgs)e).Parameter as formularItem).Bezeichnung, FileUrl = formUrl, FileSize = (((TappedEventArgs)e).Parameter as formularItem).Dateisize, FileExtension = (((TappedEventArgs)e).Parameter as formularItem).Dateiextension } });
												}
												else
												{
													OnSwitchContent(this, new ActionLoadEventArgs() { TypeOfAction = ActionType.Web, ActionValue = formUrl });
												}
											}
										}
									};

									innerLbl.GestureRecognizers.Add(innerLblGestReg);
									slForms.Children.Add(innerLbl);
								}
								// Each group is added as one container with its own header label.
								addContainer(MasterDetailView.ContainerType.ListOnDetail, slForms, innerHeaderLbl);
							}
						}
					}

				});
			}
		}
	}
}
