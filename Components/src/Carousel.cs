using System.Collections.Generic;
using GalleVio.Pages;
using GalleVio.Views;
using Xamarin.Forms;

namespace GalleVio.Views
{
    /// <summary>
    /// A page of the carousel; the view builds its model in SetupContent.
    /// </summary>
    public class ISBasePageView : ContentView
    {
        protected ISBaseContentPage _Page;

        public bool IsDissabledForm { get; set; }

        /// <summary>Called when the view joins its page and each time it becomes current.</summary>
        public virtual void Init(ISBaseContentPage desktopPage)
        {
            _Page = desktopPage;
        }

        public virtual void SetupContent() { }

        public virtual void ChangeOrientation() { }

        public virtual void Dispose() { }
    }
}

namespace GalleVio.Components
{
    /// <summary>
    /// Shows one of Pages at a time; a horizontal pan over 50 units moves to the next or previous one.
    /// </summary>
    public class ISCarouselViewsContent : ContentView
    {
        readonly ISBaseContentPage owner;
        int current = -1;
        double panX;

        public ISCarouselViewsContent(ISBaseContentPage owner)
        {
            this.owner = owner;
            var pan = new PanGestureRecognizer();
            pan.PanUpdated += OnPanUpdated;
            GestureRecognizers.Add(pan);
        }

        public List<ISBasePageView> Pages { get; set; } = new List<ISBasePageView>();

        public int IntCurrentPage
        {
            get => current;
            set
            {
                current = value;
                Content = Pages[value];
                Pages[value].Init(owner);
            }
        }

        public void Refresh(double x, double y)
        {
            if (current >= 0)
                Pages[current].ForceLayout();
        }

        public void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            if (e.StatusType == GestureStatus.Running)
                panX = e.TotalX;
            else if (e.StatusType == GestureStatus.Completed)
            {
                if (panX < -50 && current < Pages.Count - 1)
                    IntCurrentPage = current + 1;
                else if (panX > 50 && current > 0)
                    IntCurrentPage = current - 1;
                panX = 0;
            }
        }
    }
}

namespace GalleVio.Components.Carousel
{
    /// <summary>
    /// A page whose body is a carousel of views that all share this page as their owner.
    /// </summary>
    public class ISCarouselViewsContentPage : ISBaseContentPage
    {
        public ISCarouselViewsContent Carousel { get; private set; }

        public void SetContent(List<ISBasePageView> pages, bool setupContent)
        {
            Carousel = new ISCarouselViewsContent(this) { Pages = pages };
            foreach (var page in pages)
                page.Init(this);
            if (setupContent)
                foreach (var page in pages)
                    page.SetupContent();
            if (pages.Count > 0)
                Carousel.IntCurrentPage = 0;
            PageContent = Carousel;
        }

        protected override void ChangeOrientation()
        {
            base.ChangeOrientation();
            if (Carousel != null)
                foreach (var page in Carousel.Pages)
                    page.ChangeOrientation();
        }
    }
}
