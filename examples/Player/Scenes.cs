using System;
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
        Fill(title, 4);
        title.ScreenRect.width = 720;
        title.ScreenRect.height = 1280;
        EventDelegate.Add(title.TitleButton.onClick, title.TouchNextScene);
        titleObject.SetActive(true);
    }

    public static void BuildGame()
    {
        GameObject gameObject = new GameObject("Game");
        gameObject.SetActive(false);
        Fill(gameObject.AddComponent<GameScript>(), 5);
        gameObject.SetActive(true);
    }

    // Gives every public field that holds a scene object its own child object named after the
    // field (arrays get arrayLength elements), as the scene's hierarchy does.
    public static void Fill(Component owner, int arrayLength = 5)
    {
        foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.GetValue(owner) is UnityEngine.Object existing && existing != null) continue;
            Type type = field.FieldType;
            if (type.IsArray && IsSceneType(type.GetElementType()))
            {
                Array array = Array.CreateInstance(type.GetElementType(), arrayLength);
                for (int i = 0; i < arrayLength; i++) array.SetValue(Make(owner.transform, field.Name + i, type.GetElementType()), i);
                field.SetValue(owner, array);
            }
            else if (IsSceneType(type))
            {
                field.SetValue(owner, Make(owner.transform, field.Name, type));
            }
        }
    }

    static bool IsSceneType(Type type)
    {
        return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
    }

    static object Make(Transform parent, string name, Type type)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent;
        if (type == typeof(GameObject)) return child;
        if (type == typeof(Transform)) return child.transform;
        Component component = child.AddComponent(type);
        if (component is UIButton) child.AddComponent<UISprite>();
        return component;
    }
}
