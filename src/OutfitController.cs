using UnityEngine;

//Replaces the current sprite with the frame of the same number from the worn outfit's sprite sheet.
public class OutfitController : MonoBehaviour {

	public string spriteTestName;
	
	private bool needsChange = false;
	private SpriteRenderer sRenderer;
	private Sprite[] subSprites;

	// Use this for initialization
	void Start () {
	
		
		if(!OutfitManager.AmIWearing(Outfits.Normal)){
			
			sRenderer = GetComponent<SpriteRenderer>();
			
			LoadSprites();
			
			needsChange = true;
		}
		else {
			// With the Normal outfit nothing is swapped, so LateUpdate is switched off.
			enabled = false;
		}
	}
	
	private void LoadSprites(){
				
		ImageLoader loader = new ImageLoader();
				
		TextAsset text_loaded = Resources.Load("Outfits/" + OutfitManager.OutfitCurrentlyWorn.ToString()) as TextAsset;
				
		// Sheets are cut into 80x80 frames.
		subSprites = loader.AnimationFramesFromTextAsset(text_loaded, new Vector2(80.0f, 80.0f));
	}
	
	/// <summary>
	/// Running after the animator has set this frame's sprite lets the swap override it every
	/// frame.
	/// </summary>
	void LateUpdate(){ //Run after Mobs do everything they do
		
		if(needsChange){
		
			// The text after the last underscore is the frame index, e.g. "run_12" gives 12. It
			// must be numeric and within the loaded sheet.
			string numPart = sRenderer.sprite.name.Substring(sRenderer.sprite.name.LastIndexOf("_") + 1);
			
			Sprite sutSprite = subSprites[int.Parse(numPart)];
			
			if(sutSprite){
				sRenderer.sprite = sutSprite;
			}
		}
	}
	
	public void TestSprites(){
		
		needsChange = true;
			
			ImageLoader loader = new ImageLoader();
			
			TextAsset text_loaded = Resources.Load("Outfits/" + spriteTestName) as TextAsset;
			
			subSprites = loader.AnimationFramesFromTextAsset(text_loaded, new Vector2(80.0f, 80.0f));
	}
}
