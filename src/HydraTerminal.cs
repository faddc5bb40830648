/*
 * Adds a connect command to a terminal app and uses it to open one of the graphical templates in
 * templateList. Connect checks for one target word and hands off to the webcam or FGM handler.
 * Each handler ends in LoadTemplate, which hides the terminal, shows the template and sizes the
 * frame to it. templateList is indexed by position: slot 0 must be a WebcamTemplate and slot 1 an
 * FGMTemplate, or the cast yields null and loading fails.
 */
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

 
	public class HydraTerminal : AppTerminal
	{
		public JSONData urlDataHardCode;
		public JSONData fileDataCode;
		public TextAsset urlAssetsHardCode;

		public RectTransform moduleSize;
		public List<HydraTemplate> templateList = new List<HydraTemplate>();

		public override void Start()
		{
			terminal.RegisterCommand("connect", new TerminalCommand(Connect, ConnectHelp));
			base.Start();
			OSAI.GetInstance().InitiateModule(2, 0f);
		}

		private void Update() { }

		public void Connect(TerminalCommandRequest request)
		{
			if(request.arguments.Count != 1)
			{
				ReportInvalidParameter("[target]", "connect webcam targetUrl", false);
				return;
			}

			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("target", request.arguments[0]);

			// Marks the terminal busy before dispatching; failed webcam connections release it
			// with StopProcessing.
			terminal.processCompleted = false;

			if(request.arguments[0] == "webcam")
			{
				WaitForConnectWebcam(request);
			}
			else if(request.arguments[0] == "fgm")
			{
				FGMConnect(request);
			}
			else
			{
				ReportInvalidParameter("[target]", "connect webcam targetUrl", false);
				return;
			}
		}

		public void WaitForConnectWebcam(TerminalCommandRequest request)
		{
			terminal.InsertLog("Identifying protocol...");
			List<string> value;
			WebcamTemplate model = templateList[0] as WebcamTemplate;

			// Requires exactly one value for the -t switch. Only one fixed host then loads the
			// webcam template, and any other host logs Unable to connect and ends processing.
			if(!request.switches.TryGetValue("t", out value) || value.Count != 1)
			{
				ReportInvalidParameter("-t target", "connect webcam targetUrl", false);
				return;
			}

			if(request.switches.TryGetValue("t", out value))
			{
				if(request.switches["t"][0] == "webcam.vigil.example")
				LoadTemplate(model);
					else
					{
						Debug.Log("Unable to connect");
						terminal.InsertLog("Unable to connect");
						terminal.NewLine();
						terminal.StopProcessing();
					} 
			}
			else
			{
				Debug.Log("Unable to connect");
				terminal.InsertLog("Unable to connect");
				terminal.NewLine();
				terminal.StopProcessing();
			}
		}

		public void FGMConnect(TerminalCommandRequest request)
		{
			List<string> value;
			FGMTemplate model = templateList[1] as FGMTemplate;

			// All three switches are optional and only their first value is used. The template
			// loads even with none given, and a switch present with an empty value list makes the
			// [0] index throw.
			if(request.switches.TryGetValue("t", out value))
			{
				model.SetTarget(request.switches["t"][0]); 
			}

			if(request.switches.TryGetValue("u", out value))
			{
				model.SetUsername(request.switches["u"][0]); 
			}

			if(request.switches.TryGetValue("p", out value))
			{
				model.SetPassword(request.switches["p"][0]); 
			} 

			LoadTemplate(model);
		}

		/// <summary>
		/// Shows a scan animation on a loader line before loading the template at templateInt. cnt
		/// rises by 0.5 after each one-second wait until it reaches timer, which gives 2 / 0.5 = 4
		/// updates and about four seconds.
		/// </summary>
		IEnumerator ConnectAnswer(int templateInt)
		{
				terminal.loader = terminal.InsertLog("");
				InsertSeparator();

				float timer = 2f;
				float cnt = 0f;
				float speed = 0.5f;
				while(timer  > cnt)
				{
					yield return new WaitForSeconds(1f);
					cnt += speed;
					terminal.loader.GetComponent<Text>().text = GetRandomSeed(10) +  " Scanning RDP protocol...\n\n" + GetRandomSeed(10) + " Scanning SCP protocol…";
					Debug.Log("is loading" );
				}
				LoadTemplate(templateList[templateInt] );

		}

		/// <summary>
		/// The help lists -u and -p, which only FGMConnect reads.
		/// </summary>
		public void ConnectHelp()
		{
			terminal.InsertLog("The connect command will initiate a connection with the target URL using the indicated protocol. The supported protocol include:"  );
			terminal.InsertLog("- FGM: Firewall configuration via FGM (cisco, checkpoint & fortinet)\n"  );
			terminal.InsertLog("Parameters:"  );
			terminal.InsertLog("> [target]: url of the target to connect with/n"  );
			terminal.InsertLog("Optional parameters:"  );
			terminal.InsertLog("> -u [username]"  );
			terminal.InsertLog("> -p [password]\n"  );
			terminal.InsertLog("Supported protocols:"  );
			terminal.InsertLog("Webcam protocol : Will allow you to access and monitor a webcam."); 
			terminal.InsertLog("Usage: connect [webcam] -t [URL] \n"); 

		}

		/// <summary>
		/// moduleSize here is the terminal's own frame, set from the template's width and height
		/// fields after the template is activated. ResizeTemplate then sizes the template's module
		/// frame from its templateSize.
		/// </summary>
		public void LoadTemplate(HydraTemplate template)
		{
			terminal.gameObject.SetActive(false);

			template.ActivateTemplate();

			this.moduleSize.sizeDelta = new Vector2(template.templateSizeWidth, template.templateSizeHeight);

			template.ResizeTemplate(moduleSize.sizeDelta);
		}
	}
