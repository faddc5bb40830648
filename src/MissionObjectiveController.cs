/*
 * Holds the mission's objective list and matches executed commands against it.
 * GetSuccessfulObjectives takes a command's JSON data and returns the incomplete objectives of
 * type command whose prerequisite, checked through PlayerController, is met and whose config
 * entries match the data. The other queries report progress over primary objectives, the first
 * incomplete description and the latest completed wingman result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class MissionObjectiveController : MonoBehaviour {

  private static MissionObjectiveController instance;

  /// <summary>
  /// Kept in registration order, which decides which objective GetCurrentObjective and
  /// GetLastWingman pick.
  /// </summary>
  public List<MissionObjective> objectives = new List<MissionObjective>();

  public static MissionObjectiveController GetInstance() {
    return instance;
  }

  void Start() {
    instance = this;
  }

  public void RegisterObjective(MissionObjective objective) {
    objectives.Add(objective);
  }

  public void RemoveObjective(MissionObjective objective) {
  }

  public void ClearObjectives() {
    objectives.Clear();
  }

  public MissionObjective GetObjectiveByID(string id) {
    foreach (MissionObjective o in objectives) {
      if(o.id == id) {
        return o;
      }
    }
    return null;
  }

  public List<MissionObjective> GetSuccessfulObjectives(JSONNode commandData) {
    List<MissionObjective> successfulObjectives = new List<MissionObjective>();
    foreach (MissionObjective o in objectives) {// objectives not complete and typed command
      if(!o.isComplete && o.action["type"].Value == "command") {
        if(o.action["requires"] != null && !PlayerController.GetInstance().IsCompletedObjective(o.action["requires"].Value)) {
          // we need to wait until the required objective is complete
          continue;
        }
        bool foundObjective = true;
        // Each config key is looked up in the command data, and a key missing from the data fails
        // the objective; plain values compare as lowercased strings, so "Scan" in config matches
        // "scan" in the command.
        foreach(KeyValuePair<string, JSONNode> entry in o.action["config"].AsObject) {
          string key = entry.Key;
          string value = entry.Value.Value.ToLower();

          if(entry.Value.AsArray != null && entry.Value.AsArray.Count > 0)  {
            foundObjective = CheckForArrayCompletedObjective(commandData[key].AsArray, entry.Value.AsArray);
            if(!foundObjective) {
              break;
            }
          }

          if(commandData[key] == null) {
            foundObjective = false;
            break;
          }
          if(value.Contains("<") || value.Contains(">")) {// has (in)equality
            string val = commandData[key].Value;
            // The single-character branches require that no "=" is present, so "<=5" only reaches
            // the first branch; for example config ">=3" with a command value of 4 passes, while
            // "<2" with 4 fails.
            if(value.Contains("<=") && commandData[key].AsInt <= int.Parse(value.Replace("<=", string.Empty))) {
              foundObjective = true;
            } else if(value.Contains(">=") && commandData[key].AsInt >= int.Parse(value.Replace(">=", string.Empty))) {
              foundObjective = true;
            } else if(!value.Contains("=") && value.Contains("<") && commandData[key].AsInt < int.Parse(value.Replace("<", string.Empty))) {
              foundObjective = true;
            } else if(!value.Contains("=") && value.Contains(">") && commandData[key].AsInt > int.Parse(value.Replace(">", string.Empty))) {
              foundObjective = true;
            } else {
              foundObjective = false;
            }
            break;
          }
          if(commandData[key].Value.ToLower() != value) {
            foundObjective = false;
            break;
          }
        }
        if(foundObjective) {
          successfulObjectives.Add(o);
        }
      }
    }
    return successfulObjectives;
  }

  /// <summary>
  /// True when any element of the command array equals any allowed value in the objective array,
  /// compared by string value; an empty command array gives false.
  /// </summary>
  bool CheckForArrayCompletedObjective(JSONArray commandArray, JSONArray objectiveArray) {
    foreach(JSONNode c in commandArray) {
      if(CheckCurrentObjectiveNode(c, objectiveArray)) {
        return true;
      }
    }
    return false;
  }

  bool CheckCurrentObjectiveNode(JSONNode node, JSONArray objectiveArray) {
    foreach(JSONNode a in objectiveArray) {
      if(node.Value == a.Value) {
        return true;
      }
    }
    return false;

  }

  public float GetObjectiveProgression() {
    int totalCompletedObjectives = 0;
    int totalRequiredObjectives = 0;
    foreach (MissionObjective o in objectives) {
      if(o.type == MissionObjective.ObjectiveType.Primary) {
        if(o.isComplete)  {
          totalCompletedObjectives++;
        }
        totalRequiredObjectives ++;
      }
    }
    // With no primary objectives the result is 0 instead of a division by zero; otherwise, for
    // example, 2 complete out of 4 primaries gives 0.5, and secondary objectives never count.
    if(totalRequiredObjectives == 0) {
      return 0;
    }
    return totalCompletedObjectives / (float)totalRequiredObjectives;
  }

  /// <summary>
  /// Returns the first incomplete objective of any type in list order, or the fixed text once all
  /// are complete or the list is empty.
  /// </summary>
  public string GetCurrentObjective() {
    foreach (MissionObjective o in objectives) {
      if(!o.isComplete)  {
        return o.description;
      }
    }
    return "No objectives";
  }

  public JSONNode GetLastWingman() {
    MissionObjective wingmanObjective = null;
    foreach (MissionObjective o in objectives) {
      // Keeps overwriting the match, so the last completed wingman objective in list order wins.
      if(o.isComplete && o.result["type"] != null && o.result["type"].Value == "wingman")  {
        wingmanObjective = o;
      }
    }
    if(wingmanObjective != null) {
      return wingmanObjective.result["config"];
    }
    return null;

  }
}
