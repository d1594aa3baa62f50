/*
 * Checks once per run for a newer build. It fetches a text file, compares its first line to the
 * analytics app version, and offers an update dialog. If the player accepts, ShowDownloadDialog
 * starts the DownloadFile coroutine. That coroutine shows progress, saves the patch under the
 * user's documents folder, and sets the dialog's done action to start the patcher and quit. The
 * fetched URL, patch name and notes are kept in fields between these steps.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Diagnostics;
using System;

public class GameUpdater : MonoBehaviour {
   public string VersionURL;

   public UIDialog VersionUpdateDialog;


   /// <summary>
   /// Static, so it survives scene loads. Any later instance destroys itself at once, and the check
   /// runs only once per process.
   /// </summary>
   private static bool s_versionChecked = false;
   private string m_fullUrl;
   private string m_patchFile;
   private string m_patchInfo;

   IEnumerator Start() {
      if (s_versionChecked) {
         GameObject.Destroy(gameObject);
         yield break;
      }
      s_versionChecked = true;


      string platformVersionUrl = VersionURL;
      platformVersionUrl += "version_win.txt";
      var versionRequest = new WWW(platformVersionUrl);

      yield return versionRequest;
      // A failed request ends the check quietly by removing the updater.
      if (!string.IsNullOrEmpty(versionRequest.error)) {
         GameObject.Destroy(gameObject);
         yield break;
      }

      // Expected lines are the version, the base URL, the patch file name, and then free-form
      // patch notes. Empty lines are dropped first, and fewer than three remaining lines makes the
      // indexing throw.
      string[] versionText = versionRequest.text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

      string version = versionText[0].Trim();
      string baseUrl = versionText[1].Trim();
      string updateFile = versionText[2].Trim();
      m_patchInfo = string.Join("\n", versionText, 3, versionText.Length - 3);

      m_fullUrl = baseUrl + updateFile;
      m_patchFile = updateFile;

      string gameVersion = FlowController.Instance.GetComponent<GoogleAnalytics>().AppVersion;

      // This is a plain string comparison, so any version that differs triggers the dialog, not
      // only a newer one.
      if (version != gameVersion) {
         UnityEngine.Debug.LogWarning("VERSION UPDATED\n");
         UnityEngine.Debug.LogWarning("Old " + gameVersion + "\n");
         UnityEngine.Debug.LogWarning("New " + version + "\n");
         var dialog = UIManager.ShowDialog(VersionUpdateDialog) as AdventureDialogUI;
         dialog.Title = "Update Avaialable";
         dialog.Text = "A new version is available.\n\nCurrent Version " + gameVersion + "\nNew Version     " + version + "\n\nDo you wish to download?\n\n" + m_patchInfo;
		  dialog.Buttons = new ButtonInfo[]{
            GameUI.CancelButton,
            GameUI.OkButton,
			};
		  // Only the "Ok" choice starts the download. Cancel just closes the dialog, and the
		  // updater object stays alive.
		  dialog.OnChoice = (string result) => {
            if (result == "Ok") {
               UnityEngine.Debug.LogWarning("New " + version + "\n");
               ShowDownloadDialog();
            }
         };
      } else {
         UnityEngine.Debug.LogWarning("Version Up To Date " + gameVersion + "\n");
         GameObject.Destroy(gameObject);
      }
   }

   private void ShowDownloadDialog() {
      var dialog = UIManager.ShowDialog(VersionUpdateDialog) as AdventureDialogUI;
      dialog.Title = "Downloading";
      dialog.Text = string.Empty;
      dialog.Buttons = new ButtonInfo[] { GameUI.CreateButtonInfo("Ok", IconTypes.Ok) };
      // Ok stays disabled until the download succeeds or fails, so the dialog can't be dismissed
      // mid-download.
      dialog.Buttons[0].Options = GameUI.ButtonOptions.Disabled;

      UnityEngine.Debug.LogWarning(m_fullUrl);
      var www = new WWW(m_fullUrl);

      StartCoroutine(DownloadFile(dialog, www));            

   }

   // Downloads a file, and updates the progress bar
   IEnumerator DownloadFile(AdventureDialogUI dialog, WWW www) {
      // Waits one frame after the request is created before polling it.
      yield return null;

      while (!www.isDone) {
         // The fraction becomes a whole percentage, so a progress of 0.427 shows as 42%.
         dialog.Text = "Download " + ((int)(www.progress * 100)).ToString() + "% Complete\n\n" + m_patchInfo;
         yield return null;
      }

      if (!string.IsNullOrEmpty(www.error)) {
         dialog.Text = "Download Failed\n\n" + www.error;
         dialog.Buttons[0].Options = GameUI.ButtonOptions.Normal;
         yield break;
      }

      // The patch is saved in a hobl folder under MyDocuments, which is created if missing, using
      // only the last segment of the patch name.
      string patchFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "\\hobl";
      Directory.CreateDirectory(patchFolder);
      string file = System.IO.Path.Combine(patchFolder, System.IO.Path.GetFileName(m_patchFile));
      using (BinaryWriter writer = new BinaryWriter(File.Open(file, FileMode.Create))) {
         writer.Write(www.bytes);
      }

      dialog.Text = "Download Complete\n\nClick to begin patching...";
      dialog.Buttons[0].Options = GameUI.ButtonOptions.Normal;
      // The patcher gets three quoted arguments: the saved patch file, the game folder and the
      // path of hobl.exe. The runas verb with shell execute asks the OS to start it elevated.
      dialog.OnDone = () =>
                       {
                          // STARTUP PATCHER PROCESS
                          var gameFolder = Application.dataPath + "../../..";
                          UnityEngine.Debug.Log(Directory.GetCurrentDirectory());
                          UnityEngine.Debug.Log(Path.Combine(Directory.GetCurrentDirectory(), "Patcher/Patcher.exe"));
                          UnityEngine.Debug.Log(Path.Combine(Directory.GetCurrentDirectory(), "hobl.exe"));
                          UnityEngine.Debug.Log(Path.GetFullPath(gameFolder));

                          var exeFile = Path.Combine(Directory.GetCurrentDirectory(), "hobl.exe");
                           try {

                              var process = new Process();
                              process.StartInfo.FileName = Path.Combine(@".", @"Patcher/Patcher.exe");
                              process.StartInfo.Verb = "runas";
                              process.StartInfo.Arguments = String.Format("\"{0}\" \"{1}\" \"{2}\"", file, gameFolder, exeFile);

                              UnityEngine.Debug.Log(process.StartInfo.Arguments);
                              process.StartInfo.UseShellExecute = true;

                              process.Start();


                              // The game quits right after the patcher starts.
                              Application.Quit();

                              Application.Quit();
                           }
                           catch (Exception) {
                              // If the patcher can't be started, only the dialog is removed and
                              // the game keeps running.
                              UnityEngine.Object.Destroy(dialog);
                           }
                       };

   }
}
