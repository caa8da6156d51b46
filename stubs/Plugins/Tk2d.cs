// Stand-in for 2D Toolkit (tk2d): text meshes, sprites and sprite collections (nothing is drawn).
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text { get; set; } = "";
    public int maxChars;
    public Color color = Color.white;
}

public class tk2dSprite : MonoBehaviour
{
    public int spriteId;
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
}
