/*
 * Plays the feedback for one contact effect: on Start it reads the sibling InterActEffect, picks a
 * random clip whose volume follows impact speed, and bursts particles. Each Update then grows and
 * recolours an optional sphere until its lifespan runs out, and after that the object destroys
 * itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class InterActContactVisualizer : MonoBehaviour
{

    [Header("Growing Sphere")]
    public bool mSphereEnable = false;
    public float mSphereLifespan;
    public float mSphereSizeStart;
    public float mSphereSizeEnd;
    public Color mSphereColorStart;
    public Color mSphereColorEnd;
    public Transform mSphere;
    public MeshRenderer mSphereRenderer;

    [Header("Obsolete Crap")]
    public float mLifetime = 0.25f;

public	List<AudioClip> mSounds;
   public float mMinorVel;
    public AudioClip mMinorSound;
    public float mMajorVel;
    public AudioClip mMajorSound;
    public float mMaxVel;

	public float mRelativeVelocity = 0.0f;	// From effect
	public AudioSource mAudioSource;
	public Material mMaterial;
	public MeshRenderer mMeshRenderer;
	public ParticleSystem mParticleSystem;
	public int mNumParticles;
	

    float mSphereTimer = 0.0f;
    eV.InterActEffect mInterActEffect;

    // Use this for initialization
    void Start()
    {
        if (mSphereEnable == true)
        {
            // The timer counts down from the full lifespan, and Update maps it to a t that runs
            // from 0 to 1.
            mSphereTimer = mSphereLifespan;
            mSphereRenderer = mSphere.gameObject.GetComponent<MeshRenderer>();    
        }
		
        mInterActEffect = GetComponent<eV.InterActEffect>();
        if ( mInterActEffect.mEffectInfo != null )
        {
            mMaterial.color = mInterActEffect.mEffectInfo.mColor;
            mMaterial.color = new Color(1.0f, 0.0f, 0.0f);
            mMeshRenderer.material = mMaterial;
        }

		
	    float vel = mInterActEffect.mRelativeVelocity.magnitude;
        mAudioSource = GetComponent<AudioSource>();
	    // Impact speed is mapped linearly between mMinorVel and mMaxVel. With 5 and 25, a speed of
	    // 15 gives a volume of 0.5, and AudioSource clamps values outside 0 to 1.
	    float v = (vel-mMinorVel)/(mMaxVel-mMinorVel);
        if (vel > mMinorVel)
        {
            mAudioSource.clip = mSounds[Random.Range(0,mSounds.Count)];
		    mAudioSource.volume = v;
		    mAudioSource.Play();
		}
        mParticleSystem.Emit(mNumParticles);
    }

    void Update()
    {
        int timerCount = 0;
        if (mSphereEnable == true && mSphereTimer >= 0.0f)
        {
            mSphereTimer -= Time.deltaTime;
            // With a 2 second lifespan and 0.5 seconds left, t is 0.75, so size and colour are
            // three quarters of the way to their end values.
            float t = 1.0f - mSphereTimer / mSphereLifespan;
            float r = Mathf.Lerp(mSphereSizeStart, mSphereSizeEnd, t);
            mSphere.localScale = new Vector3(r, r, r);
            Color c = Color.Lerp(mSphereColorStart, mSphereColorEnd, t);
            mSphereRenderer.material.color = c;

            timerCount++;
        }

        // With the sphere disabled the count stays zero, so the object is destroyed on its first
        // Update.
        if (timerCount == 0)
        {
            Destroy (gameObject);
        }
    }
}
