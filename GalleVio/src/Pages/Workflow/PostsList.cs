/*
 * Lists workflow documents in a data grid whose columns come from the response's visible fields.
 * SetView builds typed columns and a matching DataTable once. SetGrid copies each record's visible
 * values into that table, and LoadData refetches the response and calls SetGrid again. Tapping a
 * row finds the one source record it matches, loads that document's detail and pushes a
 * PostDetailPage. The static IsReloadData flag makes the next OnAppearing reload the data. The tap
 * handler is attached in OnAppearing and detached in OnDisappearing.
 */
using System;
using DevExpress.XamarinForms.DataGrid;
using Xamarin.Essentials;
using Xamarin.Forms;

using Components;

using Core;
using static Core.Events;
using GalleVio.Language;
using GalleVio.Models;
using GalleVio.Components;

using Service.Models.Workflow;
using System.Data;
using System.Collections.Generic;
using Logic.Workflow;

using GalleVio.Resources;
using GalleVio.Style;

namespace GalleVio.Pages.Workflow
{
    public class PostsList : ISBaseContentPage
    {
        #region Public Static Fields
        /// <summary>
        /// Static, so one flag is shared by every PostsList instance. When it is true, the next
        /// OnAppearing calls LoadData, and only a successful load sets it back to false.
        /// </summary>
        public static bool IsReloadData = false;
        #endregion

        #region Private Fields
        ISSearchBar searchBar;
        ISGridControl grid;
        /// <summary>
        /// Current response. Its VisibleFields fix column order, and its ResultFields map field
        /// aliases to positions inside each record. It must be non-null at construction, because
        /// SetView reads VisibleFields.
        /// </summary>
        RespDocumentModel Resp;
        ListViewItemModel Item;
        /// <summary>
        /// Its columns follow VisibleFields by position. Row arrays and the tap lookup rely on that
        /// same order.
        /// </summary>
        DataTable DocumentsTable;
        #endregion

        #region Constructors
        public PostsList(ListViewItemModel item, RespDocumentModel resp) : base()
        {
            Item = item;
            Resp = resp;

            PageTitle = AppResources.Menu;
            SetView();
        }
        #endregion

        #region Private Methods
        void SetView()
        {
            searchBar = new ISSearchBar();
            grid = new ISGridControl();

            DocumentsTable = new DataTable();
            // One DataColumn slot per visible field, filled by position. A field type other than
            // the four handled gets an untyped slot and adds no grid column.
            DataColumn[] columns = new DataColumn[Resp.VisibleFields.Count];

            int i = 0;
            foreach (ResultField rf in Resp.VisibleFields)
            {
                // Matches the type text exactly. "date" and "datetime" both become a DateColumn
                // with a DateTime table column. Example: fields [string Num, date Dt, bool Flag]
                // give two grid columns and three table columns: Num string, Dt DateTime and Flag
                // object.
                switch (rf.Type)
                {
                    case ("string"):
                        TextColumn c1 = new TextColumn()
                        {
                            FieldName = rf.AliasName,
                            Caption = rf.Name,
                            HeaderContentTemplate = new global::Components.ISDataTemplate(rf.Name),
                        };
                        grid.Columns.Add(c1);
                        columns[i] = new DataColumn(rf.AliasName, typeof(string));
                        break;
                    case ("int"):
                        NumberColumn c2 = new NumberColumn()
                        {
                            FieldName = rf.AliasName,
                            Caption = rf.Name,
                            HeaderContentTemplate = new global::Components.ISDataTemplate(rf.Name),
                        };
                        grid.Columns.Add(c2);
                        columns[i] = new DataColumn(rf.AliasName, typeof(int));
                        break;
                    case ("date"):
                        DateColumn c3 = new DateColumn()
                        {
                            FieldName = rf.AliasName,
                            Caption = rf.Name,
                            HeaderContentTemplate = new global::Components.ISDataTemplate(rf.Name),
                        };
                        grid.Columns.Add(c3);
                        columns[i] = new DataColumn(rf.AliasName, typeof(DateTime));
                        break;
                    case ("datetime"):
                        DateColumn c4 = new DateColumn()
                        {
                            FieldName = rf.AliasName,
                            Caption = rf.Name,
                            HeaderContentTemplate = new global::Components.ISDataTemplate(rf.Name),
                        };
                        grid.Columns.Add(c4);
                        columns[i] = new DataColumn(rf.AliasName, typeof(DateTime));
                        break;
                    default:
                        columns[i] = new DataColumn(rf.AliasName, typeof(object));
                        break;
                }
                i++;
            }

            // The columns must be in place before SetGrid, which adds rows as arrays matched to
            // these columns by position. Two fields with the same AliasName make AddRange throw a
            // DuplicateNameException.
            DocumentsTable.Columns.AddRange(columns);
            SetGrid();

            StackLayout parentStack = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            parentStack.Children.Add(grid);
            PageContent = parentStack;
        }

        void SetGrid()
        {
            // A missing response leaves the grid's earlier source and rows unchanged; an empty one
            // clears the rows.
            if (Resp != null)
            {
                // Clears the rows before refilling, so a reload replaces the rows instead of
                // appending to them.
                DocumentsTable.Rows.Clear();

                foreach (List<object> posts in Resp.Records)
                {
                    // Each record carries every result field, and rf.Index picks out the visible
                    // ones. Example: visible indexes [3, 0] turn the record [a, b, c, d] into the
                    // row [d, a]. A value that cannot convert to its column's type makes Rows.Add
                    // throw.
                    var postData = new object[Resp.VisibleFields.Count];
                    int i = 0;

                    foreach(ResultField rf in Resp.VisibleFields)
					{
                        postData[i] = posts[rf.Index];
                        i++;
					}

                    DocumentsTable.Rows.Add(postData);
                }
                // The source is assigned only after the table is filled.
                grid.ItemsSource = DocumentsTable;
            }
        }

        void _Grid_RowTap(object sender, DataGridGestureEventArgs e)
        {
            // Scans all records and collects those whose value at index equals value.
            // Equals(object, object) compares boxed numbers by value.
            List<List<object>> GetResultList(int index, object value)
            {
                var results = new List<List<object>>();

                foreach (List<object> data in Resp.Records)
                    if (Equals(data[index], value))
                        results.Add(data);

                return results;
            }

            try
            {
                // Taps on anything other than a data row, such as a header, are ignored.
                if (e.Element != DataGridElement.Row)
                    return;

                var results = new List<List<object>>();
                if (e.Item != null)
                    if (e.Item is DataRow)
                    {
                        DataRow rowData = e.Item as DataRow;
                        // Tries each visible column in turn and maps its position to a record
                        // index through the alias lookup. It stops at the first column whose value
                        // occurs in exactly one record. Example: in the tapped row ["15", date],
                        // if "15" occurs in two records, the date column decides. If no column is
                        // unique, results stays empty and the tap does nothing.
                        if (rowData.ItemArray != null && rowData.ItemArray.Length > 0)
                            for (int i = 0; i < rowData.ItemArray.Length; i++)
                            {
                                var reslt = GetResultList(Resp.ResultFields.Find(o => o.AliasName == Resp.VisibleFields[i].AliasName).Index, rowData.ItemArray[i]);
                                if (reslt != null && reslt.Count == 1)
                                {
                                    results = reslt;
                                    break;
                                }
                            }
                    }
                if (results.Count == 0)
                    return;

                // The record id comes from the DocFlw_Rcd result field, which may be absent from
                // VisibleFields but must be present in ResultFields. The id is converted with
                // Convert.ToInt64.
                var recordIndex = Resp.ResultFields.Find(o => o.AliasName == "DocFlw_Rcd").Index;

                // On every callback path the mask is hidden on the main thread.
                ShowMask();
                WorkflowEnv.Instance().GetDocumentDetail(Convert.ToInt64(results[0][recordIndex]), (error, responce) =>
                {
                    if (!error)
                    {
                        string msgDescription;
                        try
                        {
                            // The callback may run off the UI thread, so navigation and messages
                            // are queued with BeginInvokeOnMainThread. The try covers only that
                            // queuing, and the return skips the catch code.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // A null response shows a warning that no saved data exists
                                // instead of navigating.
                                if (responce != null)
                                    await Navigation.PushAsync(new PostDetailPage(responce as DocumentModel)); // - документ
                                else
                                    ShowMessage(Errors.Warning, Lang.Text("Збережені дані відсутні", "Сохраненные данные отсутствуют"), null);

                                IsDissabledForm = true;

                                HideMask();
                            });
                            return;
                        }
                        catch (Exception)
                        {
                            IsDissabledForm = false;
                            msgDescription = Errors.UnableToParseServerResponse;
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                HideMask();
                                ShowMessage(Errors.Error, msgDescription, null);
                            });
                        }
                    }
                    else
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            IsDissabledForm = false;
                            ShowMessage(Errors.Error, responce.ToString(), null);

                            HideMask();
                        });
                });
            }
            catch (Exception e1) { Logger.LogException(e1.Message, e1); }
        }

        /// <summary>
        /// Fetches documents for Item.Node and, on the UI thread, replaces Resp and refills the
        /// rows. The columns are not rebuilt, so the new response's visible fields must line up
        /// with the columns made at construction. If the response is not a RespDocumentModel, Resp
        /// becomes null and SetGrid leaves the old rows in place.
        /// </summary>
        public void LoadData()
        {
            ShowMask();

            WorkflowEnv.Instance().GetDocuments(Item.Node, (error, responce) => Device.BeginInvokeOnMainThread(() =>
            {

                if (!error)
                {
                    try
                    {
                        Resp = responce as RespDocumentModel;

                        IsReloadData = false;

                        SetGrid();

                        HideMask();
                    }
                    catch (Exception)
                    {
                        IsDissabledForm = false;

                        HideMask();
                        ShowMessage(Errors.Error, Errors.UnableToParseServerResponse, null);
                    }
                }
                else
                {
                    IsDissabledForm = false;
                    HideMask();
                    ShowMessage(Errors.Error, responce.ToString(), null);
                }
            }));
        }
        #endregion

        #region Override Methods
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Pairs with the removal in OnDisappearing, so a hidden page receives no taps and each
            // appearance adds only one subscription.
            if (grid != null)
                grid.Tap += _Grid_RowTap;

            if (IsReloadData)
                LoadData();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (grid != null)
                grid.Tap -= _Grid_RowTap;
        }
        #endregion

        #region Grid Data
        class PostData
        {
            public object Item { get; set; }
            public string Number { get; set; }
            public DateTime Date { get; set; }
            public string Name { get; set; }
            public string Status { get; set; }
        }
        #endregion
    }
}
