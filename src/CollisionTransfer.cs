using UnityEngine;

[RequireComponent (typeof (BoxCollider2D))]
public class CollisionTransfer : MonoBehaviour {
	public BoxCollider2D cachedCollider;

	public GameGlobal.GameLayer targetLayer = GameGlobal.GameLayer.NONE;

	# region - delegates -  
	public event GameDelegate.Collider2DDelegate OnAnyColliderEnter;
	# endregion

	public bool checkCollision = true;

	public void Start () {
		if (this.cachedCollider == null) {
			this.cachedCollider = this.GetComponent<BoxCollider2D>( );
		}
	}

	void OnTriggerEnter2D (Collider2D coll) {
		// GameLayer.NONE turns layer filtering off. Any other value is compared with the
		// collider's layer index. Nothing is sent while checkCollision is false or no listener is
		// attached.
		if (this.checkCollision && this.OnAnyColliderEnter != null && (this.targetLayer == GameGlobal.GameLayer.NONE ||
			coll.gameObject.layer == ((int)this.targetLayer))) {
			this.OnAnyColliderEnter (coll);
		}
	}
}
