/*
 * Drives the last wizard page of this flow. The constructor marks the page as final and shows only
 * the next button, labelled as finish. createPanelPage builds a WzdPanelPageFinish, preProcessing
 * fills in its message according to the finish mode, and postProcessing saves three resource files
 * and stores the next page number. Each method logs its start and end, reports exceptions through
 * MiwsException, and returns false on failure.
 */
using System;
using System.Windows.Forms;

using NorreRa;
using NorreRa.Localize;
using NorreRa.Initialize;
using NorreRa.Properties;
using NorreRa.Properties.Resource;
using NorreRa.MiwsExcept;
using BelroRa;

namespace TelriVik.License
{
	/// <summary>
	/// エージェント用ライセンス作成終了部制御
	/// </summary>
	internal class WzdCtrlAgCanFinish : AbWzdCtrl
	{
		/// <summary>クラス名</summary>
		private string	i_className = "WzdCtrlAgCanFinish";

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <remarks>
		/// 各属性を初期化します
		/// </remarks>
		public WzdCtrlAgCanFinish()
		{
			// The next page number is set to this page's own number, 6, so postProcessing hands
			// back this same page as the next one.
			wzdPnlPangeNextNo	= 6;
			wzdPnlPageNo 		= 6;
			isBackground		= false;
			// Marks this as the final panel. Since the back and cancel buttons are hidden and
			// disabled, finishing is the only action left to the user.
			isLastPanel		= true;
			// 次ページボタン初期値
			isNextButton     = true;
			// 前ページボタン初期値
			isBackButton     = false;
			// 取消ボタン初期値
			isCancelButton   = false;
			// 次ページボタン表示属性
			isNextBtnVisible     = true;
			// 前ページボタン表示属性
			isBackBtnVisible     = false;
			// 取消ボタン表示属性
			isCancelBtnVisible   = false;
			// 次ページボタン名初期値
			nameNextButton     = PropLocalize.propLiteral.getString("btnFinish");
			// 前ページボタン名初期値          
			nameBackButton     = PropLocalize.propLiteral.getString("btnBack");
			// 取消ボタン名初期値
			nameCancelButton   = PropLocalize.propLiteral.getString("btnCancel");
			isDisplayBackCtrl = true;
		}

		/// <summary>
		/// ページ生成
		/// </summary>
		protected override bool createPanelPage()
		{
			bool ret = false;

			MiwsException exLog = new MiwsException( i_className + "(createPanelPage)" );
			try
			{
				exLog.NtLogOut( 1 ,"Start--->" );

				// The panel is kept in objUserControl, and preProcessing casts it back to
				// WzdPanelPageFinish, so it expects this to have run first.
				objUserControl 	= new WzdPanelPageFinish( 1 );

				ret = true;
			}
			catch( MiwsException ex )
			{
				ex.NtOutwithMode();
			}
			catch( Exception ex )
			{
				exLog.SetParameter( ex.Message );
				exLog.NtErrOutWithDialog();
			}
			finally
			{
				exLog.NtLogOut( 1 ,"End <---" );
			}
			return ret;
		}

		/// <summary>
		/// 次ページ遷移後処理
		/// </summary>
		///	<remarks>
		/// 次ページ遷移後時の個別処理を行う。<br />
		/// </remarks>
		///	<returns>
		/// true	：処理成功<br />
		/// false	：処理失敗
		///	</returns>
		public override bool postProcessing()
		{
			bool ret = false;

			MiwsException exLog = new MiwsException( i_className + "(postProcessing)" );

			try
			{
				exLog.NtLogOut( 1 ,"Start--->" );

				PropResourceIO rscIO = new PropResourceIO();
				//コピーキャットリソースファイル更新
				rscIO.SavePropCopyCat( InitData.Instance.ModeMiws );
				//RipPrintリソースファイル更新
				rscIO.SavePropRipPrn( InitData.Instance.RegRLP );
				//RipCutリソースファイル更新
				rscIO.SavePropRipCut( InitData.Instance.RegRLP );
				// プロパティ値格納
				propNextPanelPageNo = wzdPnlPangeNextNo;

				ret = true;
			}
			catch( MiwsException ex )
			{
				ex.NtOutwithMode();
			}
			catch( Exception ex )
			{
				exLog.SetParameter( ex.Message );
				exLog.NtErrOutWithDialog();
			}
			finally
			{
				exLog.NtLogOut( 1 ,"End <---" );
			}
			return ret;
		}

		/// <summary>
		/// ページ作成前処理
		/// </summary>
		///	<remarks>
		/// 各ページ作成前の個別処理を行う。<br />
		/// ページの遷移前処理を行うメソッドでコールされる。
		///	</remarks>
		///	<returns>
		/// true	：処理成功<br />
		/// false	：処理失敗
		///	</returns>
		public override bool preProcessing()
		{
			bool ret = false;
			String strCom = null;

			WzdPanelPageFinish	wzdPnlFinish;

			MiwsException exLog = new MiwsException( i_className + "(preProcessing)" );

			try
			{
				exLog.NtLogOut( 1 ,"Start--->" );
				wzdPnlFinish = ((WzdPanelPageFinish)objUserControl);
				// Every mode other than the error mode gets the normal completion message.
				if( ActionInfoLicense.Instance.FinishPanelPageMode != ActionInfoLicense.FINISH_MODE_ERROR )
				{

					strCom = PropLocalize.propLiteral.getString( "CAN_AgFinish" );
					// Any {0} placeholder in the localized text is replaced with a newline, which
					// breaks the message at that point.
					strCom = String.Format( strCom, "\n" );

					wzdPnlFinish.localizeLbFinishMsg(	strCom );
				}
				else
				{
					// The error text is passed through without formatting.
					wzdPnlFinish.localizeLbFinishMsg(			PropLocalize.propLiteral.getString( "CAN_AgFinishErr1" ) );
				}

				ret = true;
			}
			catch( MiwsException ex )
			{
				ex.NtOutwithMode();
			}
			catch( Exception ex )
			{
				exLog.SetParameter( ex.Message );
				exLog.NtErrOutWithDialog();
			}
			finally
			{
				exLog.NtLogOut( 1 ,"End <---" );
			}
			return ret;
		}
	}
}
