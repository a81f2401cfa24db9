/*
 * Lists a document's attachment links in a DevExpress grid and lets the user open an image
 * attachment or sign an attachment. SetupContent builds everything at once: a pinch-to-zoom layout
 * with a close icon inside AttachStack, grid rows taken from Page.DocumentModel.AttachmentLinks,
 * and four columns sized as fractions of greedWidth. A tap on the icon column fills and opens
 * signView's popup. A tap on any other cell shows the attachment through ShowAttach, first
 * fetching its content with WorkflowEnv when the content is empty. ChangeOrientation only resizes
 * the columns, and it does nothing to them before SetupContent has created them.
 */
using DevExpress.XamarinForms.DataGrid;
using GalleVio.Components;
using GalleVio.ViewModels;
using GalleVio.Pages.Workflow;
using GalleVio.Style;
using Service.Models.Workflow;
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GalleVio.Views.Components;
using Components;
using Core;
using Logic;
using Logic.Workflow;
using static Core.Events;


namespace GalleVio.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AttachmentView : ISBasePageView
    {

        /// <summary>
        /// Assigned in SetupContent, where it also becomes the BindingContext; its IsOpenAttach
        /// flag is set true by ShowAttach and false by the close icon.
        /// </summary>
        public AttachmentViewModel ViewModel;
        private ISGridControl _grid;
        /// <summary>
        /// Kept as fields so ChangeOrientation can resize them; all four stay null until
        /// SetupContent runs.
        /// </summary>
        TextColumn column1;
        TextColumn column2;
        TextColumn column3;
        TemplateColumn column4;
        /// <summary>
        /// Usable grid width, the screen width minus 20; set in SetupContent and again in
        /// ChangeOrientation.
        /// </summary>
        double greedWidth;
        /// <summary>
        /// Column widths as fractions of greedWidth. On a 400-wide screen greedWidth is 380, so the
        /// columns get 133, 152, 57 and 38.
        /// </summary>
        readonly double[] sizes = new double[] { 0.35, 0.40, 0.15, 0.10 };

        /// <summary>
        /// Supplies the DocumentModel whose attachments are listed, plus the mask, message and
        /// form-disable calls used while loading.
        /// </summary>
        PostDetailPage Page;
        public Views.Components.SignView signView;
        public ISPinchToZoomContainer ContainerZoom;

        /// <summary>
        /// Only stores the page; the visual content is built later in SetupContent.
        /// </summary>
        public AttachmentView(PostDetailPage page)
        {
            Page = page;
            InitializeComponent();
        }


        /// <summary>
        /// Recomputes greedWidth from the current screen width and reapplies the fractions; the
        /// null checks let this run before SetupContent has created the columns.
        /// </summary>
        public override void ChangeOrientation()
        {
            base.ChangeOrientation();
            greedWidth = StyleSize.ScreenSize.Width -20;
            if (column1!=null)column1.Width = greedWidth * sizes[0];
            if (column2 != null) column2.Width = greedWidth * sizes[1];
            if (column3 != null) column3.Width = greedWidth * sizes[2];
            if (column4 != null) column4.Width = greedWidth * sizes[3];
        }

        public override void SetupContent() {
            base.SetupContent();
            signView = new Views.Components.SignView(Page, this);
            // signView is created first, and both it and the view model receive the page and this
            // view.
            BindingContext = ViewModel = new AttachmentViewModel(Page, this);


            RelativeLayout layout = new RelativeLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0, 0, 0),

            };

            // The layout is sized from the screen, so an 800 by 400 screen gives a 700-high,
            // 350-wide layout.
            layout.HeightRequest = StyleSize.ScreenSize.Height - 100;
            layout.WidthRequest = StyleSize.ScreenSize.Width - 50;


            ContainerZoom = new ISPinchToZoomContainer()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Image cardImage = new Image
            {
                Aspect = Aspect.AspectFit,
                WidthRequest =  40,
                HeightRequest = 40,
                Source = ImageSource.FromResource("GalleVio.Images.icon.sign_delete_icon.png")
            };
            cardImage.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command((o) => {
                    this.ViewModel.IsOpenAttach = false;

                })
            });
            // The zoom container fills the whole layout; ShowAttach later puts the image into it.
            layout.Children.Add(
               ContainerZoom,
               Constraint.Constant(0),
               Constraint.Constant(0),
               Constraint.RelativeToParent(l => l.Width),
               Constraint.RelativeToParent(l => l.Height));
            // The close icon sits 10 from the top and right edges; with a 350-wide layout its x is
            // 350 - 40 - 10 = 300. It is added after the zoom container, so it draws on top of it.
            layout.Children.Add(
               cardImage,
               Constraint.RelativeToParent((l) => { return l.Width - cardImage.WidthRequest - 10; }),
               Constraint.Constant(10),
               Constraint.Constant(cardImage.WidthRequest),
               Constraint.Constant(cardImage.HeightRequest));

            AttachStack.Children.Add(layout);

            greedWidth = StyleSize.ScreenSize.Width - 20;

            _grid = new ISGridControl();


            var rows = new List<AttachData>();
            // With a null or empty list, EmptyView is shown instead of the grid, but the grid
            // still gets an empty row list and all its columns.
            if (Page.DocumentModel.AttachmentLinks != null && Page.DocumentModel.AttachmentLinks.Count > 0)
            {
                EmptyView.IsVisible = false;
                GridContainer.IsVisible = true;
                foreach (var item in Page.DocumentModel.AttachmentLinks)
                {
                    // A trailing extension is stripped from the display name. "a.jpg" with ".jpg"
                    // gives "a", "a.jpg.jpg" gives "a.jpg".
                    string name = string.IsNullOrEmpty(item.FileExtension) || !item.Name.EndsWith(item.FileExtension) ? item.Name : item.Name.Remove(item.Name.Length - item.FileExtension.Length);
                    // Item keeps the original link so the tap handler can cast it back to an
                    // AttachmentLink.
                    rows.Add(new AttachData { Item = item, Name = name, File = item.FileName, Type = item.FileExtension });
                }
            }
            else
            {
                EmptyView.IsVisible = true;
                GridContainer.IsVisible = false;
            }
            _grid.ItemsSource = rows;

            column1 = new TextColumn()
            {
                FieldName = "Name",
                Caption = Lang.Text("Найменування", "Наименование"),
                Width = greedWidth * sizes[0],
                HeaderContentTemplate = new ISDataTemplate(Lang.Text("Найменування", "Наименование"))
            };
            _grid.Columns.Add(column1);

            column2 = new TextColumn()
            {
                FieldName = "File",
                Caption = Lang.Text("Файл", "Файл"),
                Width = greedWidth * sizes[1],
                HeaderContentTemplate = new ISDataTemplate(Lang.Text("Файл", "Файл"))
            };
            _grid.Columns.Add(column2);

            column3 = new TextColumn()
            {
                FieldName = "Type",
                Caption = Lang.Text("Тип", "Тип"),
                Width = greedWidth * sizes[2],
                HeaderContentTemplate = new ISDataTemplate(Lang.Text("Тип", "Тип"))
            };
            _grid.Columns.Add(column3);

            // "DetailIcon" is not a property of AttachData; the tap handler recognises this column
            // by that FieldName. Every row shows the same 24 by 24 icon.
            column4 = new TemplateColumn() { FieldName = "DetailIcon", HeaderContentTemplate = new ISDataTemplate("") };
            column4.DisplayTemplate = new DataTemplate(() =>
            {
                return new ContentView()
                {
                    HeightRequest =24,
                    WidthRequest=24,
                    HorizontalOptions=LayoutOptions.Start,
                    VerticalOptions=LayoutOptions.CenterAndExpand,
                    Content =new Image()
                    {
                        Source= ImageSource.FromResource("GalleVio.Images.icon.menu_sign.png"),
                        HeightRequest = 24,
                        WidthRequest = 24,
                        Aspect =Aspect.AspectFit
                    }
                };
            });
            _grid.Columns.Add(column4);

            _grid.Tap += _grid_TapPress;

            GridContainer.Children.Add(_grid);
            // SignView is a XAML element that hosts the sign view built above, and MainContent
            // then becomes the view's content.
            SignView.Content = signView;
            Content = MainContent;

        }

        /// <summary>
        /// Handles a grid cell tap along one of two routes: the icon column opens the signing
        /// popup, and any other column shows the attachment.
        /// </summary>
        public void _grid_TapPress(object sender, DataGridGestureEventArgs e)
        {
            AttachData obj = e.Item as AttachData;
            // A header tap carries no row.
            if (obj == null)
                return;

            if (e.FieldName == "DetailIcon")
            {
                // The popup's view model gets the document, attachment and title, and the open
                // flag is set last. The two callbacks only show a confirmation message on the
                // page.
                signView.ViewModel.Document = Page.DocumentModel;
                signView.ViewModel.Attach = (AttachmentLink)obj.Item;
                signView.ViewModel.PopupTitle = obj.Name;
                signView.ViewModel.SignVisible = true;
                signView.ViewModel.DeleteSignVisible = true;
                signView.ViewModel.ButtonToDoVisible = true;
                signView.ViewModel.IsOpenPopup = true;
                signView.ViewModel.SignCallback = new EmptyDelegate(() => {

                    Page.ShowMessage(Errors.Warning, Lang.Text("Вкладення підписано", @"Вложение подписано"));
                });

                signView.ViewModel.RemoveSignCallback = new EmptyDelegate(() => {

                    Page.ShowMessage(Errors.Warning, Lang.Text("Підпис знятий", @"Подпись снята"));
                });

                return;
            }

            // Empty Content means the attachment body has not been loaded yet. It is fetched from
            // the server first, and ShowAttach runs in the callback with the returned link.
            AttachmentLink attach = obj.Item as AttachmentLink;
            if (string.IsNullOrEmpty(attach.Content))
            {
                
                // The mask is shown before the request, and each outcome path in the callback
                // hides it again on the main thread.
                Page.ShowMask();
                WorkflowEnv.Instance().AttachmentGet(attach, new ModifyObjDelegate((bool error, object responce)
                => {
                    if (!error)
                    {
                        try
                        {
                            // The try covers only posting this work. The lambda runs later on the
                            // main thread, outside this try block.
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => {
                                AttachmentLink item = responce as AttachmentLink;
                                ShowAttach(item);
                                IsDissabledForm = false;
                                Page.IsDissabledForm = false;
                                Page.HideMask();
                            });
                        }
                        catch (Exception)
                        {
                            // When the response cannot be handled, the document status Rcd is
                            // reset to 0, the form is re-enabled and a parse error message is
                            // shown.
                            Page.DocumentModel.DocumentStatus.Rcd = 0;
                            IsDissabledForm = false;
                            string msg = Errors.UnableToParseServerResponse;
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => {
                                IsDissabledForm = false;
                                Page.IsDissabledForm = false;
                                Page.ShowMessage(Errors.Error, msg);
                                Page.HideMask();
                            });
                        }
                    }
                    else
                    {
                        // On error the response object's text becomes the error message shown to
                        // the user.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            IsDissabledForm = false;
                            Page.IsDissabledForm = false;
                            Page.ShowMessage(Errors.Error, responce.ToString());
                            Page.HideMask();
                        });
                    }
                }));

                return;
            }

            // Content is already present, so the attachment is shown without a request.
            ShowAttach(attach);
        }

        /// <summary>
        /// Shows an image attachment full-size in the zoom popup. A null link is ignored.
        /// </summary>
        void ShowAttach(AttachmentLink attach)
        {
            if (attach != null)
            {
                // Only jpg, png and gif open in the popup. The comparison is case-insensitive
                // through ToLower, and any other type, or none, gets a warning instead.
                if (attach.FileExtension?.ToLower() == ".jpg" || attach.FileExtension?.ToLower() == ".png" || attach.FileExtension?.ToLower() == ".gif")
                {
                    // The no_image placeholder stays as the source when Content is empty or
                    // decoding fails.
                    Image imgCont = new Image
                    {
                        Aspect = Aspect.AspectFit,
                        Source = ImageSource.FromResource("GalleVio.Images.icon.no_image.png")
                    };

                    if (attach.Content != null && attach.Content.Length > 0)
                    {
                        try
                        {
                            // With a positive Res, the base64-decoded bytes go through
                            // Crypto.GetWithOutSignData before being used as the image; otherwise
                            // the decoded bytes are used directly.
                            if (attach.Res > 0)
                            {
                                byte[] data = Crypto.GetWithOutSignData(Convert.FromBase64String(attach.Content));
                                // The factory returns a new MemoryStream over the bytes each time
                                // it is called, so the image can be loaded again.
                                imgCont.Source = ImageSource.FromStream(() => new MemoryStream(data));
                            }
                            else
                            {
                                byte[] data = Convert.FromBase64String(attach.Content);
                                imgCont.Source = ImageSource.FromStream(() => new MemoryStream(data));
                            }
                        }
                        catch (Exception ex)
                        {
                            // A decode failure only shows a warning with the exception text. The
                            // placeholder image is still placed and the popup still opens.
                            Page.ShowMessage(Errors.Warning, ex.Message);
                        }
                    }

                    ContainerZoom.Content = imgCont;

                    // Opens the attachment popup; the close icon added in SetupContent sets this
                    // back to false.
                    ViewModel.IsOpenAttach = true;
                }
                else
                {
                    Page.ShowMessage(Errors.Warning, Lang.Text("Цей тип файлу не підтримується", "Данный тип файла не поддерживается"));
                }

            }
        }
    }
}

namespace GalleVio.Views
{
	/// <summary>
	/// Row model for the attachment grid; the grid binds to its property names through each
	/// column's FieldName.
	/// </summary>
	class AttachData
	{
		/// <summary>
		/// Holds the AttachmentLink behind the row, typed as object, so the tap handler casts it
		/// back.
		/// </summary>
		public object Item { get; set; }
		public string Name { get; set; }
		public string File { get; set; }
		public string Type { get; set; }
	}
}
