namespace SelveRen.App.Models.Service
{
    /// <summary>
    /// The app settings the member API hands out.
    /// </summary>
    public class MobileConfigResponse
    {
        public MobileConfigDto MobileConfig { get; set; }
    }

    /// <summary>
    /// The newest released version of the app.
    /// </summary>
    public class MobileConfigDto
    {
        public string LatestClientVersion { get; set; }
    }
}
