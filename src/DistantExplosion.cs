/*
 * Makes a renderer flash and fade in an endless loop. It stays hidden for a random delay, then
 * shows and fades its material alpha to zero over a random decay time, then hides again.
 */
using UnityEngine;

public class DistantExplosion : MonoBehaviour
{
    public float mDecayMin;
    public float mDecayMax;
	
	public float mDelayMin;
	public float mDelayMax;
	
	public Renderer mRenderer;
	public Renderer mRenderer2;
	
	private Material mMaterial;
	private Material mMaterial2;
	
	private float mDelayTimer;
	
	private float mDecayTime;
	private float mDecayTimer;
	
	private Color mColor;
	
	
	private void Awake()
	{
		mMaterial = mRenderer.material;
	
		mColor = mRenderer.material.color;
		
		Enable();
	}
	
	private void Enable()
	{
		mDelayTimer = Random.Range( mDelayMin, mDelayMax );
		
		mRenderer.enabled = false;
	}
	
	private void Update()
	{
		if ( mDelayTimer > 0.0f )
		{
			mDelayTimer -= Time.deltaTime;
			
			if ( mDelayTimer <= 0.0f )
			{
				mDecayTime = Random.Range( mDecayMin, mDecayMax );
				mDecayTimer = mDecayTime;
				
				mRenderer.enabled = true;
			}
		}
		
		if ( mDecayTimer > 0.0f )
		{
			// Alpha falls from 1 toward 0 as the timer drains. For example, a 2 s decay with 0.5 s
			// left gives 0.25.
			mColor.a = mDecayTimer / mDecayTime;
			mMaterial.color = mColor;
			
			mDecayTimer -= Time.deltaTime;
			
			if ( mDecayTimer <= 0.0f )
			{
				mDelayTimer = Random.Range( mDelayMin, mDelayMax );
				mRenderer.enabled = false;
			}
		}		
	}
}
