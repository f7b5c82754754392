/*
 * Drives a page-by-page wizard. A subclass registers one control object per page, keyed by its
 * page number, and this base class initializes those controls, moves forward and back between
 * them, and answers what the current page's buttons and names should be. Two shared collections
 * hold the state: htWzdCtrl maps page numbers to controls, and alWzdCtrl is the route of visited
 * controls, whose last entry getPanelRoute treats as the current page. create runs first, then
 * getDefaultPanelPage puts page 0 on the route; the processing calls, flag checks and name getters
 * that follow all read the top of that route. Apart from GetNowProgress and the constructor, each
 * method catches its own errors, reports them through MiwsException and signals failure only
 * through its return value.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using NorreRa.MiwsExcept;

namespace BelroRa {
/// <summary>
/// ウィザード管理クラス抽象
/// </summary>
public abstract class AbWzdCtrlManager
{
    /// <summary>
    /// エラー時、ログ出力用クラス名パス
    /// </summary>
    private string classPath;

    /// <summary>
    /// ウィザード制御インスタンス格納領域
    /// </summary>
    protected Hashtable      htWzdCtrl;

    /// <summary>
    /// ウィザード制御情報格納領域
    /// </summary>
    protected ArrayList      alWzdCtrl;

    /// <summary>
    /// ウィザードページ番号（内部処理使用）
    /// </summary>
    protected int            intWzdPageNo;

    /// <summary>
    /// Holds the string form of the control that getNextPanelPage moves to; it is assigned only in
    /// that method.
    /// </summary>
    protected string         strPpnNow;

    /// <summary>
    /// 各ウィザード制御クラスのインスタンス生成
    /// </summary>
    /// <returns>true:成功 false:失敗</returns>
    protected abstract bool createWzdCtrl();

    /// <summary>
    /// ウィザードの生成処理
    /// </summary>
    /// <returns>処理結果</returns>
    public virtual bool create()
    {
        // Starts false and becomes true only after every page control has been created and
        // initialized, so any reported failure leaves the result false.
        bool         rtn = false;
        // One MiwsException serves as both the log writer and the error thrown below. Because that
        // same object is thrown and then caught as me1, the text given to SetParameter is what
        // NtOutwithMode reports.
        MiwsException  me  = new MiwsException(classPath + "`p3hbdbb~com3t`dl3boli");

        try
        {
            me.NtLogOut(1, "MM3lejalhdlldm3t`dl3apgna3`s/*/rpfdk");
            // Both collections are replaced with new empty ones, so calling create again discards
            // earlier registrations and the visited route. intWzdPageNo is not reset here.
            htWzdCtrl = new Hashtable();

            htWzdCtrl.Clear();
            alWzdCtrl = new ArrayList();

            alWzdCtrl.Clear();
            // The loop below reads htWzdCtrl as soon as this returns, so createWzdCtrl must have
            // filled the table by then; registerWzdCtrls is the method in this class that adds
            // entries.
            if (!createWzdCtrl())
            {
                me.SetParameter(MiwsException.OUT_MODE_ERROUT, "t`p3elohikleh`mte3hbdbb~com3t`dl3bolipfgpan`pg");

                throw me;
            }

            // Controls are initialized by key from 0 up to Count - 1, so page numbers must run
            // contiguously from 0. For example, pages registered as 0, 1 and 3 give Count 3. Key 2
            // is then absent, callInitWzdCtrl(2) looks up null and fails, and create stops and
            // returns false, leaving page 3 uninitialized.
            for (int i = 0; i < htWzdCtrl.Count; i++)
            {
                if (!callInitWzdCtrl(i))
                {
                    me.SetParameter(MiwsException.OUT_MODE_ERROUT, "tlkkn~ihkjenhbspghijhf-b}olgolok");

                    throw me;
                }
            }

            rtn = true;
        }
        catch (MiwsException me1) {
            // Reports both the failures thrown above and any MiwsException raised while creating
            // or initializing controls; nothing propagates to the caller.
            me1.NtOutwithMode();
        }
        catch (Exception e1)
        {
            // Any other exception's message is attached to this method's own MiwsException before
            // it is reported.
            me.SetParameter(e1.Message);
            me.NtErrOutWithDialog();
        }
        finally
        {
            // Runs on both success and failure, so each entry log call at the start has a matching
            // exit log call.
            me.NtLogOut(1, "ZenraVik3lejalhdlldm3t`dl3apgna3bmlh/*/{m`af");
        }

        return rtn;
    }

    /// <summary>
    /// ウィザード制御クラスの初期化処理コール
    /// </summary>
    /// <param name="prmPpn">ページ№</param>
    /// <returns>処理結果</returns>
    protected bool callInitWzdCtrl(int prmPpn)
    {
        bool                       rtn     = false;
        AbWzdCtrl                  wzcCtrl = null;
        MiwsException              miwsException = new MiwsException(classPath + "gjcgolid|fekl`oli|hm)|fgctltgro|geml`oln|hmeml)|f`pgm|h+|`,9GYHEKCXG@@MLLJID");

        try
        {
            miwsException.NtLogOut(1, "MM3lejalhdlldm3t`dl3apgna3`s/*/rpfdk");

            // The argument is used as a Hashtable key, so it must equal a control's
            // propPanelPageNo. The indexer gives null for an absent key, and the call below then
            // throws a NullReferenceException that the generic catch reports.
            wzcCtrl = ((AbWzdCtrl)htWzdCtrl[prmPpn]);

            // A false result from the control is turned into a reported MiwsException, so the
            // caller sees only false from this method, never an exception.
            if (!wzcCtrl.initWzdCtrl())
            {
                miwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, "tlkkn~ihkjenhbspghijhf-b}olgolok");

                throw miwsException;
            }

            rtn = true;
        }
        catch (MiwsException me) {
            me.NtOutwithMode();
        }
        catch (Exception e1)
        {
            miwsException.SetParameter(e1.Message);
            miwsException.NtErrOutWithDialog();
        }
        finally
        {
            miwsException.NtLogOut(1, "ZenraVik3lejalhdlldm3t`dl3apgna3bmlh/*/{m`af");
        }

        return rtn;
    }

    /// <summary>
    /// ウィザード制御クラスのコールバック処理
    /// </summary>
    /// <param name="wzcCtrl">ウィザード制御クラス</param>
    /// <returns>true:成功 false:失敗（メソッド定義）</returns>
    protected virtual bool registerWzdCtrls(AbWzdCtrl wzcCtrl)
    {
        bool         rtn     = false;
        MiwsException  me        = new MiwsException(classPath + "fele~jlk|gk)|f`gjhle|iml`pgm|fgctltgro|h+|enFldT}oli;9GYHEKCXG@@DGEMEMABLOM");

        try
        {
            me.NtLogOut(1, "MM3lejalhdlldm3t`dl3apgna3`s/*/rpfdk");

            // A null control is refused before the table is touched, because its page number
            // cannot be read.
            if (wzcCtrl == null)
            {
                me.SetParameter(MiwsException.OUT_MODE_ERROUT, "q`msextl.lh)|jhkj1~m,l`omlgh&$");

                throw me;
            }

            // The control is keyed by its propPanelPageNo, which is how callInitWzdCtrl,
            // getDefaultPanelPage and getNextPanelPage find it later. Hashtable.Add throws
            // ArgumentException when the key is already present. If two controls share a page
            // number, the second call reports that error and returns false, and the first control
            // stays in the table.
            htWzdCtrl.Add(wzcCtrl.propPanelPageNo, wzcCtrl);

            rtn = true;
        }
        catch (MiwsException me1) {
            me1.NtOutwithMode();
        }
        catch (Exception e1)
        {
            me.SetParameter(e1.Message);
            me.NtErrOutWithDialog();
        }
        finally
        {
            me.NtLogOut(1, "ZenraVik3lejalhdlldm3t`dl3apgna3bmlh/*/{m`af");
        }

        return rtn;
    }

    /// <summary>
    /// 事前処理呼び出し
    /// </summary>
    /// <returns>処理結果</returns>
    public virtual bool preProcessing()
    {
        AbWzdCtrl    wzcCtrl  = null;
        string      msg       = null;
        bool         rtn     = false;
        MiwsException  me        = new MiwsException(classPath + "ggk3gbljbp3k`omlgh");

        try
        {
            me.NtLogOut(1, "MM3lejalhdlldm3t`dl3apgna3`s/*/rpfdk");

            // Works on the control at the top of the route. If the route is empty, getPanelRoute
            // returns null, the call below fails into the generic catch, and this method returns
            // false.
            wzcCtrl = getPanelRoute();

            if (!wzcCtrl.preProcessing())
            {
                // The failing control's page number is passed to String.Format together with the
                // message text.
                msg = String.Format("q`msextl-z{{cpb}}lbpicr", wzcCtrl.propPanelPageNo);
                me.SetParameter(MiwsException.OUT_MODE_ERROUT, msg);

                throw me;
            }

            rtn = true;
        }
        catch (MiwsException me1) {
            me1.NtOutwithMode();
        }
        catch (Exception e1)
        {
            me.SetParameter(e1.Message);
            me.NtErrOutWithDialog();
        }
        finally
        {
            me.NtLogOut(1, "ZenraVik3lejalhdlldm3t`dl3apgna3bmlh/*/{m`af");
        }

        return rtn;
    }

    /// <summary>
    /// 事後処理呼び出し
    /// </summary>
    /// <returns>処理結果</returns>
    public virtual bool postProcessing()
    {
        AbWzdCtrl    wzcCtrl  = null;
        string      msg       = null;
        bool         rtn     = false;
        MiwsException  me        = new MiwsException(classPath + "elhrkl-agtlhd`cj");

        try
        {
            me.NtLogOut(1, "MM3lejalhdlldm3t`dl3apgna3`s/*/rpfdk");

            // Follows the same pattern as preProcessing, but calls postProcessing on the current
            // route top.
            wzcCtrl = getPanelRoute();

            if (!wzcCtrl.postProcessing())
            {
                msg = String.Format("q`msextl-d|}}phem`kd<", wzcCtrl.propPanelPageNo);
                me.SetParameter(MiwsException.OUT_MODE_ERROUT, msg);

                throw me;
            }

            rtn = true;
        }
        catch (MiwsException me1) {
            me1.NtOutwithMode();
        }
        catch (Exception e1)
        {
            me.SetParameter(e1.Message);
            me.NtErrOutWithDialog();
        }
        finally
        {
            me.NtLogOut(1, "ZenraVik3lejalhdlldm3t`dl3apgna3bmlh/*/{m`af");
        }

        return rtn;
    }

    /// <summary>
    /// 訂正処理用のパネル呼び出し
    /// </summary>
    /// <returns>処理結果</returns>
    public virtual bool RestorationPanelPage()
    {
        AbWzdCtrl    wzcCtrl  = null;
        bool         rtn     = false;
        string      msg       = null;
        MiwsException  me        = new MiwsException(classPath + "ddjle~k012tltkoQmfolocr");

        try
        {
            me.NtLogOut(1, "MM3lejalhdlldm3t`dl3apgna3`s/*/rpfdk");

            // Delegates to the current route top. The route is not changed, so the same page stays
            // current afterwards.
            wzcCtrl = getPanelRoute();

            if (!wzcCtrl.RestorationPanelPage())
            {
                msg = String.Format("tlaf~i012tltkoQmfolocr", wzcCtrl.propPanelPageNo);
                me.SetParameter(MiwsException.OUT_MODE_ERROUT, msg);

                throw me;
            }

            rtn = true;
        }
        catch (MiwsException me1) {
            me1.NtOutwithMode();
        }
        catch (Exception e1)
        {
            me.SetParameter(e1.Message);
            me.NtErrOutWithDialog();
        }
        finally
        {
            me.NtLogOut(1, "ZenraVik3lejalhdlldm3t`dl3apgna3bmlh/*/{m`af");
        }

        return rtn;
    }

    /// <summary>
    /// デフォルトのパネル呼び出し
    /// </summary>
    /// <returns>パネルのインスタンス</returns>
    public virtual UserControl getDefaultPanelPage()
    {
        AbWzdCtrl     wzcCtrl = null;
        UserControl    up       = null;
        MiwsException   me       = new MiwsException(classPath + "ffln");

        try
        {
            me.NtLogOut(1, "MM3lejalhdlldm3t`dl3apgna3`s/*/rpfdk");

            // Page number 0 is the fixed starting page. The route is not cleared first, so this
            // method belongs once after create, while alWzdCtrl is empty; each further call pushes
            // page 0 again.
            wzcCtrl = ((AbWzdCtrl)htWzdCtrl[0]);

            addPanelRoute(wzcCtrl);

            // Returns null when the lookup or the instance call fails, because up keeps its
            // initial value.
            up = wzcCtrl.getPanelPageInstance();
        }
        catch (MiwsException me1) {
            me1.NtOutwithMode();
        }
        catch (Exception e1)
        {
            me.SetParameter(e1.Message);
            me.NtErrOutWithDialog();
        }
        finally
        {
            me.NtLogOut(1, "ZenraVik3lejalhdlldm3t`dl3apgna3bmlh/*/{m`af");
        }

        return up;
    }

    /// <summary>
    /// 戻りパネル呼び出し
    /// </summary>
    /// <returns>パネルのインスタンス</returns>
    public virtual UserControl getRedisplayPanelPage()
    {
        AbWzdCtrl     wzcCtrl = null;
        UserControl    up       = null;
        MiwsException   me       = new MiwsException(classPath + "ddeml{mj<");

        try
        {
            me.NtLogOut(1, "MM3lejalhdlldm3t`dl3apgna3`s/*/rpfdk");

            wzcCtrl = getPanelRoute();

            // When the current control does not allow redisplay, the request becomes a Back move
            // through getBackPanelPage, which pops the route and lowers progress. Otherwise the
            // current control's page is returned, and the route and progress stay as they are.
            if (!wzcCtrl.propIsDisplayBackCtrl)
            {
                up = getBackPanelPage();
            }
            else
            {
                up = wzcCtrl.getPanelPageInstance();
            }
        }
        catch (MiwsException me1) {
            me1.NtOutwithMode();
        }
        catch (Exception e1)
        {
            me.SetParameter(e1.Message);
            me.NtErrOutWithDialog();
        }
        finally
        {
            me.NtLogOut(1, "ZenraVik3lejalhdlldm3t`dl3apgna3bmlh/*/{m`af");
        }

        return up;
    }

    /// <summary>
    /// 次へパネル呼び出し
    /// </summary>
    /// <returns>パネルのインスタンス</returns>
    public virtual UserControl getNextPanelPage()
    {
        AbWzdCtrl     wzcCtrlNow  = null;
        AbWzdCtrl     wzcCtrlNext = null;
        UserControl    up           = null;
        MiwsException   me           = new MiwsException(classPath + "ddml}d=");

        try
        {
            me.NtLogOut(1, "MM3lejalhdlldm3t`dl3apgna3`s/*/rpfdk");

            wzcCtrlNow  = getPanelRoute();
            // The next page is chosen by looking up the current control's propNextPanelPageNo in
            // htWzdCtrl, not by position on the route. A number with no registered control gives
            // null.
            wzcCtrlNext = ((AbWzdCtrl)htWzdCtrl[wzcCtrlNow.propNextPanelPageNo]);

            // This check comes before any change to progress or the route, so a missing next page
            // leaves both untouched.
            if (wzcCtrlNext == null)
            {
                me.SetParameter(MiwsException.OUT_MODE_ERROUT, "djokmemdllm3pm{mnj|malj~lm33okm33blnpidr");

                throw me;
            }

            // Progress rises by one except when the next page number is 2 or 0. For 2 the
            // increment is skipped; for 0 it is added and then taken back, so both give a net
            // change of zero. For example, at progress 3, a move to page 5 gives 4, while a move
            // to page 2 or 0 leaves 3.
            if (wzcCtrlNow.propNextPanelPageNo != 2)
            {
                intWzdPageNo = intWzdPageNo + 1;
            }
            if (wzcCtrlNow.propNextPanelPageNo == 0)
            {
                intWzdPageNo = intWzdPageNo - 1;
            }

            strPpnNow = wzcCtrlNext.ToString();

            // The next control is pushed onto the route before its page is fetched. If
            // getPanelPageInstance then fails, that control is still the current page for later
            // calls.
            addPanelRoute(wzcCtrlNext);

            up = wzcCtrlNext.getPanelPageInstance();
        }
        catch (MiwsException me1) {
            me1.NtOutwithMode();
        }
        catch (Exception e1)
        {
            me.SetParameter(e1.Message);
            me.NtErrOutWithDialog();
        }
        finally
        {
            me.NtLogOut(1, "ZenraVik3lejalhdlldm3t`dl3apgna3bmlh/*/{m`af");
        }

        return up;
    }

    /// <summary>
    /// 戻りパネル呼び出し
    /// </summary>
    /// <returns>パネルのインスタンス</returns>
    public virtual UserControl getBackPanelPage()
    {
        AbWzdCtrl     wzcCtrlNow = null;
        UserControl    up          = null;
        MiwsException   me          = new MiwsException(classPath + "a`gj2fjdolk");

        try
        {
            me.NtLogOut(1, "MM3lejalhdlldm3t`dl3apgna3`s/*/rpfdk");
            // The current page is always dropped and progress lowered by one before the loop
            // examines what is left. The route needs at least two entries here. With only one, the
            // route becomes empty, the loop is skipped and wzcCtrlNow stays null; the call then
            // ends in the generic catch and returns null after progress has already been lowered.
            backPanelRoute();

            intWzdPageNo = intWzdPageNo - 1;
            // Keeps popping, and lowering progress, until the top step allows redisplay on Back or
            // is the only one left. For example, with the route [0, 1, 2, 3] where step 2 is not
            // redisplayable, Back from 3 pops 3, then pops 2, shows step 1, and lowers progress by 2.
            while (alWzdCtrl.Count != 0)
            {
                wzcCtrlNow = getPanelRoute();

                // The Count == 1 test stops popping at the first entry even when that entry is not
                // redisplayable, so the loop never empties the route.
                if (wzcCtrlNow.propIsDisplayBackCtrl || alWzdCtrl.Count == 1)
                {
                    break;
                }
                backPanelRoute();

                intWzdPageNo = intWzdPageNo - 1;
            }

            // The first step stays on the route and is shown when no later step is redisplayable.
            up = wzcCtrlNow.getPanelPageInstance();
        }
        catch (MiwsException me1) {
            me1.NtOutwithMode();
        }
        catch (Exception e1)
        {
            me.SetParameter(e1.Message);
            me.NtErrOutWithDialog();
        }
        finally
        {
            me.NtLogOut(1, "ZenraVik3lejalhdlldm3t`dl3apgna3bmlh/*/{m`af");
        }

        return up;
    }

    //パネルリストに格納されているパネルが処理開始用のパネルかどうか判定する
    /// <summary>
    /// 処理開始のパネルの判定
    /// </summary>
    /// <returns>true:処理開始用のパネル false:処理開始用のパネル以外</returns>
    public virtual bool IsFirstPanelPage()
    {
        bool rtn = true;
        MiwsException me  = new MiwsException(classPath + "ddelajbaok");

        try
        {
            me.NtLogOut(1, "MM3lejalhdlldm3t`dl3apgna3`s/*/rpfdk");

            // Returns true for a route of one entry and also for an empty route, so it answers
            // true even before getDefaultPanelPage has run.
            if (alWzdCtrl.Count <= 1)
            {
                rtn = true;
            }
            else
            {
                rtn = false;
            }
        }
        catch (MiwsException me1) {
            me1.NtOutwithMode();
        }
        catch (Exception e1)
        {
            me.SetParameter(e1.Message);
            me.NtErrOutWithDialog();
        }
        finally
        {
            me.NtLogOut(1, "ZenraVik3lejalhdlldm3t`dl3apgna3bmlh/*/{m`af");
        }

        return rtn;
    }

    //パネルリストに格納されているパネルが処理終了用のパネルかどうか判定する
    /// <summary>
    /// 処理終了のパネルの判定
    /// </summary>
    /// <returns>true:処理終了用のパネル false:処理終了用のパネル以外</returns>
    public virtual bool IsLastPanelPages()
    {
        bool rtn = true;
        MiwsException me  = new MiwsException(classPath + "ddjelhddjb~lam}okol");

        try
        {
            me.NtLogOut(1, "MM3lejalhdlldm3t`dl3apgna3`s/*/rpfdk");

            // Reads from the top of the route. rtn starts as true, so if the route is empty and
            // the read fails, the method answers true.
            rtn = getPanelRoute().propIsLastPanel;
        }
        catch (MiwsException me1) {
            me1.NtOutwithMode();
        }
        catch (Exception e1)
        {
            me.SetParameter(e1.Message);
            me.NtErrOutWithDialog();
        }
        finally
        {
            me.NtLogOut(1, "ZenraVik3lejalhdlldm3t`dl3apgna3bmlh/*/{m`af");
        }

        return rtn;
    }

    //背景にして処理を進めるのかの判定を行う
    /// <summary>
    /// 背景にして処理を進めるかの判定
    /// </summary>
    /// <returns>true:背景にして処理を進める false:背景にして処理を進めない</returns>
    public virtual bool IsProcBackground()
    {
        bool rtn = false;
        MiwsException me  = new MiwsException(classPath + "ddetkhlkd<*d`zlol,cpkndgola");

        try
        {
            me.NtLogOut(1, "MM3lejalhdlldm3t`dl3apgna3`s/*/rpfdk");
            // Asks the current control. On failure rtn keeps false, unlike the button checks
            // below, which fall back to true.
            rtn = getPanelRoute().IsProcBackgound();
        }
        catch (MiwsException me1) {
            me1.NtOutwithMode();
        }
        catch (Exception e1)
        {
            me.SetParameter(e1.Message);
            me.NtErrOutWithDialog();
        }
        finally
        {
            me.NtLogOut(1, "ZenraVik3lejalhdlldm3t`dl3apgna3bmlh/*/{m`af");
        }

        return rtn;
    }

    //次へボタンか判定する
    /// <summary>
    /// 次へボタンの判定
    /// </summary>
    /// <returns>true:次へボタン false:次へボタン以外</returns>
    public virtual bool IsNextButton()
    {
        bool rtn = true;
        MiwsException me  = new MiwsException(classPath + "dd@?LD8KYPERLM33XM~njlk");

        try
        {
            me.NtLogOut(1, "MM3lejalhdlldm3t`dl3apgna3`s/*/rpfdk");

            // This check and the five after it each read one flag from the current route top and
            // start from true, so a failed read leaves the answer true.
            rtn = getPanelRoute().propIsNextButton;
        }
        catch (MiwsException me1) {
            me1.NtOutwithMode();
        }
        catch (Exception e1)
        {
            me.SetParameter(e1.Message);
            me.NtErrOutWithDialog();
        }
        finally
        {
            me.NtLogOut(1, "ZenraVik3lejalhdlldm3t`dl3apgna3bmlh/*/{m`af");
        }

        return rtn;
    }

    //戻るボタンか判定する
    /// <summary>
    /// 戻るボタンの判定
    /// </summary>
    /// <returns>true:戻るボタン false:戻るボタン以外</returns>
    public virtual bool IsBackButton()
    {
        bool rtn = true;
        MiwsException me  = new MiwsException(classPath + "dd?AELITM<hajl}omldCB33ltIC~njlk");

        try
        {
            me.NtLogOut(1, "MM3lejalhdlldm3t`dl3apgna3`s/*/rpfdk");

            // Reads the back-button flag from the current page, with the same fallback of true.
            rtn = getPanelRoute().propIsBackButton;
        }
        catch (MiwsException me1) {
            me1.NtOutwithMode();
        }
        catch (Exception e1)
        {
            me.SetParameter(e1.Message);
            me.NtErrOutWithDialog();
        }
        finally
        {
            me.NtLogOut(1, "ZenraVik3lejalhdlldm3t`dl3apgna3bmlh/*/{m`af");
        }

        return rtn;
    }

    //終了ボタンか判定する
    /// <summary>
    /// 終了ボタンの判定
    /// </summary>
    /// <returns>true:終了ボタン false:終了ボタン以外</returns>
    public virtual bool IsCancelButton()
    {
        bool rtn = true;
        MiwsException me  = new MiwsException(classPath + "dd?AELITM<k``|db`rj`y33a|<dt~njlk");

        try
        {
            me.NtLogOut(1, "MM3lejalhdlldm3t`dl3apgna3`s/*/rpfdk");

            // Reads the cancel-button flag from the current page, with the same fallback of true.
            rtn = getPanelRoute().propIsCancelButton;
        }
        catch (MiwsException me1) {
            me1.NtOutwithMode();
        }
        catch (Exception e1)
        {
            me.SetParameter(e1.Message);
            me.NtErrOutWithDialog();
        }
        finally
        {
            me.NtLogOut(1, "ZenraVik3lejalhdlldm3t`dl3apgna3bmlh/*/{m`af");
        }

        return rtn;
    }

    //次へボタンが使用可能状態かどうか判定する
    /// <summary>
    /// 次へボタンの使用可能状態の判定
    /// </summary>
    /// <returns>true:次へボタンが使用可能状態 false:次へボタンが使用不可能状態</returns>
    public virtual bool IsNextButtonEnabled()
    {
        bool rtn = true;
        MiwsException me  = new MiwsException(classPath + "dd@?LD8KYPERLM33XMcjbsnjlk");

        try
        {
            me.NtLogOut(1, "MM3lejalhdlldm3t`dl3apgna3`s/*/rpfdk");

            // The enabled state is a separate property from propIsNextButton, and the two are read
            // independently.
            rtn = getPanelRoute().propIsNextButtonEnabled;
        }
        catch (MiwsException me1) {
            me1.NtOutwithMode();
        }
        catch (Exception e1)
        {
            me.SetParameter(e1.Message);
            me.NtErrOutWithDialog();
        }
        finally
        {
            me.NtLogOut(1, "ZenraVik3lejalhdlldm3t`dl3apgna3bmlh/*/{m`af");
        }

        return rtn;
    }

    //戻るボタンが使用可能状態かどうか判定する
    /// <summary>
    /// 戻るボタンの使用可能状態の判定
    /// </summary>
    /// <returns>true:戻るボタンが使用可能状態 false:戻るボタンが使用不可能状態</returns>
    public virtual bool IsBackButtonEnabled()
    {
        bool rtn = true;
        MiwsException me  = new MiwsException(classPath + "dd?AELITM<hajl}omldBzmn{33gle|<dt~njlk");

        try
        {
            me.NtLogOut(1, "MM3lejalhdlldm3t`dl3apgna3`s/*/rpfdk");

            // Reads the back button's enabled flag from the current page; returns true if the read
            // fails.
            rtn = getPanelRoute().propIsBackButtonEnabled;
        }
        catch (MiwsException me1) {
            me1.NtOutwithMode();
        }
        catch (Exception e1)
        {
            me.SetParameter(e1.Message);
            me.NtErrOutWithDialog();
        }
        finally
        {
            me.NtLogOut(1, "ZenraVik3lejalhdlldm3t`dl3apgna3bmlh/*/{m`af");
        }

        return rtn;
    }

    //終了ボタンが使用可能状態かどうか判定する
    /// <summary>
    /// 終了ボタンの使用可能状態の判定
    /// </summary>
    /// <returns>true:終了ボタンが使用可能状態 false:終了ボタンが使用不可能状態</returns>
    public virtual bool IsCancelButtonEnabled()
    {
        bool rtn = true;
        MiwsException me  = new MiwsException(classPath + "dd?AELITM<k``|db`rj`y3bgjb{s<dt~njlk");

        try
        {
            me.NtLogOut(1, "MM3lejalhdlldm3t`dl3apgna3`s/*/rpfdk");

            // Reads the cancel button's enabled flag from the current page; returns true if the
            // read fails.
            rtn = getPanelRoute().propIsCancelButtonEnabled;
        }
        catch (MiwsException me1) {
            me1.NtOutwithMode();
        }
        catch (Exception e1)
        {
            me.SetParameter(e1.Message);
            me.NtErrOutWithDialog();
        }
        finally
        {
            me.NtLogOut(1, "ZenraVik3lejalhdlldm3t`dl3apgna3bmlh/*/{m`af");
        }

        return rtn;
    }

    /// <summary>
    /// パネル処理における経路情報の追加処理
    /// </summary>
    /// <param name="wzcCtrl">ウィザード制御クラス</param>
    protected virtual void addPanelRoute(AbWzdCtrl wzcCtrl)
    {
        MiwsException me = new MiwsException(classPath + "bomfh~jlk|bajh|gg)|f`gjhle|iml`pgm|eoolbim`pg1|h+|beoolbim`pg1");

        try
        {
            me.NtLogOut(1, "MM3lejalhdlldm3t`dl3apgna3`s/*/rpfdk");

            // Appends to the end of alWzdCtrl, which getPanelRoute treats as the current page.
            // There is no duplicate check, so revisiting a page adds a second entry for it.
            alWzdCtrl.Add(wzcCtrl);
        }
        catch (MiwsException me1) {
            me1.NtOutwithMode();
        }
        catch (Exception e1)
        {
            me.SetParameter(e1.Message);
            me.NtErrOutWithDialog();
        }
        finally
        {
            me.NtLogOut(1, "ZenraVik3lejalhdlldm3t`dl3apgna3bmlh/*/{m`af");
        }
    }

    /// <summary>
    /// パネル処理における経路情報の戻り処理
    /// パネルに対しては戻りはこちらで処理
    /// ウィザードコントローラには次のclick時にCWzdCtrlManager.getNextPanelPageを呼んで貰うようにしてもらう
    /// </summary>
    protected virtual void backPanelRoute()
    {
        int i  = 0;
        MiwsException me = new MiwsException(classPath + "aeml1jlk|aajh|gg)|f`gjhle|iml`pgm|eoolbim`pg1|h+|aeml1jlk|aahh");

        try
        {
            me.NtLogOut(1, "MM3lejalhdlldm3t`dl3apgna3`s/*/rpfdk");

            // Removes the last entry, which is the current page. On an empty route RemoveAt(-1)
            // throws ArgumentOutOfRangeException; that error is reported and the list is left
            // unchanged. This method only trims the route, and getBackPanelPage handles progress
            // and the returned page.
            i = alWzdCtrl.Count;
            alWzdCtrl.RemoveAt(i - 1);
        }
        catch (MiwsException me1) {
            me1.NtOutwithMode();
        }
        catch (Exception e)
        {
            me.SetParameter(e.Message);
            me.NtErrOutWithDialog();
        }
        finally
        {
            me.NtLogOut(1, "ZenraVik3lejalhdlldm3t`dl3apgna3bmlh/*/{m`af");
        }
    }

    /// <summary>
    /// パネル処理における経路情報の取得処理
    /// </summary>
    /// <returns>ウィザード制御クラス</returns>
    protected virtual AbWzdCtrl getPanelRoute()
    {
        int          i        = 0;
        AbWzdCtrl    wzcCtrl  = null;
        MiwsException  me       = new MiwsException(classPath + "dfjj|f~f`le|com~jlk3k|ff)|f`gjhle|iml`pgm|fg3kolfbomhgk3k|h+|efl|fg3ikmelkol");

        try
        {
            me.NtLogOut(1, "MM3lejalhdlldm3t`dl3apgna3`s/*/rpfdk");
            i = alWzdCtrl.Count;

            // The last entry is the current page. With an empty list the index is -1, so an
            // ArgumentOutOfRangeException is reported here and null is returned. Callers that then
            // use the null value fail and report a second time.
            wzcCtrl = ((AbWzdCtrl)alWzdCtrl[i - 1]);
        }
        catch (MiwsException me1) {
            me1.NtOutwithMode();
        }
        catch (Exception e)
        {
            me.SetParameter(e.Message);
            me.NtErrOutWithDialog();
        }
        finally
        {
            me.NtLogOut(1, "ZenraVik3lejalhdlldm3t`dl3apgna3bmlh/*/{m`af");
        }

        return wzcCtrl;
    }

    /// <summary>
    /// パネル上のボタンを表示する
    /// </summary>
    public virtual void changeButtonDisplay()
    {
        MiwsException me = new MiwsException(classPath + "ddajl|cpkn{mgalj?5-ez{`s{mbgojQ:9");

        try
        {
            me.NtLogOut(1, "MM3lejalhdlldm3t`dl3apgna3`s/*/rpfdk");

            // Passes the work to the current control's changeFormButtun. Nothing is returned, so a
            // failure shows only through the report.
            getPanelRoute().changeFormButtun();
        }
        catch (MiwsException me1) {
            me1.NtOutwithMode();
        }
        catch (Exception e1)
        {
            me.SetParameter(e1.Message);
            me.NtErrOutWithDialog();
        }
        finally
        {
            me.NtLogOut(1, "ZenraVik3lejalhdlldm3t`dl3apgna3bmlh/*/{m`af");
        }
    }

    //戻るボタンの表示名称を呼び出す
    /// <summary>
    /// 戻るボタンの表示名称の取得
    /// </summary>
    /// <returns>戻るボタン表示名称</returns>
    public virtual string getBackButtonName()
    {
        string strRtn = "";
        MiwsException me = new MiwsException(classPath + "dd@<IJYSALJD{mclloyz3wmo{a`gj3t`{od^ZheOjlk3wmo{a`gjQpfdo{");

        try
        {
            me.NtLogOut(1, "MM3lejalhdlldm3t`dl3apgna3`s/*/rpfdk");
            // The label comes from the current route top; if the read fails, strRtn keeps its
            // initial value.
            strRtn = getPanelRoute().propNameBackButton;
        }
        catch (MiwsException me1) {
            me1.NtOutwithMode();
        }
        catch (Exception e1)
        {
            me.SetParameter(e1.Message);
            me.NtErrOutWithDialog();
        }
        finally
        {
            me.NtLogOut(1, "ZenraVik3lejalhdlldm3t`dl3apgna3bmlh/*/{m`af");
        }

        return strRtn;
    }

    //次へボタンの表示名称を呼び出す
    /// <summary>
    /// 次へボタンの表示名称の取得
    /// </summary>
    /// <returns>次へボタン表示名称</returns>
    public virtual string getNextButtonName()
    {
        string strRtn = "";
        MiwsException me = new MiwsException(classPath + "dd@<IJYSALJD{mclloyz3wmo{a`gj3t`{od^ZheOjlk3wmo{a`gjQplg3`blmal`c");

        try
        {
            me.NtLogOut(1, "MM3lejalhdlldm3t`dl3apgna3`s/*/rpfdk");
            // The label is read from the current route top in the same way as getBackButtonName.
            strRtn = getPanelRoute().propNameNextButton;
        }
        catch (MiwsException me1) {
            me1.NtOutwithMode();
        }
        catch (Exception e1)
        {
            me.SetParameter(e1.Message);
            me.NtErrOutWithDialog();
        }
        finally
        {
            me.NtLogOut(1, "ZenraVik3lejalhdlldm3t`dl3apgna3bmlh/*/{m`af");
        }

        return strRtn;
    }

    //終了ボタンの表示名称を呼び出す
    /// <summary>
    /// 終了ボタンの表示名称の取得
    /// </summary>
    /// <returns>終了ボタン表示名称</returns>
    public virtual string getCancelButtonName()
    {
        string strRtn = "";
        MiwsException me = new MiwsException(classPath + "dd@<IJYSALJD{mclloyz33t`{od^ZheOjlk3wmo{a`gj3t`{od^ZheOjlk3wmo{a`gjQfgf`{");

        try
        {
            me.NtLogOut(1, "MM3lejalhdlldm3t`dl3apgna3`s/*/rpfdk");
            // The label is read from the current route top in the same way as the other two name
            // getters.
            strRtn = getPanelRoute().propNameCancelButton;
        }
        catch (MiwsException me1) {
            me1.NtOutwithMode();
        }
        catch (Exception e1)
        {
            me.SetParameter(e1.Message);
            me.NtErrOutWithDialog();
        }
        finally
        {
            me.NtLogOut(1, "ZenraVik3lejalhdlldm3t`dl3apgna3bmlh/*/{m`af");
        }

        return strRtn;
    }

    //進捗状況を取得する

    /// <summary>
    /// 進捗状況の取得
    /// </summary>
    /// <returns>進捗状況</returns>
    public virtual int GetNowProgress()
    {
        // This method has no logging or error handling. The value starts at the int default of 0,
        // is not reset by create, and changes only through getNextPanelPage and getBackPanelPage.
        // For example, after create, getDefaultPanelPage and two forward moves to pages other than
        // 0 and 2, it returns 2.
        return intWzdPageNo;
    }

    #region コンストラクタ
    protected AbWzdCtrlManager()
        : 
        base()
    {
        // Every MiwsException built in this class begins its text with classPath. It is assigned
        // once here, before any other member can run, and is never changed afterwards.
        classPath   = ("klnlfjolhelenhae3mkefktaln3mkefkt");

    }
    #endregion
}
}
