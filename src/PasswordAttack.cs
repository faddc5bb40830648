using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

/// <summary>
/// Cracks a user's password on a server: AutoInit loads what the server knows of the target, the
/// form is filled with word lists and facts, and Attack reveals the password once the form is
/// complete.
/// </summary>
public class PasswordAttack : App
{
	public PasswordAttackForm form;
	public Text targetTxt;
	public Text userTxt;
	public Text resultTxt;
	public string path;
	public string username;

	public void AutoInit(string path, string username)
	{
		this.path = path;
		this.username = username;
		targetTxt.text = path;
		userTxt.text = username;
		Dictionary<string, string> args = new Dictionary<string, string>();
		args.Add("target", path);
		args.Add("username", username);
		APIController.GetInstance().Request("/password", args, OnData, OnError);
	}

	private void OnData(JSONNode data)
	{
		if (!data["success"].AsBool)
		{
			resultTxt.text = data["data"]["message"].Value;
			return;
		}
		form.data = data;
		form.OnDictionaryChange();
	}

	private void OnError(string e)
	{
		resultTxt.text = e;
	}

	public void Attack()
	{
		form.OnDictionaryChange();
		if (form.data == null || !form.IsComplete())
		{
			resultTxt.text = "Attack failed: not enough information on the target.";
			return;
		}
		string password = form.data["data"]["password"].Value;
		resultTxt.text = "Password found: " + password;
		PlayerController.GetInstance().SetHivemindPassword(path, password);
		PlayerController.GetInstance().Save();
		Dictionary<string, string> done = new Dictionary<string, string>();
		done.Add("command", "password-attack");
		done.Add("target", path);
		MissionCenter.GetInstance().RegisterSuccessfulCommand(done);
	}
}
