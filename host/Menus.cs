// The main menu level, the options overlay prefab, and the 3D menu buttons and backdrop the menus share.
using System.Collections.Generic;
using UnityEngine;

public static partial class Levels
{
	static GameObject optionsOverlay;

	// The options overlay prefab: the root page and the Sound, Controls and Gameplay pages on one object; built once.
	public static GameObject OptionsOverlay()
	{
		if(optionsOverlay == null)
			optionsOverlay = Engine.Prefab("OptionsMenu", go =>
			{
				go.AddComponent<OptionsMenu>();
				go.AddComponent<SoundOptionsMenu>();
				go.AddComponent<ControlsOptionsMenu>();
				go.AddComponent<GameplayOptionsMenu>();
			});
		return optionsOverlay;
	}

	// A 3D menu button: a collider the DisplayCamera's ray finds, its idle and hover art, and a label.
	static ButtonController MenuButton(string name, Transform parent, Vector3 localPosition, string label)
	{
		GameObject go = Make(name, parent);
		go.transform.localPosition = localPosition;
		go.AddComponent<BoxCollider>().size = new Vector3(3, 0.6f, 0.1f);
		go.AddComponent<AnimateTiledTexture>().animations = new[] { new AnimateTiledTexture.Anim { name = "idle" }, new AnimateTiledTexture.Anim { name = "hover" } };
		Make("Label", go.transform).AddComponent<TextMesh>();
		ButtonController button = go.AddComponent<ButtonController>();
		button.ButtonLabel = label;
		return button;
	}

	// An object with an animation whose clip plays from the start.
	static GameObject Animated(string name, string clip, float length, Transform parent = null)
	{
		GameObject go = Make(name, parent);
		Animation animation = go.AddComponent<Animation>();
		animation.clip = animation.AddClip(clip, length);
		return go;
	}

	// The backdrop the intro and the main menu randomise: planet with six textures, faded background, lens flare, debris.
	static void Backdrop(out Transform debris, out FadeObjectInOut fader, out GameObject flare, out GameObject background, out GameObject planet, out Texture2D[] textures)
	{
		planet = Animated("Planet", "PlanetAnimation", 120);
		planet.AddComponent<Renderer>();
		planet.transform.position = new Vector3(0, 0, 800);
		textures = new Texture2D[6];
		for(int i = 0; i < 6; i++) textures[i] = new Texture2D { name = "Planet" + i };
		background = Animated("Background", "BackgroundAnimation", 120);
		fader = background.AddComponent<FadeObjectInOut>();
		flare = Make("LensFlare");
		flare.transform.position = new Vector3(300, 200, 900);
		flare.AddComponent<SphereCollider>();
		debris = Make("Debris").transform;
		debris.position = new Vector3(0, 0, 400);
	}

	static void MainMenu()
	{
		Camera camera = MakeCamera("Main Camera", "MainCamera");
		Transform display = MakeCamera("Display Camera", "DisplayCamera").transform;
		MainMenu menu = camera.gameObject.AddComponent<MainMenu>();
		Backdrop(out menu.Debris, out menu.backgroundFader, out menu.lensflareFader, out menu.Background, out menu.Planet, out menu.planetTextures);
		menu.mainMenuRoot = Make("MainMenuRoot", display);
		menu.mainMenuRoot.transform.localPosition = new Vector3(0, 0, 10);
		Transform root = menu.mainMenuRoot.transform;
		menu.mMButtonSolo = MenuButton("SoloButton", root, new Vector3(0, 1.6f, 0), "Solo");
		menu.mMButtonMulti = MenuButton("MultiButton", root, new Vector3(0, 0.8f, 0), "Multiplayer");
		menu.mMButtonOptions = MenuButton("OptionsButton", root, new Vector3(0, 0, 0), "Options");
		menu.mMButtonCredits = MenuButton("CreditsButton", root, new Vector3(0, -0.8f, 0), "Credits");
		menu.mMButtonQuit = MenuButton("QuitButton", root, new Vector3(0, -1.6f, 0), "Quit");
		menu.displayText = Make("News", root).AddComponent<EasyFontTextMesh>();
		menu.displayText.transform.localPosition = new Vector3(0, -3, 0);
		menu.mMCursor = Make("Cursor", display);
		menu.CursorControl = menu.mMCursor.AddComponent<AnimateTiledTexture>();
		menu.CursorControl.animations = new[] { new AnimateTiledTexture.Anim { name = "loop" }, new AnimateTiledTexture.Anim { name = "click" } };
		menu.CursorControl.startupAnimation = "loop";
		menu.optionsMenu = OptionsOverlay();
		MusicManager music = Make("Music", null, "Music").AddComponent<MusicManager>();
		music.layers = new List<AudioClip> { new AudioClip { name = "Calm" }, new AudioClip { name = "Combat" }, new AudioClip { name = "Intense" } };
	}
}
