namespace Valtelor
{
    /// <summary>
    /// Loading dialog settings carried by an APIRequest (ExternalData) and read by DialogManager.ShowLoading(APIRequest).
    /// </summary>
    public class APILoadingData
    {
        public APILoadingData(bool showOverlay, bool showIndicator, bool titlebarEnabled, string loadingMessage)
        {
            ShowOverlay = showOverlay;
            ShowIndicator = showIndicator;
            TitlebarEnabled = titlebarEnabled;
            LoadingMessage = loadingMessage;
        }

        public bool ShowOverlay { get; set; }

        public bool ShowIndicator { get; set; }

        public bool TitlebarEnabled { get; set; }

        public string LoadingMessage { get; set; }
    }
}
