using Soldedex.context;
using Soldedex.gamelogic;

namespace Soldedex.actions
{
    public interface IEventFiredCommand
    {
        bool FiredBy(Context context);
        bool IsRepeatable();
    }
}
