/*
 * Loads directory data, namely the address book, organisational units, one contact's details and a
 * contact's photo, either from the demo data set or from the server, and reports through a
 * ModifyObjDelegate called as (isError, payload). Server calls go through ServerExchange.DoCmd,
 * whose callback unwraps an ApiResponce, deserialises its data as JSON and, in every method except
 * GetPhoto, hands the result to Store, which writes it as one StoreItem keyed by StoreType and id.
 * On success the payload is a row count for the full lists, the contact list for GetDetail and the
 * photo body for GetPhoto; on failure it is an error message. Work after a server response is
 * moved onto Task.Run, so success may be invoked on a thread-pool thread.
 */
using Core.Common;
using Core;
using static Core.Events;
using Service.Models.Link;
using Service.Demo;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Core.ServerIO;
using System.Linq;
using Logic.DBContext;
using Service.Models;
using Service.Models.Profile;

namespace Logic.Link
{
    public class LinkEnv
    {
        /// <summary>
        /// Shared instance, created on the first Instance call; LinkEnv holds no other state.
        /// </summary>
        private static LinkEnv _Instance;

        public static LinkEnv Instance()
        {
            if (_Instance == null)
            {
                _Instance = new LinkEnv();
            }
            return _Instance;
        }
        /// <summary>
        /// In demo mode the demo contacts are stored and no server call is made. Otherwise the
        /// server is asked for contacts with dismissed staff excluded.
        /// </summary>
        public void GetAddressBook(ModifyObjDelegate success)
        {
            try
            {
                // The demo branch runs synchronously on the caller's thread. The server branch
                // completes later, inside the DoCmd callback.
                if (Core.Common.CurentUser.authType == AuthType.Demo)
                {
                    // The wrapper turns Store's payload into an int row count, and replaces any
                    // store failure by the fixed "GetAddressBook error" text, so Store's own
                    // exception message does not reach the caller.
                    SetAddressBookOffline(DemoLink.Instance().GetDemoContacts(), (errorOf, objOf) =>
                    {
                        if (!errorOf)
                        {
                            // Convert.ToInt32 unboxes the count Store passed as result; on the
                            // error path objOf holds a message and is not converted.
                            int rowCount = System.Convert.ToInt32(objOf);
                            success?.Invoke(false, rowCount);
                        }
                        else
                        {
                            success?.Invoke(true, "GetAddressBook error");
                        }
                    });
                }
                else
                {
                    Dictionary<String, Object> cmdParams
                        = new Dictionary<String, Object>
                        {
                            { "ExcludDismiss", true }
                        };

                    // The callback checks three layers in turn: the transport (data present,
                    // isError false), the ApiResponce envelope (non-null with data), then the JSON
                    // payload, and each failing layer reports its own message.
                    ServerExchange.DoCmd(ServerCmd.GetAddressBook, (responce) =>
                    {
                        if (responce.data != null && !responce.isError)
                        {
                            ApiResponce apiResponce = responce.Result<ApiResponce>();
                            if (apiResponce != null && apiResponce.data != null)
                            {
                                List<ContactDetailInfo> res = null;
                                try
                                {
                                    // A JSON error, or a null result that makes ToList throw,
                                    // lands in the catch below and its message becomes the
                                    // payload.
                                    res = JSON.Deserialize<List<ContactDetailInfo>>(apiResponce.data).ToList();

                                    // Storing runs off the DoCmd callback thread; since
                                    // SetAddressBookOffline is async void, the queued work ends at
                                    // its first await and results arrive only through the wrapped
                                    // callback.
                                    Task.Run(() => { SetAddressBookOffline(res, (errorOf, objOf) =>
                                    {
                                        if (!errorOf)
                                        {
                                            int rowCount = System.Convert.ToInt32(objOf);
                                            success?.Invoke(false, rowCount);
                                        }
                                        else
                                        {
                                            success?.Invoke(true, "GetAddressBook error");
                                        }
                                    }); });

                                }
                                catch (Exception e)
                                {
                                    String msg = e.Message;
                                    Core.Logger.LogException(msg, e);
                                    // Unlike the demo branch, this path invokes success without a
                                    // null check, so a null delegate throws here.
                                    success.Invoke(true, msg);
                                }
                            }
                            else
                            {
                                // Envelope present but without data: its message is passed on,
                                // with result codes -1002 and -1001 replaced by the Errors texts
                                // for an unknown worker and an unknown firm.
                                if (apiResponce != null && !String.IsNullOrEmpty(apiResponce.message))
                                {
                                    String msgErr = apiResponce.message;
                                    if (apiResponce.result == "-1002")//Неопознанный тип сотрудника
                                    {
                                        msgErr = Errors.UnknownWorker;
                                    }
                                    if (apiResponce.result == "-1001")
                                    {
                                        msgErr = Errors.UnknownFirm;
                                    }

                                    success.Invoke(true, msgErr);
                                    return;
                                }
                                else
                                {
                                    // Reached when apiResponce is null or its message is empty;
                                    // the ?. reads then give a null message unless a result code
                                    // matches, so success can receive null as the payload.
                                    String msgErr = apiResponce?.message;
                                    if (apiResponce?.result == "-1002")//Неопознанный тип сотрудника
                                    {
                                        msgErr = Errors.UnknownWorker;
                                    }
                                    if (apiResponce?.result == "-1001")
                                    {
                                        msgErr = Errors.UnknownFirm;
                                    }

                                    success.Invoke(true, msgErr);
                                    return;
                                }
                            }
                        }
                        else
                        {
                            // Transport failure: isError maps to the connection error text,
                            // otherwise the response simply carried no data.
                            String msg = "";
                            if (responce.isError)
                            {
                                msg = Errors.ConnectionError;
                            }
                            else
                            {
                                msg = $"responce.data = null";
                            }

                            success.Invoke(true, msg);
                        }

                    }, cmdParams);
                }
            }
            catch (Exception e)
            {
                // The caught exception is neither logged nor passed on; the caller only sees
                // Errors.DataProcessingError.
                success.Invoke(true, Errors.DataProcessingError);
            }
        }

        /// <summary>
        /// Declared async void, so callers cannot await it. Stores the book under ID 0 and reports
        /// its row count.
        /// </summary>
        private async void SetAddressBookOffline(List<ContactDetailInfo> res, ModifyObjDelegate success)
        {
            // res.Count is read before Store runs, so a null list fails here, outside Store's
            // try/catch, and success is not invoked.
            await Store(StoreType.ContactsLink, 0, res, res.Count, success);
        }

        /// <summary>
        /// Writes data as one StoreItem (type, id), as the WorkflowEnv stores do, and reports result
        /// once the save is done, so a caller can read the stored data back.
        /// </summary>
        private async Task Store(StoreType type, long id, object data, object result, ModifyObjDelegate success)
        {
            try
            {
                // The whole object is serialised to one JSON string, so a list becomes a single
                // row rather than one row per item.
                StoreItem item = new StoreItem() { data = JSON.Serialize(data), ID = id, RTYPE = type };
                // Stays false unless the callback given to AddOrUpdateRecordsAsync sets it to true
                // before the await finishes.
                bool itemError = false;
                await StoreItemDBContext.Instance().AddOrUpdateRecordsAsync(item, (bool error) => itemError = error);
                // result is passed even when itemError is true, so callers must check the flag;
                // the list wrappers then substitute their own message.
                success?.Invoke(itemError, result);
            }
            catch (Exception e)
            {
                // Serialisation and database failures both end here, with the exception message as
                // the payload.
                Core.Logger.LogException(e.Message, e);
                success?.Invoke(true, e.Message);
            }
        }

        /// <summary>
        /// Same flow as GetAddressBook, but for organisational units (TPdrData). In demo mode it
        /// uses demo units, otherwise it calls GetStructUnits with no parameters.
        /// </summary>
        public void GetStructUnits(ModifyObjDelegate success)
        {
            try
            {
                if (Core.Common.CurentUser.authType == AuthType.Demo)
                {
                    // Same wrapping as the address book: the payload becomes an int row count or
                    // the fixed "GetStructUnits error" text.
                    SetStructUnitsOffline(DemoLink.Instance().GetDemoStructUnits(), (errorOf, objOf) =>
                    {
                        if (!errorOf)
                        {
                            int rowCount = System.Convert.ToInt32(objOf);
                            success?.Invoke(false, rowCount);
                        }
                        else
                        {
                            success?.Invoke(true, "GetStructUnits error");
                        }
                    });
                }
                else
                {
                    Dictionary<String, Object> cmdParams
                        = new Dictionary<String, Object>
                        {
                        };

                    // Same three-layer checks as GetAddressBook, differing only in the command and
                    // the TPdrData element type.
                    ServerExchange.DoCmd(ServerCmd.GetStructUnits, (responce) =>
                    {
                        if (responce.data != null && !responce.isError)
                        {
                            ApiResponce apiResponce = responce.Result<ApiResponce>();
                            if (apiResponce != null && apiResponce.data != null)
                            {
                                List<TPdrData> res = null;
                                try
                                {
                                    // A null or malformed payload throws inside this try and
                                    // reports the exception message.
                                    res = JSON.Deserialize<List<TPdrData>>(apiResponce.data).ToList();

                                    // Storing moves off the callback thread, as for the address
                                    // book, and is reported only through the wrapper.
                                    Task.Run(() => { SetStructUnitsOffline(res, (errorOf, objOf) =>
                                    {
                                        if (!errorOf)
                                        {
                                            int rowCount = System.Convert.ToInt32(objOf);
                                            success?.Invoke(false, rowCount);
                                        }
                                        else
                                        {
                                            success?.Invoke(true, "GetStructUnits error");
                                        }
                                    }); });

                                }
                                catch (Exception e)
                                {
                                    String msg = e.Message;
                                    Core.Logger.LogException(msg, e);
                                    success.Invoke(true, msg);
                                }
                            }
                            else
                            {
                                if (apiResponce != null && !String.IsNullOrEmpty(apiResponce.message))
                                {
                                    String msgErr = apiResponce.message;
                                    if (apiResponce.result == "-1002")//Неопознанный тип сотрудника
                                    {
                                        msgErr = Errors.UnknownWorker;
                                    }
                                    if (apiResponce.result == "-1001")
                                    {
                                        msgErr = Errors.UnknownFirm;
                                    }

                                    success.Invoke(true, msgErr);
                                    return;
                                }
                                else
                                {
                                    // Reached when apiResponce is null or its message empty, so
                                    // the payload can be null unless a known result code matches.
                                    String msgErr = apiResponce?.message;
                                    if (apiResponce?.result == "-1002")//Неопознанный тип сотрудника
                                    {
                                        msgErr = Errors.UnknownWorker;
                                    }
                                    if (apiResponce?.result == "-1001")
                                    {
                                        msgErr = Errors.UnknownFirm;
                                    }

                                    success.Invoke(true, msgErr);
                                    return;
                                }
                            }
                        }
                        else
                        {
                            String msg = "";
                            if (responce.isError)
                            {
                                msg = Errors.ConnectionError;
                            }
                            else
                            {
                                // Data was missing without a transport error; this literal text
                                // becomes the payload.
                                msg = $"responce.data = null";
                            }

                            success.Invoke(true, msg);
                        }

                    }, cmdParams);
                }
            }
            catch (Exception e)
            {
                // As in GetAddressBook, callers only see the generic processing error.
                success.Invoke(true, Errors.DataProcessingError);
            }
        }

        /// <summary>
        /// async void, like SetAddressBookOffline: stores the units under ID 0 and reports their
        /// row count.
        /// </summary>
        private async void SetStructUnitsOffline(List<TPdrData> res, ModifyObjDelegate success)
        {
            // As in SetAddressBookOffline, a null list fails on res.Count before Store runs, and
            // success is not called.
            await Store(StoreType.StructUnitsLink, 0, res, res.Count, success);
        }

        /// <summary>
        /// Requests one contact by record id, including its photo. In demo mode the demo contact
        /// with this Rcd is used. The list is stored under the Rcd and reported to success.
        /// </summary>
        public void GetDetail(long rcd, ModifyObjDelegate success)
        {
            try
            {
                // The test is inverted compared with the other methods: the server branch comes
                // first and the demo branch is the else.
                if (Core.Common.CurentUser.authType != AuthType.Demo)
                {
                    Dictionary<String, Object> cmdParams
                        = new Dictionary<String, Object>
                        {
                            { "Rcd", rcd },
                            { "IncludePhoto", true }
                        };

                    // The server answer is handled by the same three-layer checks as the list
                    // methods.
                    ServerExchange.DoCmd(ServerCmd.GetDetail, (responce) =>
                    {
                        if (responce.data != null && !responce.isError)
                        {
                            ApiResponce apiResponce = responce.Result<ApiResponce>();
                            if (apiResponce != null && apiResponce.data != null)
                            {
                                try
                                {
                                    // The server returns a list even for one Rcd; it is stored
                                    // under that Rcd, separate from the full book under 0, so an
                                    // rcd of 0 shares the full book's key.
                                    List<ContactDetailInfo> res = JSON.Deserialize<List<ContactDetailInfo>>(apiResponce.data).ToList();
                                    // Here the list itself is both stored and used as the payload,
                                    // not a row count; the Task returned by Store is not awaited,
                                    // so its outcome reaches the caller only through success.
                                    Task.Run(() => Store(StoreType.ContactsLink, rcd, res, res, success));
                                }
                                catch (Exception e)
                                {
                                    String msg = e.Message;
                                    Core.Logger.LogException(msg, e);
                                    success.Invoke(true, msg);
                                }
                            }
                            else
                            {
                                if (apiResponce != null && !String.IsNullOrEmpty(apiResponce.message))
                                {
                                    String msgErr = apiResponce.message;
                                    if (apiResponce.result == "-1002")//Неопознанный тип сотрудника
                                    {
                                        msgErr = Errors.UnknownWorker;
                                    }
                                    if (apiResponce.result == "-1001")
                                    {
                                        msgErr = Errors.UnknownFirm;
                                    }

                                    success.Invoke(true, msgErr);
                                    return;
                                }
                                else
                                {
                                    // Null envelope or empty message: the payload is null unless
                                    // one of the two known result codes matches.
                                    String msgErr = apiResponce?.message;
                                    if (apiResponce?.result == "-1002")//Неопознанный тип сотрудника
                                    {
                                        msgErr = Errors.UnknownWorker;
                                    }
                                    if (apiResponce?.result == "-1001")
                                    {
                                        msgErr = Errors.UnknownFirm;
                                    }

                                    success.Invoke(true, msgErr);
                                    return;
                                }
                            }
                        }
                        else
                        {
                            String msg = "";
                            if (responce.isError)
                            {
                                msg = Errors.ConnectionError;
                            }
                            else
                            {
                                // No transport error but no data either; this literal text is
                                // passed as the payload.
                                msg = $"responce.data = null";
                            }

                            success.Invoke(true, msg);
                        }

                    }, cmdParams);
                }
                else
                {
                    // No demo contact with this Rcd gives an empty list, which is still stored and
                    // reported as a success.
                    List<ContactDetailInfo> res = DemoLink.Instance().GetDemoContacts().Where(c => c.Rcd == rcd).ToList();
                    // The discard starts Store without waiting, so GetDetail may return before
                    // success runs.
                    _ = Store(StoreType.ContactsLink, rcd, res, res, success);
                }
            }
            catch (Exception e)
            {
                // Only exceptions raised while this method runs reach here, and the caller sees
                // only the generic processing error.
                success.Invoke(true, Errors.DataProcessingError);
            }
        }

        /// <summary>
        /// Photos are fetched only for users whose auth type is neither Demo nor Offline. For those
        /// two, the method returns without invoking success.
        /// </summary>
        public void GetPhoto(long rcd, ModifyObjDelegate success)
        {
            try
            {
                if (Core.Common.CurentUser.authType != AuthType.Demo
                    && Core.Common.CurentUser.authType != AuthType.Offline)
                {
                    Dictionary<String, Object> cmdParams
                        = new Dictionary<String, Object>
                        {
                            { "Rcd", rcd },
                            { "IncludePhoto", true }
                        };

                    // Same parameters as GetDetail but the GetPhoto command, and nothing is
                    // stored.
                    ServerExchange.DoCmd(ServerCmd.GetPhoto, (responce) =>
                    {
                        if (responce.data != null && !responce.isError)
                        {
                            ApiResponce apiResponce = responce.Result<ApiResponce>();
                            if (apiResponce != null && apiResponce.data != null)
                            {
                                PersonPhoto res = null;
                                try
                                {
                                    // Only the Body of the deserialised PersonPhoto goes to
                                    // success; a null result makes res.Body throw inside the
                                    // Task.Run lambda, outside this try, so success is not
                                    // invoked.
                                    res = JSON.Deserialize<PersonPhoto>(apiResponce.data);
                                    Task.Run(() => { success?.Invoke(false, res.Body); });
                                }
                                catch (Exception e)
                                {
                                    String msg = e.Message;
                                    Core.Logger.LogException(msg, e);
                                    success.Invoke(true, msg);
                                }
                            }
                            else
                            {
                                if (apiResponce != null && !String.IsNullOrEmpty(apiResponce.message))
                                {
                                    String msgErr = apiResponce.message;
                                    if (apiResponce.result == "-1002")//Неопознанный тип сотрудника
                                    {
                                        msgErr = Errors.UnknownWorker;
                                    }
                                    if (apiResponce.result == "-1001")
                                    {
                                        msgErr = Errors.UnknownFirm;
                                    }

                                    success.Invoke(true, msgErr);
                                    return;
                                }
                                else
                                {
                                    // Null envelope or empty message: the payload is null unless a
                                    // known result code matches.
                                    String msgErr = apiResponce?.message;
                                    if (apiResponce?.result == "-1002")//Неопознанный тип сотрудника
                                    {
                                        msgErr = Errors.UnknownWorker;
                                    }
                                    if (apiResponce?.result == "-1001")
                                    {
                                        msgErr = Errors.UnknownFirm;
                                    }

                                    success.Invoke(true, msgErr);
                                    return;
                                }
                            }
                        }
                        else
                        {
                            String msg = "";
                            if (responce.isError)
                            {
                                msg = Errors.ConnectionError;
                            }
                            else
                            {
                                msg = $"responce.data = null";
                            }

                            // The message is the connection error text or the literal
                            // "responce.data = null" text.
                            success.Invoke(true, msg);
                        }

                    }, cmdParams);
                }
            }
            catch (Exception e)
            {
                // As in the other methods, the exception is dropped and only
                // Errors.DataProcessingError reaches the caller.
                success.Invoke(true, Errors.DataProcessingError);
            }
        }
    }
    }
