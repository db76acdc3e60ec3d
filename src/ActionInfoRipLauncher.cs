/*
 * Holds the settings parsed from the command line in one lazily created shared instance and
 * rebuilds them as argument strings. ActionRipLauncher.analyzeArg fills the properties before
 * processStart reads them through the get methods. Each get method returns a switch with a
 * trailing space. The -b, -r and -w methods return an empty string when the value is absent or the
 * default, so callers can simply concatenate the results.
 */
using System;

namespace AppRipLauncher
{
    class ActionInfoRipLauncher
    {
        public static string ARG_MODE_RLP           = "rlp";            //RIPサーバー起動バッチファイル
        public static string ARG_MODE_PRINTERMANAGER = "pm";           //PRINTERMANAGER起動バッチファイル
        public static string ARG_MODE_CHANGE_FOLDER  = "chf";          //フォルダ切り替えバッチファイル
        public static string ARG_MODE_PROFILEMANAGER = "pf";           //プロファイル管理バッチファイル

        public static string ARG_MODE_LICENSE        = "lcs";          //ライセンス管理バッチファイル

        public static string REG_KEY_INSTALLDIR = "InstallDir"; //インストールディレクトリ
        /// <summary>
        /// Joined with a key name such as StandAloneRIP to form the path under HKEY_LOCAL_MACHINE
        /// that getPath opens.
        /// </summary>
        public static string REG_KEY_ROOT="Software\\Galtenex\\";

        public static string APP_MIWS_NAME = "AppMIWSLauncher.exe";

        public static string REG_KEY_RIP = "StandAloneRIP";
        public static string REG_KEY_MIWS = "Miws";

        /// <summary>
        /// Added inside the quoted -b value by getArgBat for every mode except pf, and to the batch
        /// arguments by processStart in chf mode.
        /// </summary>
        public static string ARG_KEY_RIP = "-k:miwsrip";

        private static ActionInfoRipLauncher instance = null;

        private string i_argMode = null;                            //引数のモード文字列
        private string i_argBat = null;                             //引数の一連の処理文字列
        private string i_argMiwsFile = null;                        //引数のMIWS起動ファイル名
        private string i_batFileName = null;                        //モード毎に読み込んでいるバッチファイル名         -f:xxx.bat
        private string i_batFileArg = null;                         //モード毎に読み込んでいるバッチファイルへの引数   -a:
        /// <summary>
        /// Starts at the default key, so without -r getPath reads the default key and getArgRipReg
        /// forwards nothing; i_argMiwsReg follows the same rule for -w.
        /// </summary>
        private string i_argRipReg = ActionInfoRipLauncher.REG_KEY_RIP; //引数の現在使うレジストリキー
        private string i_argMiwsReg = ActionInfoRipLauncher.REG_KEY_MIWS; //引数の現在使うレジストリキー

        private ActionInfoRipLauncher()
        {
        }

        public static ActionInfoRipLauncher Instance
        {
            get
            {
                // Created on first access and kept for the whole run, so the values analyzeArg
                // stores are the ones processStart later reads.
                if (instance == null)
                {
                    instance = new ActionInfoRipLauncher();
                }

                return instance;
            }
        }

        /// <summary>
        /// 引数のモード取得
        /// -m... モード呼び出しキー無し
        /// </summary>
        public string getArgMode()
        {
            // A null ArgMode concatenates as empty and gives "-m: "; ArgMode "pm" gives "-m:pm ".
            return "-m:" + ArgMode + " ";
        }

        /// <summary>
        /// 引数の一連の処理取得
        /// -b:...MIWSで使用しない
        /// -> ""
        /// </summary>
        public string getArgBat()
        {
            if (i_argBat == null) {
                return "";
            }
            // Compared from the constant, so that -b without -m (i_argMode null) does not throw.
            if (ARG_MODE_PROFILEMANAGER.CompareTo(i_argMode) == 0)
            {
                return "-b:\"" + i_argBat + "\" ";
            }

            // The key goes inside the quotes so it travels as part of the same value; i_argBat
            // "-f:a.bat x" in mode rlp gives -b:"-f:a.bat x -k:miwsrip" plus a trailing space.
            return "-b:\"" + i_argBat + " " + ARG_KEY_RIP + "\" ";
        }

        /// <summary>
        /// 引数の現在のRIPレジストリキー取得
        /// -r:.. デフォルトのレジストリキーの時は空白とする
        /// </summary>
        public string getArgRipReg()
        {
            // The string == operator compares values, so -r given with the default key also yields
            // "".
            if (ArgRipReg == ActionInfoRipLauncher.REG_KEY_RIP)
            {
                return "";
            }
            // For -r:Test the result is "-r:Test ".
            return "-r:" + ArgRipReg + " ";
        }

        /// <summary>
        /// 引数の現在のMIWSレジストリキー取得
        /// -w:.. デフォルトのレジストリキーの時は空白とする
        /// </summary>
        public string getArgMiwsReg()
        {
            if (ArgMiwsReg == ActionInfoRipLauncher.REG_KEY_MIWS)
            {
                return "";
            }
            return "-w:" + ArgMiwsReg + " ";
        }

        /// <summary>
        /// モード保持
        /// </summary>
        public string ArgMode
        {
            get { return i_argMode; }
            set { i_argMode = value; }
        }

        /// <summary>
        /// 一連の処理（バッチファイル名あり）要素保持
        /// </summary>
        public string ArgBatFile
        {
            // Holds the whole -b value as given; analyzeBatFile splits the same text into
            // BatFileName and BatFileArg.
            get { return i_argBat; }
            set { i_argBat = value; }
        }

        /// <summary>
        /// レジストリキー保持
        /// </summary>
        public string ArgRipReg
        {
            get { return i_argRipReg; }
            set { i_argRipReg = value; }
        }

        public string ArgMiwsReg
        {
            get { return i_argMiwsReg; }
            set { i_argMiwsReg = value; }
        }

        /// <summary>
        /// MIWS起動ファイル保持
        /// </summary>
        public string ArgMiwsFile
        {
            get { return i_argMiwsFile; }
            set { i_argMiwsFile = value; }
        }

        /// <summary>
        /// バッチファイル名保持
        /// </summary>
        public string BatFileName
        {
            // Set from the -f: token; when several are given, the last one wins.
            get { return i_batFileName; }
            set { i_batFileName = value; }
        }

        /// <summary>
        /// バッチファイルへの引数保持
        /// </summary>
        public string BatFileArg
        {
            get { return i_batFileArg; }
            set { i_batFileArg = value; }
        }
    }
}
