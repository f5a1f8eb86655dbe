// Stand-in for unity-webview's WebViewObject: keeps the URL, margins and visibility and shows nothing.
// A message from the page (CallFromJS) goes to the callback given to Init.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public delegate void Callback(string msg);

    private Callback onJS;

    public string Url { get; private set; }

    public bool Transparent { get; private set; }

    public bool Visibility { get; private set; }

    public int MarginLeft { get; private set; }

    public int MarginTop { get; private set; }

    public int MarginRight { get; private set; }

    public int MarginBottom { get; private set; }

    public void Init(Callback cb = null, bool transparent = false)
    {
        onJS = cb;
        Transparent = transparent;
    }

    public void LoadURL(string url)
    {
        Url = url;
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
        MarginLeft = left;
        MarginTop = top;
        MarginRight = right;
        MarginBottom = bottom;
    }

    public void SetVisibility(bool v)
    {
        Visibility = v;
    }

    public bool GetVisibility()
    {
        return Visibility;
    }

    public void CallFromJS(string message)
    {
        if (onJS != null)
        {
            onJS(message);
        }
    }
}
