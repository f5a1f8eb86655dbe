// Stand-in for Unity's UnityEngine.Canvas: the root of a UI tree (nothing is drawn).
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}
