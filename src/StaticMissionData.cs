/*
 * Reads the main mission tree from a JSON text resource the first time the static class is used.
 * It defines the serializable types for missions, their parts and the order in which parts follow
 * each other. MissionInfo.NextPart walks TreeParts to find the part after a completed one, and
 * Create instantiates a mission prefab from the mission prefab resource folder. TempSerializeData
 * builds a linear mission from a list of parts, appends it to the tree and writes the whole tree
 * back as JSON.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class StaticMissionData
{
	const string PrefabsPath = "Missions/MissionPrefabs/";
	const string MainMissionTreePath = "Missions/MissionTree";
	const string MainMissionListPath = "Missions/MissionList";

	[Serializable]
	public class BindMissionInfo
	{
		public MissionInfo Core;
		public MissionInfo[] Binders;
		public int Count;
	}

	[Serializable]
	public class TableTreeMission
	{
		public BindMissionInfo[] Table;
		public int Count;
	}
	public static TableTreeMission MainTreeMissions;
	public static List<MissionInfo> MainMissionsOpen;

	[Serializable]
	public class BindMissionParts
	{
		public int Core;
		public int[] Binders;
		public int Count;
	}

	public static bool EndMissions = false;
	public static MissionInfo[] CurrentMission;

	static StaticMissionData()
	{
		// If the resource is absent, t is null and this throws, which shows up as a
		// TypeInitializationException on first use of the class.
		var t = Resources.Load<TextAsset>(MainMissionTreePath); 
		MainTreeMissions = JsonUtility.FromJson<TableTreeMission>(t.text);


	}

	public static GameObject Get(string path)
	{
		// The path is relative to PrefabsPath, and the as cast yields null when nothing loads or
		// the asset is not a GameObject.
		return Resources.Load(PrefabsPath + path) as GameObject;
	}



	private static bool SendError()
	{
		EditorDebugError.AnyError(typeof(StaticMissionData), "Bad parse Missions/MissionTree", true);
		return true;
	}
	/// <summary>
	/// paths[0] is the mission's own prefab and each later path belongs to one part, so 3 part ids
	/// need 4 paths. MainMissionsOpen and MainTreeMissions.Table must already exist, which
	/// ExampleTempSerializeData sets up.
	/// </summary>
	private static void TempSerializeData(int id, int[] partIds, string[] paths)
	{
		if (paths.Length == 0 || partIds.Length == 0 || paths.Length-1 != partIds.Length)
		{
			Debug.LogError(typeof(StaticMissionData) + " error: paths.Length or partIds.Length is null or they not equal");
			return;
		}

		int pathId = 0;
		MissionInfo core = new MissionInfo();
		core.ClearForNewVersion = true;
		core.Data = new MissionData();
		core.Data.CountParts = partIds.Length;
		core.Data.ID = id;
		core.Data.InnerPath = paths[pathId]; pathId++;
		core.Data.Parts = new MissionPartData[core.Data.CountParts];
		for (int i = 0; i < core.Data.CountParts; i++)
		{
			core.Data.Parts[i] = new MissionPartData() { ID = partIds[i], InnerPath = paths[pathId] }; pathId++;
		}
		core.TreeParts = new BindMissionParts[core.Data.CountParts];
		// Parts are chained in list order, so ids {0, 1, 2} give 0 to 1 and 1 to 2, and the last
		// entry gets Count 0 to end the chain.
		for (int i = 0; i < core.Data.CountParts - 1; i++)
		{
			core.TreeParts[i] = new BindMissionParts()
			{
				Core = partIds[i],
				Count = 1,
				Binders = new int[] { partIds[i + 1] },
			};
		}
		core.TreeParts[core.Data.CountParts - 1] = new BindMissionParts()
		{
			Core = partIds[core.Data.CountParts - 1],
			Count = 0,
			Binders = new int[] { },
		};
		MainMissionsOpen.Add(core);

		// The table is a fixed-size array, so it is copied into a list, extended and copied back,
		// with Count kept equal to its length.
		var tempList = new List<BindMissionInfo>(MainTreeMissions.Table);
		tempList.Add(new BindMissionInfo(){ Core = core, Binders = new MissionInfo[] { }, Count = 0});
		MainTreeMissions.Table = tempList.ToArray();
		MainTreeMissions.Count = MainTreeMissions.Table.Length;


		// FileMode.Truncate needs the file to exist already, and it replaces the whole contents
		// with the new JSON.
		using (FileStream fs = new FileStream(Application.dataPath + "/GameResources/newstuff/Resources/Missions/MissionTree.txt", FileMode.Truncate))
		{
			string jsonString = JsonUtility.ToJson(MainTreeMissions);
			byte[] data = DataParser.StringToMassByte(jsonString);
			fs.Write(data, 0, data.Length);
		}
	}
	private static void ExampleTempSerializeData()
	{
		MainMissionsOpen = new List<MissionInfo>();
		MainTreeMissions = new TableTreeMission();
		MainTreeMissions.Table = new BindMissionInfo[] { };

		string[] paths = new string[] {
			"Tutorial/MissionTutorialMain",
			"Tutorial/MissionTutorialPart1",
			"Tutorial/MissionTutorialPart2",
			"Tutorial/MissionTutorialPart3",
		};
		TempSerializeData(0, new int[] { 0, 1, 2 }, paths);

		paths = new string[] {
			"Mission2/Mission2Main",
			"Mission2/Mission2Part1",
			"Mission2/Mission2Part2",
			"Mission2/Mission2Part3",
		};
		TempSerializeData(1, new int[] { 0, 1, 2 }, paths);
	}
}

[Serializable]
public class MissionPartData
{
	public int ID;
	public string InnerPath;
}

[Serializable]
public class MissionData
{
	public int ID;
	public int CountParts;
	[NonSerialized] public string GameName;
	public string InnerPath;
	public MissionPartData[] Parts;
	/// <summary>
	/// Searches the first CountParts entries from last to first, and returns null with false when
	/// no part has the ID.
	/// </summary>
	public bool GetPart(int ID, out MissionPartData data)
	{
		for (int i = CountParts - 1; i >= 0; i--)
		{
			if (ID == Parts[i].ID)
			{
				data = Parts[i];
				return true;
			}
		}
		data = null;
		return false;
	}
	public bool GetPartPath(int ID, out string path)
	{
		for (int i = CountParts - 1; i >= 0; i--)
		{
			if (ID == Parts[i].ID)
			{
				path = Parts[i].InnerPath;
				return true;
			}
		}
		// A missing part yields an empty path with false.
		path = string.Empty;
		return false;
	}
}


[Serializable]
public class MissionInfo
{
	public MissionData Data;
	public StaticMissionData.BindMissionParts[] TreeParts;
	/// <summary>
	/// State and Save are NonSerialized, so JSON never reads or writes them.
	/// </summary>
	[NonSerialized] public MissionState State; 
	[NonSerialized] public string Save;
	public bool Repeat;
	public bool ClearForNewVersion;

	/// <summary>
	/// Returns TreeParts[0].Core for -1, meaning no part is done yet. Otherwise it returns the
	/// first binder of the entry whose Core matches, scanning until an entry with Count 0. With 0
	/// to 1 to 2, NextPart(1) gives 2, and NextPart(2) reaches the Count 0 entry and gives -1.
	/// </summary>
	public int NextPart(int curComplete)
	{
		if (curComplete == -1)
		{
			return TreeParts[0].Core;
		}

		int i = 0;
		var part = TreeParts[i];
		while (part.Count > 0)
		{
			if (part.Core == curComplete)
			{
				return part.Binders[0];
			}
			part = TreeParts[++i];
		}
		return -1;
	}

	public GameObject Create()
	{
		// The prefab comes from Data.InnerPath through StaticMissionData.Get.
		return GameObject.Instantiate(StaticMissionData.Get(Data.InnerPath));
	}
}
