/*
 * Runs the sign, remove-signature and signature-info popups for one document, keeping their state
 * in a SignViewModel that it creates and binds. In the sign popup the user picks a certificate and
 * a key file from two lists and types a password, and the Sign button passes the choice to
 * ViewModel.SignOrDeleteSign. The info and delete popups share a grid of Key rows that
 * GetInfoSigns fills from a CSP verify call, with results posted back to the main thread. In
 * delete mode a checkbox column appears and KeyCheck turns the tapped signature into the
 * certificate to remove. The two list sections collapse and expand with an animation.
 */
using CryptoIO;
using Components;
using Core;
using static Core.Config;
using static Core.Events;
using DevExpress.XamarinForms.Popup;
using GalleVio.Components;
using GalleVio.Components.Carousel;
using GalleVio.Models;
using GalleVio.Pages;
using Newtonsoft.Json;
using Service.Models.Workflow;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Service.Models.Workflow.VerifyDocumentWorkflowModel;
using DevExpress.XamarinForms.DataGrid;
using GalleVio.Views.Components;
using GalleVio.ViewModels;
using Logic.Workflow;

namespace GalleVio.Views.Components
{
    public partial class SignView:ContentView
    {
        /// <summary>
        /// Also the BindingContext, so XAML bindings and the handlers here read and write the same
        /// instance.
        /// </summary>
        public SignViewModel ViewModel;

        /// <summary>
        /// These public fields point at the named XAML elements. The constructor sets them before
        /// the view model, which is given this view, is created.
        /// </summary>
        public CollectionView CertListView;
        public CollectionView KeyListView;
        public ISLabel SelectCertNameView;
        public ISLabel SelectKeyNameView;
        public ISLabel SelectCertTitleView;
        public ISLabel SelectKeyTitleView;


        DXPopup popup;
        /// <summary>
        /// Source of gridKeys, with one row per signature. GetInfoSigns clears it and fills it
        /// again.
        /// </summary>
        ObservableCollection<Key> dataKeys;
        ISGridControl gridKeys;
        /// <summary>
        /// Kept as a field because the info popup hides it and the delete popup shows it.
        /// </summary>
        CheckBoxColumn columnCheck;
        ISBasePageView View;
        ISCarouselViewsContentPage Page;

        /// <summary>
        /// Both sections start expanded. Each flag flips only after its animation has finished.
        /// </summary>
        bool isShowCertsList = true;
        bool isShowKeysList = true;

        public SignView(ISCarouselViewsContentPage page, ISBasePageView view)
        {
            // Must run first, because CertsList, KeysList and the other named elements only exist
            // after the XAML is loaded.
            InitializeComponent();
            CertsList.ItemTemplate = CertItemTemplate;
            KeysList.ItemTemplate = CreateKeyItemTemplate();

            View = view;
            Page = page;

            CertListView = CertsList;
            KeyListView = KeysList;
            SelectCertNameView = SelectCertName;
            SelectKeyNameView = SelectKeyName;
            SelectCertTitleView = SelectCertTitle;
            SelectKeyTitleView = SelectKeyTitle;


            BindingContext = ViewModel = new SignViewModel(page, this);

            dataKeys = new ObservableCollection<Key>();

            gridKeys = new ISGridControl();
            gridKeys.ItemsSource = dataKeys;

            // The starting visibility follows IsDeleteSign. InfoSignPopup and DeleteSignPopup set
            // it explicitly later.
            columnCheck = new CheckBoxColumn()
            {
                FieldName = "Check",
                IsVisible = ViewModel.IsDeleteSign,
                Width = 15,
                HeaderContentTemplate = new ISDataTemplate("")
            };

            gridKeys.Columns.Add(columnCheck);
            gridKeys.Columns.Add(new TextColumn()
            {
                FieldName = "FIO",
                HeaderContentTemplate = new ISDataTemplate(Lang.Text("ПІБ", "ФИО"))
            });
            gridKeys.Columns.Add(new TextColumn()
            {
                FieldName = "EDRPOU",
                HeaderContentTemplate = new ISDataTemplate(Lang.Text("ЄДРПОУ", "ЕДРПОУ"))
            });

            gridKeys.Columns.Add(new TextColumn()
            {
                FieldName = "TypeKey",
                HeaderContentTemplate = new ISDataTemplate(Lang.Text("Тіп", "Тип"))
            });
            gridKeys.Columns.Add(new TextColumn()
            {
                FieldName = "Company",
                HeaderContentTemplate = new ISDataTemplate(Lang.Text("Організація", "Организация"))
            });
            gridKeys.Columns.Add(new TextColumn()
            {
                FieldName = "EDRPOU_Company",
                HeaderContentTemplate = new ISDataTemplate(Lang.Text("ЄДРПОУ організації", "ЕДРПОУ Организации"))
            });

            gridKeys.Tap += KeyCheck;

            GridKey.Content = gridKeys;
        }

        void OnCallClick(object sender, EventArgs e)
        {
            ViewModel.IsOpenPopup = false;
        }

        void SignPopup(object sender, EventArgs e)
        {
            // Clearing a non-empty entry raises PassEntry_TextChanged, which resets Pass and
            // disables the Sign button.
            PassEntry.Text = "";
            ViewModel.SignText = Lang.Text("Підписати", "Подписать");
            // Certs must be loaded before the heights below are computed from Certs.Count.
            ViewModel.LoadCertsLocal();
            ViewModel.IsDisabledPassSign = true;
            ViewModel.IsOpenSignPopup = true;
            ViewModel.IsVisibleAddCert = true;
            ViewModel.IsDeleteSign = false;
             // More than 3 items caps the height at 165, none gives 55, and otherwise each item
             // gets 50. For example, 2 certs give 100, 3 give 150 and 5 give 165.
             CertsList.HeightRequest = ViewModel.Certs.Count > 3 ? 165 : ViewModel.Certs.Count == 0 ? 55 : ViewModel.Certs.Count * 50;
            KeysList.HeightRequest = ViewModel.Keys.Count > 3 ? 165 : ViewModel.Keys.Count == 0 ? 55 : ViewModel.Keys.Count * 50;
        }

        void RemoveSignPopup(object sender, EventArgs e)
        {
            PassEntry.Text = "";
            ViewModel.SignText = Lang.Text("Зняти підпис", "Снять подпись");
            // Remove mode lists certificates through LoadCertOnline instead of the local store,
            // and it hides the add-certificate control.
            ViewModel.LoadCertOnline();
            ViewModel.IsDisabledPassSign = true;
            ViewModel.IsOpenSignPopup = true;
            ViewModel.IsVisibleAddCert = false;
            CertsList.HeightRequest = ViewModel.Certs.Count > 3 ? 165 : ViewModel.Certs.Count == 0 ? 55 : ViewModel.Certs.Count * 50;
            KeysList.HeightRequest = ViewModel.Keys.Count > 3 ? 165 : ViewModel.Keys.Count == 0 ? 55 : ViewModel.Keys.Count * 50;
        }

        void InfoSignPopup(object sender, EventArgs e)
        {
            // GetInfoSigns returns before the response arrives, so the popup opens at once and the
            // grid fills in later.
            GetInfoSigns();
            ViewModel.CloseButtonHorisontal = LayoutOptions.CenterAndExpand;
            ViewModel.IsDeleteSign = columnCheck.IsVisible = false;
            ViewModel.PopupInfoTitle = Lang.Text("Інформація про підпис", "Информация о подписи");
            ViewModel.IsOpenInfoPopup = true;
        }

        private void GetInfoSigns()
        {
            // Every branch of the callback sets IsDissabledForm back to false and calls HideMask.
            Page.ShowMask();

            // A missing Attach or Blank is sent as 0.
            WorkflowEnv.Instance().CspVerifyDocument(ViewModel.Document, ViewModel.Attach != null ? ViewModel.Attach.Id : 0, ViewModel.Blank != null ? ViewModel.Blank.Rcd : 0, (bool error, object responce) =>
            {
                if (!error)
                {
                    try
                    {
                        // Changes to dataKeys and the page are posted to the main thread, because
                        // the grid and the mask are UI objects.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            var resp = (VerifyDocumentWorkflowModel) responce;

                            if (resp != null)
                            {
                                dataKeys.Clear();
                                // Rows are numbered from 1 in response order. Two signatures give
                                // Ids 1 and 2.
                                int index = 1;

                                if (resp.Signatutes != null && resp.Signatutes.Count > 0)
                                    foreach (var sign in resp.Signatutes)
                                        dataKeys.Add(new Key { Id = index++, FIO = sign.Fio, EDRPOU = sign.Edrpou, EDRPOU_Company = sign.Drfo, Company = sign.Org_name, Check = false, Signatute = sign });
                            }
                            else
                            {
                                Page.ShowMessage(Errors.Error, "resp null", null);
                            }

                            Page.IsDissabledForm = false;
                            Page.HideMask();
                        });
                    }
                    catch (Exception e)
                    {
                        // The exception text is dropped and a generic parse-error message is shown
                        // instead.
                        var msg = Errors.UnableToParseServerResponse;

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Page.IsDissabledForm = false;
                            Page.ShowMessage(Errors.Error, msg, null);
                            Page.HideMask();
                        });
                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Page.IsDissabledForm = false;
                        // On error, the response object's text is the message shown.
                        Page.ShowMessage(Errors.Error, responce.ToString(), null);
                        Page.HideMask();
                    });
                }
            });
        }

        void DeleteSignPopup(object sender, EventArgs e)
        {
            // The delete button starts disabled and only KeyCheck enables it. Rows from the
            // previous load stay visible until the response replaces them.
            GetInfoSigns();
            gridKeys.RefreshData();
            ViewModel.IsDeleteSignEnabled = false;
            ViewModel.CloseButtonHorisontal = LayoutOptions.StartAndExpand;
            ViewModel.IsDeleteSign = columnCheck.IsVisible = true;
            ViewModel.PopupInfoTitle = Lang.Text("Зняти підпис", "Снять подпись");
            ViewModel.IsOpenInfoPopup = true;
        }

        /// <summary>
        /// Allows one marked signature at a time: the other rows are cleared, then the tapped row
        /// is toggled. Tapping the marked row again unmarks it. A tap outside the rows (the
        /// header) gives no row and changes nothing. The tapped signature becomes SignCert
        /// either way, so the enable flag, not SignCert, shows whether anything is marked.
        /// </summary>
        void KeyCheck(object sender, DataGridGestureEventArgs e)
        {
            // Taps are ignored in info mode and on anything that is not a Key row, such as the
            // header.
            if (!ViewModel.IsDeleteSign || !(e.Item is Key)) return;

            // All is used only for its side effect. The lambda always returns true, so every row
            // is visited.
            dataKeys.All(o =>
            {
                if (o != e.Item)
                    o.Check = false;

                return true;
            });

            var key = e.Item as Key;

            key.Check = !key.Check;

            gridKeys.RefreshData();

            // The certificate bytes come from the signature's Base64 field, and the name is left
            // empty.
            ViewModel.SignCert = new KeyItem(Convert.FromBase64String(key.Signatute.Base64), ""); ;


            // Example: tapping row 2 marks it and enables the button. Tapping row 2 again unmarks
            // it, and the scan finds no checked row, so the button is disabled.
            bool check = false;

            foreach (var item in dataKeys)
            {
                if (item.Check)
                {
                    check = true;
                    break;
                }
            }

            if (check)
            {
                ViewModel.IsDeleteSignEnabled = true;
            }
            else
            {
                ViewModel.IsDeleteSignEnabled = false;
            }

        }

        void DismissSignPopup(object sender, EventArgs e)
        {
            ViewModel.IsOpenSignPopup = false;
        }

        void DismissInfoPopup(object sender, EventArgs e)
        {
            ViewModel.IsOpenInfoPopup = false;
        }

        void DismissPopup(object sender, EventArgs e)
        {
            ViewModel.IsOpenPopup = false;
        }

        void Sign(object sender, EventArgs e)
        {
            // One button serves both modes. SignText only changes its label, and the view model
            // picks the action.
            ViewModel.SignOrDeleteSign();
        }

        void CertsList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first selected item is used.
            ViewModel.SignCert = ((CertModel)e.CurrentSelection[0]).Item; 
            ViewModel.SelectCertName = ((CertModel)e.CurrentSelection[0]).Name;
            // Stays disabled until both a certificate name and a key name are non-empty.
            ViewModel.IsDisabledPassSign = string.IsNullOrEmpty(ViewModel.SelectCertName) || string.IsNullOrEmpty(ViewModel.SelectKeyName);
        }

        void KeysList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The key file is read as soon as it is selected, and its path is kept together with
            // the bytes.
            byte[] bytes = PlatformInfo.FileReadAllBytes(((KeyModel)e.CurrentSelection[0]).Path);
            ViewModel.PairKey = new KeyValuePair<string, byte[]>(((KeyModel)e.CurrentSelection[0]).Path, bytes);
            ViewModel.SelectKeyName = ((KeyModel)e.CurrentSelection[0]).Name;
            ViewModel.IsDisabledPassSign = string.IsNullOrEmpty(ViewModel.SelectCertName) || string.IsNullOrEmpty(ViewModel.SelectKeyName);
        }

        protected async Task OnShow(View layout, View subTitleView, View titleView)
        {
            // The layout must be visible before it scales up to full height, or the animation
            // would not be seen. The selected-name label is hidden only after the list has opened.
            layout.IsVisible = true;
            await Task.WhenAll(
                layout.ScaleYTo(1, 150, Easing.CubicIn)
            );
            subTitleView.IsVisible = false;
        }

        protected async Task OnHide(View layout, View subTitleView, View titleView)
        {
            // This is the reverse of OnShow. The selected-name label appears first so the chosen
            // item stays visible while the list collapses, and the layout is hidden only after it
            // reaches zero height.
            subTitleView.IsVisible = true;
            await Task.WhenAll(
                layout.ScaleYTo(0, 150, Easing.CubicIn)
            );
            layout.IsVisible = false;
        }

        async void UpDown_Tapped(object sender, EventArgs e)
        {
            // The icon shows up while the section is collapsed and down while it is expanded.
            if (isShowCertsList)
            {
                await OnHide(CertsListContainer, SelectCertNameView, SelectCertTitleView);
                ViewModel.IconUpDownTitleCerts = ImageSource.FromResource("GalleVio.Images.icon.up.png");
            }
            else
            {
                await OnShow(CertsListContainer, SelectCertNameView, SelectCertTitleView);
                ViewModel.IconUpDownTitleCerts = ImageSource.FromResource("GalleVio.Images.icon.down.png");
            }
            // The flag flips only after the await, so a second tap during the 150 ms animation
            // still sees the old state.
            isShowCertsList = !isShowCertsList;
        }

        async void UpDownKey_Tapped(object sender, EventArgs e)
        {
            if (isShowKeysList)
            {
                await OnHide(KeysListContainer, SelectKeyNameView, SelectKeyTitleView);
                ViewModel.IconUpDownTitleKeys = ImageSource.FromResource("GalleVio.Images.icon.up.png");
            }
            else
            {
                await OnShow(KeysListContainer, SelectKeyNameView, SelectKeyTitleView);
                ViewModel.IconUpDownTitleKeys = ImageSource.FromResource("GalleVio.Images.icon.down.png");
            }
            isShowKeysList = !isShowKeysList;
        }

        void PassEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Sign is enabled only while the password is non-empty. Pass always mirrors the new
            // text, empty or not.
            if (!string.IsNullOrEmpty(e.NewTextValue))
            {
                ViewModel.IsEnebledSign = true;
            }
            else
            {
                ViewModel.IsEnebledSign = false;
            }

            ViewModel.Pass = e.NewTextValue;
        }
    }
}
