/*
 * Builds, in code, the row template for a certificate list, where each row is bound to a CertModel
 * item. A row is a horizontal stack holding a name label and a delete icon. It gets a "Selected"
 * visual state that tints its background from a resource. Tapping the icon runs DeleteCertTapped
 * on the nearest ancestor SignViewModel and passes the row's item.
 */
using GalleVio.Models;
using GalleVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalleVio.Views.Components
{
    public partial class SignView : ContentView
    {
        /// <summary>
        /// Each read of this property creates a new DataTemplate, and LoadCertItem runs once for
        /// each row that is created.
        /// </summary>
        private DataTemplate CertItemTemplate => new DataTemplate(LoadCertItem);

        private View LoadCertItem()
        {
            var item = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(20, 12)
            };

            // The empty "Normal" state is what lets the background return to its default when the
            // row is deselected.
            var commonStates = new VisualStateGroup { Name = "CommonStates" };
            commonStates.States.Add(new VisualState { Name = "Normal" });
            var selectedState = new VisualState { Name = "Selected" };
            selectedState.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = FindResource("EditorSettingsSeparatorColor")
            });
            commonStates.States.Add(selectedState);
            VisualStateManager.GetVisualStateGroups(item).Add(commonStates);

            var nameLabel = new global::Components.ISLabel
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(10, 0),
                FontSize = 15,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            nameLabel.SetBinding(Label.TextProperty, nameof(CertModel.Name));
            item.Children.Add(nameLabel);

            var deleteIcon = new Image
            {
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 25,
                HeightRequest = 25
            };
            // When IsIconDel is false the icon is hidden, so the tap below cannot fire.
            deleteIcon.SetBinding(VisualElement.IsVisibleProperty, nameof(CertModel.IsIconDel));
            deleteIcon.SetBinding(Image.SourceProperty, nameof(CertModel.IconDel));

            var deleteTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The row's own binding context is its CertModel, so the command is looked up on the
            // nearest ancestor whose BindingContext is a SignViewModel.
            deleteTap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("DeleteCertTapped",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(SignViewModel))));
            // The path "." passes the whole CertModel of the row as the command parameter.
            deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            deleteIcon.GestureRecognizers.Add(deleteTap);
            item.Children.Add(deleteIcon);

            return item;
        }
    }
}
