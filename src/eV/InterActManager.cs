/*
 * Turns collisions reported by InterActMaterial components into pooled effect objects. A JSON
 * table loaded in Awake maps unordered pairs of material ids to an effect prefab, plus rules for
 * where to parent and place it. During a frame, AddInterAction queues at most mMaxPerFrame
 * distinct pairs. Update then spawns one effect per queued pair from the InteractPool pool, fills
 * in its contact data and clears the queue.
 */
using UnityEngine;
using System.Globalization;
using System.Threading;
using System.Collections.Generic;
using PathologicalGames;
public struct MathfEx
{
    /// <summary>
    /// Squares v but keeps its sign, so -3 gives -9 and 3 gives 9.
    /// </summary>
    public static float SquareSigned(float v)
    {
        if (v > 0)
        {
            return v * v;
        }
        else
        {
            return -(v * v);
        }
    }

}
namespace eV
{
    // Add this new singleton to the dev_common folder, then Attach to a camera
    
    
	public class InterActManager : MonoBehaviour {


        /// <summary>
        /// One queued contact: both materials, each object's position when the contact was
        /// reported, the contact point and the relative velocity.
        /// </summary>
        public class FrameInterAction
        {
            public InterActMaterial ia1;
            public Vector3 ia1Pos;

            public InterActMaterial ia2;
            public Vector3 ia2Pos;
            public Collision        clsn;
            public Vector3 contact;
            public Vector3 relativeVelocity;
        }

        // This is the only string that appears in the prefab object
        public string mInterActJsonFile;

        // This is used instead of mInterActJsonFile if it is non nul.
        public TextAsset mInterActJsonAsset;

		private InterActEffectInfo[] mInterActEffects;
        private List<FrameInterAction> frameInterActions = new List<FrameInterAction>();
        public bool mInterActionsEnabled = true;

        // If this is true, InterActionMaterials with the same layer do not interact.
        public bool mIgnoreSameLayers = true;

        /// <summary>
        /// Caps the contacts queued per frame. AddInterAction drops anything past the cap, and
        /// FullThisFrame lets callers skip their work early.
        /// </summary>
        public int mMaxPerFrame = 10;


		void Awake() {
			
			// Sets this thread's culture to invariant so that culture-sensitive number parsing and
			// formatting on it does not vary with the machine's locale.
			System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

			LoadFromResource(mInterActJsonFile);
			// When set and parsed, the text asset replaces the table loaded from Resources,
			// because LoadFromString allocates a new array.
			LoadFromTextAsset(mInterActJsonAsset);
            PreloadPrefabs();
        }


		// Use this for initialization
		void Start () {

            frameInterActions.Clear();

        }
		
		// Update is called once per frame
		void Update () {

            if ( mInterActionsEnabled == false )
            {
                return;
            }

            foreach ( FrameInterAction fia in frameInterActions )
            {
            
                // The lookup ignores pair order, so bullet-on-metal and metal-on-bullet find the
                // same entry.
                InterActEffectInfo iai = FindInterActionEffect( (int) fia.ia1.mMaterial, (int) fia.ia2.mMaterial);
                if ( iai != null && iai.mPrefab != null )
                {
                    Transform dollar = PoolManager.Pools["InteractPool"].Spawn(iai.mPrefab.gameObject);
                    
                    if ( dollar == null )
                    {
                        continue;
                    }
                    
                    eV.InterActEffect iae = dollar.GetComponent<eV.InterActEffect>();
                    if ( iae != null )
                    {
                        iae.transform.position = fia.contact;
                        iae.mEffectInfo = iai;
                        iae.mRelativeVelocity = fia.relativeVelocity;
                    }
					
					// AttachTo A parents the effect to whichever of the two objects carries the
					// entry's mMaterialA, B parents it to the one carrying mMaterialB, and NONE
					// parents it to this manager. Testing only ia1 is enough because the entry
					// matched the pair, so if ia1 is not that material, ia2 is.
					if ( iai.mAttachTo == InterActEffectInfo.AttachTo.A )
					{
						if ( (int) fia.ia1.mMaterial == iai.mMaterialA )
						{
                            iae.transform.SetParent(fia.ia1.transform);
						}
						else 
						{
                            iae.transform.SetParent(fia.ia2.transform);
						}
						
					}
					else if ( iai.mAttachTo == InterActEffectInfo.AttachTo.B )
					{
						if ( (int) fia.ia1.mMaterial == iai.mMaterialB )
						{
                            iae.transform.SetParent(fia.ia1.transform);

                        }
						else 
						{
                            iae.transform.SetParent(fia.ia2.transform);
						}
					}
					else
					{
						iae.transform.SetParent(this.transform);
					}
					
					
					// mClsnPos picks the spawn position the same way, using the position that
					// object had when the contact was queued; NONE keeps the contact point.
					if ( iai.mClsnPos == InterActEffectInfo.AttachTo.A )
					{
						if ( (int) fia.ia1.mMaterial == iai.mMaterialA )
						{
							iae.transform.position = fia.ia1Pos;
						}
						else 
						{
							iae.transform.position = fia.ia2Pos;
						}
					}
					else if ( iai.mClsnPos == InterActEffectInfo.AttachTo.B )
					{
						if ( (int) fia.ia1.mMaterial == iai.mMaterialB )
						{
							iae.transform.position = fia.ia1Pos;
						}
						else 
						{
							iae.transform.position = fia.ia2Pos;
						}
					}
					else
					{
						iae.transform.position = fia.contact;
					}
						

                }

            }

            // Cleared every frame, so contacts do not carry over. While interactions are disabled,
            // the early return leaves the list as it is, but AddInterAction adds nothing.
            frameInterActions.Clear();
		}
		
		public void EnableInterActions()
		{
			mInterActionsEnabled = true;
		}
		
		public void DisableInterActions()
		{
			mInterActionsEnabled = false;
		}
		
		public void AddInterAction(InterActMaterial ia1, Vector3 ia1Pos, InterActMaterial ia2, Vector3 ia2Pos, Vector3 contactPoint, Vector3 relativeVelocity)
		{
            // Contacts are rejected in this order: queue full, interactions disabled, same pair
            // already queued this frame, then both objects on one layer when mIgnoreSameLayers is
            // set.
            if ( frameInterActions.Count >= mMaxPerFrame )
            {
                return;
            }
			
            if ( mInterActionsEnabled == false )
            {
                return;
            }
            
            // Both objects in a contact can each report it from their own side; the unordered
            // check keeps a single entry.
            if ( FindFrameInterAction(ia1, ia2 ) == true )
            {
                return;
            }
            
            if ( mIgnoreSameLayers == true && (ia1.gameObject.layer == ia2.gameObject.layer ) )
            {
                return;
            }
            FrameInterAction fia = new FrameInterAction();
            fia.ia1 = ia1;
            fia.ia1Pos = ia1Pos;
            fia.ia2 = ia2;
            fia.ia2Pos = ia2Pos;
            fia.contact = contactPoint;
            fia.relativeVelocity= relativeVelocity;
            frameInterActions.Add(fia);
        }
        
        private bool FindFrameInterAction(InterActMaterial ia1, InterActMaterial ia2)
        {
            foreach (FrameInterAction fia in frameInterActions )
            {
                if ( (fia.ia1 == ia1 ) && (fia.ia2 == ia2 ) )
                {
                    return true;
                }
                if ( (fia.ia1 == ia2 ) && (fia.ia2 == ia1 ) )
                {
                    return true;
                }
            }
		    
            return false;
        }


		/// <summary>
		/// Returns the first table entry that matches the pair in either order, so earlier
		/// duplicates win. Returns null when either id is NULL or no entry matches.
		/// </summary>
		InterActEffectInfo FindInterActionEffect(int materialIdA, int materialIdB)
		{
            // If either is null, just return
            if ( materialIdA == (int) InterActMaterial.InterActId.NULL )
            {
                return null;
            }
            if (materialIdB == (int) InterActMaterial.InterActId.NULL )
            {
                return null;
            }
			foreach ( InterActEffectInfo iae in mInterActEffects )
			{
				if ( (iae.mMaterialA == materialIdA )  &&
					(iae.mMaterialB == materialIdB ) )
				{
					return iae;
				}
				if ( (iae.mMaterialA == materialIdB )  &&
					(iae.mMaterialB == materialIdA ) )
				{
					return iae;
				}

			}	
		    
			return null;
		}

		
		
		/// <summary>
		/// Resources.Load takes a path relative to a Resources folder. A missing asset, or one that
		/// is not text, returns false and leaves the table untouched.
		/// </summary>
		public bool LoadFromResource(string resourceName)
		{
			TextAsset txt = Resources.Load(resourceName) as TextAsset;
			if ( txt != null )
			{
				return LoadFromString(txt.text);
			}
			return false;
		}

		public bool LoadFromTextAsset(TextAsset ta )
		{
			if ( ta == null )
			{
				return false;
			}
			return LoadFromString(ta.text);
		}

		public bool LoadFromString(string jsonString)
		{
			LitJson.JsonData gearData;
			
			Debug.Log("LoadFromString: " + jsonString + "\n");
			gearData = LitJson.JsonMapper.ToObject(jsonString);
			if ( gearData == null )
			{
				return false;
			}
			int count = gearData.Count;
			// An empty array returns false before any allocation, so any earlier table is kept.
			if ( count <= 0 )
			{
				return false;
			}
			
			mInterActEffects = new InterActEffectInfo[gearData.Count];
			
			for (int i = 0; i < gearData.Count; i++ )
			{
                int itemp = 0;
                mInterActEffects[i] = new InterActEffectInfo();
                gearData[i].Read("materiala", ref mInterActEffects[i].mMaterialA);
                gearData[i].Read("materialaname", ref mInterActEffects[i].mMaterialAName);
                gearData[i].Read("materialb", ref mInterActEffects[i].mMaterialB);
                gearData[i].Read("materialbname", ref mInterActEffects[i].mMaterialBName);
                gearData[i].Read("prefabname", ref mInterActEffects[i].mPrefabName);
                gearData[i].Read("color", ref mInterActEffects[i].mColor);
                gearData[i].Read("attachto", ref itemp );
                // attachto and clsnpos are integers cast to AttachTo: 0 is NONE, 1 is A and 2 is
                // B.
                mInterActEffects[i].mAttachTo = (InterActEffectInfo.AttachTo)itemp;
                gearData[i].Read("clsnpos", ref itemp );
                mInterActEffects[i].mClsnPos = (InterActEffectInfo.AttachTo)itemp;
			}
			
			return true;
		}
		
		public void PreloadPrefabs()
		{
			foreach (InterActEffectInfo iae in mInterActEffects )
			{
				// Resolves each prefab name once up front. A name that does not load leaves
				// mPrefab null, and Update skips that pair.
				iae.mPrefab = Resources.Load<eV.InterActEffect> (iae.mPrefabName);
			}
		}

        public bool FullThisFrame()
        {
            if ( frameInterActions.Count >= mMaxPerFrame )
            {
                return true;
            }
            else
            {
                return false;
            }
        }
	}
}
