/*
 * Drives the discussion tab of a post detail page. It builds a view model bound to the page and to
 * this view, sizes the message list to the screen, and picks light or dark send and add icons. It
 * swaps an add-button block for a send block using 150 ms fades. Add_Tapped, AddAnswer and OnEdit
 * each prepare the view model or the editor before opening the send block. Send_Tapped passes the
 * text to the view model and closes the block. Init starts a polling loop that refreshes the
 * carousel while it shows page index 2.
 */
using System;
using System.Threading.Tasks;
using Core;
using GalleVio.Components.Carousel;
using GalleVio.Models;
using GalleVio.Pages;
using GalleVio.Pages.Workflow;
using GalleVio.Style;
using GalleVio.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GalleVio.Views
{
    public partial class DiscussionView : ISBasePageView
    {
        /// <summary>
        /// Stays null until SetupContent runs, so Send_Tapped, Add_Tapped and AddAnswer depend on
        /// SetupContent having run first.
        /// </summary>
        private DiscussionViewModel _viewModel;
        PostDetailPage Page;

        //метод инициализции
        public DiscussionView(PostDetailPage page)
        {
            InitializeComponent();
            Page = page;
        }

        public override void SetupContent()
        {
            base.SetupContent();
            BindingContext = _viewModel = new DiscussionViewModel(Page, this);

            // The list gets the screen height minus 310, e.g. 800 gives 490; ChangeOrientation
            // repeats this because the height changes on rotation.
            DiscussionItemsListView.HeightRequest = StyleSize.ScreenSize.Height - 310;
            BorderAnswer.BackgroundColor = StyleColor.BorderColor;
            SendButton.Source = StyleColor.DeviceTheme == Theme.Light ? ImageSource.FromResource("GalleVio.Images.icon.send.png") : ImageSource.FromResource("GalleVio.Images.icon.send_d.png");
            AddButton.Source = StyleColor.DeviceTheme == Theme.Light ? ImageSource.FromResource("GalleVio.Images.icon.add.png") : ImageSource.FromResource("GalleVio.Images.icon.add_d.png");

            Content = MainContent;

            // Keeps ScrollY equal to the answer stack's current height.
            StackAnswer.SizeChanged += StackAnswer_SizeChanged;
        }

        double ScrollY;
        void StackAnswer_SizeChanged(object sender, EventArgs e)
        {
            // AddAnswer scrolls to 60 above this height, e.g. a height of 900 scrolls to 840.
            ScrollY = StackAnswer.Height;
        }

        public override void ChangeOrientation()
        {
            base.ChangeOrientation();

            DiscussionItemsListView.HeightRequest = StyleSize.ScreenSize.Height - 310;
        }

        public override void Init(ISBaseContentPage desktopPage)
        {
            base.Init(desktopPage);
            SetTimer();
        }

        private void SetTimer()
        {
            // Each pass waits 100 ms and refreshes the carousel only if it is on page index 2,
            // then schedules another pass. The loop stops as soon as another page is shown and
            // restarts only on a later Init. If _Page is not an ISCarouselViewsContentPage, the
            // cast throws, the exception is logged, and the loop ends.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await Task.Delay(100);
                    if (((ISCarouselViewsContentPage)_Page).Carousel.IntCurrentPage == 2)
                    {
                        ((ISCarouselViewsContentPage)_Page).Carousel.Refresh(0, 0);
                        SetTimer();
                    }
                }
                catch (Exception Ex)
                {
                    Logger.LogException(Ex.Message, Ex);
                }
            });
        }

        //метод, закритття відповіді на повідомлення
        public async void CloseMessage(object sender, EventArgs e)
        {
            // Does nothing unless the send block is fully faded in, so a call during a fade is
            // ignored.
            if (SendBlock.Opacity == 1)
            {
                if (BoxAnswer.IsVisible)
                {
                    // Made visible before its fade-in so the animation can be seen; the other
                    // blocks are hidden only after the fades finish.
                    AddBlock.IsVisible = true;

                    await Task.WhenAll(
                        BorderAnswer.FadeTo(0, length: 150, Easing.Linear),
                        BoxAnswer.FadeTo(0, length: 150, Easing.Linear),
                        SendBlock.FadeTo(0, length: 150, Easing.Linear),
                        AddBlock.FadeTo(1, length: 150, Easing.Linear));

                    LabelAnswer.Text = "";
                    BoxAnswer.IsVisible = false;
                    SendBlock.IsVisible = false;
                }
                else
                {
                    AddBlock.IsVisible = true;
                    await Task.WhenAll(
                            SendBlock.FadeTo(0, length: 150, Easing.Linear),
                            AddBlock.FadeTo(1, length: 150, Easing.Linear));

                    SendBlock.IsVisible = false;
                }

                // The editor is cleared in both branches.
                AnswerEditor.Text = "";
            }
        }

        //метод, відкриття вікна відповіді на коментар
        private async void ShowWindowComment()
        {
            // Shown before fading in, and the add block is hidden after fading out. Callers do not
            // wait for this async void method.
            SendBlock.IsVisible = true;

            await Task.WhenAll(
                    SendBlock.FadeTo(1, length: 150, Easing.Linear),
                    AddBlock.FadeTo(0, length: 150, Easing.Linear));
            AddBlock.IsVisible = false;

        }

        //Метод, відправка повідомлення
        private void Send_Tapped(object sender, EventArgs e)
        {
            // Only null or empty text is rejected; whitespace-only text is sent.
            if (string.IsNullOrEmpty(AnswerEditor.Text))
            {
                _Page.ShowMessage(Errors.Warning, Lang.Text("Повідомлення не може бути порожнім!", "Сообщение не может быть пустым!"));
                return;
            }

            _viewModel.AddAnswer(AnswerEditor.Text);

            // Not awaited, so the close animation runs after AddAnswer has already been called.
            CloseMessage(sender, e);
        }

        //Метод, відкриття вікна додання повідомлення
        private void Add_Tapped(object sender, EventArgs e)
        {
            // Puts the view model back into new-message mode with a fresh answer.
            _viewModel.IsAnswer = false;
            _viewModel.IsEdit = false;
            _viewModel.CurrentAnswer = new DiscussionModel();

            ShowWindowComment();
        }

        //метод відповіді на повідомлення
        public void AddAnswer(DiscussionModel item)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Updates the existing CurrentAnswer as a reply nested one level below the item,
                // e.g. replying to an item at Iterator 1 gives 2.
                _viewModel.CurrentAnswer.IsAnswer = true;
                _viewModel.CurrentAnswer.Iterator = item.Iterator + 1;

                AnswerEditor.Text = "";
                LabelAnswer.Text = item.Message;
                // When the reply box is already open, only the quoted text changes and no
                // animation runs.
                if (!BoxAnswer.IsVisible)
                {
                    BoxAnswer.IsVisible = true;
                    SendBlock.IsVisible = true;
                    await Task.WhenAll(
                        SendBlock.FadeTo(1, length: 150, Easing.Linear),
                        BorderAnswer.FadeTo(1, length: 150, Easing.Linear),
                        BoxAnswer.FadeTo(1, length: 150, Easing.Linear),
                        AddBlock.FadeTo(0, length: 150, Easing.Linear));
                    AddBlock.IsVisible = false;
                }

                // Waits briefly before scrolling near the bottom of the answer stack.
                await Task.Delay(100);
                await Scroll.ScrollToAsync(0, ScrollY - 60, true);
            });
        }

        //метод, редагування повідомлення
        public async void OnEdit(DiscussionModel item)
        {
            // Fades out the reply box and its quote so that editing starts from a plain send
            // block.
            if (BoxAnswer.IsVisible)
            {
                SendBlock.IsVisible = true;

                await Task.WhenAll(
                    BorderAnswer.FadeTo(0, length: 150, Easing.Linear),
                    BoxAnswer.FadeTo(0, length: 150, Easing.Linear),
                    SendBlock.FadeTo(1, length: 150, Easing.Linear),
                    AddBlock.FadeTo(0, length: 150, Easing.Linear));

                LabelAnswer.Text = "";
                AddBlock.IsVisible = false;
                BoxAnswer.IsVisible = false;
                SendBlock.IsVisible = false;
            }

            ShowWindowComment();
            // Runs right after the fade-in starts, without waiting for it.
            AnswerEditor.Text = item.Message;
        }
    }
}
