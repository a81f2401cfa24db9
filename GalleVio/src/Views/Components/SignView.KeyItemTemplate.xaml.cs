/*
 * Builds the row template for a list of keys in code. Each row shows a bound Name label and a
 * delete icon whose tap runs the DeleteKeyTapped command of an ancestor SignViewModel, passing the
 * row's item. A ListView tap handler selects the tapped item. The row's Selected visual state then
 * paints its background from a resource, looked up locally first and then application-wide.
 */
using GalleVio.ViewModels;
using System.Security.Cryptography.X509Certificates;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalleVio.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignView : ContentView
    {
        public SignView()
        {
            InitializeComponent();
            // Bindings inside the view inherit this context, so they resolve against the control's
            // own members.
            this.BindingContext = this;
        }

        void SpeedModel_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Expects the sender to be a ListView; with any other sender the as cast yields null.
            var collectionView = sender as ListView;
            collectionView.SelectedItem = e.Item;
        }

        DataTemplate CreateKeyItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(20, 12)
                };

                // The group and state names are the ones the visual state manager uses, so
                // Selected applies when the list selects the row.
                var commonStates = new VisualStateGroup { Name = "CommonStates" };
                commonStates.States.Add(new VisualState { Name = "Normal" });
                var selectedState = new VisualState { Name = "Selected" };
                // The resource is resolved each time a row is created; a missing key leaves null
                // as the setter value.
                selectedState.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = FindResource("EditorSettingsSeparatorColor")
                });
                commonStates.States.Add(selectedState);
                VisualStateManager.GetVisualStateGroups(layout).Add(commonStates);

                var nameLabel = new global::Components.ISLabel
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(10, 0),
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");
                layout.Children.Add(nameLabel);

                var deleteIcon = new Image
                {
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 25,
                    HeightRequest = 25
                };
                deleteIcon.SetBinding(Image.SourceProperty, "IconDel");

                var deleteTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The row's own context is the key item, so the command is taken from the nearest
                // ancestor whose BindingContext is a SignViewModel.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("DeleteKeyTapped",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(SignViewModel))));
                // The dot path passes the whole row item as the parameter.
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                deleteIcon.GestureRecognizers.Add(deleteTap);
                layout.Children.Add(deleteIcon);

                return layout;
            });
        }

        /// <summary>
        /// Returns null when Resources is null or when neither resource dictionary has the key.
        /// </summary>
        object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
