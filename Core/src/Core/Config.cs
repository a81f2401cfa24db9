/*
 * Keeps the application's settings as a name-keyed dictionary of typed values and stores the
 * storable ones in an XML file. Each setting becomes one element: strings, integers, floating
 * types and booleans are written as plain text, and any other type is written as Base64-encoded
 * UTF-8 JSON. The static Config class owns one Cfg instance. Its init sets the platform services,
 * registers the defaults, starts logging, and then either creates the file or loads it over the
 * defaults, before applying a clock offset and running the success callback. Reads and writes go
 * through the Cfg indexer, which locks the same dictionary that background saves lock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;

using Core.ServerIO;

using Newtonsoft.Json;

namespace Core {
    public class Cfg {
        /// <summary>
        /// The runtime type of the current Value decides how FromNode parses text, so a default
        /// must be registered with the right type before loading for the value to come back typed
        /// rather than as a string.
        /// </summary>
        public class Setting {
            public string ParamName;
            public object Value;

            /// <summary>
            /// Only settings with this flag set are written by SaveSettings and overwritten by
            /// LoadSettings.
            /// </summary>
            public bool Storebel;
            public bool ServerEditable;
            public bool UserEditable;

            /// <summary>
            /// Parses the element's text into the type of the existing Value; for example, with
            /// Value boxed as Int32 5000 and text "12000", ChangeType yields Int32 12000. Parse
            /// failures throw out of this method.
            /// </summary>
            public void FromNode(XElement n) {
                String v = n.Value;
                if (!String.IsNullOrEmpty( v )) {
                    if (Value==null)
                        Value=v+String.Empty;
                    else
                    if (Value is String)
                        Value=v;
                    else
                    if (Value is Int32 || Value is Int16 || Value is Byte
                           || Value is Int64
                         )
                        Value=Convert.ChangeType( v, Value.GetType(), CultureInfo.InvariantCulture );

                    else
                    if (Value is Single || Value is Double || Value is Decimal)
                        Value=Convert.ChangeType( v, Value.GetType(), CultureInfo.InvariantCulture );

                    else
                    if (Value is Boolean)
                        Value=Boolean.Parse( v );

                    else {
                        // Types not matched above, such as the DateTime defaults, take this path,
                        // which mirrors ToNode's JSON encoding; text that is not valid Base64
                        // throws FormatException.
                        byte[] bytes = Convert.FromBase64String( v );
                        String s = Encoding.UTF8.GetString( bytes, 0, bytes.Length );
                        Value=JsonConvert.DeserializeObject( s, Value.GetType() );
                    }
                }
                else
                if (Value!=null)
                    Value=String.Empty;
                // Set even when the setting was registered as non-storable, so a loaded setting is
                // always saved again.
                Storebel=true;

                // With no attributes at all, both edit flags keep their previous values. With any
                // attribute present, a missing ServerEditable becomes true and a missing
                // UserEditable becomes false.
                if (n.HasAttributes) {
                    XAttribute a = n.Attribute("ServerEditable");
                    if (a!=null)
                        ServerEditable=Convert.ToBoolean( a.Value );
                    else
                        ServerEditable=true;

                    a=n.Attribute("UserEditable");
                    if (a!=null)
                        UserEditable=Convert.ToBoolean( a.Value );
                    else
                        UserEditable=false;
                }
            }

            /// <summary>
            /// Floating types are formatted with the invariant culture so that FromNode's invariant
            /// parse reads them back, e.g. 0.5 stays "0.5" rather than "0,5".
            /// </summary>
            public XElement ToNode() {
                String S;
                // A null Value (for example MyPhone or ServiceRegion before they are set) is
                // written as empty text, which FromNode reads back as null.
                if (Value==null)
                    S=String.Empty;
                else
                if (Value is String)
                    S=(String)Value;
                else
                if (Value is Int32 || Value is Int16 || Value is Byte
                    || Value is Int64
                    )
                    S=Value+String.Empty;

                else
                if (Value is Single)
                    S=((Single)Value).ToString( CultureInfo.InvariantCulture );

                else
                if (Value is Double)
                    S=((Double)Value).ToString( CultureInfo.InvariantCulture );

                else
                if (Value is Decimal)
                    S=((Decimal)Value).ToString( CultureInfo.InvariantCulture );

                else
                if (Value is Boolean)
                    S=((Boolean)Value).ToString();
                else {
                    S=Convert.ToBase64String( Encoding.UTF8.GetBytes(Core.Common.JSON.Serialize( Value )) );
                }

                // ParamName becomes the element name, so it must be a valid XML name. The flags
                // are written as "True" or "False", which Convert.ToBoolean reads back.
                return new XElement( ParamName,
                    new XAttribute("ServerEditable", ServerEditable+String.Empty),
                    new XAttribute("UserEditable", UserEditable+String.Empty),

                    new XText( S ) );
            }

        }

        public Dictionary<string, Setting> Settings = new Dictionary<string, Setting>();

        public int CurentServer = 0;

        /// <summary>
        /// The arguments after the value are storable, server-editable and user-editable, in that
        /// order. Add ignores names already present, so the first registration of a name wins.
        /// </summary>
        public void DefaultSettings() {
            Add( "DebugMode", false, false, false, false );
            Add( "LogLevel", LogLevel.ERROR, true, true, false );
            Add( "ConfigurationFile", "Config.xml", false, false, false );
            Add( "HasServer", true, false, false, false );
            Add( "LogDir", "Log", true, true, false );
            Add( "LastLoginDate", DateTime.Now, true, false, false );
            Add( "LastDateSynchronize", DateTime.Now, true, false, true );
            Add( "ServerURL", "", true, false, true );
            Add( "DefaultTimeOut", 5000, true, true, false ); // 5 seconds
            Add( "LongTimeOut", 120000, true, true, false ); // 2 minuts
            Add( "ShortTimeOut", 12000, true, true, false ); // 12 seconds
            Add( "DBFile", "pdata.db3", false, false, false );
            Add( "SyncLocalStore", true, false, true, false );
            Add( "DemoID", -1000, true, true, true );
            Add( "DemoUser", "DemoUser", true, false, true );
            Add( "SetDemoData", false, true, false, true );
            Add( "DemoVersion", 1, true, false, true );
            Add( "IsDemo", true, true, false, true );
            Add( "LastUpdateDate", DateTime.Now, true, false, false );
            Add( "OfflineUser", "", true, false, true );
            Add( "LoginUser", "", true, false, true ); //Имя пользователя
            Add( "SaveLogin", "0", true, false, true );
            Add( "SystemVersionDTO", "8.0", true, false, true );
            Add( "FirmID", "", true, false, true ); //ID текущей фирмы
            Add( "FirmName", "", true, false, true ); //Имя фирмы
            Add( "DataBaseName", "demo.db", true, false, true ); //База данных
            Add( "Language", "UA", true, false, true ); //Язык интерфейса по умолчанию (UA, RU, EN)
            Add( "Version", "", true, true, true ); // Версия приложения для отображения
            Add( "BuildVersion", "", true, true, true ); // Внутренняя версия для сервера
            // A null default has no type to parse into, so any non-empty text for it in the file
            // is stored as a plain string.
            Add( "MyPhone", null, true, false, true ); //Номер телефона
            Add( "ServiceRegion", null, true, false, true ); //Выбранный регион обслуживания
            Add( "SavedMFO", "000000", true, false, true ); //Выбранный МФО
            Add( "SavedCertificate", "", true, false, true ); //Сохраненные сертификат
            Add( "ShowSetupOnStart", true, true, false, true ); // Показывать настройки при старте 
            Add( "DoNotShowOnStart", false, true, false, true ); // Не показывать приветотвие при старте
            Add( "PersonalProfileId", 0, true, false, true );
        }

        /// <summary>
        /// Getting an unknown name returns null rather than throwing, and setting an unknown name
        /// is silently ignored; only Add or LoadSettings create entries.
        /// </summary>
        public object this[string name] {
            get {
                object ret = null;

                lock (Settings) {
                    if (Settings.ContainsKey( name ))
                        ret=Settings[name].Value;
                }
                return ret;
            }
            set {
                lock (Settings) {
                    if (Settings.ContainsKey(name))
                            Settings[name].Value=value;
                }
            }
        }

        /// <summary>
        /// A duplicate name returns without changing the existing entry's value or flags.
        /// </summary>
        public void Add( string name, object value, 
                         bool storebel,
                         bool serverEditable, bool userEditable ) {
            if (Settings.ContainsKey( name ))
                return;

            Setting Entry = new Setting() { ParamName=name, 
                                            Value=value,

                                            Storebel=storebel,
                                            ServerEditable=serverEditable,
                                            UserEditable=userEditable,
                                          };
            Settings.Add( name, Entry );
        }

        /// <summary>
        /// The write runs in the background and this method returns at once; saves run one at a
        /// time. The old file is deleted first, so a crash before the write completes leaves no
        /// config file on disk.
        /// </summary>
        public void SaveSettings( string fname ) {
            // The lock on Settings keeps each save from running while the indexer is writing or
            // another save is in progress.
            Task.Run(() => {
                lock (Settings) {

                    if (Config.PlatformInfo.FileExists( fname ))
                        Config.PlatformInfo.FileDelete( fname );

                    // Only storable settings are written, each through ToNode, under a single
                    // "data" root, which LoadSettings later looks for.
                    XDocument a = new XDocument(
                        new XElement( "data",
                            from v in Settings.Values
                            where v.Storebel == true
                            select v.ToNode() ) );

                    using (StreamWriter sw = Config.PlatformInfo.CreateWriter( fname, Encoding.UTF8 )) {
                        a.Save( sw );
                    }
                }
            });
        }

        /// <summary>
        /// Any failure, such as a missing file or malformed XML, is logged and swallowed, leaving
        /// the current values in place.
        /// </summary>
        public void LoadSettings( string fname ) {
            try {
                XDocument doc;
                using (Stream s = Config.PlatformInfo.FileOpen( fname )) {
                    doc = XDocument.Load( s );
                }
                this.LoadSettings( doc );
            } catch (Exception ex) {
                Logger.LogException( "LoadSettings", ex );
            }
        }

        public void LoadSettings( XDocument doc ) {
            // First throws if there is no "data" element. Descendants visits elements at every
            // depth below it, not only its direct children.
            var elements = doc.Descendants("data").First().Descendants();
            if (elements!=null)
                foreach (XElement n in elements) {
                    // Values in the file for these names are never applied, so they keep whatever
                    // was registered in code.
                    switch( n.Name.LocalName ) {
                        case "DebugMode":
                        case "LogLevel":
                        case "Servers":
                            break;
                        default:
                            if (Settings.ContainsKey( n.Name.LocalName )) {
                                // Только сохраняемые настройки
                                if ( Settings[n.Name.LocalName].Storebel ) 
                                    Settings[n.Name.LocalName].FromNode( n );

                            } else {
                                // A name the code has not registered is added from the file with a
                                // null starting Value, so it is loaded as a string and, being
                                // marked storable, is written back on the next save.
                                Setting e = new Setting() { ParamName=n.Name.LocalName };
                                e.FromNode( n );
                                Settings.Add( n.Name.LocalName, e );
                            }
                            break;
                    }
                }
        }

        private Events.EmptyDelegate onServerFind;

        public void SetupServerIO( Events.EmptyDelegate callback ) {
            onServerFind=callback;
            SetupServerIO();
        }

        private void SetupServerIO() {
        }
    }

    public static class Config {
        static readonly Cfg C = new Cfg();
        public static Core.Events.Obj OnHasServer;
        static Core.Events.EmptyDelegate onInit;

        public static IPlatformInfo PlatformInfo = null;

        /// <summary>
        /// Fixed constants, independent of the DebugMode and any offline setting.
        /// </summary>
        public static bool isDebugMode {
            get {
                return false;
            }
        }
        public static bool isSyncStore {
            get {
                return (Boolean)Values["SyncLocalStore"];
            }
        }
        
        /// <summary>
        /// When the network is unavailable, the getter also clears HasServer in the settings, so it
        /// stays false after the network returns until the setter sets it again.
        /// </summary>
        public static bool isHasServer {
            get {
                if (!Core.ServerIO.ServerExchange.NetworkEnable( null ) && (Boolean)Values["HasServer"] == true) {
                    Values["HasServer"]=false;
                }
                return Core.ServerIO.ServerExchange.NetworkEnable( null ) && (Boolean)Values["HasServer"];
            }
            // Subscribers to OnHasServer are called through PlatformInfo on the main thread, with
            // the value just stored.
            set {
                Values["HasServer"]=value;
                if (OnHasServer!=null) {
                    PlatformInfo.InvokeOnMainThread( () => OnHasServer( value ), false );
                }

            }
        }
        public static bool isOffline {
            get { return true; }
        }
        public static Cfg Values {
            get {
                return C;
            }
        }

        public static void init( Core.Events.EmptyDelegate success ) {
            init( PlatformInfo, success );
        }

        /// <summary>
        /// PlatformInfo is assigned before anything that uses it, and the defaults are registered
        /// before the file is loaded, so that loaded text is parsed into the default types.
        /// </summary>
        public static void init( IPlatformInfo pl, Core.Events.EmptyDelegate success ) {
            onInit=success;
            PlatformInfo=pl;

            C.DefaultSettings();

            Logger.init();
            Logger.Start();
            Logger.Write( LogLevel.INFO, "Старт приложения" );

            // ConfigurationFile is registered as non-storable and is skipped on load, so the path
            // is always AppFolder combined with "Config.xml".
            string conf = PlatformInfo.PathCombine(PlatformInfo.AppFolder, (string) Values["ConfigurationFile"] );

            // On first run the defaults are written. Because that save runs in the background,
            // onPreInit and the callback may run before the file exists.
            if (!PlatformInfo.FileExists( conf )) {
                C.SaveSettings( conf );
            } else
                C.LoadSettings( conf );

            onPreInit();
        }

        private static void onPreInit() {
            // DateTimeSync has no default, so it exists only if the file supplied it, and then as
            // a string. Its "yyyyMMddHHmmss" time minus the local time becomes a tick offset; a
            // stored time 20 seconds ahead gives 200,000,000 ticks. Text in any other format
            // throws FormatException.
            if (Values["DateTimeSync"]!=null) {
                SyncDate.syncStamp = (DateTime.ParseExact( (string)Values["DateTimeSync"], "yyyyMMddHHmmss", CultureInfo.InvariantCulture )-DateTime.Now).Ticks;
            }
            onInit();
        }

        public static void Save( ) {
            // Builds the same path as init and queues a background save, so PlatformInfo must
            // already be set.
            string conf = PlatformInfo.PathCombine(PlatformInfo.AppFolder, (string)Values["ConfigurationFile"] );
            C.SaveSettings( conf );
        }
    }

    // Информация и subject-е сертификата
    public class TUASubjectInfo
    {
        // Информация из subject-а сертификата  
        public String EDRPOU;
        public String Tel;
        public String Qualifier;
        public String Surname;
        public String GivenName;
        public String SerialNumber;
        public String OrganizationName;
        public String OrganizationalUnitName;
        public String Adres;
        public String DRFO;
        public String Name;
        public String Email; // Для части сертификатов - не оказался в нашем subject
        public String Title; // Для частных == DRFO
        public String Rayon;
        public String Obl;
        public String PostalCode;
    }

    /// <summary>
    /// Plain holder of certificate fields with no logic. Its dates are kept as strings, and the
    /// subject details sit in a nested TUASubjectInfo.
    /// </summary>
    public class TUACertificateInfo
    {
        // Информация по сертификату
        public String serialNumber;
        public String accessCaRepository;
        public String accessTimeStamping;
        public String accessOCSP;
        public String accessCaIssuers;
        public Boolean isQualified=false;
        public Boolean hasLimitValue=false;
        public String currencyCode;
        public Int32 amount=0;
        public Int32 exponent=0;
        public String CRLDistributionPoints;
        public String subjectKeyIdentifier;
        public String authorityKeyIdentifier;
        public String issuer;
        public String issuerID;
        public String dtBeg;              
        public Boolean BasicConstraints=false;
        public Int32 ExtKeyUsage=0;
        public Int32 KeyUsage;
        // Subject сертификата
        public TUASubjectInfo subject;
        public String dtEnd;             
    }
}
