/*
 * Supplies two messages with English first; Lang.Text indexes three-argument calls by currentId
 * itself, so id 1 returns the Ukrainian (second) text and id 2 the Russian (third).
 */
namespace Core
{
    public static class PushLang
    {
        public static string CalculatedSalary
        {
            get
            {
                return Core.Lang.Text(
                    "The status of your pay sheet has changed",
                    "Стан вашого розрахункового листа змінився",
                    "Состояние вашего расчетного листа изменилось");
            }
        }
        public static string NewOrder
        {
            get
            {
                return Core.Lang.Text(
                    "Added new order",
                    "Додано новий наказ",
                    "Добавлен новый приказ");
            }
        }
    }
}
