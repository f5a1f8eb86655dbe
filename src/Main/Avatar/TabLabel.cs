/*
 * Recolours every Shadow effect cached in Awake, including Outline, which derives from Shadow. It
 * uses one of two fixed colours depending on whether the tab is selected.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Avatar
{
	public class TabLabel : MonoBehaviour {

	    private Shadow[] shadow;
		// Use this for initialization
	    void Awake()
	    {
	        shadow=GetComponents<Shadow>();
	    }

	    public void SetColor(bool isChange)
	    {
	        if (isChange)
	        {
	            ChangeColor(new Color32(15, 27, 117, 255));
	        }
	        else
	        {
	            ChangeColor(new Color32(92, 15, 117, 255));
	        }
	    }

	    private void ChangeColor(Color color)
	    {
	        if (shadow != null)
	        {
	            foreach (Shadow item in shadow)
	            {
	                item.effectColor = color;
	            }
	        }
	    }
	}
}
