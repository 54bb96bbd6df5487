using System;
using System.Collections.Generic;
using System.Reflection;
using HDPopup;
using UnityEngine;

// What the two scenes of the game hold: their objects, components and public fields.
public static class Scenes
{
    public static void BuildLogo()
    {
        new GameObject("DataManager").AddComponent<DataManager>();
        new GameObject("PopupManager").AddComponent<PopupManager>();
        HDSceneManager sceneManager = new GameObject("HDSceneManager").AddComponent<HDSceneManager>();
        Fill(sceneManager);
        sceneManager.TouchBlockingObject.SetActive(false);
        sceneManager.IndicatorBackground.SetActive(false);

        GameObject titleObject = new GameObject("Title");
        titleObject.SetActive(false);
        TitleScript title = titleObject.AddComponent<TitleScript>();
        Fill(title);
        title.ScreenRect.width = 720;
        title.ScreenRect.height = 1280;
        EventDelegate.Add(title.TitleButton.onClick, title.TouchNextScene);
        titleObject.SetActive(true);
    }

    public static void BuildGame()
    {
        GameObject prefab = new GameObject("DungeonPrefab");
        prefab.SetActive(false);
        prefab.AddComponent<UISprite>();
        DungeonObject dungeon = prefab.AddComponent<DungeonObject>();
        Fill(dungeon);
        for (int i = 0; i < dungeon.mDungeonEquipObjects.Length; i++)
        {
            DungeonEquipObject slot = dungeon.mDungeonEquipObjects[i];
            EventDelegate.Add(slot.mUBackgroundButton.onClick, slot.ClickItem);
            slot.InabilityObject.SetActive(false);
        }
        Button(prefab, "BossChallengeButton", dungeon.ClickBossChallengeButton);
        Button(prefab, "SkillSlot1", dungeon.ClickSkillSlot1);
        Button(prefab, "LockButton", dungeon.ClickLockButton);
        Button(prefab, "WorldLeftTopTouch", dungeon.ClickWorldLeftTopTouch);
        Button(prefab, "WorldRightTopTouch", dungeon.ClickWorldRightTopTouch);
        Button(prefab, "WorldLeftBottomTouch", dungeon.ClickWorldLeftBottomTouch);
        Button(prefab, "WorldRightBottomTouch", dungeon.ClickWorldRightBottomTouch);
        Player.MakePrefab(prefab);

        GameObject gameObject = new GameObject("Game");
        gameObject.SetActive(false);
        GameScript game = gameObject.AddComponent<GameScript>();
        game.DungeonPrefab = prefab;
        Fill(game);
        game.uiGrid.cellWidth = 720;
        game.uiGrid.cellHeight = 1280;
        EventDelegate.Add(game.GuideGetButton.onClick, () => DataManager.instance.GetGuideReward());
        gameObject.SetActive(true);
    }

    static void Button(GameObject parent, string name, EventDelegate.Callback onClick)
    {
        UIButton button = (UIButton)Make(parent.transform, name, typeof(UIButton));
        EventDelegate.Add(button.onClick, onClick);
    }

    // How many elements the scene gives an array field; five where nothing is named here.
    static readonly Dictionary<string, int> sArrayLengths = new Dictionary<string, int>
    {
        { "TitleLogos", 4 }, { "GuideRewardSprites", 11 }, { "TownUpgradeStructures", Common.TownUpgradeStructureCount },
        { "TownQuickMenuNotiObjects", Common.TownUpgradeStructureCount }, { "ConstructionParents", 7 },
        { "ConstructionOkayButtons", 7 }, { "ConstructionFastCompleteButtons", 7 }, { "BuffObjects", 6 },
        { "BuffTimeLabels", 6 }, { "BuffLevelLabels", 6 }, { "SpecialMonsterSpineObjects", 3 },
        { "mSpecialMonsterTrans", 3 }, { "mSpecialMonsterRenderer", 3 }, { "WorldTouchSprites", 4 },
        { "WorldTouchParticles", 4 }, { "ShakeObjects", 2 },
    };

    // Gives every public field that holds a scene object its own child object named after the
    // field, as the scene's hierarchy does. A script of the game on such a child is filled the
    // same way, and its fields that refer back to a script above it get that script.
    public static void Fill(Component owner)
    {
        Fill(owner, new List<Component>());
    }

    static void Fill(Component owner, List<Component> above)
    {
        above.Add(owner);
        foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.GetValue(owner) is UnityEngine.Object existing && existing != null) continue;
            Type type = field.FieldType;
            Component back = above.Find(c => type.IsInstanceOfType(c));
            if (type.IsArray && IsSceneType(type.GetElementType()))
            {
                int length = sArrayLengths.TryGetValue(field.Name, out int named) ? named : 5;
                Array array = Array.CreateInstance(type.GetElementType(), length);
                for (int i = 0; i < length; i++) array.SetValue(Make(owner.transform, field.Name + i, type.GetElementType(), above), i);
                field.SetValue(owner, array);
            }
            else if (back != null && typeof(MonoBehaviour).IsAssignableFrom(type))
            {
                field.SetValue(owner, back);
            }
            else if (IsSceneType(type))
            {
                field.SetValue(owner, Make(owner.transform, field.Name, type, above));
            }
        }
        above.Remove(owner);
    }

    static bool IsSceneType(Type type)
    {
        return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
    }

    static object Make(Transform parent, string name, Type type, List<Component> above = null)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent;
        if (type == typeof(GameObject)) return child;
        if (type == typeof(Transform)) return child.transform;
        Component component = child.AddComponent(type);
        if (component is UIButton) child.AddComponent<UISprite>();
        if (type.Assembly == typeof(DataManager).Assembly) Fill(component, above ?? new List<Component>());
        return component;
    }
}
