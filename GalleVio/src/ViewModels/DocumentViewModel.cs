/*
 * Requests the detail form of the page's document from WorkflowEnv during construction and passes
 * it to the DocumentView on the main thread. A response of another type leaves DocumentForm null
 * and the view untouched. A failed request enables the page form again and shows the response text
 * in an error dialog.
 */
#region Using directives
using Core;
using Service.Models.Workflow;
using GalleVio.Models;
using GalleVio.Pages.Workflow;
using GalleVio.Views;
using System;
using System.Text.Json;
using Xamarin.Forms;
using Logic.Workflow;
#endregion

namespace GalleVio.ViewModels
{
    public class DocumentViewModel : BaseViewModel
    {
        #region Properties
        /// <summary>
        /// Stays null until the request returns a DocumentFormModel; it is assigned on the main
        /// thread.
        /// </summary>
        public DocumentFormModel DocumentForm;

        private string _mainTitle;
        public string MainTitle
        {
            get { return _mainTitle; }
            set { SetProperty(ref _mainTitle, value); }
        }
        #endregion

        GalleVio.Pages.Workflow.PostDetailPage Page;
        GalleVio.Views.DocumentView View;
        public DocumentViewModel(PostDetailPage page, DocumentView view)
        {
            Page = page;
            View = view;
            MainTitle = Core.Lang.Text("Документ", "Документ");

            // The request starts in the constructor, and the view receives the form only when the
            // callback runs.
            WorkflowEnv.Instance().GetDocumentDetailForm(Page.DocumentModel, (error, responce) =>
            {
                if (!error)
                {
                    try
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            DocumentForm = responce as DocumentFormModel;

                            if (DocumentForm != null)
                                View.SetDocumentForm(DocumentForm);
                        });
                    }
                    catch (Exception)
                    {
                        Page.IsDissabledForm = false;
                        var msg = Core.Errors.UnableToParseServerResponse;

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Page.ShowMessage(
                                    Core.Errors.Error,
                                    msg);
                        });
                    }
                }
                else//not success
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Page.IsDissabledForm = false;
                        Page.ShowMessage(Core.Errors.Error,
                            responce.ToString());
                    });
                }
            });

        }
    }

}
