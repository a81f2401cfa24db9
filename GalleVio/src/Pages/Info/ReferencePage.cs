/*
 * Builds a page with its title taken from the Reference resource and, as content, a parent stack
 * holding a scroll view over an inner stack with no children. The lifecycle overrides only pass
 * through to the base page.
 */
using Xamarin.Essentials;
using Xamarin.Forms;




using GalleVio.Language;

using GalleVio.Style;

using GalleVio.Resources;

namespace GalleVio.Pages.Info
{
	public class ReferencePage : ISBaseContentPage
	{
		#region Constructors
		public ReferencePage() : base()
		{
			PageTitle = AppResources.Reference;
			SetView();
		}
		#endregion

		#region Private Methods
		void SetView()
		{
			ScrollView scrollView = new ScrollView() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };

			StackLayout stack = new StackLayout() // Стэк страницы
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			// The inner stack is the scroll view's only content, so anything added to it later
			// scrolls inside this page.
			scrollView.Content = (stack);

			StackLayout parentStack = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
			parentStack.Children.Add(scrollView);
			PageContent = parentStack;
		}
		#endregion

		#region Override Methods
		protected override void OnAppearing()
		{
			base.OnAppearing();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
		}
		#endregion
	}
}
