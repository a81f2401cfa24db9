/*
 * Builds a page with its title taken from the OrganizationStructure resource and content made of a
 * parent stack holding a scroll view over an inner stack with no children. The constructor also
 * hands an empty string to the base page's empty-data view. The appearing and disappearing
 * overrides only call the base page.
 */
using Xamarin.Forms;
using static Core.Events;


using GalleVio.Language;
using GalleVio.Models;
using GalleVio.Components.Carousel;
using GalleVio.Resources;


namespace GalleVio.Pages.StructUnits
{
    public class StructUnitsListPage : ISBaseContentPage
    {
        #region Constructors
        public StructUnitsListPage() : base()
        {
            PageTitle = AppResources.OrganizationStructure;
            SetView();
            // Runs after SetView, so PageContent is already assigned when the base page's
            // empty-data view is set.
            SetEmptyDataView("");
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
