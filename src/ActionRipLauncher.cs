/*
 * Parses the launcher's command-line switches into the shared ActionInfoRipLauncher settings, then
 * starts one program whose install directory comes from the registry. analyzeArg must run before
 * processStart, because processStart only reads what the parse stored. When -n named a file, that
 * file is started from the Bin folder under the ArgMiwsReg key, with the settings rebuilt as
 * switches. Otherwise the batch file from -b is started from the Bin folder under the ArgRipReg
 * key. A missing install path or a failed start is shown in a message box and ends the run without
 * throwing.
 */
using System;
using Microsoft.Win32;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace AppRipLauncher
{
    class ActionRipLauncher
    {
        public ActionRipLauncher()
        {
        }

        /// <summary>
        /// 渡された引数を分析する
        /// </summary>
        /// <param name="argMsg"></param>
        public void analyzeArg(string[] argMsg)
        {
            string[] sArg;
            string[] colonSeparator = { ":" }; 
            int icnt = 0 ;

            for (icnt = 0; icnt < argMsg.Length; icnt++)
            {
                // For -b:-f:run.bat -x the parts are "-b" and "-f:run.bat -x".
                sArg = argMsg[icnt].Split(colonSeparator, 2, StringSplitOptions.RemoveEmptyEntries);  //最初に出たコロンで2要素に分解（要素１はファイル名になるため）

                // An argument with no colon, or with nothing after it, sets nothing.
                if (sArg.Length < 2)
                {
                    continue;
                }

                // Keys match exactly and case-sensitively; a later switch with the same key
                // overwrites the earlier one, and unknown keys are ignored.
                switch (sArg[0])
                {
                    case "-m":
                        ActionInfoRipLauncher.Instance.ArgMode = sArg[1];
                        break;
                    case "-b":
                        ActionInfoRipLauncher.Instance.ArgBatFile = sArg[1];

                        // Parsed at once, so each -b switch adds its tokens to BatFileArg, while
                        // ArgBatFile and BatFileName keep only the last value.
                        analyzeBatFile(sArg[1]);
                        break;
                    case "-r":
                        ActionInfoRipLauncher.Instance.ArgRipReg = sArg[1];
                        break;
                    case "-w":
                        ActionInfoRipLauncher.Instance.ArgMiwsReg = sArg[1];
                        break;
                    case "-n":
                        ActionInfoRipLauncher.Instance.ArgMiwsFile = sArg[1];
                        break;

                    default:
                        break;
                }

            }
        }

        /// <summary>
        /// バッチファイル部分を分析
        /// </summary>
        /// <param name="argMsg"></param>
        private void analyzeBatFile(string argMsg)
        {
            string[] sArgInfo;
            string[] sArg;
            string[] spaceSeparator = { " " };
            string[] colonSeparator = { ":" };
            string argAll;
            string argInfoBefor;
            int icnt = 0;

            // Quotes are removed first, so a quoted part is cut at its spaces like the rest.
            argAll = argMsg.Replace("\"", "");

            // Empty tokens from double, leading or trailing spaces are dropped.
            sArgInfo = argAll.Split(spaceSeparator, System.StringSplitOptions.RemoveEmptyEntries);
            for (icnt = 0; icnt < sArgInfo.Length; icnt++)
            {
                sArg = sArgInfo[icnt].Split(colonSeparator, 2, StringSplitOptions.RemoveEmptyEntries);  //最初に出たコロンで2要素に分解（要素１はファイル名になるため）
                // For "-f:run.bat -x 1" BatFileName becomes run.bat and BatFileArg "-x 1"; any
                // other token is kept whole, colon included.
                if (sArg[0] == "-f")
                {
                    ActionInfoRipLauncher.Instance.BatFileName = sArg[1];
                }
                else
                {

                    // BatFileArg stays null until the first non -f token, so no leading space is
                    // added.
                    argInfoBefor = ActionInfoRipLauncher.Instance.BatFileArg;
                    if (argInfoBefor == null)
                    {
                        ActionInfoRipLauncher.Instance.BatFileArg = sArgInfo[icnt];
                    }
                    else
                    {
                        ActionInfoRipLauncher.Instance.BatFileArg = argInfoBefor + " " + sArgInfo[icnt];
                    }
                }
            }

        }

        /// <summary>
        /// プロセス起動
        /// </summary>
        public void processStart()
        {
            string dirPath;
            string appname;
            string arg;
            string appDirctory;

            // A -n file selects this branch even when -b was also given.
            if (ActionInfoRipLauncher.Instance.ArgMiwsFile != null)
            {
                dirPath = getPath(ActionInfoRipLauncher.Instance.ArgMiwsReg);
                //エラー処理
                if (dirPath == null)
                {
                    MessageBox.Show("Not install this program.");
                    return;
                }
                appname = dirPath + "\\Bin\\" + ActionInfoRipLauncher.Instance.ArgMiwsFile;
                appDirctory = dirPath + "\\Bin";

                // Defaults for -r and -w and an absent -b add nothing here.
                arg = ActionInfoRipLauncher.Instance.getArgMode() + ActionInfoRipLauncher.Instance.getArgBat() + ActionInfoRipLauncher.Instance.getArgRipReg()
                    + ActionInfoRipLauncher.Instance.getArgMiwsReg();

                AppExecute(appname, arg, appDirctory, false);
                return;
            }



            dirPath = getPath (ActionInfoRipLauncher.Instance.ArgRipReg );
            //エラー処理
            if (dirPath == null)
            {
                MessageBox.Show("Not install this program.");
                return;
            }
            appname = dirPath + "\\Bin\\" + ActionInfoRipLauncher.Instance.BatFileName;
            // With the default RIP key and BatFileArg "-x 1" this gives "-x 1 "; a null BatFileArg
            // concatenates as empty, which leaves a leading space.
            arg = ActionInfoRipLauncher.Instance.BatFileArg + " " + ActionInfoRipLauncher.Instance.getArgRipReg();
            // Compared from the constant, so that a missing -m (ArgMode null) is not chf and does not
            // throw.
            if (ActionInfoRipLauncher.ARG_MODE_CHANGE_FOLDER.CompareTo(ActionInfoRipLauncher.Instance.ArgMode) == 0)
            {
                // In chf mode "-x 1 " becomes "-x 1  -k:miwsrip".
                arg = arg + " " + ActionInfoRipLauncher.ARG_KEY_RIP;
            }
            appDirctory = dirPath + "\\Bin";


            // true starts the batch file without a console window; the -n branch passes false and
            // keeps a window.
            AppExecute(appname, arg, appDirctory,true);
        }
#region Common

        /// <summary>
        /// インストールパスを取得
        /// </summary>
        /// <param name="reg">使用するレジストリ名</param>
        /// <returns>インストールパス（取得できない時はnull）</returns>
        private string getPath( string reg)
        {
            string sKey;
            RegistryKey regKey;
            string sPath;

            //レジストリから取得//

            //レジストリ表記＝＞HKEY_LOCAL_MACHINE\Software\Galtenex\[使用するレジストリ]
            sKey = ActionInfoRipLauncher.REG_KEY_ROOT + reg;

            try
            {
                // A missing key returns null, so the following GetValue call throws, and a
                // non-string value fails the cast; both are caught and yield null. A missing
                // InstallDir value yields null directly.
                regKey = Registry.LocalMachine.OpenSubKey(sKey);
                sPath = (string)regKey.GetValue(ActionInfoRipLauncher.REG_KEY_INSTALLDIR);
                regKey.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
                sPath = null;
            }

            return sPath;
        }
        

        /// <summary>
        /// Starts appName with arg in directory without the shell, so CreateNoWindow takes effect,
        /// and start errors are caught and shown rather than thrown. The finally block pauses one
        /// second after every attempt and does not wait for the started process to exit.
        /// </summary>
        private void AppExecute(string appName, string arg, string directory, bool createNoWindow)
        {
            try
            {
                //Windowズを開始する
                Process p = new Process();

                //シェルを使用しない
                p.StartInfo.UseShellExecute = false;

                //Standard output is handed on, not redirected to a pipe that nothing reads
                p.StartInfo.RedirectStandardOutput = false;

                //起動するWindowズを指定する
                p.StartInfo.FileName = appName;

                //起動する引数を設定する
                p.StartInfo.Arguments = arg;

                //起動するカレントディレクトリを設定する
                p.StartInfo.WorkingDirectory = directory;

                //ウィンドウ表示
                p.StartInfo.CreateNoWindow = createNoWindow;

                //起動する
                p.Start();
            }
            catch (Exception e)
            {
                Console.WriteLine("Message:[" + e.Message + "] StackTrace:[" + e.StackTrace + "]");
                MessageBox.Show(e.Message);
            }
            finally
            {
                //念のため終了を待つ
                System.Threading.Thread.Sleep(1000);
            }
        }

#endregion
    }
}
