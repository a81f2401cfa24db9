/*
 * Backs the signing view: it lists the certificates from the Certificates collection and the key
 * files found in PlatformInfo.CertFolder, lets the user copy new files into that folder through
 * the file picker or delete existing ones, and signs a document or removes a signature. The caller
 * sets Document, Attach or Blank, SignCert, PairKey, Pass and IsDeleteSign, then calls
 * SignOrDeleteSign. That method checks the key's password and pairs the key with SignCert before
 * it starts any workflow request. List refreshes pass from LoadCertsLocal or LoadLocalKeys through
 * a staging collection into SetCerts or SetKeys, which hand a new collection to the list view.
 * Work that touches the UI after a dialog, picker or server response is queued onto the main
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using static Core.Config;
using CryptoIO;
using GalleVio.Components.Carousel;
using GalleVio.Models;
using GalleVio.Pages;
using GalleVio.Views.Components;
using Logic;
using Logic.Workflow;
using Service.Models.Workflow;
using Xamarin.Essentials;
using Xamarin.Forms;
using static CryptoIO.KeyItem;
using static Core.Crypto;
using static Core.Lang;

namespace GalleVio.ViewModels
{
    public class SignViewModel : BaseViewModel
    {
        /// <summary>
        /// Page is used for messages, the busy mask and re-enabling the form. View gives direct
        /// access to CertListView and KeyListView, whose item source and height are set from code.
        /// </summary>
        ISCarouselViewsContentPage Page;
        SignView View;
        /// <summary>
        /// Document, Attach and Blank identify what the workflow requests act on. Attach and Blank
        /// may be null; in that case 0 is sent in place of their id.
        /// </summary>
        public DocumentModel Document;
        public AttachmentLink Attach;
        public BlankModel Blank;
        /// <summary>
        /// Invoked on the main thread once a signature removal succeeds. SignCallback is likewise
        /// invoked once the signed data has been accepted.
        /// </summary>
        public Core.Events.EmptyDelegate RemoveSignCallback;
        public Core.Events.EmptyDelegate SignCallback;

        /// <summary>
        /// SetCerts replaces this collection without raising a change notice, so SetCerts also
        /// assigns it to the list view's ItemsSource.
        /// </summary>
        public ObservableCollection<CertModel> Certs { get; set; }

        /// <summary>
        /// Staging list that LoadCertsLocal or LoadCertOnline fill and SetCerts copies into Certs;
        /// each load clears it first.
        /// </summary>
        private ObservableCollection<CertModel> ListCerts { get; set; }

        public ObservableCollection<KeyModel> Keys { get; set; }

        /// <summary>
        /// Created inside InitCerts, not in the constructor. LoadLocalKeys clears and refills it,
        /// so it must exist before that method's queued action runs.
        /// </summary>
        private ObservableCollection<KeyModel> listKeys { get; set; }

        string notKeysMessage;
        public string NotKeysMessage
        {
            get { return notKeysMessage; }
            set { SetProperty(ref notKeysMessage, value); }
        }

        string notCertsMessage;
        public string NotCertsMessage
        {
            get { return notCertsMessage; }
            set { SetProperty(ref notCertsMessage, value); }
        }

        string signText;
        public string SignText
        {
            get { return signText; }
            set { SetProperty(ref signText, value); }
        }
        
        string deleteSign;
        public string DeleteSign
        {
            get { return deleteSign; }
            set { SetProperty(ref deleteSign, value); }
        }

        string informationSign;
        public string InformationSign
        {
            get { return informationSign; }
            set { SetProperty(ref informationSign, value); }
        }

        ImageSource signIcon;
        public ImageSource SignIcon
        {
            get { return signIcon; }
            set { SetProperty(ref signIcon, value); }
        }

        ImageSource deleteSignIcon;
        public ImageSource DeleteSignIcon
        {
            get { return deleteSignIcon; }
            set { SetProperty(ref deleteSignIcon, value); }
        }

        ImageSource informationSignIcon;
        public ImageSource InformationSignIcon
        {
            get { return informationSignIcon; }
            set { SetProperty(ref informationSignIcon, value); }
        }

        string closeText;
        public string CloseText
        {
            get { return closeText; }
            set { SetProperty(ref closeText, value); }
        }

        object placementTarget;
        public object PlacementTarget
        {
            get { return placementTarget; }
            set
            {
                SetProperty(ref placementTarget, value);
            }
        }

        bool isOpenPopup;
        public bool IsOpenPopup
        {
            get { return isOpenPopup; }
            set { SetProperty(ref isOpenPopup, value); }
        }

        bool isOpenInfoPopup;
        public bool IsOpenInfoPopup
        {
            get { return isOpenInfoPopup; }
            set { SetProperty(ref isOpenInfoPopup, value); }
        }

        string popupTitle;
        public string PopupTitle
        {
            get { return popupTitle; }
            set { SetProperty(ref popupTitle, value); }
        }

        string popupInfoTitle;
        public string PopupInfoTitle
        {
            get { return popupInfoTitle; }
            set { SetProperty(ref popupInfoTitle, value); }
        }

        bool signVisible;
        public bool SignVisible
        {
            get { return signVisible; }
            set { SetProperty(ref signVisible, value); }
        }

        bool deleteSignVisible;
        public bool DeleteSignVisible
        {
            get { return deleteSignVisible; }
            set { SetProperty(ref deleteSignVisible, value); }
        }

        bool buttonToDoVisible;
        public bool ButtonToDoVisible
        {
            get { return buttonToDoVisible; }
            set { SetProperty(ref buttonToDoVisible, value); }
        }

        /// <summary>
        /// Chooses the branch in SignOrDeleteSign: true removes the signature matching the
        /// certificate, false fetches the document data and signs it.
        /// </summary>
        bool isDeleteSign;
        public bool IsDeleteSign
        {
            get { return isDeleteSign; }
            set { SetProperty(ref isDeleteSign, value); }
        }

        LayoutOptions closeButtonHorisontal;
        public LayoutOptions CloseButtonHorisontal
        {
            get { return closeButtonHorisontal; }
            set { SetProperty(ref closeButtonHorisontal, value); }
        }

        bool isDeleteSignEnabled;
        public bool IsDeleteSignEnabled
        {
            get { return isDeleteSignEnabled; }
            set { SetProperty(ref isDeleteSignEnabled, value); }
        }

        bool isOpenSignPopup;
        public bool IsOpenSignPopup
        {
            get { return isOpenSignPopup; }
            set { SetProperty(ref isOpenSignPopup, value); }
        }

        /// <summary>
        /// The key password, used both to convert a .jks key and for CheckPassword in
        /// SignOrDeleteSign.
        /// </summary>
        string pass;
        public string Pass
        {
            get { return pass; }
            set { SetProperty(ref pass, value); }
        }

        string titleCerts;
        public string TitleCerts
        {
            get { return titleCerts; }
            set { SetProperty(ref titleCerts, value); }
        }

        ImageSource iconTitleCerts;
        public ImageSource IconTitleCerts
        {
            get { return iconTitleCerts; }
            set { SetProperty(ref iconTitleCerts, value); }
        }

        ImageSource iconUpDownTitleCerts;
        public ImageSource IconUpDownTitleCerts
        {
            get { return iconUpDownTitleCerts; }
            set { SetProperty(ref iconUpDownTitleCerts, value); }
        }
        ImageSource iconUpDownTitleKeys;
        public ImageSource IconUpDownTitleKeys
        {
            get { return iconUpDownTitleKeys; }
            set { SetProperty(ref iconUpDownTitleKeys, value); }
        }

        bool isEnebledSign;
        public bool IsEnebledSign
        {
            get { return isEnebledSign; }
            set { SetProperty(ref isEnebledSign, value); }
        }

        bool isDisabledPassSign;
        public bool IsDisabledPassSign
        {
            get { return isDisabledPassSign; }
            set { SetProperty(ref isDisabledPassSign, value); }
        }

        bool isVisibleAddCert;
        public bool IsVisibleAddCert
        {
            get { return isVisibleAddCert; }
            set { SetProperty(ref isVisibleAddCert, value); }
        }

        string selectCertName;
        public string SelectCertName
        {
            get { return selectCertName; }
            set { SetProperty(ref selectCertName, value); }
        }

        string selectKeyName;
        public string SelectKeyName
        {
            get { return selectKeyName; }
            set { SetProperty(ref selectKeyName, value); }
        }

        string titleKeys;
        public string TitleKeys
        {
            get { return titleKeys; }
            set { SetProperty(ref titleKeys, value); }
        }

        string signMenuText;
        public string SignMenuText
        {
            get { return signMenuText; }
            set { SetProperty(ref signMenuText, value); }
        }


        /// <summary>
        /// Bound to the delete and add handlers in the constructor. The delete commands receive the
        /// tapped list item.
        /// </summary>
        public Command<CertModel> DeleteCertTapped { get; }

        public Command<KeyModel> DeleteKeyTapped { get; }

        public Command<object> AddCertTapped { get; }

        public Command<object> AddKeyTapped { get; }

        /// <summary>
        /// SignCert must be set before SignOrDeleteSign runs, because that method dereferences it
        /// without a null check. SignKey is assigned only after the password check passes. SignData
        /// holds the Result text of the last CspGetDocument response. PairKey pairs a key file
        /// name, checked for its extension, with the file's raw bytes.
        /// </summary>
        public KeyItem SignCert;
        public SecretKey SignKey;
        public string SignData { get; set; }
        public KeyValuePair<string, byte[]> PairKey;

        /// <summary>
        /// ListCerts must be created before InitCerts, because LoadCertsLocal clears it. The Certs
        /// and Keys created here are placeholders until SetCerts and SetKeys replace them.
        /// </summary>
        public SignViewModel(ISCarouselViewsContentPage page, SignView view)
        {
            Page = page;
            View = view;

            DeleteCertTapped = new Command<CertModel>(OnCertDeleteClick);
            DeleteKeyTapped = new Command<KeyModel>(OnKeyDeleteClick);
            AddCertTapped = new Command<object>(OnAddCertClick);
            AddKeyTapped = new Command<object>(OnAddKeyClick);
            Certs = new ObservableCollection<CertModel>();
            Keys = new ObservableCollection<KeyModel>();
            ListCerts = new ObservableCollection<CertModel>();
            InitCerts();
            NotCertsMessage = Text("Сертификаты не знайдені", "Сертификаты не найдены");
            NotKeysMessage = Text("Ключі не знайдені", "Ключи не найдены");
            PopupInfoTitle = Text("Інформація / Зняти підпис", "Информация / Снять подпись");
            SignMenuText = Text("Підписати", "Подписать");
            SignText = Text("Підписати", "Подписать");
            DeleteSign = Text("Зняти підпис", "Снять подпись");
            InformationSign = Text("Інформація про підпис", "Информация о подписи");
            CloseText = Text("Закрити", "Закрыть");

            SignIcon = ImageSource.FromResource("GalleVio.Images.icon.sign_icon.png");
            DeleteSignIcon = ImageSource.FromResource("GalleVio.Images.icon.sign_delete_icon.png");
            InformationSignIcon = ImageSource.FromResource("GalleVio.Images.icon.info_sign_icon.png");
            IconTitleCerts = ImageSource.FromResource("GalleVio.Images.icon.add.png");
            IconUpDownTitleCerts = ImageSource.FromResource("GalleVio.Images.icon.down.png");
            IconUpDownTitleKeys = ImageSource.FromResource("GalleVio.Images.icon.down.png");
        }

        /// <summary>
        /// Runs the initial load through init. The key list is created before LoadLocalKeys is
        /// called, because that method's queued action clears and fills it.
        /// </summary>
        void InitCerts()
        {
            init(() =>
            {
                listKeys = new ObservableCollection<KeyModel>();
                LoadCertsLocal();
                LoadLocalKeys();
            }, false);
        }

        /// <summary>
        /// The folder scan and list rebuild are queued on the main thread, because SetKeys changes
        /// the key list view. LoadKeys reports its result through the callback, and SetKeys then
        /// pushes the new list.
        /// </summary>
        public void LoadLocalKeys()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    LoadKeys((error, obj) => {
                        // A null result, which LoadKeys passes when the folder is still missing,
                        // is treated as an empty list, so the key list shows zero entries.
                        var files = obj as List<string>;
                        if (files == null)
                        {
                            files = new List<string>();
                        }
                        listKeys.Clear();
                        for (var i = 0; i < files.Count; ++i)
                            listKeys.Add(new KeyModel { Id = i, Path = files[i], Name = Path.GetFileName(files[i]), IconDel = ImageSource.FromResource("GalleVio.Images.icon.no.png") });

                        SetKeys();
                    });
                        
                });
            }
            catch (Exception e)
            {
                Page.ShowMessage(Core.Errors.Error, e.Message);
            }
        } 

        /// <summary>
        /// Rebuilds the certificate list from the Certificates collection. Every entry is marked
        /// deletable, and its path is the certificate's file, which OnCertDeleteClick deletes.
        /// </summary>
        public void LoadCertsLocal()
        {
            try
            {
                var filesp7b = new List<string>();
                ListCerts.Clear();
                foreach (var cert in Certificates)
                {
                    ListCerts.Add(new CertModel { 
                        Id = cert.Id, 
                        Item = cert, 
                        Path = cert.CertFileName, 
                        Name = Path.GetFileName(cert.Name),
                        IsIconDel = true,
                        IconDel = ImageSource.FromResource("GalleVio.Images.icon.no.png") });
                };
            
                SetCerts();
            }
            catch (Exception e)
            {
                Page.ShowMessage(Core.Errors.Error, e.Message);
            }
        }

        /// <summary>
        /// Shows only the certificate in SignCert, with IsIconDel false so no delete icon is shown.
        /// If SignCert is null, the list ends up empty.
        /// </summary>
        public void LoadCertOnline()
        {
            var files = new List<string>();
            ListCerts.Clear();
            if (SignCert != null)
            {
                ListCerts.Add(new CertModel { 
                    Id = SignCert.Id, 
                    Item = SignCert, 
                    Path = SignCert.CertFileName, 
                    Name = Path.GetFileName(SignCert.Name),
                    IsIconDel = false
                });
            }

            SetCerts();
        }

        /// <summary>
        /// Lists key files in CertFolder, creating the folder first if it is missing. The callback
        /// always receives false as its first argument. The second argument is the file list, or
        /// null if the folder still does not exist after the create attempt.
        /// </summary>
        public void LoadKeys(Core.Events.ModifyObjDelegate success = null)
        {
            if (!PlatformInfo.DirectoryExists(PlatformInfo.CertFolder))
            {
                PlatformInfo.CreateDirectory(PlatformInfo.CertFolder);
            }
            var folder = PlatformInfo.CertFolder;
            if (PlatformInfo.DirectoryExists(folder))
            {
                // The match is on the name's ending, ignoring case. "a.SK" and "b.Jks" are kept,
                // while "c.cer" is dropped, even though certificate files are copied into the same
                // folder.
                var files = PlatformInfo.DirectoryGetFiles(folder, "*.*", false).
                    Where(s => s.EndsWith(".zs2", StringComparison.OrdinalIgnoreCase) ||
                        s.EndsWith(".sk", StringComparison.OrdinalIgnoreCase) ||
                        s.EndsWith(".jks", StringComparison.OrdinalIgnoreCase) ||
                        s.EndsWith(".dat", StringComparison.OrdinalIgnoreCase)).ToList();

                if (success != null)
                {
                    success(false, files);
                }
            } else {
                if (success != null)
                {
                    success(false, null);
                }
            }
        }

        /// <summary>
        /// Builds a key from PairKey, checks Pass against it, and attaches SignCert to the key.
        /// Only if the key then holds at least one certificate does it start a removal request or a
        /// sign request. Each failure before that point shows one message and falls through to hide
        /// the mask.
        /// </summary>
        public void SignOrDeleteSign()
        {
            // PairKey.Value is the key file's bytes and PairKey.Key is its name. A plain key is
            // tried as stored unless the JKS conversion below replaces it.
            var key = new SecretKey(PairKey.Value, PairKey.Key);
            // A .jks key store is converted with the password. If conversion throws or returns
            // nothing, the error is logged and the unconverted key is used, so CheckPassword then
            // decides.
            if (PairKey.Key.EndsWith(".jks", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    var converted = Core.Crypto.ConvertJks(PairKey.Value, Pass);
                    if (converted != null && converted.Length > 0)
                    {
                        key = new SecretKey(converted, PairKey.Key);
                    }
                } catch(Exception e) {
                    Core.Logger.LogException("Pfx", e);
                }
            }
            // Any result other than SUCCESS ends in the wrong-password message, without touching
            // SignKey or SignCert.
            if (key.CheckPassword(Pass) == CheckResult.SUCCESS)
            {
                // SignKey and key refer to the same object from here on, so the certificate
                // changes below apply to both.
                SignKey = key;
                // A certificate that already has a container is attached only to QLB, BZ or ASN
                // keys whose public key id equals the certificate's subject key id.
                if (SignCert.HasCont())
                {
                    if (SignKey.ContainerType == pkContainerType.pkQLB ||
                        SignKey.ContainerType == pkContainerType.pkBZ ||
                        SignKey.ContainerType == pkContainerType.pkASN)
                    {
                        if (String.Compare(SignCert.SubjectKeyId, SignKey.PublicKeyId) == 0)
                        {
                            SignKey.SetCertificate(SignCert.CertBuf);
                            SignKey.Certificates.Add(SignCert);
                        }
                    }
                }
                // An ASN container can hold several keys. Keys and SubjectKeyIdentifiers are read
                // at the same index, and every key whose id equals SignCert.SubjectKeyId gets the
                // certificate attached, at most once.
                if (key.ContainerType == pkContainerType.pkASN)
                {
                    for (int i = 0; i < key.Keys.Count; i++)
                    {
                        byte[] KeyBuf = key.Keys[i];
                        string SKID = key.SubjectKeyIdentifiers[i];
                        if (SignCert.SubjectKeyId.Equals(SKID))
                        {
                            SignCert.SetContBuf(KeyBuf, key.FileName);
                            key.SetCertificate(SignCert.CertBuf);
                            if (!key.Certificates.Contains(SignCert))
                            {
                                key.Certificates.Add(SignCert);
                            }
                        }
                    }
                }
                // SetCont reads the key file as stored (header, key, key id); after CheckPassword
                // key.Key holds only the inner key.
                else if (SignCert.SetCont(PairKey.Value, key.FileName))
                {
                    key.SetCertificate(SignCert.CertBuf);
                    if (!key.Certificates.Contains(SignCert))
                    {
                        key.Certificates.Add(SignCert);
                    }
                }
                // No certificate attached means the key and certificate do not belong together,
                // which leads to the mismatch message.
                if (key.Certificates.Count > 0)
                {
                    try
                    {
                        SignCert.Pass = Pass;
                        Core.Crypto.Cert = SignCert;
                        // The mask is shown before the request and hidden only in its response
                        // paths; the request methods report back through their callbacks.
                        if(IsDeleteSign) {
                            Page.ShowMask();
                            // Removes the signature identified by the certificate's subject key
                            // id. On success all three popups close before RemoveSignCallback
                            // runs.
                            WorkflowEnv.Instance().CspRemoveSignature(Document, Attach != null ? Attach.Id : 0, Blank != null ? Blank.Rcd : 0, Core.Crypto.Cert.SubjectKeyId, (error, responce) =>
                            {
                                if (!error)
                                {
                                    try
                                    {
                                        // Every response path posts its UI changes to the main
                                        // thread, whatever thread the callback arrives on.
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            var model = (SignatureWorkflowModel)responce;
                                            IsOpenSignPopup = false;
                                            IsOpenInfoPopup = false;
                                            IsOpenPopup = false;
                                            Page.IsDissabledForm = false;
                                            Page.HideMask();
                                            RemoveSignCallback?.Invoke();
                                        });
                                    }
                                    catch (Exception)
                                    {
                                        var msg = Core.Errors.UnableToParseServerResponse;
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            Page.IsDissabledForm = false;
                                            Page.ShowMessage(Core.Errors.Error, msg);
                                            Page.HideMask();
                                        });
                                    }
                                }
                                else
                                {
                                    // When the request reports an error, the response's text is
                                    // shown as the message.
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        Page.IsDissabledForm = false;
                                        Page.ShowMessage(Core.Errors.Error, responce.ToString());
                                        Page.HideMask();
                                    });
                                }
                            });
                        } else {
                            Page.ShowMask();
                            // Signing takes two requests: this one fetches the data to sign, and
                            // the nested CspSignDocument call sends the result of SignWorkflow for
                            // the same document, attachment and blank.
                            WorkflowEnv.Instance().CspGetDocument(Document, 
                                Attach != null ? Attach.Id : 0,
                                Blank != null ? Blank.Rcd : 0, 
                                Core.Crypto.Cert.SubjectKeyId, 
                                (error, responce) =>
                            {
                                if (!error)
                                {
                                    try
                                    {
                                        // A wrong response type or a failing SignWorkflow lands in
                                        // the catch below and is reported as a server response
                                        // that could not be parsed.
                                        var model = (CspDocument)responce;
                                        SignData = model.Result;
                                        var sign = SignWorkflow(SignData);
                                        // The nested request sends the signature produced from
                                        // SignData.
                                        WorkflowEnv.Instance().CspSignDocument(Document, 
                                            Attach != null ? Attach.Id : 0,
                                            Blank != null ? Blank.Rcd : 0,
                                            sign, (error2, responce2) =>
                                        {
                                            if (!error2)
                                            {
                                                try
                                                {
                                                    Device.BeginInvokeOnMainThread(() =>
                                                    {
                                                        IsOpenSignPopup = false;
                                                        IsOpenInfoPopup = false;
                                                        IsOpenPopup = false;
                                                        Page.IsDissabledForm = false;
                                                        Page.HideMask();
                                                        SignCallback?.Invoke();
                                                    });
                                                }
                                                catch (Exception)
                                                {
                                                    var msg = Core.Errors.UnableToParseServerResponse;
                                                    Device.BeginInvokeOnMainThread(() =>
                                                    {
                                                        Page.IsDissabledForm = false;
                                                        Page.ShowMessage(Core.Errors.Error, msg);
                                                        Page.HideMask();
                                                    });
                                                }
                                            }
                                            else
                                            {
                                                Device.BeginInvokeOnMainThread(() =>
                                                {
                                                    Page.IsDissabledForm = false;
                                                    Page.ShowMessage(Core.Errors.Error, responce2.ToString());
                                                    Page.HideMask();
                                                });
                                            }
                                        });
                                    }
                                    catch (Exception)
                                    {
                                        var msg = Core.Errors.UnableToParseServerResponse;
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            Page.IsDissabledForm = false;
                                            Page.ShowMessage(Core.Errors.Error, msg);
                                            Page.HideMask();
                                        });
                                    }
                                }
                                else
                                {
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        Page.IsDissabledForm = false;
                                        Page.ShowMessage(Core.Errors.Error, responce.ToString());
                                        Page.HideMask();
                                    });
                                }
                            });
                        }
                        // The mask stays until a response path hides it.
                        return;
                    }
                    catch (Exception e)
                    {
                        // An exception thrown while starting either request is logged and shown.
                        Core.Logger.Write(Core.LogLevel.INFO, e.Message);
                        Page.ShowMessage(Core.Errors.Error, e.Message);
                    }
                }
                else
                {
                    // Reached when neither the container match nor SetCont attached the
                    // certificate.
                    Page.ShowMessage(Core.Errors.Error, Text("Невірна зв'язка ключ/сертифікат", "Неверная связка ключ/сертификат"));
                }
            }
            else
            {
                Page.ShowMessage(Core.Errors.Error, Text("Невірний пароль секретного ключа", "Неверный пароль секретного ключа"));
            }
            // Reached only when no request was started; each response path hides the mask on the
            // main thread.
            Page.HideMask();
        }

        /// <summary>
        /// After a Yes, the file at the item's path is deleted and the item is removed from Certs.
        /// ListCerts keeps it until the next LoadCertsLocal. The title and list height are then
        /// recalculated from the new count.
        /// </summary>
        private void OnCertDeleteClick(CertModel item)
        {
            Page.ShowMessageYesNo(Core.Errors.Warning, String.Format(Text("Ви дійсно бажаєте видалити сертифікат {0}?", "Вы действительно хотите удалить сертификат {0}?"), item.Name), (type, obj) =>
            {
                if (type == Core.DialogResultType.Yes)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            // If read access is refused, nothing is deleted;
                            // PermissionsStorageRead has already shown a message.
                            if (await PermissionsStorageRead() != PermissionStatus.Granted)
                                return;
                            
                            PlatformInfo.FileDelete(item.Path);
                            // The loaded certificates are read again, so the sign view does not
                            // list the deleted one the next time it opens.
                            init(() => { }, true);

                            Certs.Remove(item);

                            TitleCerts = Text("Сертифікатів (" + Certs.Count.ToString() + ")", "Сертификатов (" + Certs.Count.ToString() + ")");
                            // Rows are taken as 55 units high and the view is capped at three
                            // rows. For example, 2 certificates give 110, and 5 give 165.
                            View.CertListView.HeightRequest = Certs.Count > 3 ? 165 : Certs.Count * 55;
                           
                        }
                        catch (Exception e)
                        {
                            Page.ShowMessage(Core.Errors.Error, e.Message);
                        }
                    });
                }
            });

        }

        /// <summary>
        /// Same flow as certificate deletion, for key files. listKeys still holds the item until
        /// the next LoadLocalKeys; rows are 50 high, capped at 150.
        /// </summary>
        private void OnKeyDeleteClick(KeyModel item)
        {
            Page.ShowMessageYesNo(Core.Errors.Warning, String.Format(Text("Ви дійсно бажаєте видалити ключ {0}?", "Вы действительно хотите удалить ключ {0}?"), item.Name), (type, obj) =>
            {
                if (type == Core.DialogResultType.Yes)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            if (await PermissionsStorageRead() != PermissionStatus.Granted)
                                return;
                            
                            PlatformInfo.FileDelete(item.Path);

                            Keys.Remove(item);

                            TitleKeys = Text("Ключів (" + Keys.Count.ToString() + ")", "Ключей (" + Keys.Count.ToString() + ")");
                            View.KeyListView.HeightRequest = Keys.Count > 3 ? 150 : Keys.Count * 50;
                           
                        }
                        catch (Exception e)
                        {
                            Page.ShowMessage(Core.Errors.Error, e.Message);
                        }
                    });
                }
            });

        }

        /// <summary>
        /// Lets the user pick several files and copies those with an accepted extension into
        /// CertFolder under their own names, overwriting any file with the same name. Both lists
        /// are then reloaded through init.
        /// </summary>
        public void OnAddCertClick(object item)
        {
            // The picker filters by platform file type; the extension check below decides what is
            // copied.
            var pickOptions = new PickOptions
            {
                PickerTitle = Text("Оберіть сертифікат", "Выберите Ваш сертификат"),
                FileTypes = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>> {
                    { DevicePlatform.iOS, new[] { "public.x509-certificate" } },
                    { DevicePlatform.Android, new[] { "application/pkix-cert", "application/x-x509-ca-cert", 
                        "application/pkix-cert", "application/x-x509-ca-cert", 
                        "application/x-x509-user-cert", "application/octet-stream" } },
                })
            };

            Device.BeginInvokeOnMainThread(async () =>
            {
                if(await PermissionsStorageRead() != PermissionStatus.Granted)
                    return;

                // A null result means nothing was picked, and nothing is copied or reloaded.
                var result = await FilePicker.PickMultipleAsync(pickOptions);
                try
                {
                    if(result != null)
                    {
                        if (!PlatformInfo.DirectoryExists(PlatformInfo.CertFolder))
                        {
                            PlatformInfo.CreateDirectory(PlatformInfo.CertFolder);
                        }
                        foreach(var r in result)
                        {
                            var name = Path.GetExtension(PlatformInfo.GetFileName(r.FullPath));
                            // The extension is compared in lower case. "KEY.ZS2" is copied and
                            // "x.pdf" is skipped. This list has no .jks, unlike the one in
                            // OnAddKeyClick.
                            if (name.ToLower() == ".cer" || name.ToLower() == ".crt" || name.ToLower() == ".zs2" || name.ToLower() == ".sk" || name.ToLower() == ".dat")
                            {                               
                                PlatformInfo.FileWriteAllBytes(PlatformInfo.PathCombine(PlatformInfo.CertFolder, 
                                    PlatformInfo.GetFileName(r.FullPath)), PlatformInfo.FileReadAllBytes(r.FullPath));
                            }
                        }
                        // Reloads after copying so that new certificates and key files appear in
                        // both lists.
                        init(() => { LoadCertsLocal(); LoadLocalKeys(); }, true);                            
                    }
                }catch(Exception e)
                {
                    Page.ShowMessage(Core.Errors.Error, e.Message);
                }
            });
            
        }

        /// <summary>
        /// Same as OnAddCertClick, but the picker has no type filter and .jks key stores are also
        /// accepted.
        /// </summary>
        public void OnAddKeyClick(object item)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var pickOptions = new PickOptions
                {
                    PickerTitle = Text("Оберіть ключ", "Выберите Ваш ключ"),
                };

                if (await PermissionsStorageRead() != PermissionStatus.Granted)
                    return;

                var result = await FilePicker.PickMultipleAsync(pickOptions);
                try
                {
                    if (result != null)
                    {
                        if (!PlatformInfo.DirectoryExists(PlatformInfo.CertFolder))
                        {
                            PlatformInfo.CreateDirectory(PlatformInfo.CertFolder);
                        }
                        foreach (var r in result)
                        {
                            var name = Path.GetExtension(PlatformInfo.GetFileName(r.FullPath));
                            if (name.ToLower() == ".cer" || name.ToLower() == ".crt" || name.ToLower() == ".zs2" || name.ToLower() == ".sk" || name.ToLower() == ".dat" || name.ToLower() == ".jks")
                            {
                                PlatformInfo.FileWriteAllBytes(PlatformInfo.PathCombine(PlatformInfo.CertFolder, PlatformInfo.GetFileName(r.FullPath)), PlatformInfo.FileReadAllBytes(r.FullPath));
                            }
                        }
                        init(() => { LoadCertsLocal(); LoadLocalKeys(); }, true);                            
                    }
                }
                catch (Exception e)
                {
                    Page.ShowMessage(Core.Errors.Error, e.Message);
                }
            });

        }

        /// <summary>
        /// Copies ListCerts into a new Certs collection and updates the title count and list
        /// height. Any exception is shown as a message, not thrown.
        /// </summary>
        public void SetCerts()
        {
            try
            {
                Certs = new ObservableCollection<CertModel>();
                foreach(var c in ListCerts)
                {
                    Certs.Add(c);
                }

                TitleCerts = Text("Сертифікатів (" + Certs.Count.ToString() + ")", "Сертификатов (" + Certs.Count.ToString() + ")");
                // Rows are 55 high, capped at three rows; 0 certificates give a height of 0.
                View.CertListView.HeightRequest = Certs.Count > 3 ? 165 : Certs.Count * 55;
                View.CertListView.ItemsSource = Certs;
            }
            catch (Exception e)
            {
                Page.ShowMessage(Core.Errors.Error, e.Message);
            }
        }

        /// <summary>
        /// Copies listKeys into a new Keys collection. Unlike SetCerts, this method has no
        /// exception handling, so it depends on listKeys having been created by InitCerts.
        /// </summary>
        public void SetKeys()
        {
            Keys = new ObservableCollection<KeyModel>();
            foreach (var c in listKeys)
            {
                Keys.Add(c);
            }

            TitleKeys = Text("Ключів (" + Keys.Count.ToString() + ")", "Ключей (" + Keys.Count.ToString() + ")");
            // Rows are 50 high, capped at 150, which is three rows; 4 keys give 150.
            View.KeyListView.HeightRequest = Keys.Count > 3 ? 150 : Keys.Count * 50;
            View.KeyListView.ItemsSource = Keys;
        }

        /// <summary>
        /// Checks storage read access and requests it only if it is not already granted. If it is
        /// still refused, an error is shown. The final status is returned either way, and callers
        /// stop unless it is Granted.
        /// </summary>
        async Task<PermissionStatus> PermissionsStorageRead()
        {
            var status = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.StorageRead>();
                if (status != PermissionStatus.Granted)
                {
                    Page.ShowMessage(Core.Errors.Error, Text("Не вдалося отримати доступ до сертифікатів", "Не удалось получить доступ к сертификатам"));
                    return status;
                }
            }
            return status;
        }
    }
}
