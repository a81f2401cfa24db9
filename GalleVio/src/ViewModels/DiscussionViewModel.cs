/*
 * Loads the discussion messages of the page's document and turns their reply tree into the flat
 * observable Items list. It also handles answer, edit, delete and new-comment actions through
 * WorkflowEnv. The constructor requests the messages. On the main thread it caches the raw
 * MessageDiscuss objects in _requestList and builds Items depth-first, starting from the messages
 * whose ParrentCommentId is 0. The tap commands set the IsEdit/IsAnswer flags and CurrentAnswer,
 * then hand over to the view. The view later calls AddAnswer with the typed text, and AddAnswer
 * picks an edit, a reply or a plain comment from those flags. Each successful change to Items ends
 * with SetIterator, so every row's Iterator matches its index.
 */
#region Using directives

using Core;
using Service.Models.Workflow;
using GalleVio.Models;
using GalleVio.Pages.Workflow;
using GalleVio.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json;
using Xamarin.Forms;
using Logic.Workflow;
using System.Text.RegularExpressions;
#endregion

namespace GalleVio.ViewModels
{
    public class DiscussionViewModel : BaseViewModel
    {
        #region Properties
        /// <summary>
        /// Row that the next AddAnswer call works on. It is the row last tapped for answer, edit or
        /// delete, or the fresh model built after a reply or comment is added. AddAnswer creates an
        /// empty model when it is still null.
        /// </summary>
        public DiscussionModel CurrentAnswer { get; set; }
        public ObservableCollection<DiscussionModel> Items { get; }
        /// <summary>
        /// IsEdit and IsAnswer are written by the tap handlers and read by AddAnswer. After any
        /// handler at most one of them is true. Both false means a new top-level comment. AddAnswer
        /// itself does not reset them.
        /// </summary>
        public bool IsEdit = false;
        public bool IsAnswer = false;
        /// <summary>
        /// Bound commands, one per row action; each receives the row's DiscussionModel as its
        /// parameter.
        /// </summary>
        public Command<DiscussionModel> AnswerTapped { get; }
        public Command<DiscussionModel> EditTapped { get; }
        public Command<DiscussionModel> DeleteTapped { get; }

        /// <summary>
        /// Server objects as received, looked up by Id when a row is edited or deleted, so the
        /// request sends the cached MessageDiscuss and not the view model. It stays null if the
        /// load does not return a list, until AddAnswer adds its first message.
        /// </summary>
        private List<MessageDiscuss> _requestList;

        private string _EmptyMessage;
        public string EmptyMessage
        {
            get { return _EmptyMessage; }
            set { SetProperty(ref _EmptyMessage, value); }
        }

        private string _mainTitle;
        public string MainTitle
        {
            get { return _mainTitle; }
            set { SetProperty(ref _mainTitle, value); }
        }
        #endregion

        /// <summary>
        /// The page supplies the document (Rcd and DocumentCode), the mask and the dialogs. The
        /// view shows and closes the input used for answers and edits.
        /// </summary>
        GalleVio.Pages.Workflow.PostDetailPage Page;
        GalleVio.Views.DiscussionView View;
        public DiscussionViewModel(PostDetailPage page, DiscussionView view)
        {
            Page = page;
            View = view;
            // Each text is passed to Core.Lang.Text in a Ukrainian and a Russian form.
            MainTitle = Core.Lang.Text("Обговорення", "Обсуждение");
            EmptyMessage = Core.Lang.Text("Повідомлення відсутні", "Сообщение отсутствуют");
            AnswerTapped = new Command<DiscussionModel>(OnAnswerTapped);
            EditTapped = new Command<DiscussionModel>(OnEditTapped);
            DeleteTapped = new Command<DiscussionModel>(OnDeleteTapped);
            Items = new ObservableCollection<DiscussionModel>();            

            // Work on Items is posted to the main thread with Device.BeginInvokeOnMainThread,
            // since changes to a bound ObservableCollection must happen on the UI thread.
            WorkflowEnv.Instance().GetMessagesForDiscuss(Page.DocumentModel.Rcd, Page.DocumentModel.DocumentCode, (error, responce) =>
            {
                if (!error)
                {
                    try
                    {
                        Device.BeginInvokeOnMainThread(() => {

                            // A response of any other type leaves _requestList null and Items
                            // empty, so only the empty message is shown.
                            _requestList = responce as List<MessageDiscuss>;

                            if (_requestList != null)
                            {
                                // Grouping by ParrentCommentId makes each group hold the direct
                                // replies of one message, and group 0 holds the top-level
                                // comments. For example, messages 1 (parent 0), 2 (parent 1) and 3
                                // (parent 0) give groups 0:{1,3} and 1:{2}.
                                var groupList = _requestList
                                        .GroupBy(answers => answers.ParrentCommentId)
                                        .Select(msgList => new GroupMessages { Key = msgList.Key, List = msgList.ToList() })
                                        .ToList();
                                // With no top-level message nothing is added to Items, even when
                                // replies exist.
                                if (groupList != null && groupList.Find(f => f.Key == 0) != null)
                                    BuildListForParrentKey(0, groupList);

                                // Iterator numbers each row by its position in Items.
                                SetIterator();
                            }
                        });
                    }
                    catch (Exception e)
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
                    // On a failed request the response object is shown to the user through its
                    // ToString text, and the page form is enabled again.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Page.IsDissabledForm = false;
                        Page.ShowMessage(Core.Errors.Error,
                            responce.ToString());
                    });
                }
            });

        }

        /// <summary>
        /// Removes tags with a lazy match, so each tag ends at its first '&gt;'. The entity
        /// &amp;nbsp; is dropped instead of being turned into a space. For example,
        /// "&lt;b&gt;Hi&lt;/b&gt;&amp;nbsp;there" becomes "Hithere". Other entities are left as
        /// they are.
        /// </summary>
        public static string StripHTML(string input)
        {
            return Regex.Replace(input, "<.*?>", String.Empty).Replace("&nbsp;", String.Empty);
        }

        /// <summary>
        /// Appends the messages under parrentID to Items depth-first. Each message is added, then
        /// its own replies recursively, before its next sibling. So a reply sits below its parent
        /// and above the parent's next sibling. With groups 0:{1,3} and 1:{2} the rows come out 1,
        /// 2, 3. Order inside a group follows _requestList. An exception is logged and ends only
        /// the call it occurs in, so rows added before it stay and an outer call goes on with its
        /// next sibling.
        /// </summary>
        private void BuildListForParrentKey(long parrentID, List<GroupMessages> groupMessage)
        {
            try
            {
                var list = groupMessage.Find(f => f.Key == parrentID).List;

                if (list != null)
                {
                    foreach (var item in list)
                    {
                        // IsAnswer marks every row that has a parent. This method always uses the
                        // bundled placeholder photo. Iterator is filled afterwards by SetIterator.
                        Items.Add(new DiscussionModel
                        {
                            Id = item.Id,
                            FIO = item.UserName,
                            Message = StripHTML(item.CommentText),
                            Date = item.CommentDataTime.ToString("dd.MM.yyyy HH:mm"),
                            IsAnswer = item.ParrentCommentId != 0,
                            Photo = ImageSource.FromResource("GalleVio.Images.user_photo.png")
                        });

                        // Recursion happens only when a group keyed by this message's Id exists,
                        // so the called method's Find gets a match.
                        if (groupMessage.Find(f => f.Key == item.Id) != null)
                            BuildListForParrentKey(item.Id, groupMessage);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Write(LogLevel.ERROR, e.Message);
            }
        }

        /// <summary>
        /// Rewrites Iterator with each row's current index. For example, after row 2 of 5 is
        /// removed, the old rows 3 and 4 become 2 and 3. Insert and Remove shift later rows, so
        /// this runs after each of them.
        /// </summary>
        private void SetIterator()
        {
            for (var i = 0; i < Items.Count; i++)
            {
                Items[i].Iterator = i;
            }
        }

        /// <summary>
        /// Makes the tapped row the reply target for AddAnswer and sets IsAnswer on that row's
        /// model. The view then opens the answer input for it. AddAnswer inserts the reply directly
        /// under this row.
        /// </summary>
        public void OnAnswerTapped(DiscussionModel item)
        {
            IsEdit = false;
            IsAnswer = true;

            CurrentAnswer = item;
            CurrentAnswer.IsAnswer = true;
            View.AddAnswer(item);
        }

        /// <summary>
        /// Keeps the tapped row as CurrentAnswer. AddAnswer then finds its server object by Id and
        /// writes the server's echo back into this same row.
        /// </summary>
        public void OnEditTapped(DiscussionModel item)
        {
            IsAnswer = false;
            IsEdit = true;

            CurrentAnswer = item;
            View.OnEdit(item);
        }

        /// <summary>
        /// Finds the server object for the tapped row by Id and asks for confirmation. The delete
        /// is sent only on Yes. The row leaves Items only after the server reports success. When no
        /// cached object has that Id, an error dialog appears and nothing is sent.
        /// </summary>
        public void OnDeleteTapped(DiscussionModel item)
        {
            IsAnswer = false;
            IsEdit = false;

            CurrentAnswer = item;

            var deleteMsg = _requestList.Find(f => f.Id == CurrentAnswer.Id);

            if (deleteMsg != null)
            {
                // The Yes/No dialog gives the question in Ukrainian and Russian; any answer other
                // than Yes does nothing.
                Page.ShowMessageYesNo(Errors.Warning, Lang.Text(
                        "Ви дійсно бажаєте видалити запис?",
                        "Вы действительно хотите удалить запись?"), (result, value) =>
                        {
                            if (result == DialogResultType.Yes)
                            {
                                // The mask stays up until one of the callback branches below hides
                                // it.
                                Page.ShowMask();

                                WorkflowEnv.Instance()
                                .DeleteMessagesForDiscuss(
                                        Page.DocumentModel.Rcd,
                                        deleteMsg,
                                        (error, responce) =>
                                        {
                                            if (!error)
                                            {
                                                try
                                                {
                                                    Device.BeginInvokeOnMainThread(() =>
                                                    {

                                                        // Removes the tapped row by reference. Then
                                                        // View.CloseMessage is called in event-handler form,
                                                        // with a null sender and empty EventArgs, before the
                                                        // mask is hidden and the rows are renumbered.
                                                        Items.Remove(item);

                                                        View.CloseMessage(null, new EventArgs());

                                                        Page.HideMask();

                                                        SetIterator();
                                                    });
                                                }
                                                catch (Exception)
                                                {
                                                    Device.BeginInvokeOnMainThread(() =>
                                                    {
                                                        Page.IsDissabledForm = false;
                                                        var msg = Errors.UnableToParseServerResponse;

                                                        Page.HideMask();

                                                        Page.ShowMessage(
                                                            Errors.Error,
                                                            msg);
                                                    });

                                                }

                                            }
                                            else//not success
                                            {
                                                Device.BeginInvokeOnMainThread(() =>
                                                {
                                                    Page.HideMask();

                                                    Page.IsDissabledForm = false;
                                                    Page.ShowMessage(Errors.Error,
                                                        responce.ToString());
                                                });
                                            }
                                        });
                            }
                        });              

                // Returning here keeps the error below for the case where no cached message
                // matched.
                return;
            }


            Page.IsDissabledForm = false;
            Page.ShowMessage(Errors.Error, "Message for delete is null");


        }

        /// <summary>
        /// Sends msg according to the flags set by the last tap. When IsEdit is set it updates the
        /// existing message; otherwise IsAnswer posts a reply under CurrentAnswer, and with neither
        /// set it posts a new top-level comment. Each path shows the mask and hides it in its
        /// callback branches. The signed-in user from Authorization.Auth provides the name,
        /// AuthorId and photo. Without a user, UserName and AuthorId are not set and the
        /// placeholder photo is used.
        /// </summary>
        public void AddAnswer(string msg)
        {
            // Gives the code below a model to read even when no row was tapped before.
            if (CurrentAnswer == null)
                CurrentAnswer = new DiscussionModel();

            var userFind = Authorization.Auth.Instance().AutorizeUser;

            //редактируем
            if (IsEdit)
            {
                var editMsg = _requestList.Find(f => f.Id == CurrentAnswer.Id);

                // Without the cached server object there is nothing to send, so the edit stops
                // with an error.
                if (editMsg == null)
                {
                    Page.HideMask();
                    Page.ShowMessage(Errors.Error, "edit message is null");
                    return;
                }

                // Changes the cached server object before the request; a failed update puts the
                // old text and time back.
                var oldText = editMsg.CommentText;
                var oldTime = editMsg.CommentDataTime;
                editMsg.CommentDataTime = DateTime.Now;
                editMsg.CommentText = msg;

                Page.ShowMask();

                //отправляем запрос для обновления
                WorkflowEnv.Instance()
                    .UpdateMessagesForDiscuss(
                            Page.DocumentModel.Rcd,
                            editMsg,
                            (error, responce) =>
                            {
                                if (!error)
                                {
                                    try
                                    {
                                        Device.BeginInvokeOnMainThread(() =>
                                        {

                                            // On success the row is refreshed from the server's
                                            // echo instead of from msg, so it shows the text and
                                            // time the server returned. The user's photo bytes
                                            // replace the photo when there are any.
                                            if (responce is MessageDiscuss responceMsg)
                                            {
                                                if (userFind != null && userFind.Photo != null && userFind.Photo.Length > 0)
                                                    CurrentAnswer.Photo = ImageSource.FromStream(() => new System.IO.MemoryStream(userFind.Photo));
                                                else
                                                    CurrentAnswer.Photo = ImageSource.FromResource("GalleVio.Images.user_photo.png");

                                                CurrentAnswer.FIO = responceMsg.UserName;
                                                CurrentAnswer.Date = responceMsg.CommentDataTime.ToString("dd.MM.yyyy, HH:mm");

                                                CurrentAnswer.Message = responceMsg.CommentText;
                                                Page.HideMask();
                                            }
                                            else
                                                Device.BeginInvokeOnMainThread(() =>
                                                {
                                                    Page.HideMask();
                                                    Page.ShowMessage(Errors.Error, "responce is null");
                                                });

                                        });
                                    }
                                    catch (Exception)
                                    {
                                        Page.IsDissabledForm = false;
                                        var errorMsg = Errors.UnableToParseServerResponse;
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            Page.HideMask();
                                            Page.ShowMessage(
                                                Errors.Error,
                                                errorMsg);
                                        });

                                    }

                                }
                                else//not success
                                {
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        editMsg.CommentText = oldText;
                                        editMsg.CommentDataTime = oldTime;
                                        Page.HideMask();
                                        Page.IsDissabledForm = false;
                                        Page.ShowMessage(Errors.Error,
                                            responce.ToString());
                                    });
                                }
                            });

                return;
            }

            //ответ
            if (IsAnswer)
            {
                // Captured before the request: the slot right under the parent, which the reply
                // takes.
                var iterator = Items.IndexOf(CurrentAnswer) + 1;

                // The reply is linked to its parent through ParrentCommentId and ParentUserName,
                // both taken from CurrentAnswer. If CurrentAnswer is not in Items, IndexOf gives
                // -1 and the reply is inserted at row 0.
                var answers = new MessageDiscuss()
                {
                    CommentDataTime = DateTime.Now,
                    CommentText = msg,
                    TypeDocumentId = Page.DocumentModel.DocumentCode,
                    DocumentId = Page.DocumentModel.Rcd,

                    ParrentCommentId = CurrentAnswer.Id,
                    ParentUserName = CurrentAnswer.FIO,
                };
                if (userFind != null)
                {
                    answers.UserName = userFind.Fio;
                    answers.AuthorId = userFind.Rcd;
                }

                Page.ShowMask();

                //отправляем запрос для добавления 
                WorkflowEnv.Instance()
                    .AddMessagesForDiscuss(
                            Page.DocumentModel.Rcd,
                            answers,
                            (error, responce) =>
                            {
                                if (!error)
                                {
                                    try
                                    {
                                        Device.BeginInvokeOnMainThread(() =>
                                        {

                                            // The new row is built only from the echo and marked
                                            // IsAnswer. A response of another type leaves Items
                                            // unchanged and shows an error.
                                            if (responce is MessageDiscuss responceAnswer)
                                            {
                                                CurrentAnswer = new DiscussionModel();//чтобы в еще один раз не присывалась инфа
                                                CurrentAnswer.IsAnswer = true;
                                                CurrentAnswer.Id = responceAnswer.Id;
                                                CurrentAnswer.FIO = responceAnswer.UserName;
                                                CurrentAnswer.Date = responceAnswer.CommentDataTime.ToString("dd.MM.yyyy, HH:mm");
                                                CurrentAnswer.Message = responceAnswer.CommentText;

                                                if (userFind != null && userFind.Photo != null && userFind.Photo.Length > 0)
                                                    CurrentAnswer.Photo = ImageSource.FromStream(() => new System.IO.MemoryStream(userFind.Photo));
                                                else
                                                    CurrentAnswer.Photo = ImageSource.FromResource("GalleVio.Images.user_photo.png");

                                                // The reply goes right under its parent, e.g.
                                                // parent at 3 gives row 4.
                                                Items.Insert(iterator, CurrentAnswer);
                                                // _requestList can still be null when the initial
                                                // load returned no list. It is created here so the
                                                // echo can be cached for later edit and delete by
                                                // Id.
                                                if (_requestList == null)
                                                    _requestList = new List<MessageDiscuss>();

                                                _requestList.Add(responceAnswer);

                                                // In demo mode the echo carries no Id, so the new row
                                                // and its request get the highest cached Id plus one,
                                                // e.g. ids {5, 9, 12} give 13; deleted rows stay
                                                // cached, so their ids are not given again.
                                                if (Core.Common.CurentUser.authType == Core.Common.AuthType.Demo)
                                                {
                                                    CurrentAnswer.Id = _requestList != null && _requestList.Count > 0
                                                            ? _requestList.Max(o => o.Id) + 1
                                                            : 1;
                                                    responceAnswer.Id = CurrentAnswer.Id;
                                                }

                                                Page.HideMask();

                                                // Renumbers after the insert, so every row below the
                                                // reply moves down by one.
                                                SetIterator();
                                            }
                                            else
                                                Device.BeginInvokeOnMainThread(() =>
                                                {
                                                    Page.HideMask();
                                                    Page.ShowMessage(Errors.Error, "responce is null");
                                                });

                                        });
                                    }
                                    catch (Exception)
                                    {
                                        Page.IsDissabledForm = false;
                                        var errorMsg = Errors.UnableToParseServerResponse;
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            Page.HideMask();
                                            Page.ShowMessage(
                                                Errors.Error,
                                                errorMsg);
                                        });

                                    }

                                }
                                else//not success
                                {
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        Page.HideMask();
                                        Page.IsDissabledForm = false;
                                        Page.ShowMessage(Errors.Error,
                                            responce.ToString());
                                    });
                                }
                            });

                return;
            }

            //обычный коментарий
            var commentRq = new MessageDiscuss()
            {
                CommentDataTime = DateTime.Now,
                CommentText = msg,
                TypeDocumentId = Page.DocumentModel.DocumentCode,
                DocumentId = Page.DocumentModel.Rcd,
            };

            // Unlike the reply request, this one leaves ParrentCommentId and ParentUserName unset.
            if (userFind != null)
            {
                commentRq.UserName = userFind.Fio;
                commentRq.AuthorId = userFind.Rcd;
            }

            Page.ShowMask();

            //отправляем запрос для добавления 
            WorkflowEnv.Instance()
                .AddMessagesForDiscuss(
                        Page.DocumentModel.Rcd,
                        commentRq,
                        (error, responce) =>
                        {
                            if (!error)
                            {
                                try
                                {
                                    Device.BeginInvokeOnMainThread(() =>
                                    {

                                        if (responce is MessageDiscuss responceComment)
                                        {
                                            // A fresh model, so the row last tapped is not
                                            // overwritten by the new comment.
                                            CurrentAnswer = new DiscussionModel();
                                            // The Id and text come from the echo, so a later edit
                                            // or delete of this row finds its cached object by
                                            // that Id.
                                            CurrentAnswer.Id = responceComment.Id;
                                            CurrentAnswer.FIO = responceComment.UserName;
                                            CurrentAnswer.Date = responceComment.CommentDataTime.ToString("dd.MM.yyyy, HH:mm");
                                            CurrentAnswer.Message = responceComment.CommentText;

                                            if (userFind != null && userFind.Photo != null && userFind.Photo.Length > 0)
                                                CurrentAnswer.Photo = ImageSource.FromStream(() => new System.IO.MemoryStream(userFind.Photo));
                                            else
                                                CurrentAnswer.Photo = ImageSource.FromResource("GalleVio.Images.user_photo.png");

                                            // The fresh model keeps the Iterator default of -1,
                                            // so the row is appended.
                                            if (CurrentAnswer.Iterator < 0)
                                                Items.Add(CurrentAnswer);

                                            if (_requestList == null)
                                                _requestList = new List<MessageDiscuss>();

                                            _requestList.Add(responceComment);

                                            // Same demo-mode Id rule as for replies: the highest
                                            // cached Id plus one goes to both the row and its
                                            // cached request.
                                            if (Core.Common.CurentUser.authType == Core.Common.AuthType.Demo)
                                            {
                                                CurrentAnswer.Id = _requestList != null && _requestList.Count > 0
                                                        ? _requestList.Max(o => o.Id) + 1
                                                        : 1;
                                                responceComment.Id = CurrentAnswer.Id;
                                            }

                                            Page.HideMask();
                                            // The appended row takes the last index here; the
                                            // earlier rows keep theirs.
                                            SetIterator();
                                        }
                                        else
                                            Device.BeginInvokeOnMainThread(() =>
                                            {
                                                Page.HideMask();
                                                Page.ShowMessage(Errors.Error, "responce is null");
                                            });

                                    });
                                }
                                catch (Exception)
                                {
                                    Page.IsDissabledForm = false;
                                    var errorMsg = Errors.UnableToParseServerResponse;
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        Page.HideMask();
                                        Page.ShowMessage(
                                            Errors.Error,
                                            errorMsg);
                                    });

                                }

                            }
                            else//not success
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    Page.HideMask();
                                    Page.IsDissabledForm = false;
                                    Page.ShowMessage(Errors.Error,
                                        responce.ToString());
                                });
                            }
                        });

        }

        /// <summary>
        /// One group from GroupBy. Key is the shared ParrentCommentId and List holds the messages
        /// with that parent, in their order in _requestList.
        /// </summary>
        private class GroupMessages
        {
            public long Key { get; set; }
            public List<MessageDiscuss> List { get; set; }
            //= Group items  
        }
    }

}
