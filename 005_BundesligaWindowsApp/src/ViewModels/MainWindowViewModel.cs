/*
 * Holds the main window's title and loading-spinner state, and keeps the spinner in step with
 * LoadingSpinnerArgs events published through Prism's event aggregator. Each event sets both the
 * spinner's visibility and its z-index from the single ShowLoadingSpinner flag.
 */
using Bundesliga.Windows.Shared.EventArguments;
using Bundesliga.Wpf.Infrastructure;
using Prism.Events;
using Prism.Mvvm;

namespace Bundesliga.Windows.App.ViewModels
{
    public class MainWindowViewModel : BindableBase
    {
        private string _title = "Bundesliga.App";
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        /// <summary>
        /// Starts as true, so the spinner shows until the first event hides it.
        /// </summary>
        private bool _isLoadingSpinnerVisible = true;
        public bool IsLoadingSpinnerVisible
        {
            get => _isLoadingSpinnerVisible;
            set => SetProperty(ref _isLoadingSpinnerVisible, value);
        }

        private int _loadingSpinnerZIndex = 0;
        public int LoadingSpinnerZIndex
        {
            get => _loadingSpinnerZIndex;
            set => SetProperty(ref _loadingSpinnerZIndex, value);
        }

        private readonly IEventAggregator _eventAggregator;

        public MainWindowViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            // Prism runs this handler on the publisher's thread by default, so the property
            // updates go through DispatcherHelper rather than being set directly.
            _eventAggregator.GetEvent<PubSubEvent<LoadingSpinnerArgs>>().Subscribe(args =>
            {
                DispatcherHelper.InvokeOrExecuteAction(() =>
                {
                    LoadingSpinnerZIndex = args.ShowLoadingSpinner ? 1 : 0;
                    IsLoadingSpinnerVisible = args.ShowLoadingSpinner;
                });
            });
        }
    }
}
