/*
 * Lazily creates one SDKTool instance; AdjustManager's Init runs only when that instance is first
 * made.
 */
namespace Game.Manager
{
    public class SDKTool
    {
        private static SDKTool instance;

        public static SDKTool Instance()
        {
            if (instance == null)
            {
                instance = new SDKTool();
                AdjustManager.Instance().Init();
            }
            return instance;
        }
    }
}
