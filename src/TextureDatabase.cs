/*
 * Maps TextureId values to textures assigned in the inspector. GetTexture returns the first
 * matching entry's texture, or null when the id is absent.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextureDatabase : MonoBehaviour
{
    /// <summary>
    /// A duplicated id is allowed in this list, but only its first entry is ever returned.
    /// </summary>
    [SerializeField]
    private List<TextureData> mTextures = new List<TextureData>();

    public Texture GetTexture(Common.TextureId textureId)
    {
        foreach (TextureData td in mTextures)
        {
            if (td.GetTextureId() == textureId)
            {
                return td.GetTexture();
            }
        }
        return null;
    }
}

[System.Serializable]
public class TextureData
{
    [SerializeField]
    private Common.TextureId mTextureId;
    [SerializeField]
    private Texture mTexture;

    public Common.TextureId GetTextureId()
    {
        return mTextureId;
    }
    public Texture GetTexture()
    {
        return mTexture;
    }
}
