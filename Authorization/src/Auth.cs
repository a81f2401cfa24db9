/*
 * Runs the client's session with the application server through ServerExchange.DoCmd, and reports
 * each outcome to a ModifyObjDelegate as an error flag plus either a result object or a message.
 * The online path starts with Register, which registers the station and then chains Signin and
 * GetAvailableFirms. FirmSignin comes next and in turn calls SetUserLanguage, while Exit unwinds
 * through FirmSignout, Signout and Deregister. All of these methods read and write the static
 * CurentUser fields, so the order of calls decides what the next request sees. StartPing keeps the
 * session alive with a repeating CheckSession. SetLoginDemo and SetLoginOffline skip the server
 * and take the user from LoginsDBContext records.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Core;
using Core.Common;
using Core.ServerIO;
using static Core.Events;
using Logic.DBContext;
using System.Threading.Tasks;
using IsPro.Hasher.PasswordEncoder;
using Xamarin.Essentials;

namespace Authorization
{
    /// <summary>
    /// Класс авторизации
    /// </summary>
    public class Auth
    {
        /// <summary>
        /// Хранимый объект
        /// </summary>
        private static Auth _Instance;

        /// <summary>
        /// Авторизованный пользователь
        /// </summary>
        private Autorize _AutorizeUser;

        /// <summary>
        /// Активность приложения
        /// </summary>
        private static bool _IsActiveApp;

        /// <summary>
        /// Время задержки между PING
        /// </summary>
        public static int DelayPing = 5000;

        /// <summary>
        /// Авторизованный пользователь
        /// </summary>
        public Autorize AutorizeUser { get => _AutorizeUser; set => _AutorizeUser = value; }

        /// <summary>
        /// Ping checks this flag before every tick, so setting it to false ends the PING loop at
        /// its next check. Both branches of the setter store the given value as it is.
        /// </summary>
        public static bool IsActiveApp { get => _IsActiveApp; set { if ( value ) _IsActiveApp = value; else _IsActiveApp = value; } }

        /// <summary>
        /// Аутентификация выполнена
        /// </summary>
        public static bool AuthCompleted { get; set; }

        /// <summary>
        /// singleton для работы с авторизацией
        /// </summary>
        public static Auth Instance()
        {
            // The instance is created on the first call, and every later call returns that same
            // object.
            if ( _Instance == null )
            {
                // SetLoginDemo and SetLoginOffline report their result through this field, so they
                // expect the instance created here.
                _Instance = new Auth();
            }

            return _Instance;
        }

        /// <summary>
        /// Вход как демо-пользователь
        /// </summary>
        /// <param name="success">Событие ответа сервиса</param>
        public void SetLoginDemo( ModifyObjDelegate success )
        {
            // Marks the session as demo. In this mode SetUserLanguage answers locally without a
            // request, and FirmSignout leaves the type at Demo.
            CurentUser.authType = AuthType.Demo;//-1 - система отключена
            // The login comes from the configured DemoUser value. The stored record is picked in
            // GetLoginOffline by CurentUser.KpuRcd, not by this login.
            CurentUser.userid = Config.Values[ "DemoUser" ].ToString();
            // The work runs on a task, so SetLoginDemo returns at once and success is invoked
            // later from that task rather than from this call.
            Task.Run( async () => await GetLoginOffline( ( error, obj ) =>
            {
                Autorize autorize = obj as Autorize;
                //Если в лог файле нет данных для входа под Demo
                if ( autorize == null )
                {
                    // When no stored record matches, a fixed demo record with Rcd -1 is built and
                    // saved in the background without waiting. The login goes on with this
                    // in-memory record either way.
                    autorize = new Autorize() { user = new User() { Login = "DemoUser", Fio = "Demo", Rcd = -1 } };
                    Task.Run( async () => await SetOfflineUser( autorize ) );
                }

                // The record is kept on the instance so later code reads the signed-in user from
                // AutorizeUser.
                AutorizeUser = autorize;
                CurentUser.name = AutorizeUser.user != null ? AutorizeUser.user.Fio : "";
                CurentUser.IsDemo = true;
                CurentUser.isSet = true;
                // The display name ends as the fixed demo label, replacing the Fio assigned a few
                // lines above.
                CurentUser.name = "Демо";
                // The error flag is always false here, because a missing record is replaced rather
                // than reported.
                success.Invoke( false , _Instance.AutorizeUser );
            } ) );
        }

        /// <summary>
        /// Вход в офлайн путем получения записей Autorizes
        /// </summary>
        /// <param name="success">Событие ответа сервиса</param>
        public void SetLoginOffline( ModifyObjDelegate success )
        {
            // Offline entry clears any encryption state left by an earlier online Register, so no
            // session key or security type carries over into offline work.
            CurentUser.sessionKey = null;
            CurentUser.SecurityType = 0;
            CurentUser.IsCript = false;
            CurentUser.authType = AuthType.Offline;//2 - офлайн
            Task.Run( async () =>
            {
                // The login and the worker id are both read from SecureStorage. They must be
                // loaded before GetLoginOffline runs, because that method matches records on
                // KpuRcd.
                CurentUser.userid = await SecureStorage.GetAsync( "offlineUserLogin" );
                try
                {
                    // A missing entry converts to 0. A non-numeric entry throws, and the catch
                    // sets 0 as well. With 0, only a stored record whose WorkerRcd is 0 can match.
                    CurentUser.KpuRcd = Convert.ToInt64( await SecureStorage.GetAsync( "KpuRcd" ) );
                }
                catch
                {
                    CurentUser.KpuRcd = 0;
                }

                // This await keeps the lookup after both SecureStorage reads inside the same task.
                await GetLoginOffline( ( error, obj ) =>
                {
                    Autorize autorize = obj as Autorize;
                    //Если в лог файле нет данных для входа офлайн
                    if ( autorize == null )
                    {
                        // Unlike the demo fallback, this record sets no Rcd, and CurentUser.IsDemo
                        // is not touched on this path.
                        autorize = new Autorize() { user = new User() { Login = "DemoUser", Fio = "Demo" } };
                        Task.Run( async () => await SetOfflineUser( autorize ) );
                    }

                    AutorizeUser = autorize;
                    CurentUser.name = AutorizeUser.user != null ? AutorizeUser.user.Fio : "";
                    CurentUser.isSet = true;
                    // As in the demo login, success reports no error and carries either the stored
                    // record or the fallback one.
                    success.Invoke( false , _Instance.AutorizeUser );
                } );
            } );
        }

        /// <summary>
        /// Асинхронное получение записи Autorize для User
        /// </summary>
        /// <param name="success">Событие ответа сервиса</param>
        public async Task GetLoginOffline( ModifyObjDelegate success )
        {
            // Loads every stored Autorize record and takes the first whose WorkerRcd equals
            // CurentUser.KpuRcd. When none matches, success gets null with the error flag false,
            // and both login methods treat that as the cue to build a fallback record.
            Autorize autorize = null;
            //Получим записи из локального хранилища
            List<Autorize> list = await LoginsDBContext.Instance().getRecordsAsync();
            //Сравним рекорды по названию рекорда
            autorize = list.FirstOrDefault( m => m.WorkerRcd == Core.Common.CurentUser.KpuRcd );
            // The callback is optional here: a null delegate simply skips the report.
            success?.Invoke( false , autorize );
        }

        /// <summary>
        /// Получить фото для пользователя
        /// </summary>
        /// <param name="success">Событие ответа сервиса</param>
        public void GetPersonPhoto( ModifyObjDelegate success )
        {
            try
            {
                // An empty parameter set is sent, and the photo is the ApiResponce payload
                // deserialized to PersonPhoto. The caller gets either (false, photo) or (true,
                // message).
                Dictionary<string , object> parameters = new Dictionary<string , object>()
                {
                };
                ServerExchange.DoCmd( ServerCmd.GetPersonPhoto , ( responce ) =>
                {
                    if ( responce.data != null && !responce.isError )
                    {
                        // The body is first read as an ApiResponce wrapper, and only its data
                        // field carries the photo.
                        ApiResponce result = responce.Result<ApiResponce>();
                        if ( result.data != null )
                        {
                            PersonPhoto Photo = null;
                            try
                            {
                                // If the payload fails to deserialize, the exception is logged and
                                // its message becomes the error text.
                                Photo = JSON.Deserialize<PersonPhoto>( result.data );
                                success.Invoke( false , Photo );
                            }
                            catch ( Exception ex )
                            {
                                string errMsg = ex.Message;
                                Logger.LogException( errMsg , ex );
                                success.Invoke( true , errMsg );
                            }
                        }
                        else
                        {
                            string msg = result.message;
                            // Two server result codes get local texts: -1002 gives the
                            // unknown-worker message and -1001 gives the unknown-firm message. Any
                            // other code keeps the server's own message.
                            if ( result.result == "-1002" )
                            {
                                msg = Errors.UnknownWorker;
                            }

                            if ( result.result == "-1001" )
                            {
                                msg = Errors.UnknownFirm;
                            }

                            success.Invoke( true , msg );
                            return;
                        }
                    }
                    else
                    {
                        // A null payload without the error flag reports an empty message, because
                        // errMsg is filled only when isError is set.
                        string errMsg = "";
                        if ( responce.isError )
                        {
                            errMsg = responce.errorMsg;
                        }

                        success.Invoke( true , errMsg );
                    }
                } , parameters );
            }
            catch ( Exception )
            {
                // An exception during the call is reported with the generic processing-error text
                // instead of propagating to the caller.
                success.Invoke( true , Errors.DataProcessingError );
            }
        }

        /// <summary>
        /// Получить версию системы
        /// </summary>
        /// <param name="success">Событие ответа сервиса</param>
        public void GetSystemVersion( ModifyObjDelegate success )
        {
            try
            {
                // No parameters are needed for the version request.
                Dictionary<string , object> parameters = new Dictionary<string , object>()
                {
                };
                ServerExchange.DoCmd( ServerCmd.GetSystemVersion , ( responce ) =>
                {
                    if ( responce.data != null && !responce.isError )
                    {
                        // Unlike most commands here, the response body is read directly as
                        // SystemVersionDTO instead of being unwrapped from an ApiResponce.
                        SystemVersionDTO result = responce.Result<SystemVersionDTO>();
                        success.Invoke( false , result );
                    }
                    else
                    {
                        // When data is null but isError is false, the reported message is empty.
                        string error = "";
                        if ( responce.isError )
                        {
                            error = responce.errorMsg;
                        }

                        success.Invoke( true , error );
                    }
                } , parameters );
            }
            catch ( Exception )
            {
                success.Invoke( true , Errors.DataProcessingError );
            }
        }

        /// <summary>
        /// Регистрация текущего пользователя
        /// </summary>
        /// <param name="login">Логин пользователя</param>
        /// <param name="pwd">Пароль пользоателя</param>
        /// <param name="success">Событие ответа сервиса</param>
        public void Register( string login , string pwd , ModifyObjDelegate success )
        {
            // A null password becomes an empty string. This lets it be stored in CurentUser.pwd,
            // joined into the login#pwd key text under security type 2, and resent during session
            // recovery.
            if ( pwd == null )
            {
                pwd = "";
            }
            try
            {
                #region В установленных параметрах debug для использования cert
                // Certificate setup runs on every registration, before the first request of the
                // login chain.
                Core.Crypto.SetDemoCert();
                #endregion
                // The login and password are kept in CurentUser because CheckSession later calls
                // Register again with these same values to rebuild a lost session.
                CurentUser.userid = login;
                CurentUser.pwd = pwd;
                CurentUser.DeviceUUID = Core.Config.PlatformInfo.DeviceUUID;
                // The request registers as station 0 and as the main station. The station number
                // used from then on comes back in StationData.Station.
                Dictionary<string , object> parameters = new Dictionary<string , object>()
                {
                    { "station" , 0},
                    { "isMainStation" , true},
                };
                ServerExchange.DoCmd( ServerCmd.Register , ( responce ) =>
                {
                    if ( responce.data != null && !responce.isError )
                    {
                        ApiResponce result = responce.Result<ApiResponce>();
                        if ( result != null )
                        {
                            // Only statusCode 200 with a StationData payload goes on to Signin.
                            // Every other branch resets SecurityType, IsCript and stationId. A
                            // zero stationId makes Deregister return at once and stops the PING
                            // loop.
                            if ( result.statusCode == 200 )
                            {
                                if ( result.data != null )
                                {
                                    StationData registerData = JSON.Deserialize<StationData>( result.data );
                                    if ( registerData != null )
                                    {
                                        if ( registerData.ConnectionSecurity != null && registerData.ConnectionSecurity.SecurityType == 1 )
                                        {
                                            var urlapi = Xamarin.Essentials.Preferences.Get( "ServerURL" , "" );
                                            var uriBuilder = new UriBuilder( urlapi ) { Scheme = "https" , Port = registerData.ConnectionSecurity.SecurityPort };
                                            urlapi = uriBuilder.Uri.AbsoluteUri;
                                            if ( !string.IsNullOrEmpty( urlapi ) )
                                                if ( urlapi[ urlapi.Length - 1 ] == '/' )
                                                    urlapi = urlapi.Remove( urlapi.Length - 1 );

                                            Services.SecureServer = urlapi.Trim();
                                            // After Trim, the two strings differ only when urlapi
                                            // had surrounding whitespace, so the ServerURL
                                            // preference is rewritten only in that case.
                                            if ( urlapi != Services.SecureServer )
                                            {
                                                Xamarin.Essentials.Preferences.Set( "ServerURL" , Services.SecureServer );
                                            }
                                        }
                                        // Security type 2 turns on encryption with a key derived
                                        // from the station number, used both as a UInt32 and as
                                        // decimal text. This key is in place while Signin runs,
                                        // and a successful Signin replaces it.
                                        if ( registerData.ConnectionSecurity != null && registerData.ConnectionSecurity.SecurityType == 2 )
                                        {
                                            CurentUser.IsCript = true;
                                            byte[] sessionKey = PasswordBlockEncoder.PBL_MD5_CreateKey( Convert.ToUInt32( registerData.Station ) , registerData.Station.ToString() );
                                            CurentUser.sessionKey = Convert.ToBase64String( sessionKey , 0 , sessionKey.Length );
                                        }
                                        // SecurityType falls back to 0 when the server sends no
                                        // ConnectionSecurity block.
                                        CurentUser.SecurityType = registerData.ConnectionSecurity != null ? registerData.ConnectionSecurity.SecurityType : 0;
                                        // stationId must be set before Signin, because Signin's
                                        // failure paths call Deregister, and Deregister only acts
                                        // when stationId is above zero.
                                        CurentUser.stationId = registerData.Station;
                                        CurentUser.SessionToken = registerData.SessionToken;
                                        // Signin runs nested inside this callback, so the caller's
                                        // success hears nothing until Signin and then
                                        // GetAvailableFirms have finished.
                                        Signin( login , pwd , ( error , obj ) =>
                                        {
                                            if ( !error )
                                            {
                                                Autorize autorize = obj as Autorize;
                                                // The final session key mixes the user's Rcd with
                                                // the text login#pwd. For example, login admin and
                                                // password 123 give admin#123.
                                                if ( registerData.ConnectionSecurity != null && registerData.ConnectionSecurity.SecurityType == 2 )
                                                {
                                                    var data = login + "#" + pwd;
                                                    byte[] sessionKey = PasswordBlockEncoder.PBL_MD5_CreateKey( Convert.ToUInt32( autorize.user.Rcd ) , data );
                                                    CurentUser.sessionKey = Convert.ToBase64String( sessionKey , 0 , sessionKey.Length );
                                                }
                                                // KpuRcd set here is the value GetLoginOffline later
                                                // compares with each stored record's WorkerRcd.
                                                CurentUser.KpuRcd = autorize.user.WorkerRcd;
                                                CurentUser.userid = autorize.user.Login;
                                                CurentUser.name = autorize.user != null ? autorize.user.Fio : "";
                                                CurentUser.isSet = true;
                                                CurentUser.Token = autorize.Token;
                                                // A record already stored for this login is
                                                // preferred over the fresh server one. The fresh
                                                // record is used only when none is stored, and it is
                                                // not saved here.
                                                var itemDB = LoginsDBContext.Instance().getRecords();
                                                AutorizeUser = itemDB.FirstOrDefault( m => m.Login == CurentUser.userid );
                                                //Записать логин
                                                if ( AutorizeUser == null )
                                                {
                                                    AutorizeUser = autorize;
                                                }
                                                // On success the caller's callback receives the list
                                                // of available firms, not the Autorize record. The
                                                // next expected step is FirmSignin with one of those
                                                // firm ids.
                                                GetAvailableFirms( success );
                                            }
                                            else
                                            {
                                                // Signin's error text is passed on unchanged. By
                                                // this point Signin has already called Deregister.
                                                success.Invoke( true , obj.ToString() );
                                            }
                                        } );
                                    }
                                    else
                                    {
                                        // The payload did not deserialize, so the station state is
                                        // rolled back before reporting.
                                        CurentUser.SecurityType = 0;
                                        CurentUser.IsCript = false;
                                        CurentUser.stationId = 0;
                                        success.Invoke( true , Errors.DataProcessingError );
                                    }
                                }
                                else
                                {
                                    CurentUser.SecurityType = 0;
                                    CurentUser.IsCript = false;
                                    CurentUser.stationId = 0;
                                    success.Invoke( true , Lang.Text( "Станція відсутня" , "Станция отсутствует" ) );
                                }
                            }
                            else if ( result.userCode == 2 )
                            {
                                // userCode 2 and userCode 4 get local texts, and any other code
                                // gets the server's message. Each branch rolls back the station
                                // state first.
                                CurentUser.SecurityType = 0;
                                CurentUser.IsCript = false;
                                CurentUser.stationId = 0;
                                success.Invoke( true , Lang.Text( "Поданий номер станції вже використовується в системі" , "Поданный номер станции уже используется в системе" ) );
                            }
                            else if ( result.userCode == 4 )
                            {
                                CurentUser.SecurityType = 0;
                                CurentUser.IsCript = false;
                                CurentUser.stationId = 0;
                                success.Invoke( true , Lang.Text( "Неможливо отримати доступ до серверу додатків" , "Невозможно получить доступ к серверу приложений" ) );
                            }
                            else
                            {
                                CurentUser.SecurityType = 0;
                                CurentUser.IsCript = false;
                                CurentUser.stationId = 0;
                                success.Invoke( true , result.message );
                            }
                        }
                        else
                        {
                            // A response body that does not read as an ApiResponce is reported as
                            // a processing error.
                            success.Invoke( true , Errors.DataProcessingError );
                        }
                    }
                    else
                    {
                        // A transport failure passes responce.errorMsg as it is, with no fallback
                        // text.
                        success.Invoke( true , responce.errorMsg );
                    }
                } , parameters );
            }
            catch ( Exception )
            {
                // An exception during the call reports the generic processing-error text.
                success.Invoke( true , Errors.DataProcessingError );
            }
        }

        /// <summary>
        /// Авторизация текущего пользователя в ORACLE
        /// </summary>
        /// <param name="login">Логин пользователя</param>
        /// <param name="pwd">Пароль пользоателя</param>
        /// <param name="success">Событие ответа сервиса</param>
        public void Signin( string login , string pwd , ModifyObjDelegate success )
        {
            try
            {
                // Sends the login and password. On statusCode 200 the payload becomes the Autorize
                // record passed back. Every failure branch calls Deregister first, so a failed
                // sign-in also drops the station that Register just obtained and clears the local
                // session fields.
                Dictionary<string , object> parameters = new Dictionary<string , object>()
                {
                    {"Login" , login },
                    {"Password" , pwd },
                };
                ServerExchange.DoCmd( ServerCmd.Signin , ( responce ) =>
                {
                    if ( responce.data != null && !responce.isError )
                    {
                        ApiResponce result = responce.Result<ApiResponce>();
                        if ( result != null )
                        {
                            if ( result.statusCode == 200 )
                            {
                                // A statusCode 200 whose payload deserializes to null still counts
                                // as a failure and deregisters.
                                Autorize autorize = JSON.Deserialize<Autorize>( result.data );
                                if ( autorize != null )
                                {
                                    success.Invoke( false , autorize );
                                }
                                else
                                {
                                    Deregister();
                                    success.Invoke( true , Errors.DataProcessingError );
                                }
                            }
                            else if ( result.userCode == 1 )
                            {
                                // userCode 1 through 9 each map to a fixed text given to Lang.Text
                                // in two languages. Codes outside that range fall back to the
                                // server's message.
                                Deregister();
                                success.Invoke( true , Lang.Text( "Невірна станція" , "Неверная станция" ) );
                            }
                            else if ( result.userCode == 2 )
                            {
                                Deregister();
                                success.Invoke( true , Lang.Text( "Користувач відрізняється від користувача головної станції" , "Пользователь отличается от пользователя главной станции" ) );
                            }
                            else if ( result.userCode == 3 )
                            {
                                Deregister();
                                success.Invoke( true , Lang.Text( "Невірний користувач / пароль" , "Неверный пользователь / пароль" ) );
                            }
                            else if ( result.userCode == 4 )
                            {
                                Deregister();
                                success.Invoke( true , Lang.Text( "В системі заборонений вхід на різних станціях під одним користувачем." , "В системе запрещен вход на разных станциях под одним пользователем." ) );
                            }
                            else if ( result.userCode == 5 )
                            {
                                Deregister();
                                success.Invoke( true , Lang.Text( "Обліковий запис заблоковано" , "Учетная запись заблокирована" ) );
                            }
                            else if ( result.userCode == 6 )
                            {
                                Deregister();
                                success.Invoke( true , Lang.Text( "Закінчився термін пароля" , "Истек срок пароля" ) );
                            }
                            else if ( result.userCode == 7 )
                            {
                                Deregister();
                                success.Invoke( true , Lang.Text( "Закінчився термін пароля. Немає доступу на зміну пароля" , "Истек срок пароля. Нет доступа на изменения пароля." ) );
                            }
                            else if ( result.userCode == 8 )
                            {
                                Deregister();
                                success.Invoke( true , Lang.Text( "Перевищено кількість спроб входу користувача" , "Превышено количество попыток входа пользователя" ) );
                            }
                            else if ( result.userCode == 9 )
                            {
                                Deregister();
                                success.Invoke( true , Lang.Text( "Неробочий час" , "Нерабочее время" ) );
                            }
                            else
                            {
                                Deregister();
                                success.Invoke( true , result.message );
                            }
                        }
                        else
                        {
                            Deregister();
                            success.Invoke( true , Errors.DataProcessingError );
                        }
                    }
                    else
                    {
                        // A null payload with no transport error is reported with the literal text
                        // responce.data = null.
                        string error = "";
                        if ( responce.isError )
                        {
                            error = responce.errorMsg;
                        }
                        else
                        {
                            error = "responce.data = null";
                        }
                        Deregister();
                        success.Invoke( true , error );
                    }
                } , parameters );
            }
            catch ( Exception )
            {
                // An exception also deregisters before reporting, matching the other failure
                // branches.
                string errMsg = Errors.DataProcessingError;
                Deregister();
                success.Invoke( true , errMsg );
            }
        }

        /// <summary>
        /// Вход в фирму пользователя
        /// </summary>
        /// <param name="firmId">ID фирмы</param>
        /// <param name="success">Событие ответа сервиса</param>
        public void FirmSignin( long firmId , ModifyObjDelegate success )
        {
            try
            {
                // Selects the firm on the server. Only statusCode 200 changes local state; every
                // refusal leaves CurentUser as it was.
                Dictionary<string , object> parameters = new Dictionary<string , object>()
                {
                    {"Firm" , firmId },
                };
                ServerExchange.DoCmd( ServerCmd.FirmSignin , ( responce ) =>
                {
                    if ( responce.data != null && !responce.isError )
                    {
                        ApiResponce result = responce.Result<ApiResponce>();
                        if ( result != null )
                        {
                            if ( result.statusCode == 200 )
                            {
                                // authType becomes Login. This stops SetUserLanguage from
                                // answering locally, so the language call below does reach the
                                // server.
                                CurentUser.authType = AuthType.Login;//1 - Фирма выбрана
                                CurentUser.FirmID = (int)firmId;
                                // The login time, update time and firm id are written to Config
                                // and saved at once, so they persist in the stored configuration.
                                Config.Values[ "LastLoginDate" ] = DateTime.Now;
                                Config.Values[ "LastUpdateDate" ] = DateTime.Now;
                                Config.Values[ "FirmID" ] = firmId;
                                Config.Save();
                                // The caller's success is handed on, so it receives
                                // SetUserLanguage's result rather than anything from FirmSignin
                                // itself.
                                SetUserLanguage( Lang.Current , success );
                            }
                            else if ( result.userCode == 1 )
                            {
                                // userCode 1 to 7 cover demo or working mode, station count, price
                                // line, license term, Oracle support and attempt limits. Each has
                                // its own two-language text.
                                success.Invoke( true , Lang.Text( "Система в демо-режимі" , "Система в демо-режиме" ) );
                            }
                            else if ( result.userCode == 2 )
                            {
                                success.Invoke( true , Lang.Text( "Система в робочому режимі" , "Система в рабочем режиме" ) );
                            }
                            else if ( result.userCode == 3 )
                            {
                                success.Invoke( true , Lang.Text( "Перевищено допустиму кількість станцій" , "Превышено допустимое количество станций" ) );
                            }
                            else if ( result.userCode == 4 )
                            {
                                success.Invoke( true , Lang.Text( "Відсутній рядок прайсу" , "Отсутствует строка прайса" ) );
                            }
                            else if ( result.userCode == 5 )
                            {
                                success.Invoke( true , Lang.Text( "Минув термін використання ліцензії" , "Срок действия лицензии истёк" ) );
                            }
                            else if ( result.userCode == 6 )
                            {
                                success.Invoke( true , Lang.Text( "Не придбана підтримка Oracle" , "Не приобретена поддержка Oracle" ) );
                            }
                            else if ( result.userCode == 7 ) //превышено количество попыток входа в фирму
                            {
                                success.Invoke( true , Lang.Text( "Перевищено кількість спроб входу користувача" , "Превышено количество попыток входа пользователя" ) );
                            }
                            else
                            {
                                // Unlisted codes report the server's message.
                                success.Invoke( true , result.message );
                            }
                        }
                        else
                        {
                            success.Invoke( true , Errors.DataProcessingError );
                        }
                    }
                    else
                    {
                        string error = "";
                        if ( responce.isError )
                        {
                            error = responce.errorMsg;
                        }
                        else
                        {
                            error = "responce.data = null";
                        }

                        success.Invoke( true , error );
                    }
                } , parameters );
            }
            catch ( Exception )
            {
                success.Invoke( true , Errors.DataProcessingError );
            }
        }

        /// <summary>
        /// Асинхронная запись user в Autorize
        /// </summary>
        public async Task SetOfflineUser( Autorize user )
        {
            // Inserts the record, or updates an existing one, in the local logins store that
            // GetLoginOffline reads.
            await LoginsDBContext.Instance().AddOrUpdateRecordsAsync( user );
        }

        /// <summary>
        /// Выход из фирмы и системы у текущего пользователя
        /// </summary>
        /// <param name="success">Событие ответа сервиса</param>
        public void Exit( ModifyObjDelegate success )
        {
            // How far Exit unwinds depends on the current state. With a firm selected, it runs
            // FirmSignout, Signout and Deregister in that order, each started from the previous
            // step's callback.
            if ( CurentUser.FirmID > 0 )
            {
                // Errors from FirmSignout and Signout are ignored, and the chain still moves on to
                // Deregister.
                FirmSignout( ( errorFirmSignout , resFirmSignout ) =>
                {
                    Signout( ( errorSignout , resSignout ) =>
                    {
                        Deregister( ( errorDeregister , resDeregister ) =>
                        {
                            // success reports no error and carries Deregister's result, which is
                            // null when no station was registered.
                            success( false , resDeregister );
                        } );
                    } );
                } );
                return;
            }

            // Without a firm but with a user id, only Signout and Deregister run.
            if ( !string.IsNullOrEmpty( Core.Common.CurentUser.userid ) )
            {
                Signout( ( errorSignout , resSignout ) =>
                {
                    Deregister( ( errorDeregister , resDeregister ) =>
                    {
                        success( false , resDeregister );
                    } );
                } );
                return;
            }
            // With neither a firm nor a user id, only Deregister runs. It returns at once when
            // stationId is zero or below.
            Deregister( ( errorDeregister , resDeregister ) =>
            {
                success( false , resDeregister );
            } );
        }

        /// <summary>
        /// Выход из фирмы пользователя
        /// </summary>
        /// <param name="success">Событие ответа сервиса</param>
        public void FirmSignout( ModifyObjDelegate success )
        {
            try
            {
                // No parameters are needed to leave the firm.
                Dictionary<string , object> parameters = new Dictionary<string , object>()
                {
                };
                ServerExchange.DoCmd( ServerCmd.FirmSignout , ( responce ) =>
                {
                    if ( responce.data != null && !responce.isError )
                    {
                        ApiResponce result = responce.Result<ApiResponce>();
                        if ( result != null )
                        {
                            if ( result.statusCode == 200 )
                            {
                                // Leaving the firm turns Login or Online into Offline, and turns
                                // any other type into Demo. So Offline becomes Demo, and Demo
                                // stays Demo.
                                CurentUser.authType = CurentUser.authType == AuthType.Login || CurentUser.authType == AuthType.Online ? AuthType.Offline : AuthType.Demo;
                                // A FirmID of 0 is what Exit and CheckSession read as no firm
                                // selected.
                                CurentUser.FirmID = 0;
                                success.Invoke( false , result );
                            }
                            else
                            {
                                // A refusal reports the server's message and leaves authType and
                                // FirmID unchanged.
                                success.Invoke( true , result.message );
                            }
                        }
                        else
                        {
                            success.Invoke( true , Errors.DataProcessingError );
                        }
                    }
                    else
                    {
                        string error = "";
                        if ( responce.isError )
                        {
                            error = responce.errorMsg;
                        }
                        else
                        {
                            error = "responce.data = null";
                        }

                        success.Invoke( true , error );
                    }
                } , parameters );
            }
            catch ( Exception )
            {
                success.Invoke( true , Errors.DataProcessingError );
            }
        }

        /// <summary>
        /// Выход из системы
        /// </summary>
        /// <param name="success">Событие ответа сервиса</param>
        public void Signout( ModifyObjDelegate success )
        {
            try
            {
                // No parameters are needed to sign out.
                Dictionary<string , object> parameters = new Dictionary<string , object>()
                {
                };
                ServerExchange.DoCmd( ServerCmd.Signout , ( responce ) =>
                {
                    if ( responce.data != null && !responce.isError )
                    {
                        ApiResponce result = responce.Result<ApiResponce>();
                        if ( result != null )
                        {
                            if ( result.statusCode == 200 )
                            {
                                // Clearing userid on success makes CheckSession's recovery branch
                                // see no user, so it deregisters instead of re-registering.
                                CurentUser.userid = "";
                                success.Invoke( false , result );
                            }
                            else
                            {
                                success.Invoke( true , result.message );
                            }
                        }
                        else
                        {
                            success.Invoke( true , Errors.DataProcessingError );
                        }
                    }
                    else
                    {
                        string error = "";
                        if ( responce.isError )
                        {
                            error = responce.errorMsg;
                        }
                        else
                        {
                            error = "responce.data = null";
                        }

                        success.Invoke( true , error );
                    }
                } , parameters );
            }
            catch ( Exception )
            {
                success.Invoke( true , Errors.DataProcessingError );
            }
        }

        /// <summary>
        /// Отмена регистрации текущего пользователя
        /// </summary>
        /// <param name="success">Событие ответа сервиса</param>
        public void Deregister( ModifyObjDelegate success = null )
        {
            // Without a station there is nothing to cancel: the callback, if one was given, gets
            // (false, null) and no request is sent.
            if ( CurentUser.stationId <= 0 )
            {
                success?.Invoke( false , null );
                return;
            }
            try
            {
                // Local session state is cleared before the request goes out, so the client counts
                // as deregistered even if the server call then fails. stationId 0 also ends the
                // PING loop at its next check.
                CurentUser.sessionKey = null;
                CurentUser.SecurityType = 0;
                CurentUser.IsCript = false;
                // authType falls back to Offline, not Demo.
                CurentUser.authType = AuthType.Offline;
                CurentUser.stationId = 0;
                CurentUser.isSet = false;
                CurentUser.Token = "";
                CurentUser.SessionToken = "";
                Services.SecureServer = "";

                Dictionary<string , object> parameters = new Dictionary<string , object>()
                {
                };
                ServerExchange.DoCmd( ServerCmd.Deregister , ( responce ) =>
                {
                    if ( responce.data != null && !responce.isError )
                    {
                        ApiResponce result = responce.Result<ApiResponce>();
                        if ( result != null )
                        {
                            if ( result.statusCode == 200 )
                            {
                                // success is optional, because Signin and CheckSession call
                                // Deregister without a callback.
                                success?.Invoke( false , result );
                            }
                            else
                            {
                                success?.Invoke( true , result.message );
                            }
                        }
                        else
                        {
                            success?.Invoke( true , Errors.DataProcessingError );
                        }
                    }
                    else
                    {
                        string error = "";
                        if ( responce.isError )
                        {
                            error = responce.errorMsg;
                        }
                        else
                        {
                            error = "responce.data = null";
                        }

                        success?.Invoke( true , error );
                    }
                } , parameters );
            }
            catch ( Exception )
            {
                success?.Invoke( true , Errors.DataProcessingError );
            }
        }

        /// <summary>
        /// Установка языка пользователя
        /// </summary>
        /// <param name="languageID">ID языка</param>
        /// <param name="success">Событие ответа сервиса</param>
        public void SetUserLanguage( string languageID , ModifyObjDelegate success )
        {
            try
            {
                // In demo or offline mode no request is sent, and a local ApiResponce with result
                // 1 is returned as success.
                if ( CurentUser.authType == AuthType.Demo || CurentUser.authType == AuthType.Offline )
                {
                    success.Invoke( false , new ApiResponce() { result = "1" } );
                    return;
                }

                Dictionary<string , object> parameters = new Dictionary<string , object>()
                {
                    {"language" , languageID },
                };
                ServerExchange.DoCmd( ServerCmd.SetUserLanguage , ( responce ) =>
                {
                    if ( responce.data != null && !responce.isError )
                    {
                        ApiResponce result = responce.Result<ApiResponce>();
                        // The raw ApiResponce is returned without checking its statusCode.
                        success.Invoke( false , result );
                    }
                    else
                    {
                        string error = "";
                        if ( responce.isError )
                        {
                            error = responce.errorMsg;
                        }
                        else
                        {
                            error = "responce.data = null";
                        }

                        // A transport failure is reported with the error flag false and the
                        // message string as the object. Callers must therefore check the object's
                        // type, not only the flag.
                        success.Invoke( false , error );
                    }
                } , parameters );
            }
            catch ( Exception )
            {
                success.Invoke( true , Errors.DataProcessingError );
            }
        }

        /// <summary>
        /// Получение языка пользователя
        /// </summary>
        /// <param name="success">Событие ответа сервиса</param>
        public void GetUserLanguage( ModifyObjDelegate success )
        {
            try
            {
                // Returns the raw ApiResponce on success and leaves reading the language from it
                // to the caller. A transport failure is flagged as an error.
                Dictionary<string , object> parameters = new Dictionary<string , object>()
                {
                };
                ServerExchange.DoCmd( ServerCmd.GetUserLanguage , ( responce ) =>
                {
                    if ( responce.data != null && !responce.isError )
                    {
                        ApiResponce result = responce.Result<ApiResponce>();
                        success.Invoke( false , result );
                    }
                    else
                    {
                        string error = "";
                        if ( responce.isError )
                        {
                            error = responce.errorMsg;
                        }
                        else
                        {
                            error = "responce.data = null";
                        }

                        success.Invoke( true , error );
                    }
                } , parameters );
            }
            catch ( Exception )
            {
                success.Invoke( true , Errors.DataProcessingError );
            }
        }

        /// <summary>
        /// Получить список фирм
        /// </summary>
        /// <param name="success">Событие ответа сервиса</param>
        private void GetAvailableFirms( ModifyObjDelegate success )
        {
            try
            {
                // Register calls this after a successful Signin. The firm list is the payload
                // converted by ServerExchange.GetObj, and an empty payload reports the server's
                // message as an error.
                Dictionary<string , object> parameters = new Dictionary<string , object>()
                {
                };
                ServerExchange.DoCmd( ServerCmd.GetAvailableFirms , ( responce ) =>
                {
                    if ( responce.data != null && !responce.isError )
                    {
                        ApiResponce result = responce.Result<ApiResponce>();
                        if ( result.data != null )
                        {
                            List<AvailableFirmDTO> firms = ServerExchange.GetObj<List<AvailableFirmDTO>>( result.data );
                            success.Invoke( false , firms );
                        }
                        else
                        {
                            success.Invoke( true , result.message );
                        }
                    }
                    else
                    {
                        string error = "";
                        if ( responce.isError )
                        {
                            error = responce.errorMsg;
                        }
                        else
                        {
                            error = "responce.data = null";
                        }

                        success.Invoke( true , error );
                    }
                } , parameters );
            }
            catch ( Exception )
            {
                success.Invoke( true , Errors.DataProcessingError );
            }
        }

        /// <summary>
        /// Получить список подразделений
        /// </summary>
        /// <param name="success">Событие ответа сервиса</param>
        public void GetAvailableToUserStructuralUnits( ModifyObjDelegate success )
        {
            try
            {
                // Returns the structural units available to the user. The chosen unit's Rcd is
                // what SetUserInfoS sends, and CheckSession reuses CurentUser.CdSte in the same
                // call.
                Dictionary<string , object> parameters = new Dictionary<string , object>()
                {
                };
                ServerExchange.DoCmd( ServerCmd.GetAvailableToUserStructuralUnits , ( responce ) =>
                {
                    if ( responce.data != null && !responce.isError )
                    {
                        ApiResponce result = responce.Result<ApiResponce>();
                        if ( result.data != null )
                        {
                            // The payload is converted with ServerExchange.GetObj, as in
                            // GetAvailableFirms, and an empty payload reports the server's
                            // message.
                            List<StructuralUnit> structuralUnits = ServerExchange.GetObj<List<StructuralUnit>>( result.data );
                            success.Invoke( false , structuralUnits );
                        }
                        else
                        {
                            success.Invoke( true , result.message );
                        }
                    }
                    else
                    {
                        string error = "";
                        if ( responce.isError )
                        {
                            error = responce.errorMsg;
                        }
                        else
                        {
                            error = "responce.data = null";
                        }

                        success.Invoke( true , error );
                    }
                } , parameters );
            }
            catch ( Exception )
            {
                success.Invoke( true , Errors.DataProcessingError );
            }
        }

        /// <summary>
        /// Установить подразделение
        /// </summary>
        /// <param name="success">Событие ответа сервиса</param>
        public void SetUserInfoS( StructuralUnit selectedItem , ModifyObjDelegate success )
        {
            try
            {
                // Sends the unit's Rcd with consolidation off. A null selectedItem throws while
                // the parameters are built, and it is reported as the processing error.
                Dictionary<string , object> parameters = new Dictionary<string , object>()
                {
                    { "structuralUnitRcd" , selectedItem.Rcd },
                    { "consolidation" , false },
                };
                ServerExchange.DoCmd( ServerCmd.SetUserInfoS , ( responce ) =>
                {
                    if ( responce.data != null && !responce.isError )
                    {
                        ApiResponce result = responce.Result<ApiResponce>();
                        // The raw ApiResponce is passed back without checking its statusCode, so
                        // the caller decides whether the unit was accepted.
                        success.Invoke( false , result );
                    }
                    else
                    {
                        string error = "";
                        if ( responce.isError )
                        {
                            error = responce.errorMsg;
                        }
                        else
                        {
                            error = "responce.data = null";
                        }

                        success.Invoke( true , error );
                    }
                } , parameters );
            }
            catch ( Exception )
            {
                success.Invoke( true , Errors.DataProcessingError );
            }
        }

        /// <summary>
        /// Отправить PING на сервер
        /// </summary>
        /// <param name="success">Событие ответа сервиса</param>
        public void StartPing( ModifyObjDelegate success = null ) => Ping( ++pingLoop , success );

        /// <summary>
        /// Номер текущего цикла PING: новый StartPing (вход, возврат приложения) заканчивает прежний цикл
        /// </summary>
        private static int pingLoop;

        /// <summary>
        /// Each StartPing takes a new loop number from pingLoop and passes it here. A tick
        /// continues only while its number is still the latest, the station is registered and the
        /// app is active. For example, a login starts loop 1 and a return to the foreground starts
        /// loop 2; loop 1's next tick, after its delay, sees 1 ≠ 2 and stops.
        /// </summary>
        private void Ping( int loop , ModifyObjDelegate success )
        {
            if ( loop == pingLoop && CurentUser.stationId > 0 && IsActiveApp ) //Если станция зарегистрирована и приложение на переднем плане
            {
                // The callback is async so it can wait DelayPing before the next tick. success
                // hears the outcome of every tick, and a tick that reports an error ends the loop
                // with no further request.
                CheckSession( async ( error , res ) =>
                {
                    success?.Invoke( error , res );
                    if ( !error )
                    {
                        // DelayPing is read at each wait, so a code 2 answer from CheckSession
                        // changes the interval from the next tick on.
                        await Task.Delay( DelayPing );
                        Ping( loop , success );
                    }
                } );
            }
            else
            {
                // A loop that stops because it was superseded, the station is gone or the app is
                // inactive reports (true, null).
                success?.Invoke( true , null );
            }
        }

        /// <summary>
        /// Проверка сессии
        /// </summary>
        /// <param name="success">Событие ответа сервиса</param>
        /// <param name="isCheckServer">это проверка для чека на наличие сертификата на сервере</param>
        public void CheckSession( ModifyObjDelegate success , bool isCheckServer = false )
        {
            try
            {
                // Sends Ping with the station id and reads the reply code. Most failures call
                // Deregister, while codes 1, 4 and 5 try to rebuild the whole session.
                Dictionary<string , object> parameters = new Dictionary<string , object>()
                {
                    { "aid" , CurentUser.stationId },
                };
                ServerExchange.DoCmd( ServerCmd.Ping , ( responce ) =>
                {
                    // In certificate-check mode only the two SSL error codes matter, and either
                    // one deregisters and fails. Every other reply, even a transport error, is
                    // reported as success with a null object.
                    if ( isCheckServer )
                    {
                        if ( responce.errorCode == "NoClientSSLCertificate" )
                        {
                            Deregister();
                            success.Invoke( true , "NoClientSSLCertificate" );
                            return;
                        }
                        if ( responce.errorCode == "ErrorClientSSLCertificate" )
                        {
                            Deregister();
                            success.Invoke( true , responce.errorMsg );
                            return;
                        }
                        success.Invoke( false , null );
                        return;
                    }

                    if ( responce.data != null && !responce.isError )
                    {
                        // The body is read as PingSRes, whose code and text list drive the switch
                        // below.
                        PingSRes result = responce.Result<PingSRes>();
                        if ( result != null )
                        {
                            switch ( result.code )
                            {
                                // Code 0 is a healthy session and reports success with an empty
                                // message.
                                case 0:
                                    success.Invoke( false , "" );
                                    break;
                                case 2:
                                    // Code 2 sets the PING interval in milliseconds from text[0].
                                    // For example, text ["10000"] gives a 10-second wait, while a
                                    // missing or non-numeric value restores 5000.
                                    try { DelayPing = result.text != null && result.text.Count > 0 ? Convert.ToInt32( result.text[ 0 ] ) : 5000; } catch { DelayPing = 5000; }
                                    success.Invoke( false , null );
                                    break;
                                case 3:
                                    // Code 3 passes text[0] on as a message only when it is longer
                                    // than two characters and does not start with &#. For example,
                                    // "ok" is only two characters long, so it yields an empty
                                    // message.
                                    if ( result.text != null && result.text.Count > 0 && result.text[ 0 ].Length > 2 && result.text[ 0 ].Substring( 0 , 2 ) != "&#" )
                                    {
                                        success.Invoke( false , result.text[ 0 ] );
                                    }
                                    else
                                    {
                                        success.Invoke( false , "" );
                                    }
                                    break;
                                case 1:
                                case 4:
                                case 5:
                                    // Codes 1, 4 and 5 try recovery only while a user id and a
                                    // firm are still known. Otherwise the station is deregistered
                                    // and the session-lost message is returned.
                                    if ( string.IsNullOrEmpty( CurentUser.userid ) || CurentUser.FirmID <= 0 )
                                    {
                                        Deregister();
                                        success.Invoke( true , Errors.NotSessionMsg );
                                        return;
                                    }

                                    var data = "";
                                    if ( result.text != null )
                                    {
                                        foreach ( var item in result.text )
                                        {
                                            data += item + Environment.NewLine;
                                        }
                                    }
                                    // Recovery replays the normal login chain with the saved
                                    // credentials. It runs Register, which includes Signin, then
                                    // FirmSignin with the saved FirmID, then SetUserInfoS for the
                                    // saved unit when CdSte is nonzero. The firm list Register
                                    // returns is not used.
                                    Register( CurentUser.userid , CurentUser.pwd , ( error , obj ) =>
                                    {
                                        if ( !error )
                                        {
                                            FirmSignin( CurentUser.FirmID , ( errorLoginS , objLoginS ) =>
                                            {
                                                if ( !errorLoginS )
                                                {
                                                    /*установка последнего подразделения*/
                                                    if ( CurentUser.CdSte != 0 )
                                                    {
                                                        SetUserInfoS( new StructuralUnit() { Rcd = CurentUser.CdSte } , ( errorSetUserInfoS , responce2 ) =>
                                                        {
                                                            if ( !errorSetUserInfoS )
                                                                success.Invoke( false , "" );
                                                            else
                                                            {
                                                                // Any failure in the recovery chain deregisters and
                                                                // reports the session-lost message. Because the
                                                                // error flag is set, this ends the PING loop.
                                                                Deregister();
                                                                success.Invoke( true , Errors.NotSessionMsg );
                                                            }
                                                        } );
                                                    }
                                                    else
                                                        success.Invoke( false , "" );
                                                }
                                                else
                                                {
                                                    Deregister();
                                                    success.Invoke( true , Errors.NotSessionMsg );
                                                }
                                            } );
                                        }
                                        else
                                        {
                                            Deregister();
                                            success.Invoke( true , Errors.NotSessionMsg );
                                        }
                                    } );
                                    break;
                                case 6:
                                    // Code 6 means work is barred at this time, so the station is
                                    // deregistered with that text.
                                    Deregister();
                                    success.Invoke( true , Lang.Text( "Робота користувача в цей час заборонена адміністратором" , "Работа пользователя в это время запрещена администратором" ) );
                                    break;
                            }
                        }
                        else
                        {
                            // A body that does not read as PingSRes is treated as a lost session.
                            Deregister();
                            success.Invoke( true , Errors.NotSessionMsg );
                        }
                    }
                    else
                    {
                        // A Conflict error deregisters but reports success with an empty message.
                        // The loop therefore schedules one more tick, and that tick stops because
                        // Deregister has already set stationId to 0.
                        if ( responce.errorCode == "Conflict" )
                        {
                            Deregister();
                            success.Invoke( false , "" );
                            return;
                        }

                        string error = "";
                        if ( responce.isError )
                        {
                            error = responce.errorMsg;
                        }
                        else
                        {
                            error = "responce.data = null";
                        }
                        // Any other transport failure deregisters and reports its message or the
                        // data = null text.
                        Deregister();
                        success.Invoke( true , error );
                    }
                } , parameters );
            }
            catch ( Exception )
            {
                string errMsg = Errors.DataProcessingError;
                // An exception deregisters as well, so a failed check never leaves the station
                // registered locally.
                Deregister();
                success.Invoke( true , errMsg );
            }
        }

        /// <summary>
        /// Смена пароля
        /// </summary>
        /// <param name="oldPwd">Текущий пароль пользователя</param>
        /// <param name="newPwd">Новый пароль пользователя</param>
        /// <param name="success">Событие ответа сервиса</param>
        public void ChangePassword( string oldPwd , string newPwd , ModifyObjDelegate success )
        {
            try
            {
                // Sends the current user id with the old and new passwords. The raw ApiResponce is
                // returned on transport success, leaving the caller to check its result.
                // CurentUser.pwd is not updated here, so a later recovery in CheckSession
                // registers with the password stored at login.
                Dictionary<string , object> parameters = new Dictionary<string , object>()
                {
                    { "login" , CurentUser.userid },
                    { "oldPassword" , oldPwd },
                    { "newPassword" , newPwd },
                };
                ServerExchange.DoCmd( ServerCmd.ChangePassword , ( responce ) =>
                {
                    if ( responce.data != null && !responce.isError )
                    {
                        ApiResponce result = responce.Result<ApiResponce>();
                        success.Invoke( false , result );
                    }
                    else
                    {
                        string error = "";
                        if ( responce.isError )
                        {
                            error = responce.errorMsg;
                        }
                        else
                        {
                            error = "responce.data = null";
                        }

                        // A transport failure is flagged as an error and carries either the
                        // message or the data = null text.
                        success.Invoke( true , error );
                    }
                } , parameters );
            }
            catch ( Exception )
            {
                success.Invoke( true , Errors.DataProcessingError );
            }
        }
    }
}
