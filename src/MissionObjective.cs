using SimpleJSON;

/// <summary>
/// One objective of a chapter, built from its JSON entry: the action that completes it and the
/// result it unlocks.
/// </summary>
public class MissionObjective
{
	public enum ObjectiveType { Primary, Optional, Hidden }

	public string id;
	public string description;
	public bool isComplete;
	public ObjectiveType type;
	public JSONNode action;
	public JSONNode result;

	public MissionObjective(JSONNode data, ObjectiveType t)
	{
		id = data["id"].Value;
		description = data["description"].Value;
		action = data["action"];
		result = data["result"];
		type = t;
	}

	public void SetComplete()
	{
		isComplete = true;
	}
}
