using System.Collections.Generic;
using HDDefine;
using UnityEngine;

/// <summary>
/// The background art of each dungeon type, loaded once from Resources "Map/<DungeonType>".
/// </summary>
public class MapManager
{
    static MapManager sInstance;

    Dictionary<DungeonType, Sprite> vMapSprites = new Dictionary<DungeonType, Sprite>();

    public static MapManager instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new MapManager();
            }
            return sInstance;
        }
    }

    public Sprite GetMapSprite(DungeonType type)
    {
        // A sprite missing from Resources is cached as null, so later calls return null without
        // loading again.
        if (!vMapSprites.ContainsKey(type))
        {
            vMapSprites.Add(type, Resources.Load<Sprite>("Map/" + type.ToString()));
        }
        return vMapSprites[type];
    }
}
