/*
 * Shared delegate signatures for callbacks across the code, e.g. Obj for
 * CurentUser.ChangeAuthType, plus the result values that DialogResultDelegate passes.
 */
namespace Core
{
    public static class Events
    {
        public delegate void Obj2(object obj1, object obj2);
        public delegate void ModifyDelegate(bool error); // bool - error flag
        public delegate void ModifyObjDelegate(bool error, object obj);
        public delegate void Obj(object obj);

        public delegate void EmptyDelegate();
        public delegate void DialogResultDelegate(DialogResultType result, object value);
    }

    public enum DialogResultType
    {
        Yes,
        No,
        Cancel,
        OK
    }
}
