/*
 * Declares an exit-point hook taking the service interface plus external source and reference.
 */
using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.BusinessServices.ExitPoints
{
    public interface LoginAction
    {
        void Action(BSInterface.BSInterface bsMgr, string extSource, string extRef);
    }
}
