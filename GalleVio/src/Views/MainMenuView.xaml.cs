/*
 * Binds the main menu to a view model built from its page, and reloads the documents tree each
 * time the view appears.
 */
using GalleVio.Pages.Desktop;
using GalleVio.ViewModels;
using Xamarin.Forms;

namespace GalleVio.Views
{
    public partial class MainMenuView : BaseView
    {
        private MainMenuViewModel _viewModel;

        public MainMenuView(MainMenuPage page)
        {
            InitializeComponent();
            // The field holds the same instance as the binding context, so OnAppearing refreshes
            // the model the view is bound to.
            BindingContext = _viewModel = new MainMenuViewModel(page);
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            
            _viewModel.GetDocumentsTree();
        }
    }
}
