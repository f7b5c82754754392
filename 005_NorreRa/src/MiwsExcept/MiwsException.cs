/*
 * Serves both as the exception type this code throws and as a per-method logging helper. A caller
 * builds one with its method name and writes trace lines through NtLogOut. On failure, it fills in
 * the mode and text with SetParameter and throws the object. The catch then calls NtOutwithMode,
 * which chooses an error log, warning dialog, error dialog or plain log from the stored mode. All
 * output goes to InitData.Instance.LogOutInstance with the stored method name attached.
 */
using System;

using System.Windows.Forms;

using NorreRa.Initialize;

namespace NorreRa.MiwsExcept
{
    public class MiwsException : System.Exception
    {
        public static int OUT_MODE_LOGOUT = 0;      // ログ出力
        public static int OUT_MODE_ERROUT = 1;      // エラーログ出力
        public static int OUT_MODE_WARNDIALG = 2;   // 警告ダイアログ
        public static int OUT_MODE_ERRDIALG = 3;    // エラーダイアログ

        /// <summary>
        /// Default 0, so an object whose mode is never set only writes a plain log line when
        /// reported.
        /// </summary>
        private int outMode = OUT_MODE_LOGOUT;      // ログ出力モード
        /// <summary>
        /// The text is kept only here; no constructor passes it to the base, so Exception.Message
        /// does not return it.
        /// </summary>
        private string message;                     // エラーメッセージ
        private string methodName;                  // メソッド名

        // ダイアログのパラメータ
        private MessageBoxButtons MessageBoxButtons;
        /// <summary>
        /// Unless a constructor or SetParameter sets them, both dialog fields keep their zero
        /// values, MessageBoxButtons.OK and MessageBoxDefaultButton.Button1.
        /// </summary>
        private MessageBoxDefaultButton MessageBoxDefaultButton;

        /// <summary>
        /// Sets only the method name; the mode stays at plain log and the message is null until
        /// SetParameter runs.
        /// </summary>
        public MiwsException(string MethodName)
        {
            this.methodName = MethodName;
        }

        public MiwsException(string message, string MethodName)
        {
            this.message = message;
            this.methodName = MethodName;
        }

        public MiwsException(int outMode, string message, string MethodName)
        {
            this.outMode = outMode;
            this.message = message;
            this.methodName = MethodName;
        }

        public MiwsException(string message, string MethodName, 
                              MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
        {
            this.message = message;
            this.methodName = MethodName;
            this.MessageBoxButtons = buttons;
            this.MessageBoxDefaultButton = defaultButton;
        }

        public MiwsException(int outMode, string message, string MethodName,
                              MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
        {
            this.outMode = outMode;
            this.message = message;
            this.methodName = MethodName;
            this.MessageBoxButtons = buttons;
            this.MessageBoxDefaultButton = defaultButton;
        }

        /// <summary>
        /// ログ出力モードを設定する
        /// </summary>
        public int OutMode
        {
            get { return this.outMode; }
            set
            {
                this.outMode = value;
            }
        }

        /// <summary>
        /// Leaves the mode unchanged. LocaleID uses this overload and then calls NtErrOutWithDialog
        /// directly, so the mode does not matter there.
        /// </summary>
        public void SetParameter(string message)
        {
            this.message = message;
        }

        public void SetParameter(int outMode, string message)
        {
            this.outMode = outMode;
            this.message = message;
        }

        public void SetParameter(string message, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
        {
            this.message = message;
            this.MessageBoxButtons = buttons;
            this.MessageBoxDefaultButton = defaultButton;
        }

        public void SetParameter(int outMode, string message, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
        {
            this.outMode = outMode;
            this.message = message;
            this.MessageBoxButtons = buttons;
            this.MessageBoxDefaultButton = defaultButton;
        }

        /// <summary>
        /// 指定のOutModeでLogOut
        /// </summary>
        public DialogResult NtOutwithMode()
        {
            // ユーザーが押下したボタンの情報
            DialogResult result = DialogResult.OK;

            // Mode 1 gives an error log, 2 a warning dialog and 3 an error dialog. Any other
            // value, 0 included, takes the final branch.
            if (this.outMode == OUT_MODE_ERROUT)
            {
                this.NtErrOut();
            }
            else if (this.outMode == OUT_MODE_WARNDIALG)
            {
                result = this.NtWarnOutWithDialog();
            }
            else if (this.outMode == OUT_MODE_ERRDIALG)
            {
                result = this.NtErrOutWithDialog();
            }
            else
            {
                // Defualt  ＆  OUT_MODE_LOGOUT
                this.NtLogOut(0, this.message);
            }

            // Only the dialog modes return the user's button; the log modes return OK.
            return result;
        }

        /// <summary>
        /// ログ出力
        /// </summary>
        /// <param name="logLvl"></param>
        /// <param name="message"></param>
        public void NtLogOut(int logLvl, string message)
        {
            // The level is passed through as given; this code uses 1 for entry and exit traces and
            // 0 for the plain mode of NtOutwithMode.
            InitData.Instance.LogOutInstance.NtLogOut(logLvl, message, this.methodName);
        }

        /// <summary>
        /// エラーログ出力
        /// </summary>
        public void NtErrOut()
        {
            InitData.Instance.LogOutInstance.NtErrOut(this.message, this.methodName);
        }

        /// <summary>
        /// エラーログ出力後ダイアログ表示
        /// </summary>
        /// <returns></returns>
        public DialogResult NtWarnOutWithDialog()
        {
            // メソッド名とログを書込む
            DialogResult result = InitData.Instance.LogOutInstance.
                NtWarnOutWithDialog(this.message, this.methodName, this.MessageBoxButtons, this.MessageBoxDefaultButton);
            // The returned button lets the caller react to the user's choice.
            return result;
        }

        /// <summary>
        /// エラーログ出力後ダイアログ表示
        /// </summary>
        /// <returns></returns>
        public DialogResult NtErrOutWithDialog()
        {
            // メソッド名とログを書込む
            DialogResult result = InitData.Instance.LogOutInstance.
                NtErrOutWithDialog(this.message, this.methodName, this.MessageBoxButtons, this.MessageBoxDefaultButton);
            return result;
        }
    }
}
