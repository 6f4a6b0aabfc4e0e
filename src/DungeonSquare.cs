/*
 * Holds one dungeon grid square's terrain, with flags derived from it, and sets the sprite shown
 * for the square.
 */
using UnityEngine;

public class DungeonSquare : ObjectBase
{
    public Common.Terrain mTerrain { get; private set; }
    public bool mIsDel { get; private set; }
    public bool mIsDelBranch { get; private set; }
    public bool mIsWay { get; private set; }

    public void SetTerrain(Common.Terrain terrain)
    {
        mTerrain = terrain;

        // Only None clears the flags; other terrains only set theirs, so Delimiter then Way leaves
        // both mIsDel and mIsWay true.
        if(terrain == Common.Terrain.None)
        {
            mIsDel = false;
            mIsDelBranch = false;
            mIsWay = false;
        }
        else if(terrain == Common.Terrain.Delimiter)
        {
            mIsDel = true;
        }
        else if(terrain == Common.Terrain.DelBranch)
        {
            mIsDel = true;
            mIsDelBranch = true;
        }
        else if(terrain == Common.Terrain.Way)
        {
            mIsWay = true;
        }
    }

    public void SetSprite(Sprite sprite)
    {
        // Needs a SpriteRenderer on this GameObject.
        GetComponent<SpriteRenderer>().sprite = sprite;
    }
}
