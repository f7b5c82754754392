using System;
using System.Windows.Forms;
using NorreRa.MiwsExcept;

/// <summary>
/// ウィザードパネルのテンプレートクラス
/// </summary>
namespace BelroRa
{
    /// <summary>
    /// Base for one wizard page. Subclasses supply the page's initialization (createPanelPage)
    /// and post-processing. The wizard form reads the button flags and labels below to set its
    /// Next/Back/Close buttons.
    /// </summary>
    public abstract class AbWzdCtrl
    {
        private String moduleName;           //モジュール名

        protected UserControl objUserControl;     //ウィザード用パネルページ
        /// <summary>
        /// -1 means the page has no number assigned yet. Subclasses are expected to set it.
        /// </summary>
        protected int wzdPnlPageNo = -1;     //ウィザードページ識別番号
        /// <summary>
        /// The page's default next page; initWzdCtrl starts iNextPanelPageNo from it.
        /// </summary>
        protected int wzdPnlPangeNextNo = -1; //既定の次ページ番号
        /// <summary>
        /// -1 leaves navigation to the default page order. Any other value sends the wizard to that
        /// page instead.
        /// </summary>
        protected int iNextPanelPageNo = -1; //次ページ番号(指定しないとデフォルトのページ遷移処理)

        protected bool isLastPanel = false; //最終パネルかどうか
        protected bool isBackground = false; //バックグラウンド処理かどうか

        //ウィザードフォーム上のボタン操作用インスタンス
        /// <summary>
        /// The is*Button flags control whether a shown button can be clicked. The is*BtnVisible
        /// flags control whether a button is shown.
        /// </summary>
        protected bool isNextButton = true;             //"次へ"ボタンが有効か
        protected bool isBackButton = true;             //"戻る"ボタンが有効か
        protected bool isCancelButton = true;           //"閉じる"ボタンが有効か

        protected bool isNextBtnVisible = false;     //"次へ"ボタンを表示するか
        protected bool isBackBtnVisible = false;     //"戻る"ボタンを表示するか
        protected bool isCancelBtnVisible = false;   //"閉じる"ボタンを表示するか

        /// <summary>
        /// An empty label is the initial value for all three buttons.
        /// </summary>
        protected String nameNextButton = "";           //"次へ"ボタンのラベル
        protected String nameBackButton = "";           //"戻る"ボタンのラベル
        protected String nameCancelButton = "";         //"閉じる"ボタンのラベル

        protected bool isDisplayBackCtrl = true; // "戻る"ボタンの表示制御

        // The option pages' own names for the page number, the default next page, the page
        // control and the button labels, and their settings that nothing reads.
        protected int MyselfPageNo { set { wzdPnlPageNo = value; } }
        protected int Next_BackPageNo { set { wzdPnlPangeNextNo = value; } }
        protected UserControl WzdPagePanel { get { return objUserControl; } set { objUserControl = value; } }
        protected String ButtonNextName { set { nameNextButton = value; } }
        protected String ButtonBackName { set { nameBackButton = value; } }
        protected String ButtonCancelName { set { nameCancelButton = value; } }
        protected bool NotUseBrLicInfo, NotUseUpdInfo, NotUseDefaultDir, NotUseRevInfo, NotUseSelectDir, NotUseSelectFile, WzdLocalFlag, WzdLibOnlyMode, flgIndependentWindows;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected AbWzdCtrl()
        {
            // Logs always use the base type's name, even when the instance is a subclass.
            this.moduleName = typeof(AbWzdCtrl).FullName;
        }

        /// <summary>
        /// ウィザードコントロール初期化処理
        /// </summary>
        public virtual bool initWzdCtrl()
        {
            // Starts as false so that any exception caught below makes the method report failure.
            bool bRtc = false;

            MiwsException mex = new MiwsException(moduleName + ".initPanel");

            try
            {
                // Start and End are always logged as a pair, because End is written in the finally
                // block.
                mex.NtLogOut(1, "Start");

                // The page goes on to its default next page unless its processing picks another.
                this.iNextPanelPageNo = this.wzdPnlPangeNextNo;

                //ウィザードページに初期化処理がある場合は処理されます。
                if (!this.createPanelPage())
                {
                    // When createPanelPage fails, initPanelPage is never run.
                    bRtc = false; //エラー発生
                }
                else
                {
                    // The result of initWzdCtrl is whatever initPanelPage returns, and only once
                    // createPanelPage has succeeded.
                    bRtc = initPanelPage();
                }
            }
            catch (MiwsException mexh)
            {
                // A MiwsException reports itself through its own output mode. bRtc stays false.
                mexh.NtOutwithMode();
            }
            catch (Exception e)
            {
                // Any other exception is wrapped in this method's MiwsException so it is shown in
                // a dialog. The method returns false.
                mex.SetParameter(e.Message);
                mex.NtErrOutWithDialog();
            }
            finally
            {
                mex.NtLogOut(1, "End");
            }

            return bRtc;
        }

        /// <summary>
        /// ウィザードパネルへイベント伝播
        /// </summary>
        public virtual void GenerateEvent(int eventID, object sender, EventArgs e)
        {
            //--> 下位クラスでオーバライドして利用すること
        }

        /// <summary>
        /// 後処理
        /// </summary>
        public abstract bool postProcessing();

        /// <summary>
        /// Second initialization step, run only after createPanelPage succeeds. The default does
        /// nothing extra and returns true.
        /// </summary>
        protected virtual Boolean initPanelPage()
        {
            return true;
        }

        /// <summary>
        /// 表示するユーザコントロールページのインスタンス返す
        ///  ->初期化処理が処理完了までにキャンセルされる可能性があるので、１ページ
        /// 　　目以外のインスタンスを返すことも可能なようにする。
        /// </summary>
        /// <returns>次遷移先のユーザコントロールインスタンス</returns>
        public virtual UserControl getPanelPageInstance()
        {
            // May be overridden to return a page other than objUserControl, for example when
            // initialization was cancelled before it finished.
            return objUserControl;
        }

        /// <summary>
        /// ウィザードページ遷移時、表示前に処理する。
        /// </summary>
        /// <returns>true:正常、false:遷移中止</returns>
        public virtual bool preProcessing()
        {
            // Returning false stops the move to this page.
            return true;
        }

        /// <summary>
        /// ウィザードページ遷移時、たとえすでに処理済みであってもこのページに戻ってきた場合に呼ばれます。
        /// </summary>
        /// <returns>true:正常、false:遷移中止</returns>
        public virtual bool RestorationPanelPage()
        {
            // Called every time the wizard comes back to this page, even if it was already
            // processed. Returning false stops the move.
            return true;
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        protected abstract bool createPanelPage();

        /// <summary>
        /// フォームのボタンを変更する。
        /// </summary>
        public virtual void changeFormButtun()
        {
        }

        /// <summary>
        /// バックラウンドで処理しているかどうか
        /// </summary>
        public Boolean IsProcBackgound() 
        {
            // Read-only here. Only subclasses can change isBackground.
            return isBackground;
        }

        /// <summary>
        /// ウィザードページ番号を返す
        /// </summary>
        public int propPanelPageNo
        {
            // Read-only from outside. The number is set by the subclass.
            get { return this.wzdPnlPageNo; }
        }

        /// <summary>
        /// 次遷移先ウィザードページ番号を返す
        /// </summary>
        public int propNextPanelPageNo
        {
            // Setting this to anything other than -1 overrides the default next page.
            set { this.iNextPanelPageNo = value; }
            get { return this.iNextPanelPageNo; }
        }

        /// <summary>
        /// 最終パネルページかどうかを返す
        /// </summary>
        public bool propIsLastPanel
        {
            // Only subclasses decide whether this is the last page.
            get { return this.isLastPanel; }
        }

        //以下、ボタン操作用プロパティアクセッサ
        public bool propIsNextButton
        {
            set { this.isNextBtnVisible = value; }
            get { return this.isNextBtnVisible; }
        }

        /// <summary>
        /// "戻る"ボタン表示の可否を設定・取得する
        /// </summary>
        public bool propIsBackButton
        {
            set { this.isBackBtnVisible = value; }
            get { return this.isBackBtnVisible; }
        }

        /// <summary>
        /// "閉じる"ボタン表示の可否を設定・取得する
        /// </summary>
        public bool propIsCancelButton
        {
            set { this.isCancelBtnVisible = value; }
            get { return this.isCancelBtnVisible; }
        }

        /// <summary>
        /// 次ボタン有効化の可否を設定・取得する
        /// </summary>
        public bool propIsNextButtonEnabled
        {
            set { this.isNextButton = value; }
            get { return this.isNextButton; }
        }

        /// <summary>
        /// 戻るボタン有効化の可否を設定・取得する
        /// </summary>
        public bool propIsBackButtonEnabled
        {
            set { this.isBackButton = value; }
            get { return this.isBackButton; }
        }

        /// <summary>
        /// キャンセルボタン有効化の可否を設定・取得する
        /// </summary>
        public bool propIsCancelButtonEnabled
        {
            set { this.isCancelButton = value; }
            get { return this.isCancelButton; }
        }

        /// <summary>
        /// 次へボタンのラベルを設定・取得する
        /// </summary>
        public String propNameNextButton
        {
            set { this.nameNextButton = value; }
            get { return this.nameNextButton; }
        }

        /// <summary>
        /// 戻るボタンのラベルを設定・取得する
        /// </summary>
        public String propNameBackButton
        {
            set { this.nameBackButton = value; }
            get { return this.nameBackButton; }
        }

        /// <summary>
        /// 閉じるボタンのラベルを設定・取得する
        /// </summary>
        public String propNameCancelButton
        {
            set { this.nameCancelButton = value; }
            get { return this.nameCancelButton; }
        }

        /// <summary>
        /// "戻る"ボタンの表示の可否を設定・取得する
        /// </summary>
        public bool propIsDisplayBackCtrl
        {
            set { this.isDisplayBackCtrl = value; }
            get { return this.isDisplayBackCtrl; }
        }
    }
}
