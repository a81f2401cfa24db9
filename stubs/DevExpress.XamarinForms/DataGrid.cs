// Stands in for the DevExpress Xamarin.Forms controls: the data grid, drawn as a plain Grid of headers and cells with tap events.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.DataGrid
{
    public static class Initializer
    {
        /// <summary>
        /// Does nothing in this stub, whereas the DevExpress Initializer.Init is called to prepare
        /// the grid library before a DataGridView is used.
        /// </summary>
        public static void Init() { }
    }

    public enum DataGridElement { Row, ColumnHeader }

    public class DataGridGestureEventArgs : EventArgs
    {
        public DataGridGestureEventArgs(object item, string fieldName, DataGridElement element)
        {
            Item = item; FieldName = fieldName; Element = element;
        }

        public object Item { get; }
        public string FieldName { get; }
        public DataGridElement Element { get; }
    }

    public abstract class GridColumn : BindableObject
    {
        string fieldName, caption;
        double width;
        bool isVisible = true;
        DataTemplate headerContentTemplate;

        public string FieldName { get => fieldName; set => Set(ref fieldName, value); }
        public string Caption { get => caption; set => Set(ref caption, value); }
        public double Width { get => width; set => Set(ref width, value); }
        public bool IsVisible { get => isVisible; set => Set(ref isVisible, value); }
        public DataTemplate HeaderContentTemplate { get => headerContentTemplate; set => Set(ref headerContentTemplate, value); }

        protected void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (Equals(field, value)) return;
            field = value;
            OnPropertyChanged(name);
        }

        // The view shown in a row cell for the item's value of FieldName.
        internal virtual View CreateCell(object item, object value) => new Label { Text = Format(value) };

        protected virtual string Format(object value) => value == null || value is DBNull ? "" : value.ToString();
    }

    public class TextColumn : GridColumn { }

    public class NumberColumn : GridColumn { }

    public class DateColumn : GridColumn
    {
        string displayFormat;
        public string DisplayFormat { get => displayFormat; set => Set(ref displayFormat, value); }

        protected override string Format(object value) =>
            value is DateTime d ? d.ToString(string.IsNullOrEmpty(DisplayFormat) ? "d" : DisplayFormat) : base.Format(value);
    }

    public class CheckBoxColumn : GridColumn
    {
        // The box only shows the value; a tap reaches the cell, whose handler changes the data.
        internal override View CreateCell(object item, object value) =>
            new ContentView { Content = new CheckBox { IsChecked = value is bool b && b, InputTransparent = true } };
    }

    public class TemplateColumn : GridColumn
    {
        DataTemplate displayTemplate;
        public DataTemplate DisplayTemplate { get => displayTemplate; set => Set(ref displayTemplate, value); }

        internal override View CreateCell(object item, object value)
        {
            if (!(DisplayTemplate?.CreateContent() is View view)) return base.CreateCell(item, value);
            view.BindingContext = item;
            return view;
        }
    }

    public class DataGridView : ContentView
    {
        object itemsSource;
        INotifyCollectionChanged observed;

        public DataGridView()
        {
            Columns.CollectionChanged += Columns_CollectionChanged;
            Rebuild();
        }

        public ObservableCollection<GridColumn> Columns { get; } = new ObservableCollection<GridColumn>();

        public event EventHandler<DataGridGestureEventArgs> Tap;

        public object ItemsSource
        {
            get => itemsSource;
            set
            {
                if (observed != null) observed.CollectionChanged -= Source_CollectionChanged;
                itemsSource = value;
                observed = value as INotifyCollectionChanged;
                if (observed != null) observed.CollectionChanged += Source_CollectionChanged;
                Rebuild();
            }
        }

        public void RefreshData() => Rebuild();

        void Source_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();

        void Columns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (GridColumn c in e.OldItems) c.PropertyChanged -= Column_PropertyChanged;
            if (e.NewItems != null)
                foreach (GridColumn c in e.NewItems) c.PropertyChanged += Column_PropertyChanged;
            Rebuild();
        }

        void Column_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsVisible and Width redraw the grid here, so a changed Caption, FieldName or
            // template shows only after some other rebuild, whereas DevExpress updates the column
            // when any of these change.
            if (e.PropertyName == nameof(GridColumn.IsVisible) || e.PropertyName == nameof(GridColumn.Width)) Rebuild();
        }

        /// <summary>
        /// Every change rebuilds all headers and cells as plain views in one Grid, with no
        /// scrolling or row virtualization, unlike the DevExpress grid.
        /// </summary>
        void Rebuild()
        {
            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            IEnumerable rows = itemsSource is DataTable table ? table.Rows : itemsSource as IEnumerable;
            int c = 0;
            foreach (var column in Columns)
            {
                if (!column.IsVisible) continue;
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = column.Width > 0 ? new GridLength(column.Width) : GridLength.Star });
                var header = column.HeaderContentTemplate?.CreateContent() as View ?? new Label { Text = column.Caption };
                AddCell(grid, header, c, 0, null, column.FieldName, DataGridElement.ColumnHeader);
                int r = 1;
                if (rows != null)
                    foreach (var item in rows)
                        AddCell(grid, column.CreateCell(item, GetValue(item, column.FieldName)), c, r++, item, column.FieldName, DataGridElement.Row);
                c++;
            }
            if (rows != null)
                foreach (var item in rows) grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Content = grid;
        }

        void AddCell(Grid grid, View cell, int column, int row, object item, string fieldName, DataGridElement element)
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => Tap?.Invoke(this, new DataGridGestureEventArgs(item, fieldName, element));
            cell.GestureRecognizers.Add(tap);
            grid.Children.Add(cell, column, row);
        }

        static object GetValue(object item, string fieldName)
        {
            if (item == null || string.IsNullOrEmpty(fieldName)) return null;
            if (item is DataRow row)
                return row.Table.Columns.Contains(fieldName) ? row[fieldName] : null;
            return item.GetType().GetProperty(fieldName)?.GetValue(item);
        }
    }
}
