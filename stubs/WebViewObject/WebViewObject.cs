// Stand-in for unity-webview's WebViewObject: keeps the URL, margins and visibility and draws no page.
// A message from the page (CallFromJS) goes to the callback given to Init: each link of the loaded page to
// "unity:MESSAGE" becomes a tappable part, named after the link's text, that sends MESSAGE.
using System.Net;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class WebViewObject : MonoBehaviour
{
    public delegate void Callback(string msg);

    private Callback onJS;

    private WWW page;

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
        page = new WWW(url);
    }

    private void Update()
    {
        if (page == null || !page.isDone)
        {
            return;
        }
        if (string.IsNullOrEmpty(page.error))
        {
            foreach (Match link in Regex.Matches(page.text, "<a href=\"unity:([^\"]*)\">([^<]*)</a>"))
            {
                string message = WebUtility.HtmlDecode(link.Groups[1].Value);
                GameObject part = new GameObject(WebUtility.HtmlDecode(link.Groups[2].Value));
                part.transform.SetParent(transform, false);
                part.AddComponent<Text>().text = part.name;
                part.AddComponent<Button>().onClick.AddListener(() => CallFromJS(message));
            }
        }
        page = null;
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
