using UnityEngine;

/*
 * JoystickTouchController
 * This object is the joystick listener for touch events, it is able
 * to identify touches in screen and send it to Joystick object to 
 * identify the correctly position
 */

public class JoystickTouchController : MonoBehaviour {
	/**
	 * active camera
	 */
	public Camera activeCamera;
	/**
	 * reference to joystickController object on scene
	 */
	public JoystickController joystickController;
	/**
	 * under current frame is the mouse button pressed
	 */
	private bool isMouseDown;
	/**
	 * on finger touch move
	 */
	private Transform activeTransform;
	/**
	 * last mouse position
	 */
	private Vector3 lastMousePosition = Vector3.zero;
	
	// Update is called once per frame
	//-------------------------------------------- Private tools	
	/**
	 * Main update
	 * Call the check input methods for each frame
	 */
	void Update () {		
		checkScreenTouch();
	}
	/**
	 * Checks the mouse inputs events 
	 */
	private void checkScreenTouch(){		
		// Touch devices go through finger ids; every other platform uses the mouse as finger 0.
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform== RuntimePlatform.Android){
			bool allIsFree = true;
			for(int i = 0; i < Input.touches.Length; i++)
			{
				allIsFree		= false;
				Touch touch 	= Input.touches[i];				
				if(touch.phase == TouchPhase.Began){					
					joystickController.onStartTouch(touch.position, touch.fingerId);
					
				}else if(touch.phase == TouchPhase.Moved){
					joystickController.onMoveTouch(touch.position, touch.fingerId);
					
				}else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled){
					joystickController.onReleaseTouch(touch.position, touch.fingerId);
					
				}
			}			
			
			// With no touches at all the joystick is reset, covering touches whose end phase was
			// never seen.
			if(allIsFree){
			    joystickController.fullRelease();	
			}			
		}else{
			
			if (Input.GetMouseButton(0)) {
				if(Input.GetMouseButtonDown(0)){
					isMouseDown = true;
					joystickController.onStartTouch(Input.mousePosition, 0);
				}else if(isMouseDown){	
					// Move events are sent only when the mouse has actually moved since the last
					// frame.
					if(lastMousePosition != Input.mousePosition){
						lastMousePosition = Input.mousePosition;
						joystickController.onMoveTouch(Input.mousePosition, 0);	
					}					
				}
			}else{
				if(isMouseDown){
					isMouseDown = false;
					joystickController.onReleaseTouch(Input.mousePosition, 0);
				}				
			}			
		}
	}
	
}
