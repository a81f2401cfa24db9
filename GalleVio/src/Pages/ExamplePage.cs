/*
 * Builds a page with its title taken from the Menu resource and, as content, an outer stack
 * holding a scroll view that wraps an inner stack with no children. The appearing and disappearing
 * overrides only call the base page.
 */
using GalleVio.Language;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;

using Core;
using static Core.Events;

using Service.Models.Workflow;


using Authorization;

using static Xamarin.Essentials.Permissions;


using GalleVio.Style;

using GalleVio.Resources;
using GalleVio.Models;

namespace GalleVio.Pages
{
	public class ExamplePage : ISBaseContentPage
	{
		public ExamplePage()
		{
			PageTitle = AppResources.Menu;
			SetView();
		}

		void SetView()
		{
			ScrollView scrollView = new ScrollView() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };

			StackLayout stack = new StackLayout() // Стэк страницы
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			scrollView.Content = stack;

			// PageContent is given the parent stack, not the scroll view itself, so the scroll
			// view fills that stack's vertical space.
			StackLayout parentStack = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
			parentStack.Children.Add(scrollView);
			PageContent = parentStack;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
		}
	}
}
