// GameScene, built in code as the Unity scene would hold it.
using UnityEngine;

namespace Game
{
	public static partial class Scenes
	{
		// GameScene: built by a later issue (InitToolbar on "GameScene", OnClickScript, LoadGame, the camera,
		// start and goal points, background, prefabs). For now only its plain objects.
		static void BuildGameScene()
		{
			new GameObject("TextureManager").AddComponent<TextureManager>().sceneType = TextureManager.SceneType.GAME;
			AddDialogs();
		}
	}
}
