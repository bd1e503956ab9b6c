/*
 * Shrinks the blue bar on Y in proportion to life, measured from the scale it had at Start, and
 * pins its world rotation every frame.
 */
using UnityEngine;

//Life bar
public class Lifebar : MonoBehaviour {
	public Transform lifebarBlue;
	private float initialYScale;
	
	void Start(){
		initialYScale = lifebarBlue.transform.localScale.y;	
	}
	
	public void update(float currentLife, float maxLife){
		// For example, 60 life of 100 with a starting scale of 2 gives 1.2.
		float lifeYScale = initialYScale * currentLife / maxLife;		
		lifebarBlue.transform.localScale = new Vector3(lifebarBlue.transform.localScale.x,
														lifeYScale,
														lifebarBlue.transform.localScale.z);		
	}
		
	void Update(){
		transform.rotation = Quaternion.Euler(90f,90f, 0);
	}
}
