// The intro level: the typed warning and credits, the flyby fighter, the cinematic captions, fade and sound.
using UnityEngine;

public static partial class Levels
{
	static void LogoIntro()
	{
		Camera camera = MakeCamera("LogoIntro", "MainCamera");
		Animation animation = camera.gameObject.AddComponent<Animation>();
		// The 32-second LogoIntro clip is set as the camera's default clip.
		animation.clip = animation.AddClip("LogoIntro", 32);
		Transform display = MakeCamera("Display Camera", "DisplayCamera").transform;
		LogoIntro intro = camera.gameObject.AddComponent<LogoIntro>();
		intro.timeScale = 1;
		// Backdrop builds the planet, background, flare and debris and writes them straight into
		// the intro's fields.
		Backdrop(out intro.Debris, out intro.backgroundFader, out intro.lensflareFader, out intro.Background, out intro.Planet, out intro.planetTextures);
		intro.textObj = Make("Text Display", display).AddComponent<EasyFontTextMesh>();
		intro.textObj.transform.localPosition = new Vector3(0, 1, 10);
		intro.SkipButton = MenuButton("SkipButton", display, new Vector3(7, -4.5f, 10), "Skip");

		GameObject fighter = Make("Flyby Fighter");
		// The flyby fighter starts 5 below and 80 ahead of the origin.
		fighter.transform.position = new Vector3(0, -5, 80);
		fighter.transform.rotation = Quaternion.Euler(0, 110, 90);
		Make("Drive Flare", fighter.transform).AddComponent<Renderer>();
		fighter.AddComponent<ShipController>();
		// The flyby has a ShipController and IntroAI but no collider or weapons.
		fighter.AddComponent<IntroAI>();

		// Text is set before the cinematic scripts are added: they read it as they wake.
		GameObject caption = Make("Caption", display);
		caption.transform.localPosition = new Vector3(0, 2, 10);
		caption.AddComponent<TextMesh>().text = "Procyon system\\nthe fifth year of the war";
		CinematicText text = caption.AddComponent<CinematicText>();
		// Typing runs from 20 to 26, with a fade of 4.
		text.startTyping = 20;
		text.endTyping = 26;
		text.fadeFor = 4;
		GameObject typed = Make("Typed Text", display);
		typed.transform.localPosition = new Vector3(0, -2, 10);
		typed.AddComponent<TextMesh>().text = "Incoming transmission";
		typed.AddComponent<TextTyper>().interval = 0.05f;
		GameObject quad = Make("Fade Quad", display);
		quad.transform.localPosition = new Vector3(0, 0, 1);
		quad.AddComponent<Renderer>();
		CinematicFade fade = quad.AddComponent<CinematicFade>();
		fade.fadeTime = 3;
		// Fading out starts at 32, the length of the LogoIntro clip, and lasts 2.
		fade.fadeOut = 32;
		fade.fadeOutTime = 2;
		GameObject sound = Make("Sound");
		sound.AddComponent<AudioSource>().clip = new AudioClip { name = "Rumble" };
		// Set to 20, the time the caption starts typing.
		sound.AddComponent<CinematicSound>().timeToPlay = 20;
	}
}
