/*
 * Wraps an instantiated visitor prefab and shows an NPC texture, loaded from Resources by icon
 * name, in its icon image.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 顾客形象UI
/// </summary>
public class VisitorImageUI : BaseUI {
	public RawImage img_icon;
	
	public VisitorImageUI(GameObject _assets) : base(_assets)
	{
		
	}
	
	public static VisitorImageUI GetNewEntity(){
		GameObject node = GameObject.Instantiate(Resources.Load<GameObject>("UI/VisitorImageUI"));
		return new VisitorImageUI(node);
	}
	
	protected override void InitUI ()
	{
		base.InitUI ();
		img_icon = GetComponentByChild<RectTransform> ("img_icon").GetComponentByChild<RawImage> ("img");
	}

	public void SetImage(string icon){
		img_icon.texture = Resources.Load<Texture>("Image/Npc/"+icon);
		img_icon.gameObject.SetActive(true);
		// SetNativeSize resizes the image to the loaded texture, so each NPC keeps its own pixel
		// size.
		img_icon.SetNativeSize();
	}
}
