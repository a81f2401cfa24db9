/*
 * Shows a document's blank form as a PDF inside a web view. The constructor stores the page and
 * view and sizes the view-model from the screen, then calls LoadBlank, which asks WorkflowEnv for
 * the blank of Page.DocumentModel. A BlankModel reply is kept in Blank and passed to SetPDF.
 * SetPDF fills an HTML template that runs pdf.js and assigns it to View.MyWebView on the main
 * thread. Service errors clear Page.IsDissabledForm and are reported through Page.ShowMessage.
 */
using System;
using GalleVio.Models;
using Logic.Workflow;
using Core;
using static Core.Events;
using Core.Common;
using Xamarin.Forms;

namespace GalleVio.ViewModels
{
    public class FormViewModel : BaseViewModel
    {
        /// <summary>
        /// Page supplies DocumentModel and shows messages, and View owns the web view that SetPDF
        /// fills; both are set in the constructor before any request is made.
        /// </summary>
        Pages.Workflow.PostDetailPage Page;
        Views.FormView View;

        /// <summary>
        /// Holds the last blank received from the service; SetPDF reads its Model, so it must be
        /// set before SetPDF runs.
        /// </summary>
        public Service.Models.Workflow.BlankModel Blank;

        #region Свойства

        private string _mainTitle;
        public string MainTitle
        {
            get { return _mainTitle; }
            set { SetProperty(ref _mainTitle, value); }
        }
        private double _width;
        public double Width
        {
            get { return _width; }
            set { SetProperty(ref _width, value); }
        }
        private double _height;
        public double Height
        {
            get { return _height; }
            set { SetProperty(ref _height, value); }
        }

        private bool isVisibleIconSignMenu;
        public bool IsVisibleIconSignMenu
        {
            get { return isVisibleIconSignMenu; }
            set { SetProperty(ref isVisibleIconSignMenu, value); }
        }

        private ImageSource iconSignMenu;
        public ImageSource IconSignMenu
        {
            get { return iconSignMenu; }
            set { SetProperty(ref iconSignMenu, value); }
        }

        #endregion

        #region Конструктор

        public FormViewModel(Pages.Workflow.PostDetailPage page, Views.FormView view)
        {
            MainTitle = Lang.Text("Бланк", "Бланк");
            IconSignMenu = ImageSource.FromResource("GalleVio.Images.icon.menu_sign.png");
            IsVisibleIconSignMenu = true;
            Page = page;
            View = view;
            // Sizes leave margins from the screen: a 400 by 800 screen gives Width 380 and Height
            // 700.
            Width = Style.StyleSize.ScreenSize.Width - 20;
            Height = Style.StyleSize.ScreenSize.Height - 100;
            // Must come after Page is assigned, because LoadBlank reads Page.DocumentModel and its
            // reply handling uses Page and View.
            LoadBlank();
        }
        #endregion

        #region Методы

        /// <summary>
        /// Follows the same flow as LoadBlank for the process-stamps request, except that Blank is
        /// assigned inside the main-thread dispatch rather than on the callback's own thread.
        /// </summary>
        void LoadProcessStamps()
        {
            WorkflowEnv.Instance().GetProcessStamps((bool error, object responce) =>
            {
                if (!error)
                {
                    try
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Blank = responce as Service.Models.Workflow.BlankModel;
                            if (Blank != null)
                            {
                                SetPDF();
                            }
                        });
                    }
                    catch (Exception e)
                    {
                        Page.IsDissabledForm = false;
                        var msg = Errors.UnableToParseServerResponse;
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Page.ShowMessage(Errors.Error, msg);
                        });
                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Page.IsDissabledForm = false;
                        Page.ShowMessage(Errors.Error, responce.ToString());
                    });
                }
            });
        }

        public void LoadBlank()
        {
            // The reply is cast with as, so a non-null response of another type leaves Blank null,
            // and neither SetPDF nor an error message runs.
            WorkflowEnv.Instance().GetBlank(Page.DocumentModel, (bool error, object responce) =>
            {
                if (!error)
                {
                    try
                    {
                        Blank = responce as Service.Models.Workflow.BlankModel;
                        if (Blank != null)
                        {
                            SetPDF();
                        }
                    }
                    catch (Exception e)
                    {
                        Page.IsDissabledForm = false;
                        Page.ShowMessage(Errors.Error, Errors.UnableToParseServerResponse);
                    }
                }
                else
                {
                    Page.IsDissabledForm = false;
                    // On error the response object carries the message text, which is read through
                    // ToString, so it must be non-null here.
                    Page.ShowMessage(Errors.Error, responce.ToString());
                }
            });
        }

        public void SetPDF()
        {
            // pdf.js and pdf.worker.js are referenced by relative path, so they resolve against
            // this platform-specific base URL obtained through DependencyService.
            var baseUrl = DependencyService.Get<global::Components.Interfaces.IBaseUrl>().Get();
            // The template has two placeholders: ### is the canvas width in pixels, and
            // MYPDFVIEWER is the document data. The script decodes that data with atob, so
            // Blank.Model must be Base64 text. Only page 1 is rendered, at scale 1.5, on a canvas
            // resized to that page's viewport.
            var html = @"
<html>
<head>
    <meta charset=""utf-8"">
</head>
<body>
    <script src=""pdf.js""></script>

    <canvas id=""the-canvas"" style=""width:###px""></canvas>

    <script type=""text/javascript"">
        var pdfData = atob('MYPDFVIEWER');
        

            // Loaded via <script> tag, create shortcut to access PDF.js exports.
            var pdfjsLib = window['pdfjs-dist/build/pdf'];

            // The workerSrc property shall be specified.
            pdfjsLib.GlobalWorkerOptions.workerSrc = 'pdf.worker.js';

            // Asynchronous download of PDF
            //var loadingTask = pdfjsLib.getDocument(url);
            var loadingTask = pdfjsLib.getDocument({ data: pdfData });
            loadingTask.promise.then(function(pdf) {
              console.log('PDF loaded');

              // Fetch the first page
              var pageNumber = 1;
              pdf.getPage(pageNumber).then(function(page) {
                console.log('Page loaded');

                var scale = 1.5;
                var viewport = page.getViewport({scale: scale});

                // Prepare canvas using PDF page dimensions
                var canvas = document.getElementById('the-canvas');
                var context = canvas.getContext('2d');
                canvas.height = viewport.height;
                canvas.width = viewport.width;

                // Render PDF page into canvas context
                var renderContext = {
                  canvasContext: context,
                  viewport: viewport
                };
                var renderTask = page.render(renderContext);
                renderTask.promise.then(function () {
                  console.log('Page rendered');
                });
              });
            }, function (reason) {
              // PDF loading error
                alert('PDF loading error');
              console.error(reason);
            });
</script>
</body>
</html>
";
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Only Android gets a fixed width; on other platforms the ### placeholder
                    // stays in the markup. Example: a screen width of 411.43 rounds to 411, giving
                    // style width:411px.
                    if (Device.RuntimePlatform == "Android")
                    {
                        html = html.Replace("###", Math.Round(Style.StyleSize.ScreenSize.Width).ToString());
                    }
                    html = html.Replace("MYPDFVIEWER", Blank.Model);
                    // A new HtmlWebViewSource is assigned on each call, so every call reloads the
                    // page with the current Blank.
                    View.MyWebView.Source = new HtmlWebViewSource
                    {
                        BaseUrl = baseUrl,
                        Html = html,
                    };
                });
            }
            catch (Exception e)
            {
                // Failures caught here are reported with the exception's own message rather than
                // the parse-error text.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Page.ShowMessage(Errors.Error, e.Message);
                });
            }
        }
        #endregion
    }
}
