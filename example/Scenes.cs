// The scenes, standing in for Unity's scene files: each builder makes its objects and sets the
// scripts' inspector fields as the editor would.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static readonly (string, Action)[] All =
    {
        ("Menu", Menu),
        ("GameLv1", () => { }),
        ("GameLv2", () => { }),
        ("GameLv3", () => { }),
        ("Treasure", () => { }),
        ("Hologram", () => { }),
        ("AR", () => { }),
    };

    static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = "Untagged", float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        g.SetActive(active);
        return g;
    }

    /// <summary>Adds a script and sets its fields, private [SerializeField] ones too: name, value, name, value …</summary>
    static T Add<T>(GameObject g, params object[] fields) where T : Component, new()
    {
        var c = g.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, fields[i + 1]);
        return c;
    }

    /// <summary>The loading image and text, hidden until a scene load starts.</summary>
    static object[] Loading() => new object[] { "loadingImage", Obj("LoadingImage", active: false), "loadingText", Obj("LoadingText", active: false) };

    static void Menu()
    {
        Add<MyGameManager>(Obj("MyGameManager"));
        var title = Obj("Title");
        Add<Menu>(Obj("Menu"), new object[]
        {
            "gameLv1SceneName", "GameLv1", "gameLv2SceneName", "GameLv2", "gameLv3SceneName", "GameLv3",
            "treasureSceneName", "Treasure", "hologramSceneName", "Hologram", "arSceneName", "AR",
            "shopLink", "https://shop.example.com/", "webLink", "https://www.example.com/",
            "jfojojgjbhbjbjb", new[] { title, Obj("Buttons") },
        }.Concat(Loading()).ToArray());
        var colours = Add<顏色順序變化>(title);
        colours.圖像 = Add<Image>(title);
        colours.顏色順序 = new[] { Color.red, new Color(0, 1, 0), new Color(0, 0, 1) };
        colours.換顏色速度 = 5f;
    }
}
