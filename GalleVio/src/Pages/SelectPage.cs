/*
 * Items show in a single-selection list labelled through a Name binding. Each new choice stores
 * the item and calls back with the page itself, so the caller reads SelectedItem and can mask this
 * page.
 */
using System.Collections.Generic;
using Components;
using Core;
using Xamarin.Forms;

namespace GalleVio.Pages
{
    /// <summary>
    /// Lists items by their Name to choose one; picking one calls back with this page.
    /// </summary>
    public class SelectPage<T> : ISBaseContentPage where T : class
    {
        public T SelectedItem { get; private set; }

        public SelectPage(string title, IEnumerable<T> items, Events.ModifyObjDelegate onSelected)
        {
            PageTitle = title;
            var list = new CollectionView
            {
                SelectionMode = SelectionMode.Single,
                ItemsSource = items,
                ItemTemplate = new DataTemplate(() =>
                {
                    var label = new ISLabel { Padding = new Thickness(20, 12), FontSize = 15 };
                    label.SetBinding(Label.TextProperty, "Name");
                    return label;
                })
            };
            list.SelectionChanged += (s, e) =>
            {
                // Clearing the selection gives null, which fails the type test, so no callback
                // runs.
                if (!(list.SelectedItem is T item))
                    return;
                SelectedItem = item;
                // The error flag is always false; the page does not close itself, and the caller
                // decides where to go.
                onSelected?.Invoke(false, this);
            };
            PageContent = list;
        }
    }
}
