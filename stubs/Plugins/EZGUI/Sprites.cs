// Stand-in for EZ GUI's sprites: SpriteRoot, AutoSpriteBase, PackedSprite, their UVAnimation, SuperSprite and
// SpriteManager. Nothing is drawn; size, colour, hiding and the playing animation with its frame are kept.
using System.Collections.Generic;
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
	public float width = 1f;
	public float height = 1f;
	public Color color = Color.white;
	private bool hidden;

	public SpriteManager manager { get; internal set; }

	/// <summary>Hides or shows the sprite (its renderer, when it has one).</summary>
	public void Hide(bool tf)
	{
		hidden = tf;
		if (renderer != null) renderer.enabled = !tf;
	}

	/// <summary>Read by the host: whether Hide(true) is in force.</summary>
	public bool IsHidden()
	{
		return hidden;
	}

	public void SetColor(Color c)
	{
		color = c;
	}
}

/// <summary>An animation of a sprite: so many frames at a frame rate.</summary>
[System.Serializable]
public class UVAnimation
{
	public string name;
	public int frameCount = 1;
	public float framerate = 15f;
	/// <summary>0: plays once; -1: loops for ever; n: plays n more times.</summary>
	public int loopCycles;
	private int curFrame;
	private int cyclesDone;

	/// <summary>Host's part: the scene's animation data (EZ GUI builds it from the sprite sheet).</summary>
	public UVAnimation(string name, int frameCount, float framerate, int loopCycles)
	{
		this.name = name;
		this.frameCount = frameCount;
		this.framerate = framerate;
		this.loopCycles = loopCycles;
	}

	public int GetFrameCount()
	{
		return frameCount;
	}

	/// <summary>Seconds one run through the frames takes.</summary>
	public float GetDuration()
	{
		return frameCount / framerate;
	}

	public int GetCurPosition()
	{
		return curFrame;
	}

	public void SetCurrentFrame(int frame)
	{
		curFrame = Mathf.Clamp(frame, 0, frameCount - 1);
	}

	public void Reset()
	{
		curFrame = 0;
		cyclesDone = 0;
	}

	/// <summary>Moves to the next frame; false once the last frame of the last cycle has been shown.</summary>
	internal bool Step()
	{
		if (curFrame < frameCount - 1)
		{
			curFrame++;
			return true;
		}
		if (loopCycles < 0 || cyclesDone < loopCycles)
		{
			cyclesDone++;
			curFrame = 0;
			return true;
		}
		return false;
	}
}

public class AutoSpriteBase : SpriteRoot
{
	public UVAnimation[] animations = new UVAnimation[0];
	private UVAnimation curAnim;
	private bool animating;
	private bool paused;
	private float timeOnFrame;

	public UVAnimation GetAnim(string name)
	{
		foreach (UVAnimation anim in animations)
		{
			if (anim.name == name) return anim;
		}
		return null;
	}

	private void Play(UVAnimation anim, int frame)
	{
		curAnim = anim;
		anim.Reset();
		anim.SetCurrentFrame(frame);
		animating = true;
		paused = false;
		timeOnFrame = 0f;
	}

	public void PlayAnim(int index)
	{
		Play(animations[index], 0);
	}

	public void PlayAnim(string name)
	{
		PlayAnim(name, 0);
	}

	public void PlayAnim(string name, int frame)
	{
		UVAnimation anim = GetAnim(name);
		if (anim == null)
		{
			Debug.LogWarning("The sprite " + this.name + " has no animation named " + name);
			return;
		}
		Play(anim, frame);
	}

	public void PauseAnim()
	{
		paused = true;
	}

	public void UnpauseAnim()
	{
		paused = false;
	}

	/// <summary>Stops the animation and shows the static frame.</summary>
	public void RevertToStatic()
	{
		animating = false;
		curAnim = null;
	}

	public void SetCurFrame(int index)
	{
		if (curAnim != null) curAnim.SetCurrentFrame(index);
	}

	/// <summary>Read by the host: the animation shown (null: the static frame); its frame is GetCurPosition().</summary>
	public UVAnimation GetCurAnim()
	{
		return curAnim;
	}

	void Update()
	{
		if (curAnim == null || !animating || paused) return;
		timeOnFrame += Time.deltaTime;
		float frameTime = 1f / curAnim.framerate;
		while (animating && timeOnFrame >= frameTime)
		{
			timeOnFrame -= frameTime;
			animating = curAnim.Step();
		}
	}
}

public class PackedSprite : AutoSpriteBase
{
}

/// <summary>Several sprites shown as one: playing an animation shows the child sprite that has it and hides the rest.</summary>
public class SuperSprite : MonoBehaviour
{
	public void PlayAnim(string name)
	{
		AutoSpriteBase player = null;
		foreach (AutoSpriteBase sprite in GetComponentsInChildren<AutoSpriteBase>(true))
		{
			if (player == null && sprite.GetAnim(name) != null) player = sprite;
			else sprite.Hide(true);
		}
		if (player == null)
		{
			Debug.LogWarning("The super sprite " + this.name + " has no animation named " + name);
			return;
		}
		player.Hide(false);
		player.PlayAnim(name);
	}
}

/// <summary>Keeps the sprites that share its material (EZ GUI batches them into one mesh).</summary>
public class SpriteManager : MonoBehaviour
{
	private readonly List<SpriteRoot> sprites = new List<SpriteRoot>();

	/// <summary>Takes in the sprite on the object; returns it (null when there is none).</summary>
	public SpriteRoot AddSprite(GameObject go)
	{
		SpriteRoot sprite = go.GetComponent<SpriteRoot>();
		if (sprite == null) return null;
		sprites.RemoveAll(s => s == null);
		if (!sprites.Contains(sprite)) sprites.Add(sprite);
		sprite.manager = this;
		return sprite;
	}

	public SpriteRoot CreateSprite(GameObject prefab)
	{
		return CreateSprite(prefab, Vector3.zero, Quaternion.identity);
	}

	public SpriteRoot CreateSprite(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		GameObject go = (GameObject)Instantiate(prefab, position, rotation);
		return AddSprite(go);
	}
}
