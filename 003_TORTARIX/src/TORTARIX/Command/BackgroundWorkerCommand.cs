using System.ComponentModel;

namespace TORTARIX.Command
{
    /// <summary>
    /// Runs <see cref="DoWork"/> on a background thread, then <see cref="Completed"/> where it was started.
    /// </summary>
    public class BackgroundWorkerCommand
    {
        #region Properties

        /// <summary>
        /// Gets or sets the work to run in the background.
        /// </summary>
        public BackgroundWorkerCommandDoWorkEventHandler DoWork { get; set; }

        /// <summary>
        /// Gets or sets what runs when the work has ended; it is told whether the work succeeded.
        /// </summary>
        public BackgroundWorkerCommandCompletedEventHandler Completed { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Starts the work with the given argument.
        /// </summary>
        /// <param name="parameter">The argument handed to <see cref="DoWork"/>.</param>
        public void Execute(object parameter)
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (sender, e) =>
            {
                if (DoWork != null)
                {
                    DoWork(e.Argument);
                }
                e.Result = e.Argument;
            };
            worker.RunWorkerCompleted += (sender, e) =>
            {
                if (Completed != null)
                {
                    Completed(e.Error == null ? e.Result : e.Error, e.Error == null);
                }
            };
            worker.RunWorkerAsync(parameter);
        }

        #endregion
    }
}
