/*
 * Resets the filter panel's controls and recomputes its badge, and sends the filter show/hide
 * event to the back-press logic. It also declares the nested data classes the detail view passes
 * around: load parameters, action event arguments, file entries, action bar entries and contact
 * blocks.
 */
using zentero.data.sql;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using static zentero.data.Gem2GoHttpConnection;

namespace Gem2Go.views
{
	abstract public partial class MasterDetailView : ViewContainer
	{
		/// <summary>
		/// Only controls nested exactly as Grid, then Grid, then control under slFilterContent are
		/// reset. The exact type checks skip subclasses of Grid and of the filter controls. When
		/// the content has no children, nothing happens and the badge is left as it was.
		/// </summary>
		private void filterViewPosition(object s, EventArgs e)
		{
			if (slFilterContent != null && slFilterContent.Children != null && slFilterContent.Children.Any())
			{
				var badgeCount = 0;
				foreach (View _c in slFilterContent.Children)
				{
					if (_c.GetType() == typeof(Grid) && ((Grid)_c).Children != null)
					{
						foreach (View _g in ((Grid)_c).Children)
						{
							if (_g.GetType() == typeof(Grid) && ((Grid)_g).Children != null)
							{
								foreach (View _m in ((Grid)_g).Children)
								{
									if (_m.GetType() == typeof(FilterCombo))
									{
										// A multi-select combo loses its whole selection and never
										// adds to the badge.
										if (((FilterCombo)_m).IsMultiselect)
										{
											((FilterCombo)_m).SelectedIndices = null;
										}
										else
										{
											((FilterCombo)_m).SelectedIndex = 0;

											// After the reset to index 0, a single-select combo
											// still counts toward the badge when its first entry's
											// value parses as an integer above 0. For example, a
											// first entry "0" adds nothing, while "3" adds one.
											int _tmpSelIndex = 0;
											if (((FilterCombo)_m).SelectedItem != null && int.TryParse(((FilterCombo)_m).SelectedItem.Value.ToString(), out _tmpSelIndex) && _tmpSelIndex > 0)
												badgeCount++;
										}
									}
									// Each FilterUmkreisSlider goes back to 100.
									if (_m.GetType() == typeof(FilterUmkreisSlider))
										((FilterUmkreisSlider)_m).Value = 100;
									if (_m.GetType() == typeof(FilterCheckbox))
										((FilterCheckbox)_m).ClearFilter();
								}
							}
						}
					}
				}
				// The badge is updated on the main thread. Counts above 9 show as "9+" while Value
				// keeps the exact count, and a count of 0 hides the badge.
				if (lblBadge != null)
				{
					Device.BeginInvokeOnMainThread(() =>
					{
						lblBadge.Value = badgeCount;
						lblBadge.Text = badgeCount > 9 ? "9+" : badgeCount.ToString();
						lblBadge.IsVisible = badgeCount > 0;
					});
				}
			}
		}

		private void filterShowHideEvent(object s, EventArgs e)
		{
			// The back-press logic closes only the topmost open layer. The filter panel is
			// therefore hidden only when no popup and no open picker lies above it.
			OnBackButtonPressed();
		}

		/// <summary>
		/// Settable properties with no logic or validation. Unset numbers read 0, and unset strings
		/// and items read null.
		/// </summary>
		public class DetailLoadingData
		{
			public Gem2GoFunktion Funktion { get; set; }
			public int DetailOnrGnr { get; set; }
			public int DetailOnr { get; set; }
			public Guid KachelGuid { get; set; }
			public int KachelPosition { get; set; }
			public string NotDienstTyp { get; set; }
			public int GelbeSeiteTypId { get; set; }
			public string KalenderTyp { get; set; }
			public string KatId { get; set; }
			public int LebenslageTypId { get; set; }
			public string LebenslagePageLk { get; set; }
			public string LebenslagePageContentId { get; set; }
			public bool Schnitzeljagd { get; set; }
			public int HnrId { get; set; }
			public bool ShowAdditionalFilter { get; set; }
			public itemBase SourceItem { get; set; }
			public int SenderOnr { get; set; }
			public int ProviderId { get; set; }
			public string PCardId { get; set; }
			public int TypoId { get; set; }

			public itemBase SenderItem { get; set; }
			public bool PageReload { get; set; }
    	}

		/// <summary>
		/// The type of ActionValue depends on TypeOfAction. The reminder switch handlers send a
		/// pushTags object with PushTagAdd or PushTagDel.
		/// </summary>
		public class ActionLoadEventArgs : EventArgs
		{
			public ActionType TypeOfAction { get; set; }
			public object ActionValue { get; set; }
		}

		public class FileData
		{
			public string FileUrl { get; set; }
			public string FileBez { get; set; }
			public string FileSize { get; set; }
			public string FileExtension { get; set; }
			public string Base64Content { get; set; }
			public itemBase Item { get; set; }
		}

		public class ActionBarItem
		{
			public ActionType actionType { get; set; }
			public object actionData { get; set; }
			public string actionText { get; set; }
			public bool IsHighPriority { get; set; }
			public bool SkipOnActionBar { get; set; }
			/// <summary>
			/// Views holding this action's filter controls.
			/// </summary>
			public List<View> filters { get; set; }

			public string FAIcon { get; set; }

			public bool IsAktiv { get; set; }
		}

		protected class ContactBlockData
		{
			public string Bezeichnung { get; set; }
			public string TitelVorangestellt { get; set; }
			public string Vorname { get; set; }
			public string Nachname { get; set; }
			public string TitelNachgestellt { get; set; }
			public string Strasse { get; set; }
			public string Hausnummer { get; set; }
			public string Plz { get; set; }
			public string Ort { get; set; }
			public string Telefon1 { get; set; }
			public string Telefon2 { get; set; }
			public string Mobile { get; set; }
			public string FaxNummer { get; set; }
			public string EMail { get; set; }
			public string EMailPrivat { get; set; }
			public string PEC { get; set; }
			public string Web { get; set; }
			public string WebBez { get; set; }
		}
	}
}
