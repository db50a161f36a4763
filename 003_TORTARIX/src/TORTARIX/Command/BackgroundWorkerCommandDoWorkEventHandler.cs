/*
 * Two callback signatures for background work: one returns nothing, the other returns an object
 * result.
 */
using TORTARIX.Repository;

namespace TORTARIX.Command
{
    public delegate void BackgroundWorkerCommandDoWorkEventHandler(object args);
    public delegate object BackgroundWorkerCommandDoWorkWithResultEventHandler(object args);
}
