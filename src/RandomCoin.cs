/*
 * On start, picks one of three coin sprites with equal chance and sets it only when the sprite
 * isn't already showing it.
 */
using UnityEngine;

public class RandomCoin : MonoBehaviour {

	[SerializeField]
	tk2dSprite sprite;

	// Use this for initialization
	void Start () {
		// Integer Random.Range excludes the upper bound, so the value is 0, 1 or 2.
		int random = Random.Range(0,3);

		switch(random) {
			case 0:
				if(sprite.CurrentSprite.name != "coinGold") {
					sprite.SetSprite("coinGold");
				}
				break;
			case 1:
				if(sprite.CurrentSprite.name != "coinSilver") {
					sprite.SetSprite("coinSilver");
				}
				break;
			case 2:
				if(sprite.CurrentSprite.name != "coinBronze") {
					sprite.SetSprite("coinBronze");
				}
				break;
		}
	}
}
