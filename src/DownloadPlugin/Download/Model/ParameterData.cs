namespace Game.DownloadPlugin.Download.Model
{
    /// <summary>
    /// where the resource server keeps the version file and the asset bundles
    /// </summary>
    public class ParameterData
    {
        public string ipAddress;

        public string versionFilePath;

        public string assetbundleFilePath;
    }
}
