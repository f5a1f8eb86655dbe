using Game.DownloadPlugin.Common;
using UnityEngine;

 
namespace Game.DownloadPlugin.Download
{
    public class ProjectSystemInfo
    {
        public static readonly string LocalPath = "file://" + Application.persistentDataPath + "/Resources/Data/";
        public static readonly string LocalPathWrite = Application.persistentDataPath + "/Resources/Data/";
        //获取本地数据路径
        public static string GetDataPath(string fileName)
        {
            return LocalPath + fileName;
        }
    }
}
