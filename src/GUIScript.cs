using UnityEngine;

/// <summary>
/// Fades a GUITexture's alpha to 0.5 while Afficher is set, and back to 0 otherwise.
/// </summary>
public class GUIScript : MonoBehaviour 
{

	
	public 	float dureeFade=2;
	
	public bool Afficher;
	private float velocityGUI;
	
	
	private GUITexture GuiT;
	
	void Start () 
	{
		GuiT= GetComponent<GUITexture>();	
	}
	
	void Update () 
	{
		// 0.5 is the ceiling. Once it is reached the alpha holds there while Afficher is set.
		if(Afficher && GuiT.color.a<0.5f)
		{
			Color ActuelColor = GuiT.color;
			// Both fades share one velocity, so a reversal carries the current speed into the
			// other direction.
			ActuelColor.a = Mathf.SmoothDamp(ActuelColor.a, 0.5f, ref velocityGUI, dureeFade);
			GuiT.color = ActuelColor;
		}
		else if(!Afficher)
		{
			if(GuiT.color.a>0f)
			{
				Color ActuelColor = GuiT.color;
				ActuelColor.a = Mathf.SmoothDamp(ActuelColor.a, 0, ref velocityGUI, dureeFade);
				GuiT.color = ActuelColor;
			}
		}
	}
}
