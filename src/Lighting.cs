/*
 * Lighting
 * Add a random lighting effect withi an interval of time
 */
using UnityEngine;

/// <summary>
/// Flicker is made by shifting the first material's texture offset at random intervals while
/// enabled.
/// </summary>
public class Lighting : MonoBehaviour {
	
	public float mfMinInterval;
	public float mfMaxInterval;
	private float mfTimer ;
	public float interval = 1.0F;
	public float initialDuration = 0.5F;
	public float dumpTime = 1.0F;
	public float finalDuration = 0.5F;
	private bool lightingEnabled = false;
	public Vector2 mvOffset = new Vector2(0.125f,0.0f);
	
	/**
	 * Starts lighting
	 */
	public void start () {
		lightingEnabled = true;
	}
	/**
	 * Stops lighting
	 */
	public void stop () {
		lightingEnabled = false;
		this.renderer.materials[0].mainTextureOffset = Vector2.zero;
	}
	// Update is called once per frame
	void Update () {		
		if(lightingEnabled){
			mfTimer -= Time.deltaTime;
			if(mfTimer <= 0.0)
			{
				// Next flicker comes after a random wait between mfMinInterval and mfMaxInterval.
				mfTimer = Random.Range(mfMinInterval,mfMaxInterval);
				this.renderer.materials[0].mainTextureOffset += mvOffset;
			}
		}
	}
}
