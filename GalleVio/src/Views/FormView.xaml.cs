/*
 * A page view that shows a form in an embedded PDF web view and opens a signing popup over it.
 * SetupContent creates the view model and the SignView, so it must run before SignMenu_Tapped,
 * which reads both. After the form is signed or unsigned, the callbacks reload the blank and show
 * a warning message on the owning page.
 */
using GalleVio.Pages.Workflow;
using GalleVio.Style;
using GalleVio.ViewModels;
using GalleVio.Views.Components;

namespace GalleVio.Views {
    public partial class FormView : ISBasePageView {
        private FormViewModel _viewModel;
        public global::Components.PdfWebView MyWebView;
        private PostDetailPage Page;
        public SignView signView;

        public FormView(PostDetailPage page) {
            InitializeComponent();
            Page = page;
            // Exposes the XAML-named webView through a public field.
            MyWebView = webView;
        }

        private void SignMenu_Tapped(object sender, System.EventArgs e) {
            signView.ViewModel.Document = Page.DocumentModel;
            signView.ViewModel.Blank = _viewModel.Blank;
            signView.ViewModel.PopupTitle = Core.Lang.Text(new string[] { "Бланк", "Бланк" });
            signView.ViewModel.SignVisible = true;
            signView.ViewModel.DeleteSignVisible = true;
            signView.ViewModel.ButtonToDoVisible = true;
            signView.ViewModel.IsOpenPopup = true;
            // Each tap assigns new callbacks, replacing any earlier ones, so only the latest pair
            // runs.
            signView.ViewModel.SignCallback = () => {
                _viewModel.LoadBlank();
                Page.ShowMessage(Core.Errors.Warning, Core.Lang.Text(new string[] { "Бланк підписано", "Бланк подписан" }), null);
            };
            signView.ViewModel.RemoveSignCallback = () => {
                _viewModel.LoadBlank();
                Page.ShowMessage(Core.Errors.Warning, Core.Lang.Text(new string[] { "Підпис знятий", "Подпись снята" }), null);
            };
        }

        public override void SetupContent() {
            base.SetupContent();
            // The view model is kept in a field as well as in BindingContext, because the tap
            // handler and callbacks read _viewModel directly.
            BindingContext = _viewModel = new FormViewModel(Page, this);
            signView = new SignView(Page, this);
            SignView.Content = signView;
            Content = MainContent;
        }

        public override void ChangeOrientation() {
            base.ChangeOrientation();
            // After rotation, the container is resized to the current screen width.
            webViewContainer.WidthRequest = StyleSize.ScreenSize.Width;
        }
    }
}
