/*
 * Serializes the current editor scene into an XML string and stores it, with a screenshot and
 * fixed metadata, on the menu manager's active level. writeScene looks up the InitToolbar and
 * keeps it in a static field, and the writers that read it depend on writeScene having set it
 * first. The writers append child elements of the scene element in a set order: location, solution
 * with start and goal entities, toolbox, allies, obstacles, then pens. Most entities write
 * themselves through their own serialize methods, given the shared writer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using AssemblyCSharpfirstpass;
using Types = System.Collections.Generic.KeyValuePair<string, System.Type>;

using UnityEngine;

public class SaveFunctions : MonoBehaviour {

	private static InitToolbar initToolbar;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public static void writeScene (string name, string description){
		initToolbar = (InitToolbar)(FindObjectOfType(typeof(InitToolbar)));

		StringBuilder sb = new StringBuilder();

		// The writer targets the StringBuilder, and leaving this block closes it, so sb holds the
		// finished document before LevelData reads it.
		using(XmlWriter writer = XmlWriter.Create(sb)) 
		{
			writer.WriteStartElement("scene");
			writer.WriteAttributeString("name", name);
			writer.WriteAttributeString("description", description);
			writer.WriteAttributeString("version", MenuManager.Instance.AppSettings.BuildVersion);
			writer.WriteAttributeString("author", PlayerPrefs.GetString("LoggedInUsername"));
			writer.WriteAttributeString("deviceId", MenuManager.Instance.UniqueDeviceID);


			// Order matters beyond the XML layout: writeToolbox calls stopGame before reading tool
			// counts and writeObstacles calls ResumeState before collecting obstacles, so moving
			// these calls changes the state each writer sees.
			writeLocation (writer);
			writeEntities (writer);
			writeToolbox (writer);
			writeAllies (writer);
			writeObstacles (writer);
			writePenObstacles (writer);
			
			// End scene
			writer.WriteEndElement();
			
			writer.Flush ();
		}

		DefaultGameLevel level = MenuManager.Instance.ActiveLevel;

		// Author here comes from the current profile, while the XML author attribute comes from
		// the LoggedInUsername preference.
		level.Author = MenuManager.Instance.profiles.currentProfile.name;
		level.Completed = false;
		level.LevelData = sb.ToString ();
		level.displayImageData = Camera.main.GetComponent<ScreenShotScript> ().CaptureScreenshot ();
		level.LevelDescription = description;
		level.levelDifficulty = "EASY";
		level.LevelName = name;
		level.Locked = false;

	}

	private static void writeEntities (XmlWriter writer) {
		UnityEngine.Object[] finishedEntities = FindObjectsOfType (typeof (EntityComponent));
		EntityComponent startPoint = null;
		EntityComponent goalPoint = null;

		writer.WriteStartElement("solution");
		SolutionEntity entity;
		// Each hint tool becomes an entity element whose pos and rot are formatted with the
		// invariant culture, so a position is written as "1.5,2,0" under any locale.
		SolutionEntity[] entities = initToolbar.getHintTools();
		for (int i = 0; i < entities.Length; ++i) {
			entity = entities[i];
			writer.WriteStartElement("entity");
			writer.WriteAttributeString("type", entity.name);
			writer.WriteAttributeString("pos", string.Format (CultureInfo.InvariantCulture, "{0},{1},{2}", entity.pos.x, entity.pos.y, entity.pos.z));
			writer.WriteAttributeString("rot", string.Format (CultureInfo.InvariantCulture, "{0},{1},{2},{3}", entity.rot.x, entity.rot.y, entity.rot.z, entity.rot.w));
			writer.WriteAttributeString("angle", string.Format (CultureInfo.InvariantCulture, "{0}", entity.angle));
			writer.WriteEndElement();
		}
		writer.WriteEndElement ();
		
		//Get start and finish objects
		
		foreach(UnityEngine.Object o in finishedEntities) {
			EntityComponent finish = o as EntityComponent;
			if(finish.name.Equals("StartPoint")) {
				startPoint = finish;
			} else if (finish.name.Equals("GoalPoint")) {
				goalPoint = finish;
			}
		}

		// Each point is written only if some EntityComponent named StartPoint or GoalPoint exists;
		// if several share a name, the last one found is used.
		if (startPoint != null) {
			startPoint.serialize (writer);
		}
		if (goalPoint != null) {
			goalPoint.serialize (writer);	
		}
	
	}
	

	private static void writeLocation (XmlWriter writer) {

		writer.WriteStartElement ("location");
		writer.WriteAttributeString("name", initToolbar.backgroundName);
		writer.WriteAttributeString("size", initToolbar.backgroundSize);
		writer.WriteAttributeString ("layers", initToolbar.backgroundLayers.ToString());
		writer.WriteEndElement();

	}

	private static void writeToolbox(XmlWriter writer) {
		writer.WriteStartElement ("toolbox");
		initToolbar.stopGame (true, false);
		GameObject[] prefabs = initToolbar.getActiveToolsPrefabs ();
		int[] toolCounts = initToolbar.getActiveToolCounts ();
		
		if (prefabs != null) {
			// prefabs and toolCounts are read as parallel arrays, so the index advances even for
			// null slots: with prefabs [A, null, B] and counts [3, 0, 2], B is written with count
			// 2.
			int toolIndex = 0;
			foreach (GameObject toolObject in prefabs) {
				if (toolObject != null) {
					ToolComponent toolComponent = toolObject.GetComponent<ToolComponent> () as ToolComponent;
					toolComponent.serialize (writer, toolCounts [toolIndex]);
				}
				toolIndex++;
			}
		}
		writer.WriteEndElement ();
	}

	private static void writeAllies(XmlWriter writer) {
		UnityEngine.Object[] allies = FindObjectsOfType(typeof(AllyComponent));
		writer.WriteStartElement ("allies");
		foreach (UnityEngine.Object o in allies) {
			AllyComponent ally = o as AllyComponent;
			ally.serialize(writer);
		}
		writer.WriteEndElement ();
	}
	
	private static void writeObstacles(XmlWriter writer) {
		initToolbar.ResumeState();
		UnityEngine.Object[] obstacles = FindObjectsOfType(typeof(ObstacleComponent));
		writer.WriteStartElement ("obstacles");

		foreach (UnityEngine.Object o in obstacles) {
			ObstacleComponent obstacle = o as ObstacleComponent;
			obstacle.serialize(writer);
		}
		
		writer.WriteEndElement ();
	}
	
	private static void writePenObstacles(XmlWriter writer) {
		UnityEngine.Object[] pens = FindObjectsOfType(typeof(PenComponent));
		writer.WriteStartElement ("pens");
		
		foreach (UnityEngine.Object o in pens) {
			PenComponent pen = o as PenComponent;
			pen.serialize(writer);
		}
		
		writer.WriteEndElement ();
	}


}
