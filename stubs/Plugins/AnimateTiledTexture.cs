// Replacement for the AnimateTiledTexture plug-in (not the original): named runs of cells of a tiled sheet, played by time; nothing is drawn.
using System;
using UnityEngine;

public class AnimateTiledTexture : MonoBehaviour
{
	public enum PlayMode { Play, PlayAndLoop }

	// A named run of cells; the runs lie one after another on the sheet in the order listed.
	[Serializable]
	public class Anim
	{
		public string name;
		public int frames = 1;
	}

	public Anim[] animations = new Anim[0];
	public int totalCells = 1;
	public float fps = 12;
	public string startupAnimation;
	public string currentAnimation;
	public int currentFrame;
	public bool isDone;
	PlayMode mode;
	int first, frames;
	float time;

	void Start()
	{
		if (!string.IsNullOrEmpty(startupAnimation))
			PlayAnim(startupAnimation, PlayMode.PlayAndLoop);
	}

	// Asking again for the animation that is still playing keeps it going; a name not listed plays the whole sheet.
	public void PlayAnim(string name, PlayMode playMode)
	{
		if (name == currentAnimation && playMode == mode && !isDone)
			return;
		int start = 0;
		first = 0;
		frames = totalCells;
		foreach (Anim a in animations)
		{
			if (a.name == name)
			{
				first = start;
				frames = a.frames;
				break;
			}
			start += a.frames;
		}
		frames = Mathf.Max(1, frames);
		currentAnimation = name;
		mode = playMode;
		isDone = false;
		time = 0;
		currentFrame = first;
	}

	// Shows one cell and stops any animation; a frame past the last cell shows the last.
	public void SetCurrentFrame(int frame)
	{
		currentAnimation = null;
		currentFrame = Mathf.Clamp(frame, 0, totalCells - 1);
	}

	void Update()
	{
		if (currentAnimation == null || isDone)
			return;
		time += Time.deltaTime * fps;
		if (time >= frames)
		{
			if (mode == PlayMode.PlayAndLoop)
				time %= frames;
			else
			{
				time = frames - 1;
				isDone = true;
			}
		}
		currentFrame = first + (int)time;
	}
}
