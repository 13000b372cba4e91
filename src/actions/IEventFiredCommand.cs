/*
 * Lets an action report whether an event context fires it and whether it may fire again.
 */
using Soldedex.context;

namespace Soldedex.actions
{
    public interface IEventFiredCommand
    {
        bool FiredBy(Context context);
        bool IsRepeatable();
    }
}
