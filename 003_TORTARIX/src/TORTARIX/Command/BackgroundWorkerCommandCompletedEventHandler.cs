/*
 * Callback signature that receives a background command's result object and a success flag.
 */
using TORTARIX.Repository;
using TORTARIX.Resources;

namespace TORTARIX.Command
{
    public delegate void BackgroundWorkerCommandCompletedEventHandler(object result,bool isSuccess);
}
