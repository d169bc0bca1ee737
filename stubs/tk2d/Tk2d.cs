// Stand-in for 2D Toolkit (tk2d): sprites and animators record the sprite and the clip played;
// nothing is drawn.
using UnityEngine;

public class tk2dSpriteCollectionData : Object { }

public class tk2dBaseSprite : MonoBehaviour
{
    public string spriteName;
    public int spriteId;
    public Vector3 scale = Vector3.one;
    public void SetSprite(string name) { spriteName = name; }
    public void SetSprite(int id) { spriteId = id; }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dClippedSprite : tk2dBaseSprite
{
    public Rect ClipRect = new Rect(0f, 0f, 1f, 1f);
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public string clipName;
    public void Play() { }
    public void Play(string name) { clipName = name; }
    public void Stop() { }
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}
