/*
 * Holds the bindable state for an attachments screen: a main title, a message for when there are
 * no attachments, and an open flag. Each property raises change notifications through the base
 * class's SetProperty. The constructor keeps the hosting page and view and fills both captions
 * from Core.Lang.Text.
 */
using GalleVio.Components;
using GalleVio.Components.Carousel;

namespace GalleVio.ViewModels
{
    public class AttachmentViewModel : BaseViewModel
    {
        public ISCarouselViewsContentPage Page;
        public GalleVio.Views.ISBasePageView View;

        private string _mainTitle;
        public string MainTitle
        {
            get => _mainTitle;
            set => SetProperty(ref _mainTitle, value);
        }

        string _EmptyMessage;
        public string EmptyMessage
        {
            get => _EmptyMessage;
            set => SetProperty(ref _EmptyMessage, value);
        }

        /// <summary>
        /// Starts false, so assigning false again raises no notification because SetProperty skips
        /// equal values.
        /// </summary>
        private bool _isOpenAttach = false;
        public bool IsOpenAttach
        {
            get { return _isOpenAttach; }
            set { SetProperty(ref _isOpenAttach, value); }
        }

        /// <summary>
        /// The view parameter is an AttachmentView, but it is stored in the wider ISBasePageView
        /// field.
        /// </summary>
        public AttachmentViewModel(ISCarouselViewsContentPage page, GalleVio.Views.AttachmentView view)
        {
            Page = page;
            View = view;
            MainTitle = Core.Lang.Text("Вкладення", "Вложения");
            EmptyMessage = Core.Lang.Text("Вкладення відсутні", "Вложения отсутствуют");
        }
    }
}
