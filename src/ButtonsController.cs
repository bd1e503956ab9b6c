using UnityEngine;

/**
 * Button to call a target method on click
 */
public class Button : MonoBehaviour {
	/**
	 * Target game object to call the method
	 */
	public GameObject target;
	/**
	 * Name of the target method to call
	 */
	public string targetFunction;
	/**
	 * Customizable tag to help on identificate the transform object
	 */
	public string customTag;
}

/**
 * ButtonsController Component 
 * Turns the gameobjects with box collider attribute into virtualbutton
 */
public class ButtonsController : MonoBehaviour {
	/**
	 * reference to current frame camera
	 */
	public Camera currentCamera;
	/**
	 * conjutin to all buttons on scene
	 */
	public Button[] listOfButtons;
	/**
	 * Checks the buttons only into a specific layern, defines it
	 */
	public LayerMask buttonsLayer;
	/**
	 * Send sender object (a button component) to the target function as first parameter
	 */
	public bool withSender;
	
	private Ray ray;
	private RaycastHit raycastHit;

	// Use this for initialization
	void Start () {
	}
	
	//------------------------------------------ Controll
	
	/**
	 * Process the touch , mouse click or what ever is the button pressed
	 * @param point
	 * 				Vector2
	 * 				coordinatates on screen of the pointer event
	 */
	public bool processTouch(Vector2 point){
		this.ray = this.currentCamera.ScreenPointToRay (point);
		
		// Only colliders in buttonsLayer within 100 units count as buttons.
		if (Physics.Raycast (this.ray.origin , this.ray.direction, out this.raycastHit, 100.0f, buttonsLayer.value)) {
			foreach(Button btn in this.listOfButtons){
				// The hit collider must belong to a registered button; a hit on any other object
				// in the layer does nothing.
				if(btn.transform == this.raycastHit.transform){
					if(!withSender){
						// Name is trimmed so stray spaces in the inspector do not break
						// SendMessage.
						btn.target.SendMessage(btn.targetFunction.Trim());
					}else{
						btn.target.SendMessage(btn.targetFunction.Trim(), btn);
					}					
					// Returns true so the caller can stop after one button.
					return true;
				}
			}
		}
		return false;
	}
	/**
	 * Touch monitor manager
	 * Mobile version that supports multitouch and use the finger point touch
	 */
	private void touchMonitorMobile(){
		foreach(Touch touchInfo in Input.touches){
			if(  touchInfo.phase == TouchPhase.Began 
			  && processTouch(touchInfo.position)){
				// Only the first newly begun touch that lands on a button is handled in a frame.
				break;
			}			
		}		
		return;
	}
	/**
	 * Touch monitor manager
	 * Default version that not support multitouch and use the mouse position
	 */
	private void touchMonitorDefault(){
		if(Input.GetMouseButtonDown (0)){
			processTouch(Input.mousePosition);
		}
	}
	
	// Update is called once per frame	
	void Update () {
		// The Windows editor also takes the touch path, so mouse clicks there do not reach
		// touchMonitorDefault.
		if(Application.platform == RuntimePlatform.Android
		|| Application.platform == RuntimePlatform.IPhonePlayer
		|| Application.platform == RuntimePlatform.WindowsEditor){
			this.touchMonitorMobile();
		}else{
			this.touchMonitorDefault();		
		}
	}
}
