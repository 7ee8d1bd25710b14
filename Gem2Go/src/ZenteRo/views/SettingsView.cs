/*
 * Builds the settings menu as a single-selection list whose entries depend on the run mode, the
 * kiosk flag, the loaded instance configuration and an optional HTTP connection. Each entry
 * carries event args that describe where a tap should lead. Rows come from two templates that
 * differ only in their background binding, chosen alternately by a selector, and show an icon, the
 * title and a trailing chevron. A tap raises SwitchContent with the tapped item as sender and its
 * stored event args, then clears the selection. The item collection is also kept in a field so the
 * list can be reattached whenever its size changes.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using zentero.data;
using zentero.data.sql;

namespace Gem2Go.views
{
	public class SettingsView : TorreviaColletionView
	{
		public delegate void SwitchContentDelegate(object sender, EventArgs e);
		/// <summary>
		/// Raised for each tapped entry that has event args; sender is the SettingsListItem and e
		/// is its ea value, which is a LoadContentEventArgs for most entries but a
		/// MasterDetailView.ActionLoadEventArgs for the web-link entry, so handlers have to check
		/// the type.
		/// </summary>
		public event SwitchContentDelegate SwitchContent;

		/// <summary>
		/// Holds the same collection as ItemsSource so OnSizeAllocated can reattach it; being
		/// readonly, it is only set in the constructor.
		/// </summary>
		private readonly ObservableCollection<SettingsListItem> _settingsItems;
		/// <summary>
		/// Entries are appended in display order, so moving a block moves its row on screen.
		/// isKiosk removes the management, push, both QR scanner, rating, intro and web-link
		/// entries; a null instanceHttpConnection only omits the cash-register scanner entry.
		/// </summary>
		public SettingsView(bool isKiosk, Gem2GoHttpConnection instanceHttpConnection = null)
		{
			var settingsItems = new ObservableCollection<SettingsListItem>();

			// The management entry appears only in these two run modes, and there only outside
			// kiosk mode and when Tools.eWorlds is the default world.
			if (App.ApplicationRunAs == App.AppRunAs.ZenteRoVienna || App.ApplicationRunAs == App.AppRunAs.ZenteRoSOLNOREN)
			{
				if (!isKiosk && Tools.eWorlds == Tools.Worlds.Default)
				{
					settingsItems.Add(new SettingsListItem
					{
						Title = AppResourceTexts.lblGmdVerwalten,
						FontAweSomeImage = FontAwesome.FAPencilAlt,
						Image = DeviceExtensions.OnPlatform("settingFavoriten.png", "settingFavoriten.png", "Assets/settingFavoriten.png"),
						ea = new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.GemeindeManage, SourceItemData = new menuItem()}
					});
				}
			}
			
			// Both language entries use the SprachenVerwalten target and differ only in the flag
			// image; their run-mode tests do not overlap, so at most one of them is added.
			if (App.ApplicationRunAs == App.AppRunAs.ZenteRoSOLNOREN || App.ApplicationRunAs == App.AppRunAs.ZenteRoSOLNORENShell)
			{
				settingsItems.Add(new SettingsListItem
				{
					Title = AppResourceTexts.lblSprachenVerw,
					Image = DeviceExtensions.OnPlatform("flagDeIt.png", "flagDeIt.png", "Assets/flagDeIt.png"),
					ea = new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.SprachenVerwalten }
				});
			}
			
			if (App.ApplicationRunAs == App.AppRunAs.TVBRalsaZa)
			{
				settingsItems.Add(new SettingsListItem
				{
					Title = AppResourceTexts.lblSprachenVerw,
					Image = DeviceExtensions.OnPlatform("flagDeUk.png", "flagDeUk.png", "Assets/flagDeUk.png"),
					ea = new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.SprachenVerwalten }
				});
			}

			if (!isKiosk)
			{
				// HasApp is compared with true so that a null instanceConfig counts as false
				// instead of throwing; two run modes show the push entry regardless of the
				// configuration.
				if ((Tools.instanceConfig?.HasApp == true) || App.ApplicationRunAs == App.AppRunAs.ZenteRoSOLNOREN || App.ApplicationRunAs == App.AppRunAs.ZenteRoSOLNORENShell)
				{
					settingsItems.Add(new SettingsListItem
					{
						Title = AppResourceTexts.lblPushVerwalten,
						FontAweSomeImage = FontAwesome.FABell,
						Image = DeviceExtensions.OnPlatform("settingErinnerung.png", "settingErinnerung.png", "Assets/settingErinnerung.png"),
						ea = new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.GenericView, SourceItemData = new menuItem(), TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.PUSH_GERAET_DETAIL_EINSTELLUNGEN }
					});
				}

				// Always present outside kiosk mode; in the bonus world the tap goes to a generic
				// view with the bonus scan function instead of the dedicated scanner target.
				settingsItems.Add(new SettingsListItem
				{
					Title = AppResourceTexts.lblQrScanner,
					FontAweSomeImage = FontAwesome.FAQrcode,
					Image = DeviceExtensions.OnPlatform("settingQr.png", "settingQr.png", "Assets/settingQr.png"),
					ea = new LoadContentEventArgs()
					{
						Target = Tools.IsBonusWorld ? LoadContentEventArgs.SwitchTarget.GenericView : LoadContentEventArgs.SwitchTarget.QrScanner,
						SourceItemData = new menuItem(),
						TargetFunktion = Tools.IsBonusWorld ? Gem2GoHttpConnection.Gem2GoFunktion.qrScanBonus : Gem2GoHttpConnection.Gem2GoFunktion.qrScannerframework
					}
				});

				// The && short-circuits, so a null connection skips this entry before
				// IsValidToEditBonussystem is read.
				if (instanceHttpConnection != null && instanceHttpConnection.IsValidToEditBonussystem)
				{
					settingsItems.Add(new SettingsListItem
					{
						Title = AppResourceTexts.lblBonusweltRegistrierkassaQRScanner,
						FontAweSomeImage = FontAwesome.FACashRegister,
						Image = DeviceExtensions.OnPlatform("settingQr.png", "settingQr.png", "Assets/settingQr.png"),
						ea = new LoadContentEventArgs()
						{
							Target = LoadContentEventArgs.SwitchTarget.GenericView,
							SourceItemData = new menuItem(),
							TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.directItemInt
						}
					});
				}
			}
			
			// This tests App.KioskGnr, not the isKiosk parameter; both login entries in this
			// constructor require it to be 0.
			if (App.KioskGnr == 0)
			{
				// For one run mode the login entry always appears here; for the other it appears
				// only when the configured Gnr equals App.IndependentGnr.
				if (App.ApplicationRunAs == App.AppRunAs.TVBRalsaZa || (App.ApplicationRunAs == App.AppRunAs.Valvolio && Tools.instanceConfig?.Gnr == App.IndependentGnr))
				{
					settingsItems.Add(new SettingsListItem
					{
						Title = AppResourceTexts.frmLogin,
						FontAweSomeImage = FontAwesome.FAUser,
						Image = DeviceExtensions.OnPlatform("settingAppSettings.png", "settingAppSettings.png", "Assets/settingAppSettings.png"),
						ea = new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.GenericView, SourceItemData = new menuItem(), TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.BENUTZER_ANMELDEN }
					});
				}
			}
			
			// Added unconditionally, as is the About entry, so every configuration shows at least
			// these two rows.
			settingsItems.Add(new SettingsListItem
			{
				Title = AppResourceTexts.lblAppEinstellung,
				FontAweSomeImage = FontAwesome.FASliders,
				Image = DeviceExtensions.OnPlatform("settingAppSettings.png", "settingAppSettings.png", "Assets/settingAppSettings.png"),
				ea = new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.GenericView, SourceItemData = new menuItem(), TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.APP_EINSTELLUNGEN_BEARBEITEN }
			});

			// Lifted comparison: with a null instanceConfig, Gnr > 0 evaluates to false, so this
			// block and every later Gnr > 0 block are skipped when no configuration is loaded.
			if (App.ApplicationRunAs == App.AppRunAs.TVBRalsaZa && Tools.instanceConfig?.Gnr > 0)
			{
				settingsItems.Add(new SettingsListItem
				{
					Title = AppResourceTexts.lblSettingsOfflineMode,
					FontAweSomeImage = FontAwesome.FAWifiSlash,
					ea = new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.GenericView, SourceItemData = new menuItem(), TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.SAVE_SETTINGS_MODE }
				});
			}
			
			if (Tools.instanceConfig?.Gnr > 0)
			{
				settingsItems.Add(new SettingsListItem
				{
					Title = AppResourceTexts.lblBildnachweis,
					FontAweSomeImage = FontAwesome.FACopyright,
					Image = DeviceExtensions.OnPlatform("settingCopyright.png", "settingCopyright.png", "Assets/settingCopyright.png"),
					ea = new LoadContentEventArgs
					{
						Target = LoadContentEventArgs.SwitchTarget.GenericView,
						TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.bildnachweislist,
						SourceItemData = new menuItem
						{
							KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.BILDNACHWEIS,
							Text = AppResourceTexts.lblBildnachweis
						}
					}
				});
				
				// instanceConfig is dereferenced without ?. here, which holds only because the
				// enclosing Gnr > 0 test already proved it non-null.
				if (App.KioskGnr == 0 && Tools.instanceConfig.HasRole)
				{
					settingsItems.Add(new SettingsListItem
					{
						Title = AppResourceTexts.frmLogin,
						FontAweSomeImage = FontAwesome.FAUser,
						Image = DeviceExtensions.OnPlatform("actionKontakt.png", "actionKontakt.png", "Assets/actionKontakt.png"),
						ea = new LoadContentEventArgs
						{
							Target = LoadContentEventArgs.SwitchTarget.GenericView,
							TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.KONTAKTABGLEICH_PRUEFEN,
							SourceItemData = new menuItem
							{
								KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.KONTAKTABGLEICH_PRUEFEN,
								Text = AppResourceTexts.frmLogin
							}
						}
					});
				}
			}
			
			// Rating is offered only outside kiosk mode and only when App.RateApp is set.
			if (!isKiosk && App.RateApp != null)
			{
				settingsItems.Add(new SettingsListItem
				{
					Title = AppResourceTexts.lblBewerten,
					FontAweSomeImage = FontAwesome.FAStar,
					Image = DeviceExtensions.OnPlatform("settingFavoriten.png", "settingFavoriten.png", "Assets/settingFavoriten.png"),
					ea = new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.RatingOverlay }
				});
			}

			settingsItems.Add(new SettingsListItem
			{
				Title = AppResourceTexts.lblAbout,
				FontAweSomeImage = FontAwesome.FAInfo,
				Image = DeviceExtensions.OnPlatform("settingAbout.png", "settingAbout.png", "Assets/settingAbout.png"),
				ea = new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.ZenteRoImpressum, SourceItemData = new menuItem()}
			});

			// Like the image-credits entry, this one passes KachelFunktion and Text through
			// SourceItemData alongside TargetFunktion, whereas most other entries send an empty
			// menuItem.
			if (Tools.instanceConfig?.Gnr > 0)
			{
				settingsItems.Add(new SettingsListItem
				{
					Title = AppResourceTexts.lblDatenschutz,
					FontAweSomeImage = FontAwesome.FAUserSecret,
					Image = DeviceExtensions.OnPlatform("settingCopyright.png", "settingCopyright.png", "Assets/settingCopyright.png"),
					ea = new LoadContentEventArgs
					{
						Target = LoadContentEventArgs.SwitchTarget.GenericView,
						TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.datenschutz,
						SourceItemData = new menuItem
						{
							KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.datenschutz,
							Text = AppResourceTexts.lblDatenschutz
						}
					}
				});
			}
			
			if (Tools.instanceConfig?.Gnr > 0)
			{
				settingsItems.Add(new SettingsListItem
				{
					Title = AppResourceTexts.lblBarrierefreiheitserklärung,
					FontAweSomeImage = FontAwesome.FAUniversalAccess,
					ea = new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.BarriereFreiheitsDokument, SourceItemData = new menuItem()}
				});
			}
			
			// The outer test admits five run modes; each inner test narrows that set per entry.
			if (App.ApplicationRunAs == App.AppRunAs.ZenteRoVienna
			    || App.ApplicationRunAs == App.AppRunAs.ZenteRoSOLNOREN
			    || App.ApplicationRunAs == App.AppRunAs.Shell
			    || App.ApplicationRunAs == App.AppRunAs.Valvolio
			    || App.ApplicationRunAs == App.AppRunAs.ZenteRoSOLNORENShell)
			{
				// Excluding four of the five admitted modes leaves the intro entry for the one
				// remaining run mode, and only outside kiosk mode; its title is a literal, not a
				// resource text.
				if (!isKiosk && App.ApplicationRunAs != App.AppRunAs.Shell && App.ApplicationRunAs != App.AppRunAs.Valvolio && App.ApplicationRunAs != App.AppRunAs.ZenteRoSOLNOREN && App.ApplicationRunAs != App.AppRunAs.ZenteRoSOLNORENShell)
				{
					settingsItems.Add(new SettingsListItem
					{
						Title = "iTorreVia/Intro",
						FontAweSomeImage = FontAwesome.FAQuestion,
						Image = DeviceExtensions.OnPlatform("settingIntro.png", "settingIntro.png", "Assets/settingIntro.png"),
						ea = new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.Intro }
					});
				}

				// Excludes two of the five admitted modes, so the FAQ appears for the other three,
				// in kiosk mode or not.
				if (App.ApplicationRunAs != App.AppRunAs.ZenteRoSOLNOREN && App.ApplicationRunAs != App.AppRunAs.ZenteRoSOLNORENShell)
				{
					settingsItems.Add(new SettingsListItem {
						Title = AppResourceTexts.lblFaq,
						FontAweSomeImage = FontAwesome.FALightbulbO,
						Image = DeviceExtensions.OnPlatform("settingFaq.png", "settingFaq.png", "Assets/settingFaq.png"), 
						ea = new LoadContentEventArgs
						{
							Target = LoadContentEventArgs.SwitchTarget.GenericView,
							TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.faq,
							SourceItemData = new menuItem
							{
								KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.faq,
								Text = AppResourceTexts.lblFaq
							}
						}
					});
				}

				// Same condition as the intro entry; this item's ea is a web action instead of a
				// content switch, and CustomFont switches its icon to the brands font.
				if (!isKiosk && App.ApplicationRunAs != App.AppRunAs.Shell && App.ApplicationRunAs != App.AppRunAs.Valvolio && App.ApplicationRunAs != App.AppRunAs.ZenteRoSOLNOREN && App.ApplicationRunAs != App.AppRunAs.ZenteRoSOLNORENShell)
				{
					settingsItems.Add(new SettingsListItem
					{
						Title = "Facebook",
						FontAweSomeImage = FontAwesome.FAFacebookSquare,
						CustomFont = TextLabel.FontStyle.FontAwesomeBrands,
						Image = DeviceExtensions.OnPlatform("settingFacebook.png", "settingFacebook.png", "Assets/settingFacebook.png"),
						ea = new MasterDetailView.ActionLoadEventArgs
						{
							TypeOfAction = MasterDetailView.ActionType.Web,
							ActionValue = "https://www.facebook.com/exampleapp" 
						}
					});
				}
			}
			
			// ItemsSource and the field receive the same instance, so the list shown and the list
			// reattached on resize stay identical.
			_settingsItems = settingsItems;
			ItemsSource = settingsItems;
			SelectionMode = SelectionMode.Single;
			// The selector alternates between two templates that differ only in the background
			// colour key, which stripes the rows.
			var selector = new AlternateColorDataTemplateSelector
			{
				EvenTemplate = getSettingsListItemTemplate(true),
				OddTemplate = getSettingsListItemTemplate()
			};

			ItemTemplate = selector;
			this.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));

			SelectionChanged += (settingsItemTapped);
		}

		/// <summary>
		/// Invokes SwitchContent only when it has subscribers; with none, a tap only clears the
		/// selection.
		/// </summary>
		protected void OnSwitchContent(object sender, EventArgs e)
		{
			if(SwitchContent != null)
				SwitchContent(sender, e);
		}

		private void settingsItemTapped(object sender, SelectionChangedEventArgs se) 
		{
			if (sender is CollectionView coll)
			{
				// SelectedItem is null after the selection has been cleared, and the ?. check
				// below turns that case into a no-op.
				var settingsListItem = (SettingsListItem) coll.SelectedItem;
				if (settingsListItem?.ea != null)
				{
					// Clearing SelectedItem after raising the event lets the same row be tapped
					// again; the selection change this causes arrives with a null item and is
					// ignored.
					OnSwitchContent(settingsListItem, settingsListItem.ea);
					((CollectionView)sender).SelectedItem = null;
				}
			}
		}

		/// <summary>
		/// Builds one row template: a Grid with a fixed-width icon column and a star-sized title
		/// column, plus an Auto chevron column added later in the factory. The factory runs once
		/// per created row, so every binding and handler inside it belongs to a single row.
		/// </summary>
		private DataTemplate getSettingsListItemTemplate(bool even = false)
		{
			return new DataTemplate(() =>
			{
				var itemRow = new Grid
				{
					ColumnDefinitions = new ColumnDefinitionCollection
					{
						new ColumnDefinition {Width = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImageWithSpaceing)},
						new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)}
					},
					Padding = new Thickness(0, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0),
					RowDefinitions = new RowDefinitionCollection
					{
						new RowDefinition {Height = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem)}
					}
				};
				// even selects the theme key; the selector passes true only for its even template.
				itemRow.SetBinding(BackgroundColorProperty,
					ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));

				var lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);

				var itemContent = new AbsoluteLayout();

				// In these three run modes the icon cell stacks a bitmap and a font-icon label at
				// the same centred spot and binds their visibility to two separate item
				// properties; all other modes show only the font icon.
				if (App.ApplicationRunAs == App.AppRunAs.ZenteRoSOLNOREN || App.ApplicationRunAs == App.AppRunAs.ZenteRoSOLNORENShell || App.ApplicationRunAs == App.AppRunAs.TVBRalsaZa)
				{
					var imgAbsoluteLayout = new TaggedImage();
					LayoutSettings.setLayoutImage(imgAbsoluteLayout, LayoutSettings.LayoutImage.ListImage);
					imgAbsoluteLayout.SetBinding(Image.SourceProperty, "Image");
					imgAbsoluteLayout.SetBinding(IsVisibleProperty, "NotFontAweSomeImageVisible");
					AbsoluteLayout.SetLayoutBounds(imgAbsoluteLayout, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
					AbsoluteLayout.SetLayoutFlags(imgAbsoluteLayout, AbsoluteLayoutFlags.PositionProportional);
					AutomationProperties.SetIsInAccessibleTree(imgAbsoluteLayout, false);
					itemContent.Children.Add(imgAbsoluteLayout);

					var lblAbsoluteFontAwesomeLayout = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightSettings);
					lblAbsoluteFontAwesomeLayout.SetBinding(TextLabel.CustomFontProperty, "CustomFont");
					lblAbsoluteFontAwesomeLayout.SetBinding(Label.TextProperty, "FontAweSomeImage");
					lblAbsoluteFontAwesomeLayout.SetBinding(IsVisibleProperty, "FontAweSomeImageVisible");
					AbsoluteLayout.SetLayoutBounds(lblAbsoluteFontAwesomeLayout, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
					AbsoluteLayout.SetLayoutFlags(lblAbsoluteFontAwesomeLayout, AbsoluteLayoutFlags.PositionProportional);
					AutomationProperties.SetIsInAccessibleTree(lblAbsoluteFontAwesomeLayout, false);
					itemContent.Children.Add(lblAbsoluteFontAwesomeLayout);
				}
				else
				{
					var lblAbsoluteFontAwesomeLayout = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightSettings);
					lblAbsoluteFontAwesomeLayout.SetBinding(TextLabel.CustomFontProperty, "CustomFont");
					lblAbsoluteFontAwesomeLayout.SetBinding(Label.TextProperty, "FontAweSomeImage");
					AbsoluteLayout.SetLayoutBounds(lblAbsoluteFontAwesomeLayout, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
					AbsoluteLayout.SetLayoutFlags(lblAbsoluteFontAwesomeLayout, AbsoluteLayoutFlags.PositionProportional);
					AutomationProperties.SetIsInAccessibleTree(lblAbsoluteFontAwesomeLayout, false);
					itemContent.Children.Add(lblAbsoluteFontAwesomeLayout);
				}

				itemRow.Children.Add(itemContent, 0, 0);

				lblTitle.VerticalOptions = LayoutOptions.CenterAndExpand;

				// Only the third platform argument carries an action, so the title font is reset
				// to Default on that platform alone.
				DeviceExtensions.OnPlatform(null, null,
					() =>
					{
						lblTitle.CustomFont = TextLabel.FontStyle.Default;
					});

				itemRow.Children.Add(lblTitle, 1, 0);
				
				// This third column comes after the first two, so Count - 1 below is 2 and the
				// chevron lands in it.
				itemRow.ColumnDefinitions.Add(new ColumnDefinition {Width = GridLength.Auto});
				var icon = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularListIconLarge);
				icon.Text = FontAwesome.FAChevronRight;
				icon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorListArrow"));
				icon.VerticalOptions = LayoutOptions.Center;
				icon.HorizontalOptions = LayoutOptions.Center;
				icon.Padding = new Thickness(5,0,0,0);
				itemRow.Children.Add(icon, itemRow.ColumnDefinitions.Count -1, 0);
				
				// Whenever the title text changes, the row itself becomes the accessible element
				// named after the title; label and icon are taken out of the tree so a screen
				// reader announces the row once.
				lblTitle.PropertyChanged += (sender, ev) =>
				{
					if (ev.PropertyName == Label.TextProperty.PropertyName)
					{
						AutomationProperties.SetIsInAccessibleTree(itemRow, true);
						AutomationProperties.SetName(itemRow, lblTitle.Text);
					}
				};
				
				AutomationProperties.SetIsInAccessibleTree(lblTitle, false);
				AutomationProperties.SetIsInAccessibleTree(icon, false);
				// The Title binding is set after the handler is attached, so the first bound value
				// also sets the accessible name.
				lblTitle.SetBinding(Label.TextProperty, "Title");
				return itemRow;
			});
		}

		/// <summary>
		/// Detaching and reattaching the same collection on each size allocation makes the list
		/// rebuild its rows for the new size before the base layout runs.
		/// </summary>
		protected override void OnSizeAllocated(double width, double height)
		{
			if (_settingsItems != null)
			{
				ItemsSource = null;
				ItemsSource = _settingsItems;
			}
			
			base.OnSizeAllocated(width, height);
		}
	}
}
