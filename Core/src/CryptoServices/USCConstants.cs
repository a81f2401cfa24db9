namespace CryptoServices
{
    /// <summary>
    /// Values are set explicitly and leave gaps: 27 to 34 are unassigned, and 1000 and 2000 open
    /// separate series. A raw value outside these names still casts without error but prints as a
    /// number.
    /// </summary>
    public enum USCBuffType
    {
        BUF_UNKNOWN             = 0,                      
        BUF_USC_CRYPT           = 1,                
        BUF_USC_SIGN            = 2,                
        BUF_TRANSPORTABLE       = 3,                
        BUF_IVK_CRYPT           = 4,
        BUF_IVK_SIGN            = 5,                
        BUF_PACKED              = 6,                
        BUF_ZPOSTTRANSPORTABLE  = 7,                      
        BUF_USC_STAMP           = 8,                      
        BUF_USC_INTSIGNS        = 9,                      
        BUF_USC_INTSTAMP        = 10,                     
        BUF_LST_SGNPROP         = 11,                     
        BUF_PCKBLK              = 12,                     
        BUF_UNI_CRYPT           = 13,                     
        BUF_UNI_SIGN            = 14,                     
        BUF_RCV_TIME            = 15,                     
        BUF_DOC_PRM             = 16,                     
        BUF_MERGED              = 17,                     
        BUF_UNI_STAMP           = 18,                     
        BUF_UNI_INTSIGNS        = 19,                     
        BUF_UNI_INTSTAMP        = 20,                     
        BUF_ZTP_CRYPT           = 21,                     
        BUF_ZTP_SIGN            = 22,                     
        BUF_ZTP_STAMP           = 23,                     
        BUF_ZTP_INTSIGNS        = 24,                     
        BUF_ZTP_INTSTAMP        = 25,                     
        BUF_PACKED_ZIP          = 26,
        BUF_USC_CERTCRYPT       = 35,
        BUF_CADES_SIGN          = 1000,
        BUF_CADES_CRYPT         = 1001,
        BUF_EDI_MEDOC_XCHG      = 2000,
        BUF_EDI_DATA            = 2001,
};

    /// <summary>
    /// Only 0 means success; every other value is a failure or a refusal. The numbers are sparse,
    /// with 17 to 20, 28 to 49 and 61 to 105 unused, so a switch over them needs a default branch.
    /// </summary>
    public enum CPReturnCodes	// Варианты ответов CPReturnCodes
    {
      USC_OK                                = 0,      // Операция прошла успешно
      USC_BUFFER_EMPTY                      = 1,      // область памяти пустая
      USC_DLL_NOT_LOADED                    = 2,      // Не загружена библиотека CryptoPlus
      USC_BAD_CERT                          = 3,      // Неправильный формат сертификата
      USC_CERT_NOT_ALLOWED                  = 4,      // Сертификат получателя отсутствует в массиве разрешенных сертификатов
      /// <summary>
      /// Cancelling the password prompt (5) and refusing the procedure (50) are separate codes. A
      /// caller that treats every cancellation alike has to check both.
      /// </summary>
      USC_PWD_CANCELLED                     = 5,      // Пользователь нажал кнопку Отмена
      USC_SK_NOT_MATCH                      = 6,      // Секретный ключ не соответствует сертификату открытого ключа
      USC_SK_CORRUPT                        = 7,      // Официально разрушен - нет признака ФК
      USC_BAD_PASSWORD                      = 8,      // Неправильный пароль
      USC_BAD_BUFFER                        = 9,      // Неправильный формат буфера
      USC_BUFFER_CORRUPT                    = 10,     // Нарушена целостность входящего буфера
      USC_BAD_SIGN                          = 11,     // Неподлинная подпись
      USC_INTERNAL_ERR                      = 12,     // Ошибка внутри функции
      USC_BAD_CRC                           = 13,     // Ошибка контр суммы
      USC_SGN_BLK_DIF                       = 14,     // В схеме КЭП неравенство в подписи
      USC_CHK_ROOT_CERT                     = 15,     // Ошибка сертификата корневого ЦС
      USC_TOK_BAD_PASSWORD                  = 16,     // Неверный пароль при доступе к защищенному хранилищу

      USC_TS_ALG_HASH                       = 21,     // Библиотека не выполняет данного алгоритма хеширования
      USC_TS_ENC_REQ                        = 22,     // Ошибка кодирования запроса
      USC_TS_ENC_SHELL                      = 23,     // Ошибка кодирования оболочки
      USC_TS_NO_HASH                        = 24,     // Не указан корректный хеш файла
      USC_TS_SOCK                           = 25,     // Ошибка соединения с сервером службы TSP
      USC_TS_ANSWER                         = 26,     // Сервер TSP вернул ошибку
      USC_TS_DIFHASH                        = 27,     // В ответе от службы TSP содержится другой хэш файла
      USC_USER_REJECT                       = 50,     // Отказ пользователя от процедуры
      USC_USER_BUSY                         = 51,     // В текущий момент устройство занято

      USC_NO_FILE_CERT                      = 52,     // Не найден файл сертификата
      USC_NO_FILE_SK                        = 53,     // Не найден файл с секретным ключом
      USC_CA_UNDEFINED                      = 54,     // ЦС по сертификату не определен
      USC_INVALIDXML                        = 55,     // Неправильный формат буфера EDS XML
      USC_INVALIDPRM                        = 56,     // Неправильный формат буфера параметров для EDS XMLS
      USC_NOSIGNBEFCRYPT                    = 57,     // Производится попытка выполнить шифрование или добавление подписи без предварительного выполнения подписи

      USC_NO_FILE_REQ = 58,                  // Отсутствует файл .req, необходимый для выполнения встроенной функции подписи файла

      INTERNET_ABSENT                       = 60,
      USC_ERROR_TOKEN                       = 106     // Ошибка при работе со средством
    };
}
