namespace Bundesliga.Windows.Shared.EventArguments
{
    /// <summary>
    /// Published as PubSubEvent&lt;LoadingSpinnerArgs&gt; to show or hide the shell's loading spinner.
    /// </summary>
    public class LoadingSpinnerArgs
    {
        public bool ShowLoadingSpinner { get; set; }
    }
}
