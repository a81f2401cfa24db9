/*
 * Provides the app's user-facing error, warning and button texts as static read-only properties,
 * each returning Lang.Text with a Ukrainian string first and a Russian string second. Every getter
 * calls Lang.Text anew, so the text follows Lang.currentId at the moment it is read. With the
 * default id 1 the Ukrainian text comes back, and after switching to id 2 the Russian one does.
 */
namespace Core
{
    /// <summary>
    /// Holds no state and caches nothing, so a caller that keeps a returned string keeps the old
    /// language after Lang.Change.
    /// </summary>
    public static class Errors
    {
        /// <summary>
        /// With two arguments Lang.Text picks index currentId - 1: id 1 gives index 0 (Ukrainian)
        /// and id 2 gives index 1 (Russian). An id of 3 or more fails the length check and yields
        /// an empty string.
        /// </summary>
        public static string Err { get { return Lang.Text("Помилка, спробуйте ще раз.", "Ошибка, попробуйте еще раз."); } }
        public static string DataProcessingError { get { return Lang.Text("Помилка обробки даних", "Ошибка обработки данных"); } }
        public static string ConnectionError { get { return Lang.Text("Помилка з'єднання, спробуйте ще раз", "Ошибка соединения, попробуйте еще раз."); } }
        public static string TimeOutError { get { return Lang.Text("Перевищено час очікування від сервера, спробуйте ще раз", "Превышено время ожидания от сервера, попробуйте еще раз"); } }
        public static string InvalidLoginOrPassword { get { return Lang.Text("Невірний логін або пароль", "Неверный логин или пароль"); } }
        public static string ServerNotFound { get { return Lang.Text("Сервер не знайдено", "Сервер не найден"); } }

        public static string NoConnectionServerTryAgain { get { return Lang.Text("Немає зв'язку з сервером, спробуйте ще раз.", "Нет связи с сервером, попробуйте еще раз."); } }
        public static string RequestHasBeenCanceled { get { return Lang.Text("Запит був скасований", "Запрос был отменен"); } }
        public static string CouldNotSendRequestToServer { get { return Lang.Text("Не вдалося відправити запит на сервер", "Не удалось отправить запрос на сервер"); } }

        public static string NoConnectionToINTERNET { get { return Lang.Text("Немає з'єднання з INTERNET.", "Нет соединения с INTERNET."); } }

        public static string Error { get { return Lang.Text("Помилка!", "Ошибка!"); } }

        public static string UnableToParseServerResponse { get { return Lang.Text("Неможливо розібрати відповідь сервера", "Невозможно разобрать ответ сервера"); } }
        public static string Warning { get { return Lang.Text("Увага!", "Внимание!"); } }
        public static string MissingDataForOfflineMode { get { return Lang.Text("Відсутні дані для офлайн режиму", "Отсутствуют данные для оффлайн режима"); } }

        public static string PathToTheDatabaseIsNotSpecified { get { return Lang.Text("Не вказаний шлях до бази даних", "Не указан путь к базе данных"); } }

        public static string SetUserLanguageMsg { get { return Lang.Text("Не вдалося змінити мову", "Не удалось изменить язык"); } }

        public static string NotSessionMsg { get { return Lang.Text("Час Вашої сесії минув, будь ласка, авторизуйтесь ще раз.", "Время Вашей сессии истекло, пожалуйста авторизируйтесь еще раз."); } }

        public static string FillAllFields { get { return Lang.Text("Заповніть всі поля", "Заполните все поля"); } }

        /// <summary>
        /// Cancel and Warning are labels rather than error messages but follow the same
        /// two-language pattern.
        /// </summary>
        public static string Cancel { get { return Lang.Text("Скасувати", "Отменить"); } }

        public static string UnknownFirm { get { return Lang.Text("Підприємство не визначене", "Предприятие не определено"); } }
        public static string UnknownWorker { get { return Lang.Text("Не знайдено робітника для поточного користувача", "Работник для текущего пользователя не определен"); } }
    }
}
