// StoryScene, built in code as the Unity scene would hold it.
using UnityEngine;

namespace Game
{
	public static partial class Scenes
	{
		// StoryScene: the stories (MenuManager activates "StoryToActivate", else Intro1Story), the character choice
		// Intro2Story hands over to, the camera the pack stories play their sound on, TextureManager (STORY) and the dialogs.
		static void BuildStoryScene()
		{
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			camera.AddComponent<AudioSource>();

			new GameObject("TextureManager").AddComponent<TextureManager>().sceneType = TextureManager.SceneType.STORY;
			AddDialogs();
			AddStories();

			AddMenu<PCCharacterSelectionMenu>();
			AddMenu<PCCharacterSelectionDetailMenu>().gameObject.AddComponent<UnlockCharacter>();
		}

		// Every story sends its lines to the FadeStoryMessage of its own object: one object holds them all,
		// so a story's first line replaces the one the story before it left up.
		static void AddStories()
		{
			GameObject stories = new GameObject("Stories");
			stories.AddComponent<FadeStoryMessage>();

			AddStory<Intro1Story>(stories);
			AddStory<Intro2Story>(stories);

			// the helicopter flies in and stops (the chosen girl then runs after it) well before Intro4Story follows
			Intro3Story intro3 = AddStory<Intro3Story>(stories);
			intro3.heliStartPos = new Vector2(1.2f, 0.3f);
			intro3.heliMiddlePos = new Vector2(0.5f, 0.3f);
			intro3.heliEndPos = new Vector2(-0.3f, 0.3f);
			intro3.heliRate = 0.15f;

			Intro4Story intro4 = AddStory<Intro4Story>(stories);
			intro4.overlayTexture = Resources.Load("Textures/Stories/overlay") as Texture2D;

			// the hero lands, jumps on the enemy, then frees the friend from the capsule
			CompletedPackStory completedPack = AddStory<CompletedPackStory>(stories);
			completedPack.heroPos1 = new Vector2(0.25f, 0.55f);
			completedPack.heroPos2 = new Vector2(0.25f, 0.65f);
			completedPack.heroPos3 = new Vector2(0.5f, 0.5f);
			completedPack.heroPos4 = new Vector2(0.6f, 0.5f);
			completedPack.enemyPos1 = new Vector2(0.5f, 0.5f);
			completedPack.enemyPos2 = new Vector2(0.8f, 0.5f);
			completedPack.enemyPos3 = new Vector2(1.2f, 0.5f);
			completedPack.rescuePos1 = new Vector2(0.75f, 0.6f);
			completedPack.rescuePos2 = new Vector2(0.65f, 0.65f);

			FinalPackStory finalPack = AddStory<FinalPackStory>(stories);
			finalPack.heroPos1 = completedPack.heroPos1;
			finalPack.heroPos2 = completedPack.heroPos2;
			finalPack.heroPos3 = completedPack.heroPos3;
			finalPack.heroPos4 = completedPack.heroPos4;
			finalPack.enemyPos1 = completedPack.enemyPos1;
			finalPack.enemyPos2 = completedPack.enemyPos2;
			finalPack.enemyPos3 = completedPack.enemyPos3;
			finalPack.rescuePos1 = completedPack.rescuePos1;
			finalPack.rescuePos2 = completedPack.rescuePos2;
			finalPack.unitePos = Row(0.65f);
			finalPack.bookPos1 = new Vector2(0.5f, 0.3f);
			finalPack.bookPos2 = new Vector2(1.2f, 0.3f);
			finalPack.bookPos3 = new Vector2(0.5f, 0.3f);

			// the five girls gather, fly at the scientist, then stand by the book
			CompletedGameStory completedGame = AddStory<CompletedGameStory>(stories);
			completedGame.heroPos1 = new Vector2(0.25f, 0.55f);
			completedGame.heroPos2 = new Vector2(0.25f, 0.65f);
			completedGame.enemyPos = new Vector2(0.7f, 0.55f);
			completedGame.bookPos1 = new Vector2(0.75f, 0.35f);
			completedGame.bookPos2 = new Vector2(0.5f, 0.35f);
			completedGame.unitePos1 = Row(0.65f);
			completedGame.unitePos2 = Row(0.45f);
			completedGame.unitePos3 = Row(0.65f);
			completedGame.unitePos4 = Row(0.7f);
		}

		static T AddStory<T>(GameObject stories) where T : IntroStory
		{
			T story = stories.AddComponent<T>();
			story.enabled = false;
			return story;
		}

		// Five places side by side, one a girl.
		static Vector2[] Row(float y)
		{
			Vector2[] row = new Vector2[5];
			for (int i = 0; i < row.Length; i++)
				row[i] = new Vector2(0.2f + 0.15f * i, y);
			return row;
		}
	}
}
