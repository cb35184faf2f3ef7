// Stand-in for the NuGet package FFImageLoading.Maui (namespaces FFImageLoading.Maui and
// FFImageLoading.Maui.CachedImageEvents): CachedImage is a MAUI Image that, when its Source is a URL,
// downloads it through ImageService and raises Error when that fails and Finish when the load is
// over (for other sources Finish comes at once). Placeholders, DownsampleToViewSize and
// Transformations are kept as set; nothing here draws pixels, so none of them changes the image.
using FFImageLoading.Transformations;
using Microsoft.Maui.Controls;

namespace FFImageLoading.Maui
{
    public class CachedImage : Image
    {
        public static readonly BindableProperty LoadingPlaceholderProperty = BindableProperty.Create(
            nameof(LoadingPlaceholder), typeof(ImageSource), typeof(CachedImage));

        public static readonly BindableProperty ErrorPlaceholderProperty = BindableProperty.Create(
            nameof(ErrorPlaceholder), typeof(ImageSource), typeof(CachedImage));

        private int _loadNumber;

        public ImageSource LoadingPlaceholder
        {
            get => (ImageSource)GetValue(LoadingPlaceholderProperty);
            set => SetValue(LoadingPlaceholderProperty, value);
        }

        public ImageSource ErrorPlaceholder
        {
            get => (ImageSource)GetValue(ErrorPlaceholderProperty);
            set => SetValue(ErrorPlaceholderProperty, value);
        }

        public bool DownsampleToViewSize { get; set; }

        /// <summary>Same as DownsampleToViewSize: 005's MapImageControl.xaml sets the flag under this name.</summary>
        public bool DownsampleToViewSizeProperty
        {
            get => DownsampleToViewSize;
            set => DownsampleToViewSize = value;
        }

        public IList<ITransformation> Transformations { get; } = new List<ITransformation>();

        public event EventHandler<CachedImageEvents.ErrorEventArgs> Error;

        public event EventHandler<CachedImageEvents.FinishEventArgs> Finish;

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == SourceProperty.PropertyName)
                _ = LoadAsync(Source, ++_loadNumber);
        }

        private async Task LoadAsync(ImageSource source, int loadNumber)
        {
            if (source == null)
                return;
            Exception failure = null;
            if (source is UriImageSource uriSource && uriSource.Uri != null)
            {
                try
                {
                    await ImageService.DownloadAsync(uriSource.Uri.AbsoluteUri);
                }
                catch (Exception e)
                {
                    failure = e;
                }
            }
            // A newer Source started its own load; this one's outcome no longer matters.
            if (loadNumber != _loadNumber)
                return;
            RunOnDispatcher(() =>
            {
                if (failure != null)
                    Error?.Invoke(this, new CachedImageEvents.ErrorEventArgs());
                Finish?.Invoke(this, new CachedImageEvents.FinishEventArgs());
            });
        }

        /// <summary>Runs the action on the UI thread, at once when already on it.</summary>
        private static void RunOnDispatcher(Action action) => Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(action);
    }
}

namespace FFImageLoading.Maui.CachedImageEvents
{
    public class ErrorEventArgs : EventArgs
    {
    }

    public class FinishEventArgs : EventArgs
    {
    }
}
