/*
 * Reads the active level's XML and turns it into scene objects and toolbar state. LoadLevel first
 * hands the editor prefabs to InitToolbar, then parses the level with ReadLevel. A level that is
 * missing, unreadable or not rooted at "scene" gets the default background and no hints. Otherwise
 * the ILevelHandler pass sets the background, then walks the child elements in document order to
 * move the start and goal, fill the toolbox and create allies, obstacles and pens. It collects the
 * hints as it goes and hands them to the toolbar at the end. Every number is read with the
 * invariant culture, and a missing or malformed value becomes 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using AssemblyCSharpfirstpass;
using UnityEngine;

/// <summary>
/// Builds the game scene from the level XML that SaveFunctions.writeScene writes (the LevelData of
/// MenuManager.Instance.ActiveLevel): location, solution (hints), start and goal, toolbox, allies, obstacles and pens.
/// Sits on the "GameScene" object beside InitToolbar, which sends it "LoadLevel" when the scene starts,
/// and holds the prefabs the level's objects are made from.
/// </summary>
public class LoadGame : MonoBehaviour, ILevelHandler
{
    // location of a level that names none (InitToolbar's default background)
    private const string DefaultLocation = "outdoor";

    // the tools of the toolbox; 2 to 6 are the characters' own tools (see InitToolbar.setCharacterTool)
    public GameObject[] toolPrefabs;
    /// <summary>
    /// Also handed to the editor through setEditorToolsPrefabs, so the same array serves loading
    /// and editing; each prefab is matched by its name.
    /// </summary>
    public GameObject[] obstaclePrefabs;
    public GameObject[] allyPrefabs;
    public GameObject[] penPrefabs;

    // the level editor's palette and pen
    public GameObject editorButtons;
    public PenTool penTool;

    /// <summary>
    /// Assigned only in LoadLevel; every placement method uses it, so none of them can run before
    /// LoadLevel.
    /// </summary>
    private InitToolbar initToolbar;
    /// <summary>
    /// Reset on each load and read by PlaceEntity for the goal, which is why the location is
    /// resolved before any entity is placed.
    /// </summary>
    private string locationName = DefaultLocation;

    public GameObject[] getAllToolPrefabs()
    {
        return toolPrefabs;
    }

    // the location (background) name of a level
    public static string GetGameLocation(DefaultGameLevel level)
    {
        // Parses the whole level just for one attribute; ReadLevel may fill the level's LevelData
        // on the way.
        XmlDocument document = ReadLevel(level);
        if (document != null)
        {
            XmlElement location = document.SelectSingleNode("scene/location") as XmlElement;
            if (location != null && !string.IsNullOrEmpty(location.GetAttribute("name")))
            {
                return location.GetAttribute("name");
            }
        }
        return DefaultLocation;
    }

    private static XmlDocument ReadLevel(DefaultGameLevel level)
    {
        if (level == null)
        {
            return null;
        }
        // A level with no XML yet gets it from ConvertAssetToData; the second check covers a
        // conversion that still leaves it empty.
        if (string.IsNullOrEmpty(level.LevelData))
        {
            level.ConvertAssetToData();
        }
        if (string.IsNullOrEmpty(level.LevelData))
        {
            return null;
        }

        XmlDocument document = new XmlDocument();
        // Malformed XML is logged and treated like a missing level, so the caller falls back to
        // the default background.
        try
        {
            document.LoadXml(level.LevelData);
        }
        catch (XmlException e)
        {
            Debug.LogError("Level " + level.LevelName + " could not be read: " + e.Message);
            return null;
        }
        // A document whose root is not "scene" is rejected the same way as unreadable XML.
        return document.DocumentElement != null && document.DocumentElement.Name == "scene" ? document : null;
    }

    // sent by InitToolbar.Start
    void LoadLevel()
    {
        initToolbar = GetComponent<InitToolbar>();
        initToolbar.setEditorToolsPrefabs(obstaclePrefabs, editorButtons, penTool);

        // A null document means the level is new or could not be read.
        XmlDocument document = ReadLevel(MenuManager.Instance.ActiveLevel);
        if (document != null)
        {
            ((ILevelHandler)this).LoadLevel(document.DocumentElement.ChildNodes);
        }
        else
        {
            // a new level: the default background, no hints and no tools
            initToolbar.InitBackground(initToolbar.backgroundName, initToolbar.backgroundSize, initToolbar.backgroundLayers);
            initToolbar.setHintTools(new SolutionEntity[0]);
        }

        // the first toolbar slot holds the tool of the player's character
        initToolbar.setActiveToolsPrefabs();
    }

    void ILevelHandler.LoadLevel(XmlNodeList rootNode)
    {
        // the background comes first: it places the start and goal and clears the level
        XmlElement location = null;
        // Only looks for the location here; if several location elements exist, the last one wins.
        foreach (XmlNode node in rootNode)
        {
            if (node.Name == "location")
            {
                location = node as XmlElement;
            }
        }
        locationName = DefaultLocation;
        // Size and layers start from the toolbar's current values and are overridden only by
        // attributes that are present.
        string size = initToolbar.backgroundSize;
        int layers = initToolbar.backgroundLayers;
        if (location != null)
        {
            if (!string.IsNullOrEmpty(location.GetAttribute("name")))
            {
                locationName = location.GetAttribute("name");
            }
            if (!string.IsNullOrEmpty(location.GetAttribute("size")))
            {
                size = location.GetAttribute("size");
            }
            int parsedLayers;
            // A missing or non-numeric layers attribute keeps the toolbar's value.
            if (int.TryParse(location.GetAttribute("layers"), out parsedLayers))
            {
                layers = parsedLayers;
            }
        }
        initToolbar.InitBackground(locationName, size, layers);

        List<SolutionEntity> hints = new List<SolutionEntity>();
        // Second pass in document order: non-element nodes and unknown element names are skipped.
        foreach (XmlNode node in rootNode)
        {
            XmlElement element = node as XmlElement;
            if (element == null)
            {
                continue;
            }

            switch (element.Name)
            {
                case "solution":
                    foreach (XmlElement entity in element.SelectNodes("entity"))
                    {
                        hints.Add(ReadSolutionEntity(entity));
                    }
                    break;
                case "entity":
                    PlaceEntity(element);
                    break;
                case "toolbox":
                    LoadToolbox(element);
                    break;
                case "allies":
                    foreach (XmlElement ally in element.SelectNodes("ally"))
                    {
                        PlaceObject(ally, allyPrefabs);
                    }
                    break;
                case "obstacles":
                    foreach (XmlElement obstacle in element.SelectNodes("obstacle"))
                    {
                        // PlaceObject returns null when no prefab matches, so the launch settings
                        // are skipped for that obstacle.
                        GameObject instance = PlaceObject(obstacle, obstaclePrefabs);
                        InitialDirectionScript direction = instance != null ? instance.GetComponent<InitialDirectionScript>() : null;
                        if (direction != null)
                        {
                            direction.magnitude = ParseFloat(obstacle.GetAttribute("magnitude"));
                            direction.rotation = ParseFloat(obstacle.GetAttribute("rotation"));
                        }
                    }
                    break;
                case "pens":
                    foreach (XmlElement pen in element.SelectNodes("pen"))
                    {
                        PlacePen(pen);
                    }
                    break;
            }
        }
        // Hints from every solution element are combined in the order they were read.
        initToolbar.setHintTools(hints.ToArray());
    }

    private SolutionEntity ReadSolutionEntity(XmlElement element)
    {
        SolutionEntity entity = new SolutionEntity();
        // The stored type may carry a clone suffix, e.g. "Ball(Clone)" becomes "Ball".
        entity.name = PrefabName(element.GetAttribute("type"));
        entity.pos = ParseVector3(element.GetAttribute("pos"));
        entity.rot = ParseQuaternion(element.GetAttribute("rot"));
        entity.angle = ParseFloat(element.GetAttribute("angle"));
        return entity;
    }

    // the start point and the goal are in the scene already: move them where the level has them
    private void PlaceEntity(XmlElement element)
    {
        string type = PrefabName(element.GetAttribute("type"));
        // The start and goal must already exist as active scene objects with exactly this name;
        // they are moved, not created.
        GameObject entity = GameObject.Find(type);
        if (entity == null)
        {
            Debug.LogError("The scene has no " + type + " for the level.");
            return;
        }

        entity.transform.position = ParseVector3(element.GetAttribute("pos"));
        entity.transform.rotation = ParseQuaternion(element.GetAttribute("rot"));

        // The tag decides which role the toolbar gets the object for; objects with other tags are
        // only moved.
        if (entity.tag == "Respawn")
        {
            initToolbar.setStartPoint(entity);
        }
        else if (entity.tag == "Finish")
        {
            initToolbar.setGoalPoint(entity, locationName);
        }
    }

    // the tools the player may place, after the character's own tool in the first slot
    private void LoadToolbox(XmlElement element)
    {
        // The tools go into the arrays the toolbar returns here, by slot index.
        GameObject[] prefabs = initToolbar.getActiveToolsPrefabs();
        int[] counts = initToolbar.getActiveToolCounts();
        // Slot 0 is left for the character's tool, which setActiveToolsPrefabs fills after
        // loading.
        int slot = 1;
        foreach (XmlElement tool in element.SelectNodes("tool"))
        {
            GameObject prefab = FindPrefab(toolPrefabs, tool.GetAttribute("type"));
            // Skipped tools use no slot: for tools A, a character tool and B, A goes to slot 1 and
            // B to slot 2.
            if (prefab == null || IsCharacterTool(prefab))
            {
                continue;
            }
            // Tools beyond the toolbar's slot count are dropped.
            if (slot >= prefabs.Length)
            {
                break;
            }

            int count = 0;
            // A missing or unparsable count leaves 0.
            int.TryParse(tool.GetAttribute("count"), out count);
            prefabs[slot] = prefab;
            counts[slot] = count;
            slot++;
        }
    }

    private bool IsCharacterTool(GameObject prefab)
    {
        int index = Array.IndexOf(toolPrefabs, prefab);
        // Indices 2 through 6 inclusive, five tools; a prefab not in the array gives -1 and is not
        // a character tool.
        return index >= 2 && index <= 6;
    }

    private GameObject PlaceObject(XmlElement element, GameObject[] prefabs)
    {
        GameObject prefab = FindPrefab(prefabs, element.GetAttribute("type"));
        if (prefab == null)
        {
            Debug.LogError("No prefab for " + element.GetAttribute("type") + " of the level.");
            return null;
        }

        // A missing pos gives the origin and a missing rot gives the identity rotation.
        GameObject instance = (GameObject)Instantiate(prefab, ParseVector3(element.GetAttribute("pos")), ParseQuaternion(element.GetAttribute("rot")));
        instance.name = prefab.name;
        // Without a scale attribute the instance keeps the prefab's scale.
        if (!string.IsNullOrEmpty(element.GetAttribute("scale")))
        {
            instance.transform.localScale = ParseVector3(element.GetAttribute("scale"));
        }
        return instance;
    }

    private void PlacePen(XmlElement element)
    {
        GameObject prefab = FindPrefab(penPrefabs, element.GetAttribute("type"));
        if (prefab == null)
        {
            Debug.LogError("No pen prefab for " + element.GetAttribute("type") + " of the level.");
            return;
        }

        PolyMeshData meshData = new PolyMeshData();
        List<Vector2> points = new List<Vector2>();
        foreach (XmlElement point in element.SelectNodes("point"))
        {
            Vector3 position = ParseVector3(point.GetAttribute("pos"));
            // Only x and y of each point are used; z is dropped.
            points.Add(new Vector2(position.x, position.y));
        }
        meshData.LinePoints2D = points;
        meshData.Thickness = ParseFloat(element.GetAttribute("thickness"));
        // Only "True" in any letter case closes the shape; a missing attribute reads as an empty
        // string and leaves it open.
        meshData.ClosedSet = element.GetAttribute("closed").Equals("True", StringComparison.OrdinalIgnoreCase);

        GameObject instance = (GameObject)Instantiate(prefab);
        instance.name = prefab.name;
        // The instance is passed by ref, so the position and rotation below go to whatever object
        // BuildPolyMesh leaves in the variable.
        PolyMeshGenerator.BuildPolyMesh(ref instance, meshData);
        instance.transform.position = ParseVector3(element.GetAttribute("pos"));
        instance.transform.rotation = ParseQuaternion(element.GetAttribute("rot"));
    }

    private static GameObject FindPrefab(GameObject[] prefabs, string type)
    {
        // The first prefab with a matching name wins; a null array or null entries are passed
        // over.
        string name = PrefabName(type);
        if (prefabs != null)
        {
            foreach (GameObject prefab in prefabs)
            {
                if (prefab != null && prefab.name == name)
                {
                    return prefab;
                }
            }
        }
        return null;
    }

    // objects instantiated without a name keep Unity's "(Clone)" suffix
    private static string PrefabName(string type)
    {
        // Cuts at the first "(Clone)", e.g. "Rock(Clone)" becomes "Rock"; a type without it is
        // returned unchanged.
        int clone = type.IndexOf("(Clone)");
        return clone >= 0 ? type.Substring(0, clone) : type;
    }

    private static float ParseFloat(string value)
    {
        float result = 0f;
        // The invariant culture makes "1.5" read the same on any device locale; a failed parse
        // leaves 0.
        float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        return result;
    }

    private static float[] ParseFloats(string value, int count)
    {
        // Missing components stay 0 and extra parts are ignored: "1,2" read as three values gives
        // (1, 2, 0).
        float[] result = new float[count];
        string[] parts = value.Split(',');
        for (int i = 0; i < count && i < parts.Length; i++)
        {
            result[i] = ParseFloat(parts[i].Trim());
        }
        return result;
    }

    private static Vector3 ParseVector3(string value)
    {
        float[] v = ParseFloats(value, 3);
        return new Vector3(v[0], v[1], v[2]);
    }

    private static Quaternion ParseQuaternion(string value)
    {
        // An empty value gives the identity rotation instead of the all-zero quaternion that
        // ParseFloats would produce.
        if (string.IsNullOrEmpty(value))
        {
            return Quaternion.identity;
        }
        float[] q = ParseFloats(value, 4);
        return new Quaternion(q[0], q[1], q[2], q[3]);
    }
}
