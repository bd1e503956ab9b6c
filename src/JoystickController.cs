using UnityEngine;

/*
 * JoystickController
 * initialize the touch controller according current screen scale
 * this scale is based on height
 * so follow on, we need to proportionaly monitor the amplitude of the controller
 * 
 * @requires iTween
 */

public class JoystickController : MonoBehaviour {

	static float SCREEN_REFERENCE_HEIGHT = 320;
	static float SCREEN_REFERENCE = 1.5f;
	public PlayerController playerController;
	/**
	 * Joypad area texture guy
	 */
	public GUITexture joypadArea;
	/**
	 * Joypad directional handler texture guy
	 */
	public GUITexture joypadDirectional;
	/**
	 * reference the unique instance of the joypad fire button
	 */
	private GUITexture joypadFireButton;
	/**
	 * Vector 2 coordinates of the touch start point
	 */
	private Vector2 startTouch;
	/**
	 * Factor to proportionally scale
	 */
	private float factorScale;
	/**
	 * Vector 3 indicating the move direction
	 */
	private Vector3 moveDirection = Vector3.zero;
	/**
	 * Cached touch input
	 */
	private Vector3 inputTouch = Vector3.zero;
	/**
	 * Active area of the screen, this is general active area intend to be used to small adjust on the forced movement
	 */
	private Rect joypadActiveArea;
	private Rect joypadDirectionalPivot;
	
	private int joypadTouchID;
	private Vector2 lastMousePosition			= Vector2.zero; 
	private float factorScaleByResolution		= 0;		
	
	void Awake(){
		float width			= Screen.width;
		float height		= Screen.height;
		float ratio			= width / height;
		// Aspect ratio relative to a 1.5 reference; a 480x320 screen gives 1.0, a 1024x768 screen
		// gives about 0.89. It scales the knob's travel limits in onMoveTouch.
		factorScaleByResolution		= ratio / SCREEN_REFERENCE;
		// Height relative to 320 pixels; a 640-pixel-high screen gives 2.0, so every inset below
		// is doubled.
		factorScale 		= Screen.height / SCREEN_REFERENCE_HEIGHT;		
		// The area's designed height sets both sides, so the pad stays square whatever its
		// designed width.
		float widthControl = joypadArea.pixelInset.height * factorScale;
		
		joypadArea.pixelInset 		= new Rect (  10 * factorScale, joypadArea.pixelInset.y * factorScale	,	 widthControl		, widthControl);
		// The knob is half the pad's size and centred in it: offset = (side - side/2) / 2, i.e. a
		// quarter of the side.
		joypadDirectional.pixelInset= new Rect(	joypadArea.pixelInset.x + ((joypadArea.pixelInset.width - (widthControl * 0.5f)) / 2)
												,joypadArea.pixelInset.y + ((joypadArea.pixelInset.height - (widthControl * 0.5f)) / 2)
												,widthControl * 0.5f ,widthControl * 0.5f);
		joypadDirectionalPivot      = joypadDirectional.pixelInset;
		joypadActiveArea.width 		= joypadArea.pixelInset.width;
		joypadActiveArea.height 	= joypadArea.pixelInset.height;
		joypadActiveArea.x	 		= joypadArea.pixelInset.x;
		joypadActiveArea.y	 		= joypadArea.pixelInset.y;
	}
	
	//------------------------------------------ Private tools
	
	/**
	 * On fixed update
	 * Dispatch the input to click order on player
	 */
	void FixedUpdate ()
	{
		playerController.onUpdateJoystick(inputTouch);
	}
	
	//------------------------------------------ Controllers
	
	public void onStartTouch(Vector2 position, int touchID){				
		if (joypadArea.pixelInset.Contains(position)){
			joypadTouchID = touchID;
					
			// A second press inside the pad while a start point is held clears it, and moves are
			// ignored until the next press.
			if(startTouch == Vector2.zero){
				startTouch 	= position;			
			}else{
				startTouch	= Vector2.zero;
			}
		}
	}
	
	public void onMoveTouch(Vector2 position, int touchID){		
		if(joypadTouchID == touchID 
		&& position != lastMousePosition 
		&& startTouch != Vector2.zero
		){			
			lastMousePosition 	= position;
			float y 			= startTouch.y;
			float x				= startTouch.x;
			float moveY 		= position.y;
			float moveX 		= position.x;
			
			// Axes are swapped on purpose: vertical drag feeds x and horizontal drag feeds y
			// (inverted), matching what PlayerController.onUpdateJoystick reads.
			inputTouch = new Vector3( moveY - y , x - moveX , 0);	
			// Drag is divided by 500 * factorScale so the knob moves the same share of the pad at
			// any screen height.
			joypadDirectional.transform.localPosition 
			=	new Vector3 ( 
							- (inputTouch.y / (500 * factorScale))
							, (inputTouch.x / (500 * factorScale))
							, joypadDirectional.transform.localPosition.z
						);			
			
			// Clamp the knob to ±0.06 vertically and ±0.045 horizontally (times the aspect
			// factor); only the drawn knob is clamped, inputTouch keeps the full drag.
			if(joypadDirectional.transform.localPosition.y < -0.06 * factorScaleByResolution){
				joypadDirectional.transform.localPosition 
				=	new Vector3 ( joypadDirectional.transform.localPosition.x
								, -0.06f * factorScaleByResolution
								, joypadDirectional.transform.localPosition.z);
			}else if(joypadDirectional.transform.localPosition.y > 0.06 *factorScaleByResolution){
				joypadDirectional.transform.localPosition 
				=	new Vector3 ( joypadDirectional.transform.localPosition.x
								, 0.06f * factorScaleByResolution
								, joypadDirectional.transform.localPosition.z);
			}
			if(joypadDirectional.transform.localPosition.x < -0.045 * factorScaleByResolution){
				joypadDirectional.transform.localPosition 
				=	new Vector3 ( -0.045f * factorScaleByResolution
								, joypadDirectional.transform.localPosition.y
								, joypadDirectional.transform.localPosition.z);
			}else if(joypadDirectional.transform.localPosition.x > 0.045 *factorScaleByResolution){
				joypadDirectional.transform.localPosition 
				=	new Vector3 ( 0.045f * factorScaleByResolution
								, joypadDirectional.transform.localPosition.y
								, joypadDirectional.transform.localPosition.z);
			}
		}			
	}
	
	public void onReleaseTouch(Vector2 position, int touchID){								
		if(joypadTouchID == touchID)
		{	
			// -2 matches no real finger id or the mouse id 0, so stale moves and releases are
			// ignored until a new press in the pad.
			joypadTouchID	= -2;
			startTouch 		= Vector2.zero;
			inputTouch 		= Vector3.zero;
			lastMousePosition = Vector2.zero;
			// Knob eases back to the pad centre in local space over 0.05 s.
			iTween.MoveTo(joypadDirectional.transform.gameObject, iTween.Hash("x", 0, "y",  0, "time",0.05f, "islocal",true));
		}
	}
	
	
	/// <summary>
	/// Same reset as a release but for any finger; called when no touches remain.
	/// </summary>
	public void fullRelease(){
		joypadTouchID	= -2;
		startTouch 		= Vector2.zero;
		inputTouch 		= Vector3.zero;
		lastMousePosition = Vector2.zero;		
		iTween.MoveTo(joypadDirectional.transform.gameObject, iTween.Hash("x", 0, "y",  0, "time",0.05f, "islocal",true));
	}
}
