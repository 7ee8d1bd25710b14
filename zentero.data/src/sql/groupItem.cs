/*
 * Provides a named, observable collection of itemBase used as a group, with its own
 * property-change support. SetProperty stores a value and raises PropertyChanged only when the
 * value really differs. It also sets a flag, which hasPropertyChanged reports and can clear.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using SQLite;

namespace zentero.data.sql
{
	public class groupItem : ObservableCollection<itemBase>, INotifyPropertyChanged
	{
		private double _CustomFontSize;
		public groupItem(string Name)
		{
			this.Name = Name;
		}
		public string Name { get; private set; }


		#region INotifyPropertyChanged impl
		public event PropertyChangedEventHandler PropertyChanged;
		private bool PropertyHasChanged { get; set; }
		/// <summary>
		/// Reports whether any property changed since the last reset; passing reset as false reads
		/// the flag without clearing it.
		/// </summary>
		public bool hasPropertyChanged(bool reset = true)
		{
			bool hadChanged = PropertyHasChanged;
			if (reset)
				PropertyHasChanged = false;
			return hadChanged;
		}
		protected bool SetProperty<T>(ref T storage, T value, string propertyName = null)
		{
			if (object.Equals(storage, value))
				return false;

			storage = value;
			// No name is filled in automatically, so a caller that omits propertyName raises the
			// event with a null name.
			OnPropertyChanged(propertyName);
			return true;
		}
		public void OnPropertyChanged(string propertyName = null)
		{
			PropertyHasChanged = true;
			var eventHandler = PropertyChanged;
			if (eventHandler != null)
			{
				// Exceptions thrown by handlers are caught and dropped, and by then the value is
				// already stored and the flag is set.
				try
				{
					eventHandler(this, new PropertyChangedEventArgs(propertyName));
				}
				catch (Exception)
				{
				}
			}
		}
		#endregion

		#region view-data

		/// <summary>
		/// A view-only setting that the Ignore attribute keeps out of the table.
		/// </summary>
		[Ignore]
		public double CustomFontSize
		{
			get { return _CustomFontSize; }
			set { SetProperty(ref _CustomFontSize, value); }
		}

		#endregion



	}
}
