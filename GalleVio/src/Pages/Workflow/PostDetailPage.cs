/*
 * Shows one DocumentModel as a carousel of five views: document, attachment, discussion, form and
 * process. Each view is built with a reference to this page, so it can read the public
 * DocumentModel field. The title joins a fixed label with the document's number.
 */
using System;
using System.Collections.Generic;
using GalleVio.Language;


using Xamarin.Essentials;
using Xamarin.Forms;

using Core;
using static Core.Events;

using Logic.Workflow;
using Service.Models.Workflow;

using GalleVio.Resources;
using GalleVio.Components.Carousel;
using GalleVio.Views;

namespace GalleVio.Pages.Workflow
{
	public class PostDetailPage : ISCarouselViewsContentPage
	{
		#region Public Fields
		public DocumentModel DocumentModel;
		#endregion

		#region Constructors
		public PostDetailPage(DocumentModel documentModel) : base()
		{
			// documentModel must be non-null, because the next line reads its DocumentNumber.
			DocumentModel = documentModel;

			PageTitle = Lang.Text("Документ номер: ", "Документ номер: ") + DocumentModel.DocumentNumber;
			SetView();
		}
		#endregion

		#region Private Methods
		void SetView()
		{
			try
			{
				// Disposes every page of an existing carousel before a new set is built, so a
				// rebuild does not keep the old views alive.
				if (Carousel != null)
					foreach (var p in Carousel.Pages)
						p?.Dispose();

				var pages = new List<ISBasePageView>();

				pages.Add(new DocumentView(this));
				pages.Add(new AttachmentView(this));
				pages.Add(new DiscussionView(this));
				pages.Add(new FormView(this));
				pages.Add(new ProcessView(this));

				// Any exception thrown while building or setting the views is logged and not
				// rethrown, which can leave the page without carousel content.
				SetContent(pages, true);
			}
			catch (Exception e) { Logger.LogException(e.Message, e); }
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
