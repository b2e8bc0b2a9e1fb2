/*
 * Fills a shop item's quantity label according to its id. The four cherry and four melon pack ids
 * read their amount from ProductIds.VALUES, and the rewarded-video id always shows 20 melons. Any
 * other id still gets the font and material but keeps its existing text.
 */
using UnityEngine;

public class FruitsBuyQuantity : MonoBehaviour
{
	public string id;
	
	public CCText fruitsQuantityText;
	
	private void Start()
	{
		fruitsQuantityText.Font = FontLocalizer.getFont();
		fruitsQuantityText.renderer.materials = new Material[] {FontLocalizer.getSmooth()};
		
		switch (id)
		{
			case "cherries1":
			case "cherries2":
			case "cherries3":
			case "cherries4":
				fruitsQuantityText.Text = Localizer.getString("buyFruits_cherries", 
					new string[] {ProductIds.VALUES[id].ToString()});
				break;
			case "melons1":
			case "melons2":
			case "melons3":
			case "melons4":
				fruitsQuantityText.Text = Localizer.getString("buyFruits_melons", 
					new string[] {ProductIds.VALUES[id].ToString()});
				break;
			
			//para a recompensa de Video
			case "melonsRewardedVideo":
				fruitsQuantityText.Text = Localizer.getString("buyFruits_melons", 
					new string[] {"20"});
				break;
		}
	}
}
