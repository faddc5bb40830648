/*
 * Adds SCP login to the file browser, using either a username and password or an SSH key owned in
 * the player's PlayFab inventory. At Start it fetches the SCP catalog. When the inventory loads,
 * each owned item whose catalog data names the server in serverTxt becomes an SSHKey entry. Both
 * login paths send the same /scp request, and on success WaitForSCP reveals the file view, fills
 * the storage and speed gauges and asks the folder manager to load the server's spreadsheet
 * listing from the root. ClearInventory and DeactivateKey return the key panel to its empty state.
 */
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using PlayFab.ClientModels;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
 

    public class SCPBrowserTemplate : FileBrowser
    {
        [Header("SCP Settings")]
        public CanvasGroup noSSHGrp;
        [Header("SCP Settings")]
        public CanvasGroup sshKeyGrp;
        [Header("SCP Settings")]
        public CanvasGroup cannotUsernameGrp;
        public List<CatalogItem> catalogSCP;
        public List<ItemInstance> itemSCP;
        public List<SSHKey> scpSSHKeys;
        public bool smbOpen;
        public bool isRunning;
        public SSHKey sshRef;
        public SSHKey currentKey;
        public Text descriptionRef;

        public override void Start()
        {
            base.Start();

            LoadCatalog();
        }

        public override void OnDisconnect()
        {
            base.OnDisconnect();
            // Resets the panels to the no-key view after the base disconnect.
            cannotUsernameGrp.alpha = 0f;
            sshKeyGrp.alpha = 0f;
            noSSHGrp.alpha = 1f;
        }

        public void LoadCatalog()
        {
            // The catalog arrives asynchronously and is appended rather than replaced.
            // OnInventorySuccess matches against whatever catalogSCP holds at that moment, so an
            // inventory reply that arrives first finds no keys.
            PlayFabController.GetInstance().GetCatalog("SCP", OnCatalogSMBSuccess, OnError);
        }

        public void OnCatalogSMBSuccess(List<CatalogItem> items)
        {
            foreach (CatalogItem item in items)
            {
                catalogSCP.Add(item);
            }
        }

        public override void LoadInventory()
        {
            base.LoadInventory();
            PlayFabController.GetInstance().GetInventory(OnInventorySuccess, OnError);
            // Drops the selected key, so OnClickSSHKey does nothing until a key is chosen again.
            currentKey = null;
            Debug.Log("cc");
        }

        public void OnInventorySuccess(List<ItemInstance> items)
        {
            foreach (CatalogItem itemData in catalogSCP)
            {
                foreach (ItemInstance data in items)
                {
                    // The catalog item's CustomData is parsed for every inventory item it is
                    // compared with. A key is made only when the item ids match and its ServerPath
                    // equals the server field's current text.
                    JSONNode obj = JSON.Parse(itemData.CustomData);
                    if (data.ItemId == itemData.ItemId && obj["ServerPath"].Value == serverTxt.text)
                    {
                        SSHKey ssh = Instantiate(sshRef);
                        ssh.transform.SetParent(itemTransform, false);
                        ssh.title = data.DisplayName;
                        Debug.Log(obj);
                        Debug.Log(obj["Username"].Value);
                        // Level must parse as an integer, or int.Parse throws and the remaining
                        // items are skipped.
                        ssh.SetValues(int.Parse(obj["Level"].Value), obj["Csv"].Value, obj["ServerPath"].Value, obj["Username"].Value);
                        ssh.titleTxt.text = data.DisplayName;
                        ssh.gameObject.SetActive(true);
                        itemSCP.Add(data);
                        scpSSHKeys.Add(ssh);
                    }
                }
            }
            // Counts the whole itemSCP list, so keys left from an earlier load also count.
            if (this.itemSCP.Count == 0)
            {
                noItemsGrp.alpha = 1f;
                itemsGrp.alpha = 0f;
                noSSHGrp.alpha = 1f;
                sshKeyGrp.alpha = 0f;
                sshKeyGrp.interactable = false;
                sshKeyGrp.blocksRaycasts = false;
            }
            else
            {
                noItemsGrp.alpha = 0f;
                itemsGrp.alpha = 1f;
            }
        }

        public void OnError(string e)
        {
            Debug.Log(e);
        }

        public void OnClick()
        {
            // Password login sends the literal none as the SSH key value.
            OnConnect(serverTxt.text, userTxt.text, passwordTxt.text, "none", scpData);
        }

        public void OnClickSSHKey()
        {
            if (currentKey != null)
            {
                // Key login sends the key's username and its title as the -ssh value, with no
                // password.
                OnConnect(serverTxt.text, currentKey.usernameRef, currentKey.title, scpData);
            }
        }

        public void ActivateSSH()
        {
            noItemsGrp.alpha = 0f;
            itemsGrp.alpha = 1f;
            noSSHGrp.alpha = 0f;
            sshKeyGrp.alpha = 1f;
            sshKeyGrp.interactable = true;
            sshKeyGrp.blocksRaycasts = true;
        }

        public void OnConnect(string server, string user, string password, string sshKey, JSONNode data)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("target", server);
            param.Add("-u", user);
            param.Add("-p", password);
            param.Add("-ssh", sshKey);
            // Both overloads post the same /scp request and route the reply to WaitForSCP; the
            // data argument is not sent.
            APIController.GetInstance().Request("/scp", param, WaitForSCP, OnAPIError);
        }

        public void OnConnect(string server, string user, string sshKey, JSONNode data)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("target", server);
            param.Add("-u", user);
            param.Add("-ssh", sshKey);
            APIController.GetInstance().Request("/scp", param, WaitForSCP, OnAPIError);
        }

        public void WaitForSCP(JSONNode data)
        {
            // Only the exact string false counts as failure.
            if (data["success"].Value == "false")
            {
                OnError();
                Debug.Log("Error");
                return;
            }

            loginGrp.alpha = 0f;
            loginGrp.interactable = false;
            loginGrp.blocksRaycasts = false;
            // DOKill stops any fade still running on fileGrp. The 0.1 second fade then runs 5 yoyo
            // loops (up, down, up, down, up), so the group flickers and ends at full alpha.
            fileGrp.DOKill();

            fileGrp.DOFade(1f, 0.1f).SetLoops(5, LoopType.Yoyo);

            fileGrp.interactable = true;
            fileGrp.blocksRaycasts = true;

            FadeFileBrowser();

            audioSrc.Play();

            folderManagerRef.InitFileUploadable(data["data"]["filesystem"]["spreadsheet"].Value);
            // Storage is used as is and speed is scaled. A speed of 2500 gives the network circle
            // 250 and the label 2.5 GB/S, and a storage of 40 shows 40%.
            storageCircle.SetValue(data["data"]["filesystem"]["storage"].AsFloat, 0f, 0);
            networkCircle.SetValue(data["data"]["filesystem"]["speed"].AsFloat / 10f, 0f, 0);
            storageTxt.text = data["data"]["filesystem"]["storage"].Value + "%";
            speedTxt.text = data["data"]["filesystem"]["speed"].AsFloat / 1000f + " GB/S";

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("url", data["data"]["filesystem"]["spreadsheet"].Value);

            // The spreadsheet value both initialises uploads and serves as the url parameter for
            // loading the listing at /.
            folderManagerRef.RequestOnlineCSV(data["data"]["filesystem"]["spreadsheet"].Value, "/", false, param, folderManagerRef.CSVSuccessCallback, folderManagerRef.CSVErrorCallback);
        }

        public void OnAPIError(string e)
        {
            Debug.Log(e);
        }

        public override void ClearInventory()
        {
            base.ClearInventory();
            // Destroys every key entry object and empties both lists, so the next inventory load
            // starts from nothing.
            if (this.scpSSHKeys.Count > 0)
            {
                for (int i = 0; i < this.scpSSHKeys.Count; i++)
                {
                    Destroy(scpSSHKeys[i].gameObject);
                }
            }
            this.scpSSHKeys.Clear();
            this.itemSCP.Clear();
        }

        public void CheckActiveKey()
        {
            // Deactivates every active key and leaves the panels as they are.
            foreach (SSHKey key in scpSSHKeys)
            {
                if (key.active)
                {
                    key.DeactivateKey();
                }
            }
        }

        public void DeactivateKey()
        {
            foreach (SSHKey key in scpSSHKeys)
            {
                if (key.active)
                {
                    key.DeactivateKey();
                }
            }
            // After deactivating the keys, returns the panels to the no-key state and calls
            // FadeIn(0f) on the first login fade.
            noSSHGrp.alpha = 1f;
            sshKeyGrp.alpha = 0f;
            sshKeyGrp.interactable = false;
            sshKeyGrp.blocksRaycasts = false;
            cannotUsernameGrp.alpha = 0f;
            loginfadeIn[0].GetComponent<TweenFade>().FadeIn(0f);
        }
    }
