/*
 * Builds the main menu from the workflow task tree and opens the document list for a tapped entry.
 * GetDocumentsTree asks WorkflowEnv for the tree and handles the reply on the main thread. It
 * flattens each top-level node and its children into _ListItems, then SetItems copies them into
 * the bound Items collection. ItemTapped routes taps to OnItemClick, which fetches the node's
 * documents and pushes a PostsList page. Page.IsDissabledForm and the page's mask are shared with
 * these callbacks: the flag blocks repeat taps, and every failure path clears it and hides the
 * mask.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GalleVio.Models;
using Xamarin.Forms;
using Service.Models.Workflow;
using Logic.Workflow;
using Core;
using static Core.Events;
using Core.Common;
using System.Linq;

namespace GalleVio.ViewModels
{
    public class MainMenuViewModel : BaseViewModel
    {
        Pages.Desktop.MainMenuPage Page;

        #region Свойства

        /// <summary>
        /// Staging list rebuilt by GetDocumentsTree; Items is filled from it only through SetItems.
        /// </summary>
        private ObservableCollection<ListViewItemModel> _ListItems;
        /// <summary>
        /// Get-only, so the bound instance never changes and updates reach the view as Clear and
        /// Add notifications.
        /// </summary>
        public ObservableCollection<ListViewItemModel> Items { get; }

        public Command<ListViewItemModel> ItemTapped { get; }
        /// <summary>
        /// These titles, counts and icons are plain auto-properties that raise no PropertyChanged;
        /// of them, only the icons are assigned in this class.
        /// </summary>
        public string ReceivedTitle { get; set; }
        public string SentTitle { get; set; }
        public string ProcessedTitle { get; set; }
        public string RejectedTitle { get; set; }
        public string ProjectsTitle { get; set; }
        public string ArchiveTitle { get; set; }

        public string ReceivedCount { get; set; }
        public string SentCount { get; set; }
        public string ProcessedCount { get; set; }
        public string RejectedCount { get; set; }
        public string ProjectsCount { get; set; }
        public string ArchiveCount { get; set; }

        public ImageSource ReceivedIcon { get; set; }
        public ImageSource SentIcon { get; set; }
        public ImageSource ProcessedIcon { get; set; }
        public ImageSource RejectedIcon { get; set; }
        public ImageSource ProjectsIcon { get; set; }
        public ImageSource ArchiveIcon { get; set; }

        #endregion

        #region Конструктор

        public MainMenuViewModel(Pages.Desktop.MainMenuPage page)
        {
            Page = page;
            // Taps on a list row are passed to OnItemClick with that row's ListViewItemModel.
            ItemTapped = new Command<ListViewItemModel>(OnItemClick);

            ReceivedIcon = ImageSource.FromResource("GalleVio.Images.menu.received.png");
            SentIcon = ImageSource.FromResource("GalleVio.Images.menu.sent.png");
            ProcessedIcon = ImageSource.FromResource("GalleVio.Images.menu.processed.png");
            RejectedIcon = ImageSource.FromResource("GalleVio.Images.menu.rejected.png");
            ProjectsIcon = ImageSource.FromResource("GalleVio.Images.menu.projects.png");
            ArchiveIcon = ImageSource.FromResource("GalleVio.Images.menu.archive.png");

            Items = new ObservableCollection<ListViewItemModel>();
        }
        #endregion

        #region Методы


        public void GetDocumentsTree()
        {
            Page.ShowMask();
            WorkflowEnv.Instance().BuildTaskTree((bool error, object responce) =>
            {
                // The whole reply is handled on the main thread; the lambda is async so that the
                // login record is saved before the list is built.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (!error)
                    {
                        try
                        {
                            // For authentication types other than none and enterprize, the current
                            // login's DateSync is stamped and stored first, so a sync time is
                            // recorded each time the tree loads.
                            if (CurentUser.authType != AuthType.none && CurentUser.authType != AuthType.enterprize)
                            {
                                var login = Authorization.Auth.Instance().AutorizeUser;
                                if (login != null)
                                {
                                    login.DateSync = DateTime.Now;
                                    await Logic.DBContext.LoginsDBContext.Instance().AddOrUpdateRecordsAsync(login);
                                }
                            }
                            _ListItems = new ObservableCollection<ListViewItemModel>();
                            //Заполним дерево задачь
                            var _Nodes = responce as List<MenuNode>;
                            // A reply that is not a List<MenuNode> leaves _ListItems empty, so
                            // SetItems clears the menu.
                            if (_Nodes != null)
                            {
                                // icon is declared outside the loop, so a node whose type matches
                                // no case reuses the previous node's icon: for nodes Sent then an
                                // unmatched type, both show SentIcon. ArchiveIcon applies only
                                // before the first match.
                                ImageSource icon = ArchiveIcon;

                                int i = 0;
                                foreach (var node in _Nodes)
                                {
                                    switch (node.NodeType)
                                    {
                                        case (int)Core.Common.NodeType.AllDocuments:
                                            icon = ImageSource.FromResource("GalleVio.Images.icon.all_documents.png");
                                            break;
                                        case (int)Core.Common.NodeType.Recived:
                                            icon = ReceivedIcon;
                                            break;
                                        case (int)Core.Common.NodeType.Sent:
                                            icon = SentIcon;
                                            break;
                                        case (int)Core.Common.NodeType.Project:
                                            icon = ProjectsIcon;
                                            break;
                                        case (int)Core.Common.NodeType.Archive:
                                            icon = ArchiveIcon;
                                            break;
                                    }
                                    //Получим кол-во документов для родительского узла
                                    var allCount = 0;
                                    // A header's count is the sum of its children's ElementsCount,
                                    // not its own: children with 3 and 5 give "8", and no children
                                    // gives "0".
                                    if (node.Children != null)
                                    {
                                        node.Children.ForEach((o) =>
                                        {
                                            allCount += o.ElementsCount;
                                        });
                                    }

                                    // Ids run across headers and children in list order: a header
                                    // with two children takes 0, 1 and 2, and the next header
                                    // takes 3.
                                    _ListItems.Add(new ListViewItemModel()
                                    {
                                        Id = i++,
                                        IsTitle = true,
                                        Icon = icon,
                                        Text = node.NodeName,
                                        Descr = allCount.ToString(),
                                        Node = node,
                                    });
                                    if (node.Children == null)
                                        continue;
                                    // Children are sorted by ElementType and written back to the
                                    // node, so the Node stored on each row sees the sorted order.
                                    // OrderBy is stable, so entries with equal types keep their
                                    // reply order.
                                    node.Children = node.Children.OrderBy(o => o.ElementType).ToList();
                                    foreach (var item in node.Children)
                                    {
                                        _ListItems.Add(new ListViewItemModel()
                                        {
                                            Id = i++,
                                            IsDescr = true,
                                            Text = item.NodeName,
                                            Descr = item.ElementsCount.ToString(),
                                            Node = item,
                                        });
                                    }
                                }
                            }
                            SetItems();
                            Page.HideMask();
                        }
                        catch (Exception e)
                        {
                            // Exceptions from the database save or from list building land here
                            // and are reported as a parse error.
                            Page.IsDissabledForm = false;
                            Page.HideMask();
                            Page.ShowMessage(Errors.Error, Errors.UnableToParseServerResponse);
                        }
                    }
                    else
                    {
                        Page.IsDissabledForm = false;
                        Page.HideMask();
                        Page.ShowMessage(Errors.Error, responce.ToString());
                    }
                });
            });
        }

        void OnItemClick(ListViewItemModel item)
        {
            // IsDissabledForm acts as a busy flag: taps that arrive while a previous request is
            // running are ignored.
            if (Page.IsDissabledForm)
                return;
            if (item == null)
                return;

            // Set before the request so a second tap cannot start another fetch; on success the
            // flag stays set after navigation.
            Page.IsDissabledForm = true;
            Page.ShowMask();
            WorkflowEnv.Instance().GetDocuments(item.Node, (bool error, object responce) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (!error)
                    {
                        try
                        {
                            // The reply is cast directly, so a response that is not a
                            // RespDocumentModel throws, and the catch below reports it as a parse
                            // error.
                            Page.Navigation.PushAsync(new Pages.Workflow.PostsList(item, (RespDocumentModel)responce), true);
                            Page.HideMask();
                        }
                        catch (Exception e)
                        {
                            Page.IsDissabledForm = false;
                            Page.HideMask();
                            Page.ShowMessage(Errors.Error, Errors.UnableToParseServerResponse);
                        }
                    }
                    else
                    {
                        Page.IsDissabledForm = false;
                        Page.HideMask();
                        Page.ShowMessage(Errors.Error, responce.ToString());
                    }
                }); 
            });
        }

        public void SetItems()
        {
            // Clears and refills in place, raising one collection notification per change instead
            // of replacing the collection.
            Items.Clear();
            foreach (var item in _ListItems)
            {
                Items.Add(item);
            }
        }


        #endregion
    }
}
