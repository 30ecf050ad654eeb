using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

namespace eV
{
	/// <summary>
	/// Keeps the worlds: scenes queued with AddSceneToLoad are loaded additively into a named group
	/// (e.g. "HangarWorld", "MissionWorld"). The root objects of one loaded scene are its sub world.
	/// Objects spawned at run time (bombs, blasts, drops) go under DynamicObjectRoot.
	/// </summary>
	public class WorldManager : MonoBehaviour
	{
		/// <summary>
		/// Found in the loaded scenes, or built on a bare GameObject kept across scene loads.
		/// </summary>
		static WorldManager gInstance = null;

		List<string>					mScenesToLoad = new List<string>();
		Dictionary<string, WorldGroup>	mGroups = new Dictionary<string, WorldGroup>();
		Transform						mDynamicObjectRoot;
		bool							mInitialized;

		// Singleton code:
		public static WorldManager Instance
		{
			get
			{
				if (gInstance == null)
				{
					gInstance = GameObject.FindObjectOfType<WorldManager>();
				}
				if (gInstance == null)
				{
					GameObject go = new GameObject("WorldManager");
					DontDestroyOnLoad(go);
					gInstance = go.AddComponent<WorldManager>();
				}
				gInstance.Initialize();
				return gInstance;
			}
		}

		/// <summary>
		/// True when every scene asked for in every group has finished loading. True with no groups.
		/// </summary>
		public bool LoadDone
		{
			get
			{
				foreach (WorldGroup group in mGroups.Values)
				{
					if (!group.IsLoaded())
						return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Parent for objects spawned into the world. It is emptied by DestroyAllWorlds.
		/// </summary>
		public Transform DynamicObjectRoot
		{
			get { return mDynamicObjectRoot; }
		}

		void Awake()
		{
			Initialize();
		}

		void Initialize()
		{
			if (mInitialized)
				return;
			mDynamicObjectRoot = new GameObject("DynamicObjects").transform;
			mDynamicObjectRoot.SetParent(transform, false);
			SceneManager.sceneLoaded += OnSceneLoaded;
			mInitialized = true;
		}

		void OnDestroy()
		{
			SceneManager.sceneLoaded -= OnSceneLoaded;
			if (gInstance == this)
				gInstance = null;
		}

		void OnSceneLoaded(Scene scene, LoadSceneMode mode)
		{
			foreach (WorldGroup group in mGroups.Values)
			{
				if (group.SceneLoaded(scene))
					return;
			}
		}

		public void ClearScenesToLoad()
		{
			mScenesToLoad.Clear();
		}

		/// <summary>
		/// Queues a scene for the next LoadWorlds or LoadWorldsAsync. Scenes load in the order queued.
		/// </summary>
		public void AddSceneToLoad(string scene)
		{
			mScenesToLoad.Add(scene);
		}

		/// <summary>
		/// Starts loading the queued scenes into the group, which is made if it does not exist yet,
		/// and empties the queue. LoadDone turns true when they are all in.
		/// </summary>
		public WorldGroup LoadWorldsAsync(string group)
		{
			return LoadQueued(group, true);
		}

		/// <summary>
		/// As LoadWorldsAsync, with SceneManager.LoadScene: the scenes come in on the next frame.
		/// </summary>
		public void LoadWorlds(string group)
		{
			LoadQueued(group, false);
		}

		WorldGroup LoadQueued(string groupName, bool async)
		{
			WorldGroup group;
			if (!mGroups.TryGetValue(groupName, out group))
			{
				group = new WorldGroup();
				mGroups.Add(groupName, group);
			}
			foreach (string scene in mScenesToLoad)
			{
				group.LoadScene(scene, async);
			}
			mScenesToLoad.Clear();
			return group;
		}

		/// <summary>
		/// The root object of a loaded scene of the group: the root named like the scene, else the
		/// scene's first root. Null when the group or scene is not loaded or its world was destroyed.
		/// </summary>
		public GameObject FindSubWorld(string group, string scene)
		{
			WorldGroup worldGroup;
			if (!mGroups.TryGetValue(group, out worldGroup))
				return null;
			return worldGroup.FindSubWorld(scene);
		}

		/// <summary>
		/// Shows or hides every loaded world by switching the root objects of its scenes.
		/// </summary>
		public void EnableWorlds(bool flag)
		{
			foreach (WorldGroup group in mGroups.Values)
			{
				group.SetActive(flag);
			}
		}

		/// <summary>
		/// Destroys the root objects of every group's scenes and the spawned objects, and forgets the
		/// groups. The scenes stay loaded, empty, until their WorldGroup.UnloadScenes.
		/// </summary>
		public void DestroyAllWorlds()
		{
			foreach (WorldGroup group in mGroups.Values)
			{
				group.DestroyWorlds();
			}
			mGroups.Clear();

			foreach (Transform child in mDynamicObjectRoot)
			{
				Destroy(child.gameObject);
			}
		}
	}
}
