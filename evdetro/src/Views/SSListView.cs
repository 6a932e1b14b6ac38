/*
 * A ListView that scrolls newly added or replacing items of its ItemsSource into view, without
 * animation, whenever that source raises collection change notifications; ScrollToLast brings the
 * final item into view on request.
 */
using evdetro.Models;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Image = Xamarin.Forms.Image;

namespace evdetro.Views
{

	public class SSListView : ListView
	{

		public SSListView() : base()
		{
		}

		/// <summary>
		/// Kept so the handler can be detached when ItemsSource is replaced.
		/// </summary>
		private System.Collections.Specialized.INotifyCollectionChanged _previousObservableCollection;

		protected override void OnPropertyChanged(string propertyName = null)
		{
			try
			{
				base.OnPropertyChanged(propertyName);
				if (propertyName == nameof(ItemsSource))
				{
					// Detaching first means only the current source drives scrolling.
					if (_previousObservableCollection != null)
					{
						_previousObservableCollection.CollectionChanged -= OnItemsSourceCollectionChanged;
						_previousObservableCollection = null;
					}
					if (ItemsSource is System.Collections.Specialized.INotifyCollectionChanged observable)
					{
						_previousObservableCollection = observable as System.Collections.Specialized.INotifyCollectionChanged;
						observable.CollectionChanged += OnItemsSourceCollectionChanged;
					}
				}
			}
			catch (Exception e)
			{

			}

		}

		private void OnItemsSourceCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Removals, moves and resets are ignored; in a batch add, items are scrolled to in
			// order, leaving the last one visible.
			if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add || e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Replace)
				foreach (var item in e.NewItems)
					ScrollTo(item, ScrollToPosition.MakeVisible, false);
		}

		public void ScrollToLast(bool анимация = false)
		{
			try
			{
				// The source is enumerated twice, once to check it is non-empty and once to fetch
				// the last element; a null last element is skipped.
				if (ItemsSource != null && ItemsSource.Cast<object>().Count() > 0)
				{
					var последняяСтрока = ItemsSource.Cast<object>().LastOrDefault();
					if (последняяСтрока != null)
						ScrollTo(последняяСтрока, ScrollToPosition.MakeVisible, анимация);
				}
			}
			catch { }
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
		}
	}
}
