// Stand-in for HyphenationJpn: writes a string into the Text beside it, breaking the lines to the
// Text's width (a full-width character per font size) without starting a line with closing
// punctuation or small kana.
using System.Text;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class HyphenationJpn : MonoBehaviour
{
    private const string NoLineStart = "、。，．,.・：；？！?!ー…‥」』）)］]｝}〉》】〕ぁぃぅぇぉっゃゅょゎァィゥェォッャュョヮヵヶ々";

    public void GetText(string str)
    {
        Text text = GetComponent<Text>();
        float width = text.rectTransform.rect.width;
        int perLine = text.fontSize > 0 ? (int)(width / text.fontSize) : 0;
        text.text = perLine > 0 ? Hyphenate(str ?? string.Empty, perLine) : str;
    }

    private static string Hyphenate(string str, int perLine)
    {
        StringBuilder sb = new StringBuilder();
        int column = 0;
        foreach (char c in str)
        {
            if (c == '\n')
            {
                column = 0;
            }
            else if (column >= perLine && NoLineStart.IndexOf(c) < 0)
            {
                sb.Append('\n');
                column = 0;
            }
            if (c != '\n')
            {
                column++;
            }
            sb.Append(c);
        }
        return sb.ToString();
    }
}
