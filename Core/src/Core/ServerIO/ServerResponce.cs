/*
 * Wraps one server reply or a local error, from which callers then pull typed values. The text
 * constructor stores the raw reply string in data and marks success; the three-argument
 * constructor marks an error and logs it at once. The accessors differ in what they expect data to
 * hold: Result<T>() parses its text form; the indexer, Result(out) and Deserialize use token-based
 * conversion that returns null on failure; and the Field and ToObject methods require data to be a
 * JObject.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Core.ServerIO
{
    public class ServerResponce
    {
        /// <summary>
        /// Nested shapes matching the server envelope: an error pair plus ServerData, which holds
        /// the message status in ServerMsg, the payload and two encryption-related strings.
        /// </summary>
        public class ServerAnswer
        {
            public string errorCode;      // Код ошибки, по которой обычно ищется текст ошибки
            public string errorData;      // Текст ошибки возвращается вместе с кодом ошибки
            public ServerData data;       // информация сервера

            public ServerAnswer() { }
        }
        public class ServerData
        {
            public ServerMsg msg;         // служебная информация ответного сообщения
            public object msgdata;       // данные в формате JSON-объекта
            public string scrypt;         // агент шифрования
            public string zcrypt;         // внтутренни ключ шифрования


            public ServerData() { }
        }
        public class ServerMsg
        {
            public string errcode;        // код ошибки
            public string errtext;        // текст ошибки
            public string dump;           // дамп ошибки в случае исключения на сервере
            public string state;          // этап, на котором произошла ошибка


            public ServerMsg() { }
        }

        public bool isError;
        public object data;
        public string errorCode;
        public string errorMsg;
        public ErrorLevel errLvl;
        /// <summary>
        /// Index passed to the text constructor; the error constructor leaves it 0.
        /// </summary>
        public int indx;

        [JsonIgnore]
        public object this[Type t]
        {
            get
            {
                return Common.JSON.Deserialize(data, t);
            }
        }
        public T Result<T>()
        {
            return (T)Common.JSON.Deserialize(data.ToString(), typeof(T));
        }

        public void Result<T>(out T ret)
        {
            ret = (T)Common.JSON.Deserialize(data, typeof(T));
        }
        /// <summary>
        /// A null res gives default(T); for string or long, res must already be that exact type, so
        /// a boxed int or a JValue throws on the cast.
        /// </summary>
        public T Deserialize<T>(object res)
        {
            T ret = default;
            if (res != null)
            {
                if (typeof(T) == typeof(string) || typeof(T) == typeof(long))
                {
                    ret = (T)res;
                }
                else
                {
                    ret = (T)Common.JSON.Deserialize(res, typeof(T));
                }
            }
            return ret;
        }

        // Метод работает с JSON-объектами, заполненными через метод JSON.Deserialize
        //поскольку Json.net формитрует объект в формате JObject, 
        // а не в формате конкретного типа. Указав тип поля в параметрах метода, получим значение заданного типа.

        public object Field(string name, Type t)
        {
            // A missing name yields a null token, which throws on HasValues; a scalar, an empty
            // object or an empty array has no child values, so each returns null rather than being
            // converted.
            return (((JObject)data)[name].HasValues ? Common.JSON.Deserialize(((JObject)data)[name], t) : null);
        }

        public JToken Field(string name)
        {
            return ((JObject)data)[name].HasValues ? ((JObject)data)[name] : null;
        }
        /// <summary>
        /// Converts the token even when it is a scalar, unlike the Field overloads above; a missing
        /// name throws.
        /// </summary>
        public T Field<T>(string name)
        {
            return ((JObject)data)[name].ToObject<T>();
        }
        public T ToObject<T>()
        {
            return ((JObject)data).ToObject<T>();
        }

        public ServerResponce(string JsonResponce, int indx)
        {
            try
            {
                data = JsonResponce;
                isError = false;
                errorCode = "0";
                errorMsg = "";
                errLvl = ErrorLevel.Ok;
                this.indx = indx;
            }
            catch (Exception ex)
            {
                isError = true;
                errorCode = "1";
                errorMsg = "Не возможно разобрать ответ сервера:" + Environment.NewLine + JsonResponce;
                errLvl = ErrorLevel.Internal;
                Logger.LogException("ServerResponce", ex);

            }

            // Only the catch path sets isError, so successful replies are not logged.
            if (isError)
            {
                Logger.Write(LogLevel.ERROR, errLvl.ToString() + ":" + errorCode + Environment.NewLine + errorMsg);
            }
        }

        /// <summary>
        /// Error reply with data left null; each instance is logged at ERROR level when it is
        /// created.
        /// </summary>
        public ServerResponce(string errorcode, string errormsg, ErrorLevel errlvl)
        {
            isError = true;
            errorCode = errorcode;
            errorMsg = errormsg;
            errLvl = errlvl;
            Logger.Write(LogLevel.ERROR, errLvl.ToString() + ":" + errorCode + Environment.NewLine + errorMsg);
        }
    }
}
