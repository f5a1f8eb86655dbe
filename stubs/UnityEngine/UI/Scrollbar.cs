// Stand-in for Unity's UnityEngine.UI.Scrollbar.
namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
    }
}
