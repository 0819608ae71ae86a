/*
 * Colors a row of sprites to show a level number by its tens and ones digits.
 */
using UnityEngine;

public class UISpriteNumber: MonoBehaviour 
{
	public UISprite[] spriteList;
	public Color[] levelColorList;

	public void SetNumber(int num)
	{
		// For 23, sprites 0 to 2 get color 3 and the rest get color 2.
		int index = (num / 10) + 1;
		int limit = (num % 10);
		
		if (index >= spriteList.Length) {
			index = spriteList.Length - 1;
		}

		for (int i=0;i<spriteList.Length;i++)
		{
			if (i < limit)
				spriteList[i].color = levelColorList[index];
			else
				spriteList[i].color = levelColorList[index-1];
		}
	}
}
