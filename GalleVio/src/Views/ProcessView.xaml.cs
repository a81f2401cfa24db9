/*
 * Shows workflow process items for a post detail page through a view model built in SetupContent,
 * fades the send button with a toggle, and has the view model update the route on click. Clicking
 * the title's detail icon shows the page mask and requests the process history for the page's
 * document. The callback moves all UI work to the main thread, where it opens a history page or
 * shows a message, then clears the disabled flags and hides the mask.
 */
using GalleVio.Components.Forms;
using GalleVio.Pages;
using GalleVio.Pages.Workflow;
using GalleVio.Resources;
using GalleVio.ViewModels;
using GalleVio.Views;
using Logic.Workflow;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Core.Events;
using Service.Models.Workflow;
using System;
using Core;
using System.Collections.Generic;

namespace GalleVio.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProcessView : ISBasePageView
	{
		ProcessViewModel ViewModel;
		PostDetailPage _page;
		public ProcessView(PostDetailPage page)
		{
			InitializeComponent();
			_page = page;
		}

		public override void SetupContent()
		{
			base.SetupContent();
			// ViewModel stays null until this runs, so the send click handler relies on
			// SetupContent having been called first.
			BindingContext = ViewModel = new ProcessViewModel(_page);
			ButtonSend.Text = ViewModel.TextSend;
			MainTitle.IsDetailIcon = true;
			ProcessItemsListView.ItemsSource = ViewModel.Items;
			Content = MainContent;
		}

		public async void OnToggledPrevious(object sender, ToggledEventArgs e)
		{
			// On gives full opacity and off gives half opacity, each fade taking 150 ms.
			if (e.Value == true)
			{
				await ButtonSend.FadeTo(1, 150, Easing.Linear);
			}
			else
			{
				await ButtonSend.FadeTo(0.5, 150, Easing.Linear);
			}
		}

		private void ISButton_Clicked(object sender, EventArgs e)
		{
			ViewModel.UpdateRoute();
		}

		private void MainTitle_ClickDetail()
		{
			_page.ShowMask();
			WorkflowEnv.Instance().GetProcessHistory(_page.DocumentModel.Rcd, (error, responce) =>
			{
				if (!error)
				{
					try
					{
						Device.BeginInvokeOnMainThread(async () =>
						{
							// A null response without an error shows a warning instead of opening
							// an empty history page.
							if ((responce) != null)
							{
								await Navigation.PushAsync(new ProcessHistoryPage(responce as List<Service.Models.Workflow.DocumentRoute>));
							} else
                            {
								_page.ShowMessage(Core.Errors.Warning, Core.Lang.Text("Збережені дані відсутні", "Сохраненные данные отсутствуют"));
							}
							IsDissabledForm = false;
							_page.IsDissabledForm = false;
							_page.HideMask();
						});
							
					}
					catch (System.Exception)
					{

						IsDissabledForm = false;
						string msg = Core.Errors.UnableToParseServerResponse;
						Device.BeginInvokeOnMainThread(() =>
						{
							IsDissabledForm = false;
							_Page.IsDissabledForm = false;
							_Page.ShowMessage(Core.Errors.Error, msg);
							_page.HideMask();
						});

					}
				}
				else
				{
					Device.BeginInvokeOnMainThread(() =>
					{
						IsDissabledForm = false;
						_Page.IsDissabledForm = false;
						_Page.ShowMessage(Core.Errors.Error, responce.ToString());
						_page.HideMask();
					});
				}
			});
		}
	}
}
