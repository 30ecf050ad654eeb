using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

namespace eV
{
	/// <summary>
	/// The scenes loaded additively together under one group name by the WorldManager.
	/// </summary>
	public class WorldGroup
	{
		List<string>	mPending = new List<string>();		// asked for, not loaded yet
		List<Scene>		mScenes = new List<Scene>();		// loaded

		internal void LoadScene(string scene, bool async)
		{
			mPending.Add(scene);
			if (async)
			{
				SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);
			}
			else
			{
				SceneManager.LoadScene(scene, LoadSceneMode.Additive);
			}
		}

		/// <summary>
		/// Takes the scene if this group is waiting for one of that name.
		/// </summary>
		internal bool SceneLoaded(Scene scene)
		{
			if (!mPending.Remove(scene.name))
				return false;
			mScenes.Add(scene);
			return true;
		}

		internal bool IsLoaded()
		{
			return mPending.Count == 0;
		}

		internal GameObject FindSubWorld(string sceneName)
		{
			foreach (Scene scene in mScenes)
			{
				if (scene.name != sceneName || !scene.isLoaded)
					continue;
				GameObject[] roots = scene.GetRootGameObjects();
				foreach (GameObject root in roots)
				{
					if (root.name == sceneName)
						return root;
				}
				if (roots.Length > 0)
					return roots[0];
			}
			return null;
		}

		internal void SetActive(bool flag)
		{
			foreach (Scene scene in mScenes)
			{
				foreach (GameObject root in scene.GetRootGameObjects())
				{
					root.SetActive(flag);
				}
			}
		}

		internal void DestroyWorlds()
		{
			foreach (Scene scene in mScenes)
			{
				foreach (GameObject root in scene.GetRootGameObjects())
				{
					Object.Destroy(root);
				}
			}
		}

		/// <summary>
		/// Unloads the group's loaded scenes and everything still in them.
		/// </summary>
		public void UnloadScenes()
		{
			foreach (Scene scene in mScenes)
			{
				SceneManager.UnloadSceneAsync(scene);
			}
			mScenes.Clear();
		}
	}
}
