/*
 * Serves every document-workflow request of the app from one shared object. For each call it picks
 * bundled demo data, the on-device store or a server command, depending on the signed-in account's
 * authType. Most online reads parse the server's ApiResponce body into a model, save it through
 * StoreItemDBContext.AddOrUpdateRecordsAsync, and report to the caller from inside that save's
 * callback. Offline reads fetch StoreItem records of one StoreType and parse them back, so they
 * can return only what an earlier online or demo call saved. The update, add and delete discussion
 * calls read, change and rewrite the thread that GetMessagesForDiscuss cached under the same
 * DocFlw_Rcd.
 */
using Core.Common;
using Core.ServerIO;
using Logic;
using Logic.DBContext;
using Service.Models.Workflow;
using Service;
using System;
using System.Collections.Generic;
using System.Linq;
using static Core.Events;
using Service.Models.Profile;
using Core;
using Xamarin.Forms;
using Service.Models;
using static Core.ServerIO.ServerExchange;
using Service.Demo;
using System.Net.WebSockets;

namespace Logic.Workflow
{
    /// <summary>
    /// Entry point for all document-workflow calls. Each method branches on CurentUser.authType
    /// into Demo (bundled data), Offline (cached data only) or online (server request plus cache
    /// write). Each reports through a ModifyObjDelegate as (isError, payload), where the payload is
    /// the data on success and a message string on failure.
    /// </summary>
    public class WorkflowEnv
    {
        #region Singleton
        /// <summary>
        /// One instance is shared by the whole app, created lazily by Instance(). The check is not
        /// locked, so two threads calling Instance() at the same moment could each create an
        /// instance.
        /// </summary>
        static WorkflowEnv _Instance;
        /// <summary>
        /// Each method below gets its data through DemoWorkflow.Instance(),
        /// StoreItemDBContext.Instance() and CurentUser, and _Instance is the only field this class
        /// declares. Calls therefore share no state held in this object, and two instances created
        /// by the race described above would behave the same way.
        /// </summary>
        public static WorkflowEnv Instance()
        {
            // Nothing in this class sets _Instance back to null. Once the first call has stored an
            // object, every later call returns that same object for the life of the process.
            if (_Instance == null)
            {
                _Instance = new WorkflowEnv();
            }

            return _Instance;
        }
        #endregion

        /// <summary>
        /// Loads the task/menu tree. Demo mode reads the bundled demo tree, Local mode reads the
        /// last cached tree, and any other mode asks the server. Every path reports through success
        /// as (isError, payload).
        /// </summary>
        public void BuildTaskTree(ModifyObjDelegate success)
        {
            // This catch sees failures only while the mode is checked, the parameters are built or
            // DoCmd is called. BeginInvokeOnMainThread takes an Action, so the async lambdas
            // queued below run as async void, and an exception inside them never returns to this
            // block. That is why the Offline lambda wraps its own parsing in a try/catch.
            try
            {
                // The Demo and Local branches return before the server request is built, so no
                // network call happens for those account types.
                if (CurentUser.authType == AuthType.Demo)
                {
                    // The demo and cache work is queued to the main thread, so the method returns
                    // before the callback fires. Callers must not expect a result on return.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The demo reply is handled like a server envelope. Its data member goes
                        // through the same JSON.Deserialize<List<MenuNode>> call the online branch
                        // uses, so demo and server trees share one format and one model type.
                        var response = DemoWorkflow.Instance().GetMenuTree();
                        List<MenuNode> respDocument = Core.Common.JSON.Deserialize<List<MenuNode>>(response.data);
                        // The tree is wrapped with idData 1 so that each save overwrites one fixed
                        // store record rather than piling up copies.
                        MenuNodeModel menuTree = new MenuNodeModel() { Children = respDocument, idData = 1 };
                        // The demo data is written to the cache as well, so switching to Local
                        // afterwards returns it.
                        await DBContext.StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(menuTree.Item, (bool ItemError) =>
                        {
                            // AddOrUpdateRecordsAsync reports its outcome through this bool
                            // callback rather than a return value, so success is raised from
                            // inside it. A true ItemError means only the cache write failed, yet
                            // the tree already read from the demo data is not handed back in that
                            // case.
                            if (!ItemError)
                            {
                                // On success the callback gets the bare node list, not the
                                // MenuNodeModel wrapper. Local mode likewise passes Children, so
                                // both paths hand back the same shape.
                                success?.Invoke(false, respDocument);
                            }
                            else
                            {
                                success?.Invoke(true, "GetStructUnits error");
                            }
                        });
                        return;
                    });
                    return;
                }

                // Demo and Offline are tested one after the other. Any other authType value,
                // including values this method never names, goes on to the server request further
                // down.
                if (CurentUser.authType == AuthType.Offline)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Local mode serves the last cached tree only. It does not go to the
                        // network, so data is as fresh as the last online load.
                        await DBContext.StoreItemDBContext.Instance().GetStoreDataAsync(StoreType.MenuTreeWorkflow, (bool error, object data) =>
                            {
                                if (!error)
                                {
                                    List<StoreItem> myList = data as List<StoreItem>;
                                    if (myList != null && myList.Count > 0)
                                    {
                                        // This try covers only the parse of the cached record. A
                                        // record whose data is not valid MenuNodeModel JSON ends
                                        // in the catch below instead of escaping into the store's
                                        // callback machinery.
                                        try
                                        {
                                            // Only the first cached record is used. The tree is
                                            // stored as one record, per the fixed idData above.
                                            StoreItem res = myList.FirstOrDefault();
                                            // res.data is parsed as the MenuNodeModel wrapper, the
                                            // type that both the demo and online branches build
                                            // before saving. It is not parsed as the bare node
                                            // list those branches hand back to the caller.
                                            MenuNodeModel mNodeModel = Core.Common.JSON.Deserialize<MenuNodeModel>(res.data);
                                            // idData is reset from StoreItemId so a later save
                                            // from this model targets the record it was read from.
                                            mNodeModel.idData = res.StoreItemId;
                                            // error is false on this path because the enclosing if
                                            // already checked it, so passing it through reports
                                            // success. The payload is mNodeModel.Children, which
                                            // keeps the list shape the other two branches return.
                                            success?.Invoke(error, mNodeModel.Children);
                                        }
                                        catch (Exception ex)
                                        {
                                            // A cached record that cannot be parsed is logged and
                                            // reported with isError true and the exception's own
                                            // text as payload. The outer catch sends
                                            // Errors.DataProcessingError instead, so only this
                                            // catch lets the raw message reach the caller. success
                                            // must not be null here, because Invoke is called
                                            // without the null-conditional operator.
                                            string srrorMessage = ex.Message;
                                            Core.Logger.LogException(srrorMessage, ex);
                                            success.Invoke(true, srrorMessage);
                                        }
                                    }
                                    else
                                    {
                                        // An empty or non-list cache result is reported as success
                                        // with null data. Callers must treat null as "nothing
                                        // cached", not as a failure.
                                        success?.Invoke(error, null);
                                    }
                                    return;
                                }
                                else
                                {
                                    // A failed store read is reported with isError true but a null
                                    // payload. A caller that shows the payload as its error text
                                    // gets nothing to show, so the (isError, message) pair used
                                    // elsewhere does not hold on this path.
                                    success?.Invoke(error, null);
                                }
                            }
                        );
                    });
                    return;
                }


                // The tree request takes no parameters. The server decides the tree from the
                // session of the current user.
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                // The server's answer reaches the caller only through this lambda, and
                // BuildTaskTree itself returns nothing. Callers must act in success, not after the
                // method returns. The empty map still fills DoCmd's parameters argument.
                ServerExchange.DoCmd(ServerCmd.BuildTaskTree_Workflow, async (ServerResponce responce) =>
                    {
                        // A server reply is treated as usable only when the transport reported no
                        // error and a body arrived. Each failure case maps to its own message
                        // below.
                        if (responce.data != null && !responce.isError)
                        {
                            // Result<ApiResponce>() reads the reply into the common envelope of
                            // result, message and data, and res.data is then parsed a second time
                            // into the tree. A reply can therefore fail at two points: a null
                            // envelope or null data goes to the message branch below, and tree
                            // JSON that does not parse goes to the catch.
                            ApiResponce res = responce.Result<ApiResponce>();
                            if (res != null && res.data != null)
                            {
                                try
                                {
                                    List<MenuNode> respDocument = Core.Common.JSON.Deserialize<List<MenuNode>>(res.data);
                                    // The tree is wrapped in MenuNodeModel with the same idData 1
                                    // the demo branch uses. Demo and server loads thus write the
                                    // one tree record, and whichever ran last is what an Offline
                                    // session reads back.
                                    MenuNodeModel menuTree = new MenuNodeModel() { Children = respDocument, idData = 1 };
                                    // The fresh tree is cached before the callback fires, so an
                                    // offline session started later can read it back through the
                                    // Local branch.
                                    await DBContext.StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(menuTree.Item, (bool ItemError) =>
                                    {
                                        if (!ItemError)
                                        {
                                            success?.Invoke(false, respDocument);
                                        }
                                        else
                                        {
                                            // If the save fails, the call is reported as an error
                                            // even though the server reply was good. The text sent
                                            // is the literal "GetStructUnits error", the same one
                                            // GetDocuments, GetDocumentDetail and
                                            // CreateDocumentFields send when their saves fail.
                                            success?.Invoke(true, "GetStructUnits error");
                                        }
                                    });
                                }
                                catch (Exception ex)
                                {
                                    string srrorMessage = ex.Message;
                                    Core.Logger.LogException(srrorMessage, ex);
                                    success.Invoke(true, srrorMessage);
                                }

                            }
                            else
                            {
                                // This branch runs when the envelope is null or its data is null.
                                // The first case needs a non-null envelope with a non-empty
                                // message. Both ifs below run one after the other, but a result
                                // string can equal only one of the two codes, so at most one
                                // replacement takes place.
                                if (res != null && !string.IsNullOrEmpty(res.message))
                                {
                                    string responceError = res.message;
                                    // The server codes "-1002" and "-1001" are replaced with
                                    // localized messages. Any other code passes the server's own
                                    // message through unchanged.
                                    if (res.result == "-1002")
                                    {
                                        responceError = Errors.UnknownWorker;
                                    }
                                    if (res.result == "-1001")
                                    {
                                        responceError = Errors.UnknownFirm;
                                    }
                                    success.Invoke(true, responceError);
                                }
                                else
                                {
                                    // This branch runs when res is null, or when res has a null or
                                    // empty message. With res null, res?.message is null, so the
                                    // ?? picks Errors.UnableToParseServerResponse, and res?.result
                                    // is null, so neither code matches. With res present and
                                    // result "-1001", the code check still applies and
                                    // Errors.UnknownFirm is sent even though no message came.
                                    string responceError = res?.message ?? Errors.UnableToParseServerResponse;
                                    if (res?.result == "-1002")
                                    {
                                        responceError = Errors.UnknownWorker;
                                    }
                                    if (res?.result == "-1001")
                                    {
                                        responceError = Errors.UnknownFirm;
                                    }
                                    success.Invoke(true, responceError);
                                }
                            }
                        }
                        else
                        {
                            string responceError = "";
                            // isError is tested before anything else here. A reply flagged as a
                            // transport error is reported as a connection error even if it also
                            // carried a body, because the outer condition sent every flagged reply
                            // to this branch.
                            if (responce.isError)
                            {
                                // Transport failures all collapse into one connection error text.
                                // The transport's own detail is not passed on to the caller.
                                responceError = Core.Errors.ConnectionError;
                            }
                            else
                            {
                                // The transport reported no error but no body arrived. The caller
                                // receives the literal text "responce.data = null" as its message,
                                // not an Errors entry.
                                responceError = "responce.data = null";
                            }
                            success.Invoke(true, responceError);
                        }
                    }
                    , parameters
                );
            }
            catch (Exception ex)
            {
                // Anything thrown while the request is being set up is reported as a generic
                // processing error. The exception text is not exposed.
                success.Invoke(true, Errors.DataProcessingError);
            }


        }

        /// <summary>
        /// Loads the document list for a tree node. Demo mode uses bundled data, Local mode uses
        /// the single cached list, and online mode sends a paged registry query.
        /// </summary>
        public void GetDocuments(MenuNode node, ModifyObjDelegate success)
        {
            try
            {
                // node is read only when the online query is built. Demo takes its list from
                // DemoWorkflow.GetDocuments(), which has no argument, so in demo mode every node
                // shows the same bundled documents, just as it does in Offline mode.
                if (CurentUser.authType == AuthType.Demo)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        var response = DemoWorkflow.Instance().GetDocuments();
                        RespDocumentModel respDocument = Core.Common.JSON.Deserialize<RespDocumentModel>(response.data);
                        // The demo list is saved through respDocument.Item, the same member the
                        // online branch saves through. Demo and online loads therefore write the
                        // same kind of record into the store.
                        await DBContext.StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(respDocument.Item, (bool ItemError) =>
                        {
                            if (!ItemError)
                            {
                                // Unlike BuildTaskTree, the whole RespDocumentModel is handed back
                                // here rather than an inner list. The Offline branch below returns
                                // the same type, so callers cast the payload to one model in every
                                // mode.
                                success?.Invoke(false, respDocument);
                            }
                            else
                            {
                                success?.Invoke(true, "GetStructUnits error");
                            }
                        });
                        return;
                    });
                    return;
                }

                if (CurentUser.authType == AuthType.Offline)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Local mode ignores node and returns the one cached list, so switching
                        // nodes offline shows the same documents.
                        await DBContext.StoreItemDBContext.Instance().GetStoreDataAsync(StoreType.GetDocumentsWorkflow, (bool error, object data) =>
                            {
                                if (!error)
                                {
                                    List<StoreItem> myList = data as List<StoreItem>;
                                    // A list with at least one record is required. With two or
                                    // more records only the first is read, so any further
                                    // GetDocumentsWorkflow records in the store are never looked
                                    // at by this method.
                                    if (myList != null && myList.Count > 0)
                                    {
                                        try
                                        {
                                            StoreItem res = myList.FirstOrDefault();
                                            RespDocumentModel documents = Core.Common.JSON.Deserialize<RespDocumentModel>(res.data);
                                            documents.idData = res.StoreItemId;
                                            success?.Invoke(error, documents);
                                        }
                                        catch (Exception ex)
                                        {
                                            string srrorMessage = ex.Message;
                                            Core.Logger.LogException(srrorMessage, ex);
                                            success.Invoke(true, srrorMessage);
                                        }
                                    }
                                    else
                                    {
                                        success?.Invoke(error, null);
                                    }
                                    return;
                                }
                                else
                                {
                                    success?.Invoke(error, null);
                                }
                            }
                        );
                    });
                    return;
                }


                // The query parameters are fixed except for the worker id and the node-dependent
                // fields. Only the first page is requested, up to 100 documents, ordered by
                // DFLS_DAT.
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "parameters", new Parameters() {
                        prmDFLAlternFWorkerRcd = CurentUser.KpuRcd,
                        prmDFLCdDoc = 255,
                        prmDFLSysOtlLevel = node.ElementType == -1 ? 1 : 2,
                        prmDFLSysOtlCodeN = node.ElementType == -1 ? 1 : node.NodeType,
                        prmDfTypeId = node.ElementType,
                        } 
                    },
                    { "xmlInfo", new XmlInfo() {
                        moduleId = 836,
                        registryId = 4,
                        queryId = 2,
                        } 
                    },
                    { "pagingOptions", new PagingOptions() {
                        page = 1,
                        pageSize = 100,
                        order = new Order()
                        {
                            DFLS_DAT = 1,
                        },
                        } 
                    },
                    { "filters", null },
                    { "tags", null },
                    { "columnFilters", new ColumnFilters() 
                        },
                };
                // Here is how the node-dependent fields come out. If node.ElementType is -1, the
                // query sends prmDFLSysOtlLevel 1, prmDFLSysOtlCodeN 1 and prmDfTypeId -1. If
                // ElementType is 4 and NodeType is 9, it sends level 2, code 9 and type id 4.
                // prmDFLAlternFWorkerRcd comes from CurentUser.KpuRcd. A null node fails while the
                // map is built and is reported by the outer catch as Errors.DataProcessingError.
                ServerExchange.DoCmd(ServerCmd.GetDocuments_Workflow, async (ServerResponce responce) =>
                {
                    if (responce.data != null && !responce.isError)
                    {
                        ApiResponce res = responce.Result<ApiResponce>();
                        if (res != null && res.data != null)
                        {
                            try
                            {
                                // The body is parsed straight into RespDocumentModel, the type
                                // demo and Offline also return. Every branch of this method
                                // therefore gives the caller one payload type.
                                RespDocumentModel respDocument = Core.Common.JSON.Deserialize<RespDocumentModel>(res.data);
                                // The received list overwrites the cached one. A later Local-mode
                                // call returns whichever node was loaded last.
                                await DBContext.StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(respDocument.Item, (bool ItemError) =>
                                {
                                    if (!ItemError)
                                    {
                                        success?.Invoke(false, respDocument);
                                    }
                                    else
                                    {
                                        // A failed save reports the literal "GetStructUnits
                                        // error", the same text BuildTaskTree sends, so the
                                        // message alone does not tell the two calls apart.
                                        success?.Invoke(true, "GetStructUnits error");
                                    }
                                });
                            }
                            catch (Exception ex)
                            {
                                string srrorMessage = ex.Message;
                                Core.Logger.LogException(srrorMessage, ex);
                                success.Invoke(true, srrorMessage);
                            }

                        }
                        else
                        {
                            // As in BuildTaskTree, an envelope without data is turned into a
                            // message. The server's own text is used when present, otherwise
                            // Errors.UnableToParseServerResponse. In both cases results "-1002"
                            // and "-1001" are replaced with Errors.UnknownWorker and
                            // Errors.UnknownFirm.
                            if (res != null && !string.IsNullOrEmpty(res.message))
                            {
                                string responceError = res.message;
                                if (res.result == "-1002")
                                {
                                    responceError = Errors.UnknownWorker;
                                }
                                if (res.result == "-1001")
                                {
                                    responceError = Errors.UnknownFirm;
                                }
                                success.Invoke(true, responceError);
                            }
                            else
                            {
                                string responceError = res?.message ?? Errors.UnableToParseServerResponse;
                                if (res?.result == "-1002")
                                {
                                    responceError = Errors.UnknownWorker;
                                }
                                if (res?.result == "-1001")
                                {
                                    responceError = Errors.UnknownFirm;
                                }
                                success.Invoke(true, responceError);
                            }
                        }
                    }
                    else
                    {
                        string responceError = "";
                        // isError is checked first, so a reply that has both a body and the error
                        // flag is still reported as Core.Errors.ConnectionError. Only a reply with
                        // no flag and no body gets the literal text in the else.
                        if (responce.isError)
                        {
                            responceError = Core.Errors.ConnectionError;
                        }
                        else
                        {
                            responceError = "responce.data = null";
                        }
                        success.Invoke(true, responceError);
                    }
                }
                , parameters
            );
            }
            catch (Exception ex)
            {
                // Setup failures, a null node included, end here with isError true and
                // Errors.DataProcessingError. Unlike the catches inside the callbacks, this one
                // does not log ex.
                success.Invoke(true, Errors.DataProcessingError);
            }

        }

        /// <summary>
        /// Loads one document by its record id. The cache holds many documents, so lookup by id is
        /// needed, unlike the single-record lists.
        /// </summary>
        public void GetDocumentDetail(long DocFlw_Rcd, ModifyObjDelegate success)
        {
            try
            {
                if (CurentUser.authType == AuthType.Demo)
                {
                    // DemoWorkflow.GetDocument() takes no id, so DocFlw_Rcd is ignored in demo
                    // mode. Every request opens the same bundled document, which is then saved
                    // exactly as a server copy would be.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        DocumentModel document = DemoWorkflow.Instance().GetDocument();
                        await DBContext.StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(document.Item, (bool ItemError) =>
                        {
                            if (!ItemError)
                            {
                                success?.Invoke(false, document);
                            }
                            else
                            {
                                success?.Invoke(true, "GetStructUnits error");
                            }
                        });
                        return;
                    });
                    return;
                }

                if (CurentUser.authType == AuthType.Offline)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DBContext.StoreItemDBContext.Instance().GetStoreDataAsync(StoreType.GetDocumentWorkflow, (bool error, object data) =>
                            {
                                if (!error)
                                {
                                    // Here the try also covers the list cast and the Find, so a
                                    // failure at any of those steps is logged. It is then sent to
                                    // the caller as an error carrying the exception text, not
                                    // thrown back into the store code.
                                    try
                                    {
                                        List<StoreItem> myList = data as List<StoreItem>;
                                        // A null list means the store's object was not a
                                        // List<StoreItem>. That case is reported as success with a
                                        // null payload, the same as a miss in Find below.
                                        if (myList != null)
                                        {
                                            // Find picks the first cached document whose ID equals
                                            // DocFlw_Rcd. A miss is reported as success with null,
                                            // not as an error.
                                            StoreItem res = myList.Find(o=>o.ID == DocFlw_Rcd);
                                            // Suppose the cached records have IDs 10, 11 and 12.
                                            // DocFlw_Rcd 11 yields the second record, parsed as a
                                            // DocumentModel. If two records shared ID 11, Find
                                            // would return the earlier one in list order.
                                            if (res != null)
                                            {
                                                DocumentModel document = Core.Common.JSON.Deserialize<DocumentModel>(res.data);
                                                // As in the other cached reads, idData is taken from
                                                // the record's StoreItemId. That is a separate
                                                // member from the ID the lookup just compared
                                                // against DocFlw_Rcd.
                                                document.idData = res.StoreItemId;
                                                success?.Invoke(error, document);
                                            }
                                            else
                                            {
                                                success?.Invoke(error, null);
                                            }
                                        }
                                        else
                                        {
                                            success?.Invoke(error, null);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        string srrorMessage = ex.Message;
                                        Core.Logger.LogException(srrorMessage, ex);
                                        success.Invoke(true, srrorMessage);
                                    }
                                }
                                else
                                {
                                    success?.Invoke(error, null);
                                }
                            }
                        );
                    });
                    return;
                }


                // Only Rcd identifies the document. The other keys are sent as 0 so the server
                // uses its defaults.
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "Rcd", DocFlw_Rcd },//DocFlw_Rcd
                    { "DocumentCode" , 0 },
                    { "JournalRcd" , 0},
                    { "CodeStructuralUnit" , 0 },
                    { "DocumentType" , 0 },
                    { "CustomRcd" , 0 },
                };
                // In every mode the payload is a DocumentModel: the bundled one in demo mode, the
                // cached one in Offline mode, and the parsed server reply here. The parsed
                // instance is both saved and handed to the caller.
                ServerExchange.DoCmd(ServerCmd.DocumentGet_Workflow, async (ServerResponce responce) =>
                {
                    if (responce.data != null && !responce.isError)
                    {
                        ApiResponce res = responce.Result<ApiResponce>();
                        if (res != null && res.data != null)
                        {
                            try
                            {
                                DocumentModel document = Core.Common.JSON.Deserialize<DocumentModel>(res.data);
                                // The document is cached under its own Item key, which is what the
                                // Local branch later matches against DocFlw_Rcd.
                                await DBContext.StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(document.Item, (bool ItemError) =>
                                {
                                    if (!ItemError)
                                    {
                                        success?.Invoke(false, document);
                                    }
                                    else
                                    {
                                        // The save-failure text is again "GetStructUnits error",
                                        // so a caller cannot tell from the message whether a
                                        // document, a list or the tree failed to cache.
                                        success?.Invoke(true, "GetStructUnits error");
                                    }
                                });
                            }
                            catch (Exception ex)
                            {
                                string srrorMessage = ex.Message;
                                Core.Logger.LogException(srrorMessage, ex);
                                success.Invoke(true, srrorMessage);
                            }

                        }
                        else
                        {
                            if (res != null && !string.IsNullOrEmpty(res.message))
                            {
                                string responceError = res.message;
                                if (res.result == "-1002")
                                {
                                    responceError = Errors.UnknownWorker;
                                }
                                if (res.result == "-1001")
                                {
                                    responceError = Errors.UnknownFirm;
                                }
                                success.Invoke(true, responceError);
                            }
                            else
                            {
                                string responceError = res?.message ?? Errors.UnableToParseServerResponse;
                                if (res?.result == "-1002")
                                {
                                    responceError = Errors.UnknownWorker;
                                }
                                if (res?.result == "-1001")
                                {
                                    responceError = Errors.UnknownFirm;
                                }
                                success.Invoke(true, responceError);
                            }
                        }
                    }
                    else
                    {
                        string responceError = "";
                        if (responce.isError)
                        {
                            responceError = Core.Errors.ConnectionError;
                        }
                        else
                        {
                            responceError = "responce.data = null";
                        }
                        success.Invoke(true, responceError);
                    }
                }
                , parameters
            );
            }
            catch (Exception ex)
            {
                success.Invoke(true, Errors.DataProcessingError);
            }

        }

        /// <summary>
        /// Loads the edit form for a document. Offline lookups are keyed by the document's Rcd.
        /// </summary>
        public void GetDocumentDetailForm(DocumentModel document, ModifyObjDelegate success)
        {
            try
            {
                // The document argument is not read in demo mode. DemoWorkflow.GetDocumentForm()
                // returns the bundled form whatever document was passed.
                if (CurentUser.authType == AuthType.Demo)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        DocumentFormModel documentForm = DemoWorkflow.Instance().GetDocumentForm();
                        // The demo form is saved without Rcd being copied in from document, unlike
                        // the online branch. Whether a later Offline Find by document.Rcd matches
                        // it therefore depends on the Rcd the bundled form already carries.
                        await DBContext.StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(documentForm.Item, (bool ItemError) =>
                        {
                            if (!ItemError)
                            {
                                success?.Invoke(false, documentForm);
                            }
                            else
                            {
                                // Save failures in this method send "GetDocumentDetailForm error",
                                // a text of its own, unlike the document reads above.
                                success?.Invoke(true, "GetDocumentDetailForm error");
                            }
                        });
                        return;
                    });
                    return;
                }


                if (CurentUser.authType == AuthType.Offline)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DBContext.StoreItemDBContext.Instance().GetStoreDataAsync(StoreType.GetDocumentFormWorkflow, (bool error, object data) =>
                            {
                                if (!error)
                                {
                                    try
                                    {
                                        List<StoreItem> myList = data as List<StoreItem>;
                                        if (myList != null)
                                        {
                                            // Cached forms are matched on document.Rcd. This works
                                            // only because the online path stamps Rcd onto the
                                            // form before saving it.
                                            StoreItem res = myList.Find(o=>o.ID == document.Rcd);
                                            if (res != null)
                                            {
                                                DocumentFormModel documentFormModel = Core.Common.JSON.Deserialize<DocumentFormModel>(res.data);
                                                documentFormModel.idData = res.StoreItemId;
                                                success?.Invoke(error, documentFormModel);
                                            }
                                            else
                                            {
                                                success?.Invoke(error, null);
                                            }
                                            
                                        }
                                        else
                                        {
                                            success?.Invoke(error, null);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        string srrorMessage = ex.Message;
                                        Core.Logger.LogException(srrorMessage, ex);
                                        // This catch also handles a null document in Offline mode.
                                        // document.Rcd is read by the Find predicate inside this
                                        // try, so that case is logged and reported with the
                                        // exception's text.
                                        success.Invoke(true, srrorMessage);
                                    }
                                }
                                else
                                {
                                    success?.Invoke(error, null);
                                }
                            }
                        );
                    });
                    return;
                }


                // The document id sent here is a fixed constant. Only templateKey varies with the
                // document passed in.
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "documentId", 225 },
                    { "templateKey", document.DocumentTemplateRcd },
                };
                // In online mode a null document fails earlier, while document.DocumentTemplateRcd
                // is read for the map. It is then reported through the outer catch as
                // Errors.DataProcessingError, not as an exception text.
                ServerExchange.DoCmd(ServerCmd.GetDocumentForm_Workflow, async (ServerResponce responce) =>
                    {
                        if (responce.data != null && !responce.isError)
                        {
                            ApiResponce res = responce.Result<ApiResponce>();
                            if (res != null && res.data != null)
                            {
                                try
                                {
                                    // Rcd is assigned to the form before documentForm.Item is read
                                    // for the save, so the stored record already carries the
                                    // document's key. The callback returns that same stamped form.
                                    DocumentFormModel documentForm = Core.Common.JSON.Deserialize<DocumentFormModel>(res.data);
                                    // The form returned by the server has no link to the document,
                                    // so Rcd is copied in before caching to make the offline
                                    // lookup above possible.
                                    documentForm.Rcd = document.Rcd;
                                    await DBContext.StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(documentForm.Item, (bool ItemError) =>
                                    {
                                        if (!ItemError)
                                        {
                                            success?.Invoke(false, documentForm);
                                        }
                                        else
                                        {
                                            success?.Invoke(true, "GetDocumentDetailForm error");
                                        }
                                    });
                                }
                                catch (Exception ex)
                                {
                                    string srrorMessage = ex.Message;
                                    Core.Logger.LogException(srrorMessage, ex);
                                    success.Invoke(true, srrorMessage);
                                }

                            }
                            else
                            {
                                if (res != null && !string.IsNullOrEmpty(res.message))
                                {
                                    string responceError = res.message;
                                    if (res.result == "-1002")
                                    {
                                        responceError = Errors.UnknownWorker;
                                    }
                                    if (res.result == "-1001")
                                    {
                                        responceError = Errors.UnknownFirm;
                                    }
                                    success.Invoke(true, responceError);
                                }
                                else
                                {
                                    string responceError = res?.message ?? Errors.UnableToParseServerResponse;
                                    if (res?.result == "-1002")
                                    {
                                        responceError = Errors.UnknownWorker;
                                    }
                                    if (res?.result == "-1001")
                                    {
                                        responceError = Errors.UnknownFirm;
                                    }
                                    success.Invoke(true, responceError);
                                }
                            }
                        }
                        else
                        {
                            string responceError = "";
                            if (responce.isError)
                            {
                                responceError = Core.Errors.ConnectionError;
                            }
                            else
                            {
                                responceError = "responce.data = null";
                            }
                            success.Invoke(true, responceError);
                        }
                    }
                    , parameters
                );
            }
            catch (Exception ex)
            {
                success.Invoke(true, Errors.DataProcessingError);
            }
        }

        /// <summary>
        /// Requests the document field set from the server using fixed documentCode and customRcd
        /// values. Demo mode returns the bundled document list instead.
        /// </summary>
        public void CreateDocumentFields(ModifyObjDelegate success)
        {
            try
            {
                // Only Demo is handled specially. Local accounts fall through to the server
                // request.
                if (CurentUser.authType == AuthType.Demo)
                {
                    // The demo payload is the bundled document list from
                    // DemoWorkflow.GetDocuments(), parsed into RespDocumentModel exactly as
                    // GetDocuments does in demo mode. Demo callers of both methods therefore
                    // receive the same object type.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        ApiResponce response = DemoWorkflow.Instance().GetDocuments();
                        RespDocumentModel respDocument = Core.Common.JSON.Deserialize<RespDocumentModel>(response.data);
                        await DBContext.StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(respDocument.Item, (bool ItemError) =>
                        {
                            if (!ItemError)
                            {
                                success?.Invoke(false, respDocument);
                            }
                            else
                            {
                                success?.Invoke(true, "GetStructUnits error");
                            }
                        });
                        return;
                        
                    });
                    return;
                }


                // Both values are fixed and the method takes no input, so every call sends an
                // identical request and only the server's reply decides the result.
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "documentCode", 225 },
                    { "customRcd", 213 },
                };
                ServerExchange.DoCmd(ServerCmd.DocumentPrepare_Workflow, async (ServerResponce responce) =>
                {
                    if (responce.data != null && !responce.isError)
                    {
                        ApiResponce res = responce.Result<ApiResponce>();
                        if (res != null && res.data != null)
                        {
                            try
                            {
                                // The reply is parsed as RespDocumentModel and cached under that
                                // model's key, the same key GetDocuments uses, so it replaces the
                                // cached document list.
                                RespDocumentModel respDocument = Core.Common.JSON.Deserialize<RespDocumentModel>(res.data);
                                await DBContext.StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(respDocument.Item, (bool ItemError) =>
                                {
                                    if (!ItemError)
                                    {
                                        // The caller gets the parsed RespDocumentModel after it
                                        // has been saved. A save failure reports "GetStructUnits
                                        // error", as GetDocuments does.
                                        success?.Invoke(false, respDocument);
                                    }
                                    else
                                    {
                                        success?.Invoke(true, "GetStructUnits error");
                                    }
                                }); 
                            }
                            catch (Exception ex)
                            {
                                string srrorMessage = ex.Message;
                                Core.Logger.LogException(srrorMessage, ex);
                                success.Invoke(true, srrorMessage);
                            }

                        }
                        else
                        {
                            if (res != null && !string.IsNullOrEmpty(res.message))
                            {
                                string responceError = res.message;
                                if (res.result == "-1002")
                                {
                                    responceError = Errors.UnknownWorker;
                                }
                                if (res.result == "-1001")
                                {
                                    responceError = Errors.UnknownFirm;
                                }
                                success.Invoke(true, responceError);
                            }
                            else
                            {
                                string responceError = res?.message ?? Errors.UnableToParseServerResponse;
                                if (res?.result == "-1002")
                                {
                                    responceError = Errors.UnknownWorker;
                                }
                                if (res?.result == "-1001")
                                {
                                    responceError = Errors.UnknownFirm;
                                }
                                success.Invoke(true, responceError);
                            }
                        }

                    }
                    else
                    {
                        string responceError = "";
                        if (responce.isError)
                        {
                            responceError = Core.Errors.ConnectionError;
                        }
                        else
                        {
                            responceError = "responce.data = null";
                        }
                        success.Invoke(true, responceError);
                    }
                }
                , parameters
            );
            }
            catch (Exception ex)
            {
                success.Invoke(true, Errors.DataProcessingError);
            }
        }

        /// <summary>
        /// Loads the approval route history of a document. Online and Local results are keyed by
        /// DocFlw_Rcd.
        /// </summary>
        public void GetProcessHistory(long DocFlw_Rcd, ModifyObjDelegate success)
        {
            try
            {
                if (CurentUser.authType == AuthType.Demo)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        List<DocumentRoute> documentRoutes = DemoWorkflow.Instance().GetHistoryProcess();
                        // Demo history is stored under id 0, not the requested document, so a
                        // later Local lookup by a real DocFlw_Rcd will not find it.
                        DocumentRoutesStoreItem routes = new DocumentRoutesStoreItem(0, documentRoutes);
                        await DBContext.StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(routes.Item, (bool ItemError) =>
                        {
                            if (!ItemError)
                            {
                                // The bare List<DocumentRoute> is returned. In this method the
                                // DocumentRoutesStoreItem wrapper is used only for saving.
                                success?.Invoke(false, documentRoutes);
                            }
                            else
                            {
                                success?.Invoke(true, "GetProcessHistoryDemo error");
                            }
                        });
                        return;
                    });
                    return;
                }

                if (CurentUser.authType == AuthType.Offline)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DBContext.StoreItemDBContext.Instance().GetStoreDataAsync(StoreType.DocumentRoutesWorkflow, (bool error, object data) =>
                            {
                                if (!error)
                                {
                                    List<StoreItem> myList = data as List<StoreItem>;
                                    // Unlike BuildTaskTree and GetDocuments, an empty list is not
                                    // handled separately here. Find on it returns null, and the
                                    // miss branch reports success with a null payload.
                                    if (myList != null)
                                    {
                                        try
                                        {
                                            // Each document's history is a separate record.
                                            // History is therefore available in Offline mode only
                                            // for documents whose history was loaded online under
                                            // the same DocFlw_Rcd.
                                            StoreItem res = myList.Find(o=>o.ID == DocFlw_Rcd);
                                            if (res != null)
                                            {
                                                // The cached item wraps the route list, and only its
                                                // Data list goes to the caller. This matches the
                                                // online path, which passes the bare list.
                                                DocumentRoutesStoreItem documentRoutAll = Core.Common.JSON.Deserialize<DocumentRoutesStoreItem>(res.data);
                                                success?.Invoke(error, documentRoutAll.Data);
                                            }
                                            else
                                            {
                                                success?.Invoke(error, null);
                                            }
                                            
                                        }
                                        catch (Exception ex)
                                        {
                                            string srrorMessage = ex.Message;
                                            Core.Logger.LogException(srrorMessage, ex);
                                            success.Invoke(true, srrorMessage);
                                        }
                                    }
                                    else
                                    {
                                        success?.Invoke(error, null);
                                    }
                                    return;
                                }
                                else
                                {
                                    success?.Invoke(error, null);
                                }
                            }
                        );
                    });
                    return;
                }


                // The request names only the document, through docRcd. Nothing from CurentUser is
                // added to the map here.
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "docRcd", DocFlw_Rcd },//DocFlw_Rcd
                };
                ServerExchange.DoCmd(ServerCmd.GetHistoryProcess_Workflow, async (ServerResponce responce) =>
                    {
                        if (responce.data != null && !responce.isError)
                        {
                            ApiResponce res = responce.Result<ApiResponce>();
                            if (res != null && res.data != null)
                            {
                                try
                                {
                                    // The server body is parsed as the bare route list. That list
                                    // is both the caller's payload as it stands and the content
                                    // wrapped for the save below.
                                    List<DocumentRoute> documentRoutes = Core.Common.JSON.Deserialize<List<DocumentRoute>>(res.data);
                                    // Wrapping with DocFlw_Rcd gives every document its own cached
                                    // history entry.
                                    DocumentRoutesStoreItem routes = new DocumentRoutesStoreItem(DocFlw_Rcd, documentRoutes);
                                    await DBContext.StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(routes.Item, (bool ItemError) =>
                                    {
                                        if (!ItemError)
                                        {
                                            success?.Invoke(false, documentRoutes);
                                        }
                                        else
                                        {
                                            // A save failure sends "GetProcessHistory error",
                                            // while the demo branch sends "GetProcessHistoryDemo
                                            // error", so the text shows which branch failed.
                                            success?.Invoke(true, "GetProcessHistory error");
                                        }
                                    });
                                }
                                catch (Exception ex)
                                {
                                    string srrorMessage = ex.Message;
                                    Core.Logger.LogException(srrorMessage, ex);
                                    success.Invoke(true, srrorMessage);
                                }

                            }
                            else
                            {
                                if (res != null && !string.IsNullOrEmpty(res.message))
                                {
                                    string responceError = res.message;
                                    if (res.result == "-1002")
                                    {
                                        responceError = Errors.UnknownWorker;
                                    }
                                    if (res.result == "-1001")
                                    {
                                        responceError = Errors.UnknownFirm;
                                    }
                                    success.Invoke(true, responceError);
                                }
                                else
                                {
                                    string responceError = res?.message ?? Errors.UnableToParseServerResponse;
                                    if (res?.result == "-1002")
                                    {
                                        responceError = Errors.UnknownWorker;
                                    }
                                    if (res?.result == "-1001")
                                    {
                                        responceError = Errors.UnknownFirm;
                                    }
                                    success.Invoke(true, responceError);
                                }
                            }
                        }
                        else
                        {
                            string responceError = "";
                            if (responce.isError)
                            {
                                responceError = Core.Errors.ConnectionError;
                            }
                            else
                            {
                                responceError = "responce.data = null";
                            }
                            success.Invoke(true, responceError);
                        }
                    }
                    , parameters
                );
            }
            catch (Exception ex)
            {
                success.Invoke(true, Errors.DataProcessingError);
            }
        }

        /// <summary>
        /// Loads the discussion thread of a document. documentCode goes to the server as sDocId,
        /// and commentId 0 asks for the whole thread.
        /// </summary>
        public void GetMessagesForDiscuss(long DocFlw_Rcd, int documentCode, ModifyObjDelegate success)
        {
            try
            {
                if (CurentUser.authType == AuthType.Demo)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // DemoWorkflow.GetMessagesForDiscuss() takes neither DocFlw_Rcd nor
                        // documentCode, so every document shows the same bundled thread in demo
                        // mode.
                        List<MessageDiscuss> messages = DemoWorkflow.Instance().GetMessagesForDiscuss();
                        // Demo messages are cached under the requested DocFlw_Rcd, so in demo mode
                        // the later add, edit and delete calls see the same list.
                        MessageDiscussStoreItem messageDiscussStoreItem = new MessageDiscussStoreItem(DocFlw_Rcd, messages);
                        await DBContext.StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(messageDiscussStoreItem.Item, (bool ItemError) =>
                        {
                            if (!ItemError)
                            {
                                success?.Invoke(false, messages);
                            }
                            else
                            {
                                success?.Invoke(true, "GetMessagesForDiscuss error");
                            }
                        });
                        return;
                    });
                    return;
                }

                if (CurentUser.authType == AuthType.Offline)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DBContext.StoreItemDBContext.Instance().GetStoreDataAsync(StoreType.MessageDiscussWorkflow, (bool error, object data) =>
                            {
                                if (!error)
                                {
                                    List<StoreItem> myList = data as List<StoreItem>;
                                    if (myList != null)
                                    {
                                        try
                                        {
                                            // documentCode plays no part in the cache lookup. A
                                            // thread saved for one documentCode is returned for
                                            // any documentCode that comes with the same
                                            // DocFlw_Rcd.
                                            StoreItem res = myList.Find(o=>o.ID == DocFlw_Rcd);
                                            if (res != null)
                                            {
                                                MessageDiscussStoreItem messageDiscussStoreItem = Core.Common.JSON.Deserialize<MessageDiscussStoreItem>(res.data);
                                                // Only the message list inside the cached wrapper is
                                                // returned, the same shape as the online path.
                                                success?.Invoke(error, messageDiscussStoreItem.Data);
                                            }
                                            else
                                            {
                                                success?.Invoke(error, null);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            string srrorMessage = ex.Message;
                                            Core.Logger.LogException(srrorMessage, ex);
                                            success.Invoke(true, srrorMessage);
                                        }
                                    }
                                    else
                                    {
                                        success?.Invoke(error, null);
                                    }
                                    return;
                                }
                                else
                                {
                                    success?.Invoke(error, null);
                                }
                            }
                        );
                    });
                    return;
                }


                // docId carries DocFlw_Rcd and sDocId carries documentCode. The reply is saved as
                // the complete list for DocFlw_Rcd, so a fresh online load takes the place of
                // whatever the add, update and delete calls merged into the cached copy before.
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "docId", DocFlw_Rcd },
                    { "sDocId", documentCode },
                    { "commentId", 0 },
                };
                ServerExchange.DoCmd(ServerCmd.DiscussGetComments_Workflow, async (ServerResponce responce) =>
                    {
                        if (responce.data != null && !responce.isError)
                        {
                            ApiResponce res = responce.Result<ApiResponce>();
                            if (res != null && res.data != null)
                            {
                                try
                                {
                                    List<MessageDiscuss> messages = Core.Common.JSON.Deserialize<List<MessageDiscuss>>(res.data);
                                    MessageDiscussStoreItem messageDiscussStoreItem = new MessageDiscussStoreItem(DocFlw_Rcd, messages);
                                    await DBContext.StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(messageDiscussStoreItem.Item, (bool ItemError) =>
                                    {
                                        if (!ItemError)
                                        {
                                            success?.Invoke(false, messages);
                                        }
                                        else
                                        {
                                            success?.Invoke(true, "GetMessagesForDiscuss error");
                                        }
                                    });
                                }
                                catch (Exception ex)
                                {
                                    string srrorMessage = ex.Message;
                                    Core.Logger.LogException(srrorMessage, ex);
                                    success.Invoke(true, srrorMessage);
                                }

                            }
                            else
                            {
                                if (res != null && !string.IsNullOrEmpty(res.message))
                                {
                                    string responceError = res.message;
                                    if (res.result == "-1002")
                                    {
                                        responceError = Errors.UnknownWorker;
                                    }
                                    if (res.result == "-1001")
                                    {
                                        responceError = Errors.UnknownFirm;
                                    }
                                    success.Invoke(true, responceError);
                                }
                                else
                                {
                                    string responceError = res?.message ?? Errors.UnableToParseServerResponse;
                                    if (res?.result == "-1002")
                                    {
                                        responceError = Errors.UnknownWorker;
                                    }
                                    if (res?.result == "-1001")
                                    {
                                        responceError = Errors.UnknownFirm;
                                    }
                                    success.Invoke(true, responceError);
                                }
                            }
                        }
                        else
                        {
                            string responceError = "";
                            if (responce.isError)
                            {
                                responceError = Core.Errors.ConnectionError;
                            }
                            else
                            {
                                responceError = "responce.data = null";
                            }
                            success.Invoke(true, responceError);
                        }
                    }
                    , parameters
                );
            }
            catch (Exception ex)
            {
                success.Invoke(true, Errors.DataProcessingError);
            }
        }
        /// <summary>
        /// Sends an edited discussion message to the server, then merges the server's copy into the
        /// cached list for DocFlw_Rcd. In demo mode it echoes the caller's message back as success
        /// and neither the server nor the cache is touched.
        /// </summary>
        public void UpdateMessagesForDiscuss(long DocFlw_Rcd, MessageDiscuss messageDiscuss, ModifyObjDelegate success)
        {
            try
            {
                if (CurentUser.authType == AuthType.Demo)
                {
                    // Demo mode keeps the edit nowhere. A later demo GetMessagesForDiscuss caches
                    // the bundled thread again, without this echoed message.
                    success?.Invoke(false, messageDiscuss);
                    return;
                }

                // Only Demo is short-circuited, so an Offline account reaches this request just as
                // an online one does. Every field of messageDiscuss is sent, but the cache merge
                // below matches on the Id in the server's reply, not on the Id sent here.
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "id", messageDiscuss.Id },
                    { "typeDocumentId", messageDiscuss.TypeDocumentId },
                    { "documentId", messageDiscuss.DocumentId },
                    { "parrentCommentId", messageDiscuss.ParrentCommentId },
                    { "parentUserName", messageDiscuss.ParentUserName },
                    { "authorId", messageDiscuss.AuthorId },
                    { "userName", messageDiscuss.UserName },
                    { "commentDataTime", messageDiscuss.CommentDataTime },
                    { "commentText", messageDiscuss.CommentText },
                };
                ServerExchange.DoCmd(ServerCmd.DiscussUpdateComment_Workflow, async (ServerResponce responce) =>
                {
                    if (responce.data != null && !responce.isError)
                    {
                        ApiResponce res = responce.Result<ApiResponce>();
                        if (res != null && res.data != null)
                        {
                            try
                            {
                                MessageDiscuss messages = Core.Common.JSON.Deserialize<MessageDiscuss>(res.data);

                                // The cache is read only after the server accepts the edit, so a
                                // rejected edit leaves the stored discussion untouched.
                                await DBContext.StoreItemDBContext.Instance().GetStoreDataAsync(StoreType.MessageDiscussWorkflow, async (bool error, object data) =>
                                {
                                    // From here on the server already holds the edit. A failed
                                    // read or save leaves the cached thread older than the
                                    // server's until GetMessagesForDiscuss runs again online.
                                    if (!error)
                                    {
                                        List<StoreItem> myList = data as List<StoreItem>;
                                        if (myList != null)
                                        {
                                            // The cache entry is found by document record id.
                                            // Every message for one document lives in a single
                                            // store item keyed by DocFlw_Rcd.
                                            StoreItem res = myList.Find(o => o.ID == DocFlw_Rcd);

                                            try
                                            {
                                                if (res != null)
                                                {
                                                    MessageDiscussStoreItem messageDiscussStoreItem = Core.Common.JSON.Deserialize<MessageDiscussStoreItem>(res.data);
                                                    if (messageDiscussStoreItem != null)
                                                    {
                                                        // Matching is by message Id only. Every cached
                                                        // message with that Id gets the server's field
                                                        // values, and the list order is kept.
                                                        foreach (var msgItem in messageDiscussStoreItem.Data)
                                                        {
                                                            // Suppose the cached list is [A with Id 5, B with Id
                                                            // 6]. A reply with Id 6 overwrites B's eight fields
                                                            // below and leaves A alone. A reply with Id 9
                                                            // matches nothing, no message is added, and the list
                                                            // is saved back unchanged.
                                                            if (msgItem.Id == messages.Id)
                                                            {
                                                                msgItem.TypeDocumentId = messages.TypeDocumentId;
                                                                msgItem.DocumentId = messages.DocumentId;
                                                                msgItem.ParrentCommentId = messages.ParrentCommentId;
                                                                msgItem.ParentUserName = messages.ParentUserName;
                                                                msgItem.AuthorId = messages.AuthorId;
                                                                msgItem.UserName = messages.UserName;
                                                                msgItem.CommentDataTime = messages.CommentDataTime;
                                                                msgItem.CommentText = messages.CommentText;
                                                            }
                                                        }
                                                    }

                                                    // The whole list is written back under the same
                                                    // DocFlw_Rcd, so AddOrUpdateRecordsAsync replaces
                                                    // the earlier entry rather than adding a second one.
                                                    MessageDiscussStoreItem messagesToSave = new MessageDiscussStoreItem(DocFlw_Rcd, messageDiscussStoreItem.Data);
                                                    await DBContext.StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(messagesToSave.Item, (bool ItemError) =>
                                                    {
                                                        if (!ItemError)
                                                        {
                                                            // The callback gets the server's version of the
                                                            // message, not the argument the caller passed in.
                                                            success?.Invoke(false, messages);
                                                        }
                                                        else
                                                        {
                                                            success?.Invoke(true, "UpdateMessagesForDiscuss error");
                                                        }
                                                    });
                                                }
                                                else
                                                {
                                                    // With no cache entry for this document yet, a new
                                                    // single-item list is started from the server's copy
                                                    // of the message.
                                                    List<MessageDiscuss> messageList = new List<MessageDiscuss>();
                                                    // The new list holds only the server's copy of this
                                                    // one message. Other comments of the thread enter
                                                    // the cache only when the thread is loaded with
                                                    // GetMessagesForDiscuss.
                                                    messageList.Add(messages);
                                                    MessageDiscussStoreItem messagesToSave = new MessageDiscussStoreItem(DocFlw_Rcd, messageList);
                                                    await DBContext.StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(messagesToSave.Item, (bool ItemError) =>
                                                    {
                                                        if (!ItemError)
                                                        {
                                                            success?.Invoke(false, messages);
                                                        }
                                                        else
                                                        {
                                                            success?.Invoke(true, "UpdateMessagesForDiscuss error");
                                                        }
                                                    });
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                string srrorMessage = ex.Message;
                                                Core.Logger.LogException(srrorMessage, ex);
                                                success.Invoke(true, srrorMessage);
                                            }
                                        }
                                        else
                                        {
                                            // A null list here is reported as success with a null
                                            // payload, even though the server accepted the edit
                                            // and the cache was not updated.
                                            success?.Invoke(error, null);
                                        }
                                        return;
                                    }
                                    else
                                    {
                                        success?.Invoke(error, null);
                                    }
                                }
                                );
                            }
                            catch (Exception ex)
                            {
                                // This catch covers the parse of the server's message and the
                                // awaited store read. Exceptions thrown inside the store callback
                                // are handled by the inner catch instead.
                                string srrorMessage = ex.Message;
                                Core.Logger.LogException(srrorMessage, ex);
                                success.Invoke(true, srrorMessage);
                            }

                        }
                        else
                        {
                            if (res != null && !string.IsNullOrEmpty(res.message))
                            {
                                string responceError = res.message;
                                if (res.result == "-1002")
                                {
                                    responceError = Errors.UnknownWorker;
                                }
                                if (res.result == "-1001")
                                {
                                    responceError = Errors.UnknownFirm;
                                }
                                success.Invoke(true, responceError);
                            }
                            else
                            {
                                string responceError = res?.message ?? Errors.UnableToParseServerResponse;
                                if (res?.result == "-1002")
                                {
                                    responceError = Errors.UnknownWorker;
                                }
                                if (res?.result == "-1001")
                                {
                                    responceError = Errors.UnknownFirm;
                                }
                                success.Invoke(true, responceError);
                            }
                        }
                    }
                    else
                    {
                        string responceError = "";
                        if (responce.isError)
                        {
                            responceError = Core.Errors.ConnectionError;
                        }
                        else
                        {
                            responceError = "responce.data = null";
                        }
                        success.Invoke(true, responceError);
                    }
                }
                , parameters
                );
            }
            catch (Exception ex)
            {
                success.Invoke(true, Errors.DataProcessingError);
            }
        }

        /// <summary>
        /// Posts a new discussion message and appends the server's copy to the cached list for
        /// DocFlw_Rcd. Demo mode returns the caller's message without contacting the server.
        /// </summary>
        public void AddMessagesForDiscuss(long DocFlw_Rcd, MessageDiscuss messageDiscuss, ModifyObjDelegate success)
        {
            try
            {
                if (CurentUser.authType == AuthType.Demo)
                {
                    // Demo mode sends nothing and stores nothing. The caller's message comes back
                    // as success, so any Id the caller expected the server to assign stays as the
                    // caller set it.
                    success?.Invoke(false, messageDiscuss);
                    return;
                }

                // The same nine fields as in the update are sent, Id included. What gets cached
                // and returned is the server's parsed reply, not this message.
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "id", messageDiscuss.Id },
                    { "typeDocumentId", messageDiscuss.TypeDocumentId },
                    { "documentId", messageDiscuss.DocumentId },
                    { "parrentCommentId", messageDiscuss.ParrentCommentId },
                    { "parentUserName", messageDiscuss.ParentUserName },
                    { "authorId", messageDiscuss.AuthorId },
                    { "userName", messageDiscuss.UserName },
                    { "commentDataTime", messageDiscuss.CommentDataTime },
                    { "commentText", messageDiscuss.CommentText },
                };
                // As with the update, there is no Offline check, so an Offline account posts the
                // message to the server too.
                ServerExchange.DoCmd(ServerCmd.DiscussAddComment_Workflow, async (ServerResponce responce) =>
                {
                    if (responce.data != null && !responce.isError)
                    {
                        ApiResponce res = responce.Result<ApiResponce>();
                        if (res != null && res.data != null)
                        {
                            try
                            {
                                MessageDiscuss messages = Core.Common.JSON.Deserialize<MessageDiscuss>(res.data);

                                await DBContext.StoreItemDBContext.Instance().GetStoreDataAsync(StoreType.MessageDiscussWorkflow, async (bool error, object data) =>
                                    {
                                        if (!error)
                                        {
                                            List<StoreItem> myList = data as List<StoreItem>;
                                            if (myList != null)
                                            {
                                                StoreItem res = myList.Find(o=>o.ID == DocFlw_Rcd);
                                                
                                                try
                                                {
                                                    if (res != null)
                                                    {
                                                        MessageDiscussStoreItem messageDiscussStoreItem = Core.Common.JSON.Deserialize<MessageDiscussStoreItem>(res.data);
                                                        if (messageDiscussStoreItem != null)
                                                        {
                                                            // Appends without checking for duplicates. Calling
                                                            // this twice for the same message stores it twice.
                                                            messageDiscussStoreItem.Data.Add(messages);
                                                        }

                                                        // For example, a cached thread of three messages is
                                                        // saved back with four, the new one last, under the
                                                        // same DocFlw_Rcd key.
                                                        MessageDiscussStoreItem messagesToSave = new MessageDiscussStoreItem(DocFlw_Rcd, messageDiscussStoreItem.Data);
                                                        await DBContext.StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(messagesToSave.Item, (bool ItemError) =>
                                                        {
                                                            if (!ItemError)
                                                            {
                                                                // The callback gets the message as the server
                                                                // returned it, which may carry server-assigned
                                                                // fields such as Id.
                                                                success?.Invoke(false, messages);
                                                            }
                                                            else
                                                            {
                                                                // This text marks a cache failure after a successful
                                                                // post. The comment already exists on the server
                                                                // even when the caller sees this error.
                                                                success?.Invoke(true, "AddMessagesForDiscuss error");
                                                            }
                                                        });
                                                    }
                                                    else
                                                    {
                                                        // No cached discussion exists for this document yet,
                                                        // so a list holding just the new message is created.
                                                        List<MessageDiscuss> messageList = new List<MessageDiscuss>();
                                                        // A thread that was never loaded starts out as this
                                                        // one message. GetMessagesForDiscuss must run online
                                                        // to bring in the rest of the thread.
                                                        messageList.Add(messages);
                                                        MessageDiscussStoreItem messagesToSave = new MessageDiscussStoreItem(DocFlw_Rcd, messageList);
                                                        await DBContext.StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(messagesToSave.Item, (bool ItemError) =>
                                                        {
                                                            if (!ItemError)
                                                            {
                                                                success?.Invoke(false, messages);
                                                            }
                                                            else
                                                            {
                                                                success?.Invoke(true, "AddMessagesForDiscuss error");
                                                            }
                                                        });
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    string srrorMessage = ex.Message;
                                                    Core.Logger.LogException(srrorMessage, ex);
                                                    success.Invoke(true, srrorMessage);
                                                }
                                            }
                                            else
                                            {
                                                success?.Invoke(error, null);
                                            }
                                            return;
                                        }
                                        else
                                        {
                                            success?.Invoke(error, null);
                                        }
                                    }
                                );
                            }
                            catch (Exception ex)
                            {
                                string srrorMessage = ex.Message;
                                Core.Logger.LogException(srrorMessage, ex);
                                success.Invoke(true, srrorMessage);
                            }
                            
                        }
                        else
                        {
                            if (res != null && !string.IsNullOrEmpty(res.message))
                            {
                                string responceError = res.message;
                                if (res.result == "-1002")
                                {
                                    responceError = Errors.UnknownWorker;
                                }
                                if (res.result == "-1001")
                                {
                                    responceError = Errors.UnknownFirm;
                                }
                                success.Invoke(true, responceError);
                            }
                            else
                            {
                                string responceError = res?.message ?? Errors.UnableToParseServerResponse;
                                if (res?.result == "-1002")
                                {
                                    responceError = Errors.UnknownWorker;
                                }
                                if (res?.result == "-1001")
                                {
                                    responceError = Errors.UnknownFirm;
                                }
                                success.Invoke(true, responceError);
                            }
                        }
                    }
                    else
                    {
                        string responceError = "";
                        if (responce.isError)
                        {
                            responceError = Core.Errors.ConnectionError;
                        }
                        else
                        {
                            responceError = "responce.data = null";
                        }
                        success.Invoke(true, responceError);
                    }
                }
                , parameters
                );
            }
            catch (Exception ex)
            {
                success.Invoke(true, Errors.DataProcessingError);
            }
        }

        /// <summary>
        /// Deletes a discussion message on the server, then from the cached list. Demo mode reports
        /// success with a null payload and nothing is removed.
        /// </summary>
        public void DeleteMessagesForDiscuss(long DocFlw_Rcd, MessageDiscuss messageDiscuss, ModifyObjDelegate success)
        {
            try
            {
                if (CurentUser.authType == AuthType.Demo)
                {
                    // In demo mode nothing is removed anywhere, and the null payload is the same
                    // one a real delete reports.
                    success?.Invoke(false, null);
                    return;
                }

                // The server keys deletion by comment id plus the document type and document id
                // taken from the message itself, not from DocFlw_Rcd.
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "commentId", messageDiscuss.Id },
                    { "sDocId", messageDiscuss.TypeDocumentId },
                    { "docId", messageDiscuss.DocumentId },
                };
                // The server reply is checked for a non-null data member but never parsed. Any
                // envelope with data counts as a successful delete, and the cache step follows.
                ServerExchange.DoCmd(ServerCmd.DiscussDeleteComment_Workflow, async (ServerResponce responce) =>
                    {
                        if (responce.data != null && !responce.isError)
                        {
                            ApiResponce res = responce.Result<ApiResponce>();
                            if (res != null && res.data != null)
                            {
                                try
                                {
                                    // As in the update, the cache is touched only after the server
                                    // accepted the delete. If this store step fails, the deleted
                                    // comment remains in the cached thread while it is gone on the
                                    // server.
                                    await DBContext.StoreItemDBContext.Instance().GetStoreDataAsync(StoreType.MessageDiscussWorkflow, async (bool error, object data) =>
                                    {
                                        if (!error)
                                        {
                                            List<StoreItem> myList = data as List<StoreItem>;
                                            if (myList != null)
                                            {
                                                StoreItem res = myList.Find(o => o.ID == DocFlw_Rcd);

                                                try
                                                {
                                                    if (res != null)
                                                    {
                                                        MessageDiscussStoreItem messageDiscussStoreItem = Core.Common.JSON.Deserialize<MessageDiscussStoreItem>(res.data);
                                                        if (messageDiscussStoreItem != null)
                                                        {
                                                            // List.Remove uses MessageDiscuss equality. The
                                                            // cached items are freshly deserialized objects, so
                                                            // whether this finds the caller's instance depends
                                                            // on how MessageDiscuss defines Equals.
                                                            messageDiscussStoreItem.Data.Remove(messageDiscuss);
                                                        }

                                                        // The list is written back whether or not Remove
                                                        // found a match. The success report does not depend
                                                        // on Remove's result.
                                                        MessageDiscussStoreItem messagesToSave = new MessageDiscussStoreItem(DocFlw_Rcd, messageDiscussStoreItem.Data);
                                                        await DBContext.StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(messagesToSave.Item, (bool ItemError) =>
                                                        {
                                                            if (!ItemError)
                                                            {
                                                                // A successful delete reports a null payload.
                                                                // Callers must not expect the removed message back.
                                                                success?.Invoke(false, null);
                                                            }
                                                            else
                                                            {
                                                                success?.Invoke(true, "DeleteMessagesForDiscuss error");
                                                            }
                                                        });
                                                    }
                                                    else
                                                    {
                                                        // With no cache entry, an empty list is stored, so a
                                                        // later cached read for this document finds an entry
                                                        // with no messages.
                                                        List<MessageDiscuss> messageList = new List<MessageDiscuss>();
                                                        MessageDiscussStoreItem messagesToSave = new MessageDiscussStoreItem(DocFlw_Rcd, messageList);
                                                        await DBContext.StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(messagesToSave.Item, (bool ItemError) =>
                                                        {
                                                            if (!ItemError)
                                                            {
                                                                success?.Invoke(false, null);
                                                            }
                                                            else
                                                            {
                                                                success?.Invoke(true, "DeleteMessagesForDiscuss error");
                                                            }
                                                        });
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    string srrorMessage = ex.Message;
                                                    Core.Logger.LogException(srrorMessage, ex);
                                                    success.Invoke(true, srrorMessage);
                                                }
                                            }
                                            else
                                            {
                                                success?.Invoke(error, null);
                                            }
                                            return;
                                        }
                                        else
                                        {
                                            success?.Invoke(error, null);
                                        }
                                    }
                                                      );
                                }
                                catch (Exception ex)
                                {
                                    string srrorMessage = ex.Message;
                                    Core.Logger.LogException(srrorMessage, ex);
                                    success.Invoke(true, srrorMessage);
                                }

                            }
                            else
                            {
                                if (res != null && !string.IsNullOrEmpty(res.message))
                                {
                                    string responceError = res.message;
                                    if (res.result == "-1002")
                                    {
                                        responceError = Errors.UnknownWorker;
                                    }
                                    if (res.result == "-1001")
                                    {
                                        responceError = Errors.UnknownFirm;
                                    }
                                    success.Invoke(true, responceError);
                                }
                                else
                                {
                                    string responceError = res?.message ?? Errors.UnableToParseServerResponse;
                                    if (res?.result == "-1002")
                                    {
                                        responceError = Errors.UnknownWorker;
                                    }
                                    if (res?.result == "-1001")
                                    {
                                        responceError = Errors.UnknownFirm;
                                    }
                                    success.Invoke(true, responceError);
                                }
                            }
                        }
                        else
                        {
                            string responceError = "";
                            if (responce.isError)
                            {
                                responceError = Core.Errors.ConnectionError;
                            }
                            else
                            {
                                responceError = "responce.data = null";
                            }
                            success.Invoke(true, responceError);
                        }
                    }
                    , parameters
                );
            }
            catch (Exception ex)
            {
                success.Invoke(true, Errors.DataProcessingError);
            }
        }

        /// <summary>
        /// Loads the printable blank of a document. Offline lookup matches the cached blank on
        /// document.Rcd.
        /// </summary>
        public void GetBlank(DocumentModel document, ModifyObjDelegate success)
        {
            try
            {
                if (CurentUser.authType == AuthType.Demo)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The bundled blank from DemoWorkflow.GetBlanc() is used whatever document
                        // was passed, and it is then saved just as a server copy would be.
                        BlankModel respDocument = DemoWorkflow.Instance().GetBlanc();
                        await DBContext.StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(respDocument.Item, (bool ItemError) =>
                        {
                            if (!ItemError)
                            {
                                success?.Invoke(false, respDocument);
                            }
                            else
                            {
                                success?.Invoke(true, "GetBlanc Demo error");
                            }
                        });
                        return;

                    });
                    return;
                }


                if (CurentUser.authType == AuthType.Offline)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DBContext.StoreItemDBContext.Instance().GetStoreDataAsync(StoreType.BlancWorkflow, (bool error, object data) =>
                            {
                                if (!error)
                                {
                                    List<StoreItem> myList = data as List<StoreItem>;
                                    if (myList != null)
                                    {
                                        // The cached blank is matched by record ID against
                                        // document.Rcd. The online branch saves the blank through
                                        // blanc.Item without copying Rcd into it, so a match
                                        // depends on the ID that BlankModel's Item carries.
                                        StoreItem res = myList.Find(o=>o.ID == document.Rcd);
                                        try
                                        {
                                            if (res != null)
                                            {
                                                BlankModel blanc = Core.Common.JSON.Deserialize<BlankModel>(res.data);
                                                // Unlike the document and form reads, no idData is
                                                // restored before the blank is returned. The parsed
                                                // BlankModel is passed on as read.
                                                success?.Invoke(error, blanc);
                                            }
                                            else
                                            {
                                                success?.Invoke(error, null);
                                            }
                                            
                                        }
                                        catch (Exception ex)
                                        {
                                            string srrorMessage = ex.Message;
                                            Core.Logger.LogException(srrorMessage, ex);
                                            success.Invoke(true, srrorMessage);
                                        }
                                    }
                                    else
                                    {
                                        success?.Invoke(error, null);
                                    }
                                    return;
                                }
                                else
                                {
                                    success?.Invoke(error, null);
                                }
                            }
                        );
                    });
                    return;
                }


                // Only the first document link is used. A document with an empty DocumentLinks
                // list throws here, and that is reported as a processing error by the outer catch.
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "codeDocument", document.DocumentLinks[0].CodeDocument },
                    { "id", document.DocumentLinks[0].Id },
                    { "idParent", document.DocumentLinks[0].IdParent },
                    { "rcd", document.DocumentLinks[0].Rcd },
                    { "streamType", BinaryStreamType.AdobePDF },
                };
                // The blank is requested as BinaryStreamType.AdobePDF. The reply is parsed into
                // BlankModel, which is both cached and returned.
                ServerExchange.DoCmd(ServerCmd.DocumentTemplates_Workflow, async (ServerResponce responce) =>
                    {
                        if (responce.data != null && !responce.isError)
                        {
                            ApiResponce res = responce.Result<ApiResponce>();
                            if (res != null && res.data != null)
                            {
                                try
                                {
                                    BlankModel blanc = Core.Common.JSON.Deserialize<BlankModel>(res.data);
                                    await DBContext.StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(blanc.Item, (bool ItemError) =>
                                    {
                                        if (!ItemError)
                                        {
                                            success?.Invoke(false, blanc);
                                        }
                                        else
                                        {
                                            success?.Invoke(true, "GetBlanc error");
                                        }
                                    });
                                }
                                catch (Exception ex)
                                {
                                    string srrorMessage = ex.Message;
                                    Core.Logger.LogException(srrorMessage, ex);
                                    success.Invoke(true, srrorMessage);
                                }

                            }
                            else
                            {
                                if (res != null && !string.IsNullOrEmpty(res.message))
                                {
                                    string responceError = res.message;
                                    if (res.result == "-1002")
                                    {
                                        responceError = Errors.UnknownWorker;
                                    }
                                    if (res.result == "-1001")
                                    {
                                        responceError = Errors.UnknownFirm;
                                    }
                                    success.Invoke(true, responceError);
                                }
                                else
                                {
                                    string responceError = res?.message ?? Errors.UnableToParseServerResponse;
                                    if (res?.result == "-1002")
                                    {
                                        responceError = Errors.UnknownWorker;
                                    }
                                    if (res?.result == "-1001")
                                    {
                                        responceError = Errors.UnknownFirm;
                                    }
                                    success.Invoke(true, responceError);
                                }
                            }
                        }
                        else
                        {
                            string responceError = "";
                            if (responce.isError)
                            {
                                responceError = Core.Errors.ConnectionError;
                            }
                            else
                            {
                                responceError = "responce.data = null";
                            }
                            success.Invoke(true, responceError);
                        }
                    }
                    , parameters
                );
            }
            catch (Exception ex)
            {
                // A null document or a null DocumentLinks also ends here with
                // Errors.DataProcessingError, as does the empty list noted above.
                success.Invoke(true, Errors.DataProcessingError);
            }
        }

        /// <summary>
        /// Refreshes the route and status of a document from the server. Demo and Local modes hand
        /// back the document unchanged as success, with no route data refreshed.
        /// </summary>
        public void GetRoutes(DocumentModel document, ModifyObjDelegate success)
        {
            try
            {
                if (CurentUser.authType == AuthType.Demo)
                {
                    success?.Invoke(false, document);
                    return;
                }

                if (CurentUser.authType == AuthType.Offline)
                {
                    success?.Invoke(false, document);
                    return;
                }


                // Four fields of document identify it in this request: rcd, documentTypeDoc,
                // documentRcdDoc and documentTemplateRcd. Nothing from CurentUser is added.
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "rcd", document.Rcd },
                    { "documentTypeDoc", document.DocumentTypeDoc },
                    { "documentRcdDoc", document.DocumentRcdDoc },
                    { "documentTemplateRcd", document.DocumentTemplateRcd },
                };
                ServerExchange.DoCmd(ServerCmd.GetRoutes_Workflow, async (ServerResponce responce) =>
                    {
                        if (responce.data != null && !responce.isError)
                        {
                            ApiResponce res = responce.Result<ApiResponce>();
                            if (res != null && res.data != null)
                            {
                                try
                                {
                                    DocumentModel documentTR = Core.Common.JSON.Deserialize<DocumentModel>(res.data);
                                    // Only DocumentRoute and DocumentStatus are copied onto the
                                    // caller's document, which is mutated in place. The rest of
                                    // the server reply is kept out of it.
                                    document.DocumentRoute = documentTR.DocumentRoute;
                                    document.DocumentStatus = documentTR.DocumentStatus;
                                    // The caller's updated document is cached, but the callback
                                    // receives the separate server object documentTR.
                                    await DBContext.StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(document.Item, (bool ItemError) =>
                                    {
                                        if (!ItemError)
                                        {
                                            // After success the caller holds two objects. Its own
                                            // document has the refreshed route and status, and
                                            // documentTR is the payload. Code that reads the
                                            // payload sees every server field; code that keeps
                                            // only the argument sees just those two.
                                            success?.Invoke(false, documentTR);
                                        }
                                        else
                                        {
                                            // A save failure here sends "GetBlanc error", the same
                                            // text GetBlank's online branch uses.
                                            success?.Invoke(true, "GetBlanc error");
                                        }
                                    });
                                }
                                catch (Exception ex)
                                {
                                    string srrorMessage = ex.Message;
                                    Core.Logger.LogException(srrorMessage, ex);
                                    success.Invoke(true, srrorMessage);
                                }

                            }
                            else
                            {
                                if (res != null && !string.IsNullOrEmpty(res.message))
                                {
                                    string responceError = res.message;
                                    if (res.result == "-1002")
                                    {
                                        responceError = Errors.UnknownWorker;
                                    }
                                    if (res.result == "-1001")
                                    {
                                        responceError = Errors.UnknownFirm;
                                    }
                                    success.Invoke(true, responceError);
                                }
                                else
                                {
                                    string responceError = res?.message ?? Errors.UnableToParseServerResponse;
                                    if (res?.result == "-1002")
                                    {
                                        responceError = Errors.UnknownWorker;
                                    }
                                    if (res?.result == "-1001")
                                    {
                                        responceError = Errors.UnknownFirm;
                                    }
                                    success.Invoke(true, responceError);
                                }
                            }
                        }
                        else
                        {
                            string responceError = "";
                            if (responce.isError)
                            {
                                responceError = Core.Errors.ConnectionError;
                            }
                            else
                            {
                                responceError = "responce.data = null";
                            }
                            success.Invoke(true, responceError);
                        }
                    }
                    , parameters
                );
            }
            catch (Exception ex)
            {
                success.Invoke(true, Errors.DataProcessingError);
            }
        }

        /// <summary>
        /// Pushes the whole document, including route and status, to the server. Offline and demo
        /// modes report success without sending anything, so changes made in those modes are not
        /// stored anywhere by this method.
        /// </summary>
        public void UpdateRoutes(DocumentModel document, ModifyObjDelegate success)
        {
            try
            {
                if (CurentUser.authType == AuthType.Demo)
                {
                    success?.Invoke(false, document);
                    return;
                }

                if (CurentUser.authType == AuthType.Offline)
                {
                    success?.Invoke(false, document);
                    return;
                }


                // The request body is built field by field from document. A member added to
                // DocumentModel is not sent unless it is listed in this map.
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "rcd", document.Rcd },
                    { "documentCode", document.DocumentCode },
                    { "documentDate", document.DocumentDate },
                    { "documentNumberRcd", document.DocumentNumberRcd },
                    { "documentNumber", document.DocumentNumber },
                    { "documentTemplateRcd", document.DocumentTemplateRcd },
                    { "steCode", document.SteCode },
                    { "userCodeCreated", document.UserCodeCreated },
                    { "userCodeChanged", document.UserCodeChanged },
                    { "status", document.Status },
                    { "documentStatus", document.DocumentStatus },
                    { "docflowStatus", document.DocflowStatus },
                    { "serviceFlags", document.ServiceFlags },
                    { "routeId", document.RouteId },
                    { "journalRcd", document.JournalRcd },
                    { "sizeNote", document.SizeNote },
                    { "note", document.Note },
                    { "discussions", document.Discussions },
                    { "userFields", document.UserFields },
                    { "viewModel", document.ViewModel },
                    { "documentRoute", document.DocumentRoute },
                    { "processGUID", document.ProcessGUID },
                    { "isPushedToRoute", document.IsPushedToRoute },
                    { "bookmark", document.Bookmark },
                    { "nameDataBase", document.NameDataBase },
                    { "editMode", document.EditMode },
                    { "recordMode", document.RecordMode },
                    { "attachmentLinks", document.AttachmentLinks },
                    { "conversation", document.Conversation },
                    { "documentLinks", document.DocumentLinks },
                    { "blankMode", document.BlankMode },
                    { "cspMask", document.CspMask },
                    { "documentTypeDoc", document.DocumentTypeDoc },
                    { "documentRcdDoc", document.DocumentRcdDoc },
                };
                // A null document fails while the map above is built, before any request goes out,
                // and is reported by the outer catch as Errors.DataProcessingError.
                ServerExchange.DoCmd(ServerCmd.UpdateRoutes_Workflow, async (ServerResponce responce) =>
                    {
                        if (responce.data != null && !responce.isError)
                        {
                            ApiResponce res = responce.Result<ApiResponce>();
                            if (res != null && res.data != null)
                            {
                                try
                                {
                                    DocumentModel documentTR = Core.Common.JSON.Deserialize<DocumentModel>(res.data);
                                    // The caller's document picks up the server's route and
                                    // status, while the server's copy documentTR is what gets
                                    // cached and returned.
                                    document.DocumentRoute = documentTR.DocumentRoute;
                                    document.DocumentStatus = documentTR.DocumentStatus;
                                    // GetRoutes caches the caller's document, while this method
                                    // caches documentTR, so the two leave different objects in the
                                    // store for the same document.
                                    await DBContext.StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(documentTR.Item, (bool ItemError) =>
                                    {
                                        if (!ItemError)
                                        {
                                            success?.Invoke(false, documentTR);
                                        }
                                        else
                                        {
                                            success?.Invoke(true, "UpdateRoutes error");
                                        }
                                    });
                                }
                                catch (Exception ex)
                                {
                                    string srrorMessage = ex.Message;
                                    Core.Logger.LogException(srrorMessage, ex);
                                    success.Invoke(true, srrorMessage);
                                }

                            }
                            else
                            {
                                if (res != null && !string.IsNullOrEmpty(res.message))
                                {
                                    string responceError = res.message;
                                    if (res.result == "-1002")
                                    {
                                        responceError = Errors.UnknownWorker;
                                    }
                                    if (res.result == "-1001")
                                    {
                                        responceError = Errors.UnknownFirm;
                                    }
                                    success.Invoke(true, responceError);
                                }
                                else
                                {
                                    string responceError = res?.message ?? Errors.UnableToParseServerResponse;
                                    if (res?.result == "-1002")
                                    {
                                        responceError = Errors.UnknownWorker;
                                    }
                                    if (res?.result == "-1001")
                                    {
                                        responceError = Errors.UnknownFirm;
                                    }
                                    success.Invoke(true, responceError);
                                }
                            }
                        }
                        else
                        {
                            string responceError = "";
                            if (responce.isError)
                            {
                                responceError = Core.Errors.ConnectionError;
                            }
                            else
                            {
                                responceError = "responce.data = null";
                            }
                            success.Invoke(true, responceError);
                        }
                    }
                    , parameters
                );
            }
            catch (Exception ex)
            {
                success.Invoke(true, Errors.DataProcessingError);
            }
        }

        /// <summary>
        /// Fetches an attachment including its content. Offline lookup matches the cached
        /// attachment on attach.Id.
        /// </summary>
        public void AttachmentGet(AttachmentLink attach, ModifyObjDelegate success)
        {
            try
            {
                if (CurentUser.authType == AuthType.Demo)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The bundled attachment from DemoWorkflow.GetAttach() is used whatever
                        // attach was passed, and it is saved just as a server copy would be.
                        AttachmentLink attachment = DemoWorkflow.Instance().GetAttach();
                        await DBContext.StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(attachment.Item, (bool ItemError) =>
                        {
                            if (!ItemError)
                            {
                                success?.Invoke(false, attachment);
                            }
                            else
                            {
                                success?.Invoke(true, "UpdateRoutes Demo error");
                            }
                        });
                        return;

                    });
                    return;
                }


                if (CurentUser.authType == AuthType.Offline)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DBContext.StoreItemDBContext.Instance().GetStoreDataAsync(StoreType.AttachmentLinkWorkflow, (bool error, object data) =>
                            {
                                if (!error)
                                {
                                    List<StoreItem> myList = data as List<StoreItem>;
                                    if (myList != null)
                                    {
                                        // The cached attachment is found by record ID equal to
                                        // attach.Id, the same value the online request sends as
                                        // rcd. It is returned as parsed, with no idData restored.
                                        StoreItem res = myList.Find(o => o.ID == attach.Id);
                                        try
                                        {
                                            if (res != null)
                                            {
                                                AttachmentLink attachment = Core.Common.JSON.Deserialize<AttachmentLink>(res.data);
                                                success?.Invoke(error, attachment);
                                            }
                                            else
                                            {
                                                success?.Invoke(error, null);
                                            }

                                        }
                                        catch (Exception ex)
                                        {
                                            string srrorMessage = ex.Message;
                                            Core.Logger.LogException(srrorMessage, ex);
                                            success.Invoke(true, srrorMessage);
                                        }
                                    }
                                    else
                                    {
                                        success?.Invoke(error, null);
                                    }
                                    return;
                                }
                                else
                                {
                                    success?.Invoke(error, null);
                                }
                            }
                        );
                    });
                    return;
                }


                // includingContent is always true here, so every online fetch asks for the
                // attachment's content. The record saved below is the full parsed reply.
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "rcd", attach.Id },
                    { "includingContent",true },
                };
                ServerExchange.DoCmd(ServerCmd.AttachmentGet_Workflow, async (ServerResponce responce) =>
                    {
                        if (responce.data != null && !responce.isError)
                        {
                            ApiResponce res = responce.Result<ApiResponce>();
                            if (res != null && res.data != null)
                            {
                                try
                                {
                                    AttachmentLink attachment = Core.Common.JSON.Deserialize<AttachmentLink>(res.data);
                                    await DBContext.StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(attachment.Item, (bool ItemError) =>
                                    {
                                        if (!ItemError)
                                        {
                                            success?.Invoke(false, attachment);
                                        }
                                        else
                                        {
                                            success?.Invoke(true, "AttachmentGet error");
                                        }
                                    });
                                }
                                catch (Exception ex)
                                {
                                    string srrorMessage = ex.Message;
                                    Core.Logger.LogException(srrorMessage, ex);
                                    success.Invoke(true, srrorMessage);
                                }

                            }
                            else
                            {
                                if (res != null && !string.IsNullOrEmpty(res.message))
                                {
                                    string responceError = res.message;
                                    if (res.result == "-1002")
                                    {
                                        responceError = Errors.UnknownWorker;
                                    }
                                    if (res.result == "-1001")
                                    {
                                        responceError = Errors.UnknownFirm;
                                    }
                                    success.Invoke(true, responceError);
                                }
                                else
                                {
                                    string responceError = res?.message ?? Errors.UnableToParseServerResponse;
                                    if (res?.result == "-1002")
                                    {
                                        responceError = Errors.UnknownWorker;
                                    }
                                    if (res?.result == "-1001")
                                    {
                                        responceError = Errors.UnknownFirm;
                                    }
                                    success.Invoke(true, responceError);
                                }
                            }
                        }
                        else
                        {
                            string responceError = "";
                            if (responce.isError)
                            {
                                responceError = Core.Errors.ConnectionError;
                            }
                            else
                            {
                                responceError = "responce.data = null";
                            }
                            success.Invoke(true, responceError);
                        }
                    }
                    , parameters
                );
            }
            catch (Exception ex)
            {
                success.Invoke(true, Errors.DataProcessingError);
            }
        }

        /// <summary>
        /// Starts a signing session for a document attachment or blank. Demo and Local return an
        /// empty CspDocument as success, so callers see an object whose fields hold only defaults.
        /// </summary>
        public void CspGetDocument(DocumentModel document, long attachRcd, long blancRcd, string subjectIdentifier, ModifyObjDelegate success)
        {
            try
            {
                if (CurentUser.authType == AuthType.Demo)
                {
                    success?.Invoke(false, new CspDocument());
                    return;
                }


                if (CurentUser.authType == AuthType.Offline)
                {
                    // Offline accounts get the same empty CspDocument as Demo, and neither mode
                    // reads from or writes to the store.
                    success?.Invoke(false, new CspDocument());
                    return;
                }


                // documentCode and documentRcd come from document, while attachRcd, blancRcd and
                // subjectIdentifier pass through unchanged. A null document fails while this map
                // is built and goes to the outer catch.
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "documentCode", document.DocumentCode },
                    { "documentRcd", document.Rcd },
                    { "attachmentRcd",attachRcd },
                    { "blankRcd",blancRcd },
                    { "subjectIdentifier",subjectIdentifier },
                };
                // Signature replies are never cached. They only make sense while the server
                // session is live.
                ServerExchange.DoCmd(ServerCmd.CspGetDocument_Workflow, (ServerResponce responce) =>
                    {
                        // This lambda has no await because nothing is saved. The parsed
                        // CspDocument goes straight to success.
                        if (responce.data != null && !responce.isError)
                        {
                            ApiResponce res = responce.Result<ApiResponce>();
                            if (res != null && res.data != null)
                            {
                                try
                                {
                                    CspDocument cspDocument = Core.Common.JSON.Deserialize<CspDocument>(res.data);
                                    success?.Invoke(false, cspDocument);
                                }
                                catch (Exception ex)
                                {
                                    string srrorMessage = ex.Message;
                                    Core.Logger.LogException(srrorMessage, ex);
                                    success.Invoke(true, srrorMessage);
                                }

                            }
                            else
                            {
                                if (res != null && !string.IsNullOrEmpty(res.message))
                                {
                                    string responceError = res.message;
                                    if (res.result == "-1002")
                                    {
                                        responceError = Errors.UnknownWorker;
                                    }
                                    if (res.result == "-1001")
                                    {
                                        responceError = Errors.UnknownFirm;
                                    }
                                    success.Invoke(true, responceError);
                                }
                                else
                                {
                                    string responceError = res?.message ?? Errors.UnableToParseServerResponse;
                                    if (res?.result == "-1002")
                                    {
                                        responceError = Errors.UnknownWorker;
                                    }
                                    if (res?.result == "-1001")
                                    {
                                        responceError = Errors.UnknownFirm;
                                    }
                                    success.Invoke(true, responceError);
                                }
                            }
                        }
                        else
                        {
                            string responceError = "";
                            if (responce.isError)
                            {
                                responceError = Core.Errors.ConnectionError;
                            }
                            else
                            {
                                responceError = "responce.data = null";
                            }
                            success.Invoke(true, responceError);
                        }
                    }
                    , parameters
                );
            }
            catch (Exception ex)
            {
                success.Invoke(true, Errors.DataProcessingError);
            }
        }
        /// <summary>
        /// Sends a digest for signing. The digest string is passed through unchanged and is
        /// expected to come from the caller's signing step.
        /// </summary>
        public void CspSignDocument(DocumentModel document, long attachRcd, long blancRcd, string digest, ModifyObjDelegate success)
        {
            try
            {
                if (CurentUser.authType == AuthType.Demo)
                {
                    success?.Invoke(false, new CspDocument());
                    return;
                }


                if (CurentUser.authType == AuthType.Offline)
                {
                    success?.Invoke(false, new CspDocument());
                    return;
                }


                // The request mirrors the one CspGetDocument sends, with digest in place of
                // subjectIdentifier. document supplies documentCode and documentRcd.
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "documentCode", document.DocumentCode },
                    { "documentRcd", document.Rcd },
                    { "attachmentRcd",attachRcd },
                    { "blankRcd",blancRcd },
                    { "digest",digest },
                };
                ServerExchange.DoCmd(ServerCmd.CspSignDocument_Workflow, (ServerResponce responce) =>
                    {
                        if (responce.data != null && !responce.isError)
                        {
                            ApiResponce res = responce.Result<ApiResponce>();
                            if (res != null && res.data != null)
                            {
                                try
                                {
                                    // The sign reply is parsed as CspSignDocument, a different
                                    // type from the CspDocument returned by the offline branches.
                                    // Callers must check the payload type.
                                    CspSignDocument cspDocument = Core.Common.JSON.Deserialize<CspSignDocument>(res.data);
                                    success?.Invoke(false, cspDocument);
                                }
                                catch (Exception ex)
                                {
                                    string srrorMessage = ex.Message;
                                    Core.Logger.LogException(srrorMessage, ex);
                                    success.Invoke(true, srrorMessage);
                                }

                            }
                            else
                            {
                                if (res != null && !string.IsNullOrEmpty(res.message))
                                {
                                    string responceError = res.message;
                                    if (res.result == "-1002")
                                    {
                                        responceError = Errors.UnknownWorker;
                                    }
                                    if (res.result == "-1001")
                                    {
                                        responceError = Errors.UnknownFirm;
                                    }
                                    success.Invoke(true, responceError);
                                }
                                else
                                {
                                    string responceError = res?.message ?? Errors.UnableToParseServerResponse;
                                    if (res?.result == "-1002")
                                    {
                                        responceError = Errors.UnknownWorker;
                                    }
                                    if (res?.result == "-1001")
                                    {
                                        responceError = Errors.UnknownFirm;
                                    }
                                    success.Invoke(true, responceError);
                                }
                            }
                        }
                        else
                        {
                            string responceError = "";
                            if (responce.isError)
                            {
                                responceError = Core.Errors.ConnectionError;
                            }
                            else
                            {
                                responceError = "responce.data = null";
                            }
                            success.Invoke(true, responceError);
                        }
                    }
                    , parameters
                );
            }
            catch (Exception ex)
            {
                success.Invoke(true, Errors.DataProcessingError);
            }
        }

        /// <summary>
        /// Removes a signature for the given subject. Every branch returns SignatureWorkflowModel,
        /// the type the caller casts to; the demo and offline ones return an empty one.
        /// </summary>
        public void CspRemoveSignature(DocumentModel document, long attachRcd, long blancRcd, string subjectIdentifier, ModifyObjDelegate success)
        {
            try
            {
                if (CurentUser.authType == AuthType.Demo)
                {
                    success?.Invoke(false, new SignatureWorkflowModel());
                    return;
                }


                if (CurentUser.authType == AuthType.Offline)
                {
                    success?.Invoke(false, new SignatureWorkflowModel());
                    return;
                }


                // These are the same five parameters CspGetDocument sends. Only the command
                // differs, and the reply is read as SignatureWorkflowModel.
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "documentCode", document.DocumentCode },
                    { "documentRcd", document.Rcd },
                    { "attachmentRcd",attachRcd },
                    { "blankRcd",blancRcd },
                    { "subjectIdentifier",subjectIdentifier },
                };
                ServerExchange.DoCmd(ServerCmd.CspRemoveSignature_Workflow, (ServerResponce responce) =>
                    {
                        if (responce.data != null && !responce.isError)
                        {
                            ApiResponce res = responce.Result<ApiResponce>();
                            if (res != null && res.data != null)
                            {
                                try
                                {
                                    // Nothing is cached. The parsed SignatureWorkflowModel goes
                                    // straight to success, so the result of the removal is visible
                                    // only through this payload.
                                    SignatureWorkflowModel cspDocument = Core.Common.JSON.Deserialize<SignatureWorkflowModel>(res.data);
                                    success?.Invoke(false, cspDocument);
                                }
                                catch (Exception ex)
                                {
                                    string srrorMessage = ex.Message;
                                    Core.Logger.LogException(srrorMessage, ex);
                                    success.Invoke(true, srrorMessage);
                                }

                            }
                            else
                            {
                                if (res != null && !string.IsNullOrEmpty(res.message))
                                {
                                    string responceError = res.message;
                                    if (res.result == "-1002")
                                    {
                                        responceError = Errors.UnknownWorker;
                                    }
                                    if (res.result == "-1001")
                                    {
                                        responceError = Errors.UnknownFirm;
                                    }
                                    success.Invoke(true, responceError);
                                }
                                else
                                {
                                    string responceError = res?.message ?? Errors.UnableToParseServerResponse;
                                    if (res?.result == "-1002")
                                    {
                                        responceError = Errors.UnknownWorker;
                                    }
                                    if (res?.result == "-1001")
                                    {
                                        responceError = Errors.UnknownFirm;
                                    }
                                    success.Invoke(true, responceError);
                                }
                            }
                        }
                        else
                        {
                            string responceError = "";
                            if (responce.isError)
                            {
                                responceError = Core.Errors.ConnectionError;
                            }
                            else
                            {
                                responceError = "responce.data = null";
                            }
                            success.Invoke(true, responceError);
                        }
                    }
                    , parameters
                );
            }
            catch (Exception ex)
            {
                success.Invoke(true, Errors.DataProcessingError);
            }
        }

        /// <summary>
        /// Asks the server to verify signatures on an attachment or blank. Offline modes return an
        /// empty result model as success.
        /// </summary>
        public void CspVerifyDocument(DocumentModel document, long attachRcd, long blancRcd, ModifyObjDelegate success)
        {
            try
            {
                if (CurentUser.authType == AuthType.Demo)
                {
                    success?.Invoke(false, new VerifyDocumentWorkflowModel());
                    return;
                }


                if (CurentUser.authType == AuthType.Offline)
                {
                    success?.Invoke(false, new VerifyDocumentWorkflowModel());
                    return;
                }


                // Only the document's code and record id plus the two record ids are sent. Unlike
                // the get and remove calls, no subjectIdentifier is sent.
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "documentCode", document.DocumentCode },
                    { "documentRcd", document.Rcd },
                    { "attachmentRcd",attachRcd },
                    { "blankRcd",blancRcd },
                };
                ServerExchange.DoCmd(ServerCmd.CspVerifyDocument_Workflow, (ServerResponce responce) =>
                    {
                        if (responce.data != null && !responce.isError)
                        {
                            ApiResponce res = responce.Result<ApiResponce>();
                            if (res != null && res.data != null)
                            {
                                try
                                {
                                    // The verification result is returned as parsed and never
                                    // cached, so an Offline session cannot show a past
                                    // verification and gets an empty model instead.
                                    VerifyDocumentWorkflowModel cspDocument = Core.Common.JSON.Deserialize<VerifyDocumentWorkflowModel>(res.data);
                                    success?.Invoke(false, cspDocument);
                                }
                                catch (Exception ex)
                                {
                                    string srrorMessage = ex.Message;
                                    Core.Logger.LogException(srrorMessage, ex);
                                    success.Invoke(true, srrorMessage);
                                }

                            }
                            else
                            {
                                if (res != null && !string.IsNullOrEmpty(res.message))
                                {
                                    string responceError = res.message;
                                    if (res.result == "-1002")
                                    {
                                        responceError = Errors.UnknownWorker;
                                    }
                                    if (res.result == "-1001")
                                    {
                                        responceError = Errors.UnknownFirm;
                                    }
                                    success.Invoke(true, responceError);
                                }
                                else
                                {
                                    string responceError = res?.message ?? Errors.UnableToParseServerResponse;
                                    if (res?.result == "-1002")
                                    {
                                        responceError = Errors.UnknownWorker;
                                    }
                                    if (res?.result == "-1001")
                                    {
                                        responceError = Errors.UnknownFirm;
                                    }
                                    success.Invoke(true, responceError);
                                }
                            }
                        }
                        else
                        {
                            string responceError = "";
                            if (responce.isError)
                            {
                                responceError = Core.Errors.ConnectionError;
                            }
                            else
                            {
                                responceError = "responce.data = null";
                            }
                            success.Invoke(true, responceError);
                        }
                    }
                    , parameters
                );
            }
            catch (Exception ex)
            {
                success.Invoke(true, Errors.DataProcessingError);
            }
        }

        /// <summary>
        /// Loads the business-process stamps. Every mode hands back the bare stamp list.
        /// </summary>
        public void GetProcessStamps(ModifyObjDelegate success)
        {
            try
            {
                if (CurentUser.authType == AuthType.Demo)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The demo stamps come already wrapped as BusinessProcessStamp. The
                        // wrapper is saved as it is, and only its Result list is passed to the
                        // caller.
                        BusinessProcessStamp respDocument = DemoWorkflow.Instance().GetProcessStamps();
                        await DBContext.StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(respDocument.Item, (bool ItemError) =>
                        {
                            if (!ItemError)
                            {
                                success?.Invoke(false, respDocument.Result);
                            }
                            else
                            {
                                success?.Invoke(true, "GetProcessStamps Demo error");
                            }
                        });
                        return;

                    });
                    return;
                }


                if (CurentUser.authType == AuthType.Offline)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DBContext.StoreItemDBContext.Instance().GetStoreDataAsync(StoreType.BusinessProcessStampWorkflow, (bool error, object data) =>
                            {
                                if (!error)
                                {
                                    List <StoreItem> myList = data as List <StoreItem>;
                                    if (myList != null)
                                    {
                                        // FirstOrDefault on an empty list gives null, which the
                                        // check below turns into success with a null payload. With
                                        // several records only the first is read.
                                        StoreItem res = myList.FirstOrDefault();
                                        try
                                        {
                                            if (res != null)
                                            {
                                                BusinessProcessStamp bpsStamp = Core.Common.JSON.Deserialize<BusinessProcessStamp>(res.data);
                                                // Only the Result list inside the cached wrapper
                                                // reaches the caller, matching the online path.
                                                success?.Invoke(error, bpsStamp.Result);
                                            }
                                            else
                                            {
                                                success?.Invoke(error, null);
                                            }

                                        }
                                        catch (Exception ex)
                                        {
                                            string srrorMessage = ex.Message;
                                            Core.Logger.LogException(srrorMessage, ex);
                                            success.Invoke(true, srrorMessage);
                                        }
                                    }
                                    else
                                    {
                                        success?.Invoke(error, null);
                                    }
                                    return;
                                }
                                else
                                {
                                    success?.Invoke(error, null);
                                }
                            }
                        );
                    });
                    return;
                }


                // No parameters are sent; the empty map still fills DoCmd's parameters argument.
                Dictionary<string, object> parameters = new Dictionary<string, object>()
            {
            };
                ServerExchange.DoCmd(ServerCmd.BusinessProcessStamp_Workflow, async (ServerResponce responce) =>
                    {
                        if (responce.data != null && !responce.isError)
                        {
                            ApiResponce res = responce.Result<ApiResponce>();
                            if (res != null && res.data != null)
                            {
                                try
                                {
                                    // The server sends the bare list, not the BusinessProcessStamp
                                    // wrapper the demo data comes in, so the wrapper is built here
                                    // before saving.
                                    List<BusinessProcessStampModel> bpss = Core.Common.JSON.Deserialize<List<BusinessProcessStampModel>>(res.data);
                                    // The list is wrapped before saving so that it is stored under
                                    // the wrapper's single store key, which the Local branch reads
                                    // back with FirstOrDefault.
                                    BusinessProcessStamp bps = new BusinessProcessStamp()
                                    {
                                        Result = bpss,
                                    };
                                    await DBContext.StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(bps.Item, (bool ItemError) =>
                                    {
                                        if (!ItemError)
                                        {
                                            success?.Invoke(false, bpss);
                                        }
                                        else
                                        {
                                            success?.Invoke(true, "GetProcessStamps error");
                                        }
                                    });
                                }
                                catch (Exception ex)
                                {
                                    string srrorMessage = ex.Message;
                                    Core.Logger.LogException(srrorMessage, ex);
                                    success.Invoke(true, srrorMessage);
                                }

                            }
                            else
                            {
                                if (res != null && !string.IsNullOrEmpty(res.message))
                                {
                                    string responceError = res.message;
                                    if (res.result == "-1002")
                                    {
                                        responceError = Errors.UnknownWorker;
                                    }
                                    if (res.result == "-1001")
                                    {
                                        responceError = Errors.UnknownFirm;
                                    }
                                    success.Invoke(true, responceError);
                                }
                                else
                                {
                                    string responceError = res?.message ?? Errors.UnableToParseServerResponse;
                                    if (res?.result == "-1002")
                                    {
                                        responceError = Errors.UnknownWorker;
                                    }
                                    if (res?.result == "-1001")
                                    {
                                        responceError = Errors.UnknownFirm;
                                    }
                                    success.Invoke(true, responceError);
                                }
                            }
                        }
                        else
                        {
                            string responceError = "";
                            if (responce.isError)
                            {
                                responceError = Core.Errors.ConnectionError;
                            }
                            else
                            {
                                responceError = "responce.data = null";
                            }
                            success.Invoke(true, responceError);
                        }
                    }
                    , parameters
                );
            }
            catch (Exception ex)
            {
                success.Invoke(true, Errors.DataProcessingError);
            }
        }

    }
}
