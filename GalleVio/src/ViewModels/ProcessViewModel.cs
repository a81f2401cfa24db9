/*
 * Shows a document's approval route and lets the user advance it. The constructor sets localized
 * texts and asks WorkflowEnv for the routes of Page.DocumentModel. When the callback finds a
 * non-empty DocumentRoute on that model, it updates IsSign and TextApprove and rebuilds Items
 * through SetProcessPersons. UpdateRoute sets the status to 1 locally, sends the model with
 * UpdateRoutes and refreshes the same state on success. Both requests clear Page.IsDissabledForm
 * and hide the mask on the main thread whatever the outcome.
 */
using System;
using GalleVio.Models;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Logic.Workflow;
using Core;
using static Core.Events;
using Core.Common;

namespace GalleVio.ViewModels
{
    public class ProcessViewModel : BaseViewModel
    {
        Pages.Workflow.PostDetailPage Page;

        #region Свойства

        /// <summary>
        /// Route rows for the view; the same instance is kept and refilled by SetProcessPersons.
        /// </summary>
        public ObservableCollection<ProcessModel> Items { get; }
        private string _mainTitle;
        public string MainTitle
        {
            get { return _mainTitle; }
            set { SetProperty(ref _mainTitle, value); }
        }

        private string _textApprove;
        public string TextApprove
        {
            get { return _textApprove; }
            set { SetProperty(ref _textApprove, value); }
        }

        private string _textSend;
        public string TextSend
        {
            get { return _textSend; }
            set { SetProperty(ref _textSend, value); }
        }

        private bool _isSign;
        public bool IsSign
        {
            get { return _isSign; }
            set { SetProperty(ref _isSign, value); }
        }

        #endregion

        #region Конструктор

        public ProcessViewModel(Pages.Workflow.PostDetailPage page)
        {
            Page = page;
            MainTitle = Lang.Text("Процес", "Процесс");
            TextApprove = Lang.Text("Затвердити", "Согласовать");
            TextSend = Lang.Text("Відправити", "Отправить");
            Items = new ObservableCollection<ProcessModel>();
            // On success the reply object itself is not read: the route and status are read back
            // from Page.DocumentModel after the call.
            WorkflowEnv.Instance().GetRoutes(Page.DocumentModel, (bool error, object responce) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (!error)
                    {
                        try
                        {
                            if (Page.DocumentModel.DocumentRoute != null && Page.DocumentModel.DocumentRoute.Count > 0)
                            {
                                // Any status code other than the string "false", null included,
                                // enables signing.
                                IsSign = Page.DocumentModel.DocumentStatus.Code != "false";
                                TextApprove = Page.DocumentModel.DocumentStatus.Name;
                                SetProcessPersons();
                            }
                            Page.IsDissabledForm = false;
                            Page.HideMask();
                        }
                        catch (Exception e)
                        {
                            Page.IsDissabledForm = false;
                            Page.ShowMessage(Errors.Error, Errors.UnableToParseServerResponse);
                            Page.HideMask();
                        }
                    }
                    else
                    {
                        Page.IsDissabledForm = false;
                        Page.ShowMessage(Errors.Error, responce.ToString());
                        Page.HideMask();
                    }
                });
            });
        }
        #endregion
        
        #region Методы

        public void SetProcessPersons()
        {
            // Cleared first so that repeated calls replace the rows rather than append to them.
            Items.Clear();
            // Each route entry becomes one row, and Stt decides the marks: 1 gives agreement ok
            // and sign no, 2 gives both ok, and any other value gives both no. Each flag and its
            // icon use the same test, so they always agree. Familiarization is always marked ok.
            foreach (var item in Page.DocumentModel.DocumentRoute)
            {
                Items.Add(new ProcessModel
                {
                    Id = item.Rcd,
                    FIO = item.Kpu_Fio,
                    Position = item.SSW_DolNm,
                    Subdivision = item.SSW_PdrNm,
                    IsFamiliarization = true,
                    IsAgreement = item.Stt == 1 || item.Stt == 2,
                    IsSign = item.Stt == 2,
                    FamiliarizationIcon = ImageSource.FromResource("GalleVio.Images.icon.ok.png"),
                    AgreementIcon = item.Stt == 1 || item.Stt == 2 ? ImageSource.FromResource("GalleVio.Images.icon.ok.png") : ImageSource.FromResource("GalleVio.Images.icon.no.png"),
                    SignIcon = item.Stt == 2 ? ImageSource.FromResource("GalleVio.Images.icon.ok.png") : ImageSource.FromResource("GalleVio.Images.icon.no.png"),
                    BorderColor = Style.StyleColor.BorderColor
                });
            }
        }

        public void UpdateRoute()
        {
            Page.ShowMask();
            // Status fields are set to 1 before sending so that the request carries them; the
            // failure paths put DocumentStatus.Rcd back to 0.
            Page.DocumentModel.DocumentStatus.Rcd = 1;
            Page.DocumentModel.DocflowStatus = 1;
            WorkflowEnv.Instance().UpdateRoutes(Page.DocumentModel, (bool error, object responce) => 
            {
                if (!error)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            // Success handling re-reads status and route from the model, as the
                            // constructor does.
                            IsSign = Page.DocumentModel.DocumentStatus.Code != "false";
                            TextApprove = Page.DocumentModel.DocumentStatus.Name;
                            SetProcessPersons();
                            // Set only after a successful update; it is static, so it is shared by
                            // all PostsList instances.
                            Pages.Workflow.PostsList.IsReloadData = true;
                            Page.IsDissabledForm = false;
                            Page.HideMask();
                        }
                        catch (Exception e)
                        {
                            // The reply may have left no status to reset.
                            if (Page.DocumentModel.DocumentStatus != null)
                                Page.DocumentModel.DocumentStatus.Rcd = 0;
                            Page.IsDissabledForm = false;
                            Page.ShowMessage(Errors.Error, Errors.UnableToParseServerResponse);
                            Page.HideMask();
                        }
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Undoes the local status change made before the request.
                        Page.DocumentModel.DocumentStatus.Rcd = 0;
                        Page.IsDissabledForm = false;
                        Page.ShowMessage(Errors.Error, responce.ToString());
                        Page.HideMask();
                    });
                }
            });
        }
        #endregion
    }
}
