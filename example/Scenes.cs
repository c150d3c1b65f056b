using RTS.Interface;
using RTS.Logic;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Builds each scene of the game in code, by build index, and sets the scripts' serialized fields by
/// reflection as the scene files would. Objects are made in the order their Start must run.
/// </summary>
public static class Scenes
{
    public static int Current { get; private set; }
    public static List<GameObject> Objects { get; private set; } = new List<GameObject>();
    public static List<Tower> Towers { get; private set; }
    public static GameManager GameManager { get; private set; }
    public static IA IA { get; private set; }
    public static StartOptions StartOptions { get; private set; }
    public static PooleableBehaviour Humans { get; private set; }
    public static PooleableBehaviour Orcs { get; private set; }

    public static void Build(int buildIndex)
    {
        Current = buildIndex;
        Objects = new List<GameObject>();
        System.Console.WriteLine("scene " + buildIndex);
        if (buildIndex == 0)
        {
            System.Console.WriteLine("main menu: none of the project's scripts are in it");
        }
        else if (buildIndex == 1)
        {
            BuildGame();
        }
        else if (buildIndex == 4)
        {
            BuildSmallScripts();
        }
        else if (buildIndex == 2 || buildIndex == 3)
        {
            Make("menu loader").AddComponent<LoadMenu>();
        }
    }

    // Four towers on the corners of a square, their views, two unit pools, the game manager and the
    // computer opponent. The labels start after the game manager has set the starting counts.
    private static void BuildGame()
    {
        StartOptions = Make("start options").AddComponent<StartOptions>();
        Humans = Pool("humans", Creature.CreatureOwner.Player);
        Orcs = Pool("orcs", Creature.CreatureOwner.AI);
        Material[] materials = new[] { "player", "ai", "neutral" }.Select(name => new Material { name = name }).ToArray();
        Towers = new List<Tower>();
        for (int i = 0; i < 4; i++)
        {
            GameObject go = Make("tower " + i, new Vector3(i % 2 * 20 - 10, 0, i / 2 * 20 - 10));
            go.AddComponent<Collider>().radius = 1.5f;
            Transform gate = Child(go, "gate", go.transform.position * 0.8f).transform;
            Child(go, "model", go.transform.position).AddComponent<Renderer>();
            GameObject label = Child(go, "label", go.transform.position + new Vector3(0, 3, 0));
            label.AddComponent<Text>();
            label.AddComponent<Billboard>();
            Tower tower = Set(go.AddComponent<Tower>(), "start", StartOptions, "gate", gate);
            Set(go.AddComponent<TowerMaterialController>(), "tower", tower,
                "playerMaterial", materials[0], "aiMaterial", materials[1], "neutralMaterial", materials[2]);
            Set(go.AddComponent<TowerSelectionController>(), "tower", tower);
            Towers.Add(tower);
        }
        GameManager = Set(Make("game manager").AddComponent<GameManager>(),
            "humans", Humans, "orcs", Orcs, "settlements", Towers.ToList());
        foreach (Tower tower in Towers)
        {
            Set(tower, "gameManager", GameManager);
            Set(tower.gameObject.AddComponent<UILifePoints>(), "tower", tower, "text", tower.GetComponentsInChildren<Text>()[0]);
        }
        IA = Set(Make("ia").AddComponent<IA>(), "gameManager", GameManager, "start", StartOptions, "towers", Towers.ToList());
        Make("camera", new Vector3(0, 30, -30)).AddComponent<Camera>();
    }

    // A dynamic pool whose prefab is an inactive unit tagged Minion.
    private static PooleableBehaviour Pool(string name, Creature.CreatureOwner owner)
    {
        GameObject prefab = Make(name + " unit");
        prefab.tag = "Minion";
        Set(prefab.AddComponent<Creature>(), "owner", owner);
        prefab.AddComponent<NavMeshAgent>();
        prefab.AddComponent<Collider>();
        prefab.SetActive(false);
        GameObject pool = Make(name);
        return Set(pool.AddComponent<PooleableBehaviour>(), "objectToBePooled", prefab, "container", pool.transform);
    }

    private static void BuildSmallScripts()
    {
        Make("camera", new Vector3(0, 5, -10)).AddComponent<Camera>();
        GameObject cubeA = Make("cube A", new Vector3(-3, 0, 0));
        Set(cubeA.AddComponent<Basics>(), "cubeA", cubeA.transform, "cubeB", Make("cube B", new Vector3(3, 0, 0)).transform);
        GameObject target = Make("target", new Vector3(0, 0, 3));
        Set(target.AddComponent<Sequences>(), "target", target.transform);
        Make("billboard", new Vector3(4, 0, 6)).AddComponent<Billboard>();
        Make("decal", new Vector3(-4, 0, 6)).AddComponent<DecalDestroyer>();
    }

    public static string Show()
    {
        if (Current != 1)
        {
            return string.Join("\n", Objects.Select(o => o
                ? string.Format("{0}: at {1}, turned {2}, scale {3}", o.name, o.transform.position, o.transform.rotation, o.transform.localScale)
                : o.name + ": gone"));
        }
        return string.Join("\n", Towers.Select((tower, i) => string.Format("tower {0}: {1} {2} selected {3} scale {4} material {5}",
            i, Owner(tower), tower.GetComponentsInChildren<Text>()[0].text, tower.Settlement.Selected, tower.transform.localScale,
            tower.GetComponentsInChildren<Renderer>()[0].material?.name)))
            + string.Format("\nunits out: player {0}, ai {1}", UnitsOut(Humans), UnitsOut(Orcs));
    }

    public static string Owner(Tower tower)
    {
        return tower.Settlement.Owner == GameManager.Player ? "player" : tower.Settlement.Owner == GameManager.AI ? "ai" : "neutral";
    }

    public static int UnitsOut(PooleableBehaviour pool)
    {
        return pool.GetComponentsInChildren<Creature>().Count(unit => unit.gameObject.activeSelf);
    }

    private static GameObject Make(string name, Vector3 position = default)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        Objects.Add(go);
        return go;
    }

    private static GameObject Child(GameObject parent, string name, Vector3 position)
    {
        GameObject child = Make(name, position);
        child.transform.parent = parent.transform;
        return child;
    }

    // Sets serialized fields by name, in pairs of name and value.
    private static T Set<T>(T target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(target, fields[i + 1]);
        }
        return target;
    }
}
