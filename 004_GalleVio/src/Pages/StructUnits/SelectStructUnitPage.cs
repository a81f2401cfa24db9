using System.Collections.Generic;
using Components;
using Core;
using Core.Common;
using Xamarin.Forms;

namespace GalleVio.Pages.StructUnits
{
    /// <summary>
    /// Lists the structural units the user may work in; picking one calls back with this page.
    /// </summary>
    public class SelectStructUnitPage : ISBaseContentPage
    {
        /// <summary>The units offered at the last online login.</summary>
        public static List<StructuralUnit> StructuralUnits { get; set; }

        public StructuralUnit SelectedItem { get; private set; }
        public CollectionView UnitsList;

        public SelectStructUnitPage(List<StructuralUnit> units, Events.ModifyObjDelegate onSelected)
        {
            PageTitle = Lang.Text("Оберіть підрозділ", "Выберите подразделение");
            UnitsList = new CollectionView
            {
                SelectionMode = SelectionMode.Single,
                ItemsSource = units,
                ItemTemplate = new DataTemplate(() =>
                {
                    var label = new ISLabel { Padding = new Thickness(20, 12), FontSize = 15 };
                    label.SetBinding(Label.TextProperty, nameof(StructuralUnit.Name));
                    return label;
                })
            };
            UnitsList.SelectionChanged += (s, e) =>
            {
                if (!(UnitsList.SelectedItem is StructuralUnit unit))
                    return;
                SelectedItem = unit;
                onSelected?.Invoke(false, this);
            };
            PageContent = UnitsList;
        }
    }
}
