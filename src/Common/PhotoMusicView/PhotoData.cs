namespace Game.Common.PhotoMusicView
{
    /// <summary>
    /// one picture of a photo view and the lines shown with it
    /// </summary>
    public class PhotoData
    {
        public string image_resource_name;
        public string lines;

        public PhotoData()
        {
        }

        public PhotoData(string image_resource_name, string lines)
        {
            this.image_resource_name = image_resource_name;
            this.lines = lines;
        }
    }
}
