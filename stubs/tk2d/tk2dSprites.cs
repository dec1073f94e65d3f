// Stand-in for 2D Toolkit (the renderer): sprites keep a colour and the id of a sprite name, with no art and
// nothing drawn; a button raises its event when a touch begins inside its BoxCollider.
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	// One collection for every sprite: an id is the place of its name.
	static readonly List<string> spriteNames = new List<string>();

	public Color color = new Color(1f, 1f, 1f);
	public int spriteId;

	public int GetSpriteIdByName(string name)
	{
		if (!spriteNames.Contains(name))
		{
			spriteNames.Add(name);
		}
		return spriteNames.IndexOf(name);
	}

	public void SetSprite(string name)
	{
		spriteId = GetSpriteIdByName(name);
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
}

public class tk2dTextMesh : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f);

	public void Commit()
	{
	}
}

public class tk2dButton : MonoBehaviour
{
	public delegate void ButtonHandler(tk2dButton source);
	public event ButtonHandler ButtonPressedEvent;

	void Update()
	{
		var box = GetComponent<BoxCollider>();
		foreach (var touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began && box.Contains(Camera.main.ScreenToWorldPoint(touch.position)))
			{
				ButtonPressedEvent?.Invoke(this);
			}
		}
	}
}
