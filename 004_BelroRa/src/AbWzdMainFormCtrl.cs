/*
 * Drives a wizard inside a host form. A derived class supplies the page manager, form, panel and
 * the three buttons through the properties. It then calls create, which shows the default page.
 * The back, next and redisplay methods each get a page from the manager, swap it into the panel
 * and refresh the buttons. Every method logs start and end in its finally block. A MiwsException
 * is output in its own mode, and any other exception is shown in a dialog, so callers only ever
 * see a false result rather than an exception.
 */
using System;
using NorreRa.MiwsExcept;
using System.Windows.Forms;

/**
 * ウィザード制御の親クラスです.
 */
namespace BelroRa {
	public abstract class AbWzdMainFormCtrl {

		// インスタンスのクラス名を代入
		private string id;

		protected System.Windows.Forms.Form form;			//親FORM等の親Objectを指す
		
		protected System.Windows.Forms.Panel panel;			// ウィザードパネルです。
		protected System.Windows.Forms.Button nextButton = null;	// 次へボタンです。
		protected System.Windows.Forms.Button backButton = null;	// 戻るボタンです。
		protected System.Windows.Forms.Button cancelButton = null;	// キャンセルボタンです。

		/// <summary>
		/// The source of every page and of every button's visibility, enabled state and label; it
		/// must be set before create or any navigation call.
		/// </summary>
		protected AbWzdCtrlManager wzdCtrlManager = null;	// ウィザードページ制御

		public AbWzdMainFormCtrl() {
			id = this.GetType().Name;
		}

		/**
		 * パネルページを作成し初期化します.
		 * 初期表示パネルまでの処理
		 */
		public virtual void create() {
			MiwsException me = new MiwsException(id + ".create");
			try{
				me.NtLogOut(1, "開始");

				// ウィザードページに必要な初期化処理を行なう
				if( !this.propWzdCtrlManager.create() ){
					// The mode flag makes ex.NtOutwithMode in the catch below output this message
					// in error mode.
					me.SetParameter(MiwsException.OUT_MODE_ERROUT,"ページ管理制御の初期化に失敗しました");
					throw me;
				}
				// ウィザードパネルに初期表示パネルを表示
				UserControl ucParam = this.propWzdCtrlManager.getDefaultPanelPage();
				// Clearing first keeps exactly one page in the panel; without it the new page
				// would stack on the old one.
				this.propPanel.Controls.Clear();
				this.propPanel.Controls.Add( ucParam );
				this.setButtonDisplay();
			}catch(MiwsException ex){
				// create returns nothing, so a failure here is visible only through this output
				// and the log.
				ex.NtOutwithMode();
			}catch(System.Exception ex){
				me.SetParameter(ex.Message);
				me.NtErrOutWithDialog();
			}finally{
				me.NtLogOut(1,"終了");
			}
		}

		/**
		 * 戻るボタンを押下します.
		 */
		public virtual bool setBackPanelPage(){
			bool retBool = false;
			MiwsException me = new MiwsException(id + ".setBackPanelPage");
			try{
				me.NtLogOut(1, "開始");

				//前のパネルの取得
				UserControl prevUC = this.wzdCtrlManager.getBackPanelPage();
				// A null page is turned into an error, so the panel keeps the current page and the
				// method returns false.
				if(prevUC == null){
					me.SetParameter(MiwsException.OUT_MODE_ERROUT,"表示パネル戻るエラー");
					throw me;
				}
				// ウィザードパネルに前のページのパネルを表示
				this.propPanel.Controls.Clear();
				this.propPanel.Controls.Add( prevUC );

				this.setButtonDisplay();	//ページ変更したのでボタン表示用メソッド呼び出し

				retBool = true;
			}catch(MiwsException ex){
				ex.NtOutwithMode();
			}catch(System.Exception ex){
				me.SetParameter(ex.Message);
				me.NtErrOutWithDialog();
			}finally{
				me.NtLogOut(1,"終了");
			}
			return retBool;
		}

		/**
		 * 次へボタンを押下します.
		 */
		public virtual bool setNextPanelPage(){
			bool retBool = false;
			MiwsException me = new MiwsException(id + ".setNextPanelPage");
			try{
				me.NtLogOut(1, "開始");

				// On the last page, next closes the form and returns false, so false here does not
				// by itself mean an error.
				if( this.IsLastPages() ){	//最終ページの場合
					retBool = false;
					this.propForm.Close();	//フォームを閉じる
				}else{
					//次のパネルの取得
					UserControl nextUC = this.wzdCtrlManager.getNextPanelPage();
					if(nextUC == null){
						me.SetParameter(MiwsException.OUT_MODE_ERROUT,"FORMオープンに失敗しました");
						throw me;
					}
					// ウィザードパネルに次のページのパネルを表示
					this.propPanel.Controls.Clear();
					this.propPanel.Controls.Add(nextUC);
					// Only the next path asks the manager to update its button state before the
					// buttons are read; back and redisplay go straight to setButtonDisplay.
					this.wzdCtrlManager.changeButtonDisplay();
					this.setButtonDisplay();	//ページ変更したのでボタン表示用メソッド呼び出し
					retBool = true;
				}
			}catch(MiwsException ex){
				ex.NtOutwithMode();
			}catch(System.Exception ex){
				me.SetParameter(ex.Message);
				me.NtErrOutWithDialog();
			}finally{
				me.NtLogOut(1,"終了");
			}
			return retBool;
		}

		/**
		 * 再表示ボタンを押下します.
		 */
		public virtual bool setRedisplayPanelPage(){
			bool retBool = false;
			MiwsException me = new MiwsException(id + ".setRedisplayPanelPage");
			try{
				me.NtLogOut(1, "開始");

				//現在表示しているパネルの取得
				UserControl currentUC = this.wzdCtrlManager.getRedisplayPanelPage();
				if(currentUC == null){
					me.SetParameter(MiwsException.OUT_MODE_ERROUT,"FORMオープンに失敗しました");
					throw me;
				}
				// ウィザードパネルに再表示するパネルを表示
				this.propPanel.Controls.Clear();
				this.propPanel.Controls.Add( currentUC );

				this.setButtonDisplay();	//ページ変更したのでボタン表示用メソッド呼び出し

				retBool = true;
			}catch(MiwsException ex){
				ex.NtOutwithMode();
			}catch(System.Exception ex){
				me.SetParameter(ex.Message);
				me.NtErrOutWithDialog();
			}finally{
				me.NtLogOut(1,"終了");
			}
			return retBool;
		}

		/**最終ページかを判定する
		 * @return 最終ページ→true
		 */
		protected virtual bool IsLastPages(){
			bool retBool = false;
			MiwsException me = new MiwsException(id + ".IsLastPages");
			try{
				me.NtLogOut(1, "開始");

				//最終ページであれば
				if(wzdCtrlManager.IsLastPanelPages()){
					retBool = true;
				}
			}catch(MiwsException ex){
				ex.NtOutwithMode();
			}catch(System.Exception ex){
				me.SetParameter(ex.Message);
				me.NtErrOutWithDialog();
			}finally{
				me.NtLogOut(1,"終了");
			}
			return retBool;
		}

		/**
		 * パネルページごとに制御するボタン表示切替処理ます.
		 */
		public void setButtonDisplay(){
			// Not virtual; it applies visibility, then Enabled, then Text for back, next and
			// cancel from the manager. If any button property is unset, the resulting exception
			// lands in the general catch and is shown in a dialog.
			MiwsException me = new MiwsException(id + ".setButtonDisplay");
			try{
				me.NtLogOut(1, "開始");
				//戻るボタン表示
				this.propBackButton.Visible = this.propWzdCtrlManager.IsBackButton();
				//次へボタン表示
				this.propNextButton.Visible = this.propWzdCtrlManager.IsNextButton();
				//キャンセルボタン表示
				this.propCancelButton.Visible = this.propWzdCtrlManager.IsCancelButton();

				//戻るボタンEnabled設定
				this.propBackButton.Enabled = this.propWzdCtrlManager.IsBackButtonEnabled();
				//次へボタンEnabled設定
				this.propNextButton.Enabled = this.propWzdCtrlManager.IsNextButtonEnabled();
				//キャンセルボタンEnabled設定
				this.propCancelButton.Enabled = this.propWzdCtrlManager.IsCancelButtonEnabled();

				//戻るボタン名称の設定
				this.propBackButton.Text = this.propWzdCtrlManager.getBackButtonName();
				//次へボタン名称の設定
				this.propNextButton.Text = this.propWzdCtrlManager.getNextButtonName();
				//キャンセルボタン名称の設定
				this.propCancelButton.Text = this.propWzdCtrlManager.getCancelButtonName();
			}catch(MiwsException ex){
				ex.NtOutwithMode();
			}catch(System.Exception ex){
				me.SetParameter(ex.Message);
				me.NtErrOutWithDialog();
			}finally{
				me.NtLogOut(1,"終了");
			}
		}

		//ウィザード制御のプロパティ
		public AbWzdCtrlManager propWzdCtrlManager{
			// The field is used directly in some methods and through this property in others; both
			// reach the same object.
			set{ this.wzdCtrlManager = value; }
			get{ return this.wzdCtrlManager; }
		}

		//Formのプロパティ
		public System.Windows.Forms.Form propForm{
			set{ this.form = value; }
			get{ return this.form; }
		}

		//Panelのプロパティ
		public System.Windows.Forms.Panel propPanel{
			set{ this.panel = value; }
			get{ return this.panel; }
		}

		//キャンセルボタンのプロパティ
		public Button propCancelButton{
			set{ this.cancelButton = value; }
			get{ return this.cancelButton; }
		}

		//次へボタンのプロパティ
		public Button propNextButton{
			set{ this.nextButton = value; }
			get{ return this.nextButton; }
		}

		//戻るボタンのプロパティ
		public Button propBackButton{
			set{ this.backButton = value; }
			get{ return this.backButton; }
		}
	}
}
