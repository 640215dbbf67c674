/*
 * Subclass with no members of its own; it behaves exactly like DatabaseCenter_Brametra.
 */
namespace brametra
{
    public class DatabaseCenter_WLDA : DatabaseCenter_Brametra
    {
        //构造函数
        public DatabaseCenter_WLDA()
            : base()
        {
        }
    }
}
