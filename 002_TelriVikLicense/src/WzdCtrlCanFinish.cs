/*
 * Runs the last wizard page, page 2. The constructor sets the page numbers and button states.
 * createPanelPage builds the WzdPanelPageFinish control, and preProcessing picks its message from
 * ActionInfoLicense.Instance.FinishPanelPageMode. postProcessing saves copy, print and cut
 * settings from InitData.Instance and sets the next page number. Each of these three methods logs
 * start and end, reports any exception through EllerenException and returns false when one is
 * caught. preProcessing casts objUserControl, so it needs createPanelPage to have stored the panel
 * first.
 */
using System;
using NorreRa.Properties;
using NorreRa.Localize;
using EllerenException = NorreRa.MiwsExcept.MiwsException;
using NorreRa.Initialize;

using NorreRa.Properties.Resource;

namespace TelriVik.License
{
    /// <summary>
    /// Prosess Controler.
    /// This class is Controler of 2 page in panel.(FinishPanelPage.cs)
    /// And It manage class with process method for start and quit.
    /// 
    /// </summary>
    internal class WzdCtrlCanFinish : BelroRa.AbWzdCtrl
    {
        /// <summary>
        /// Prefix for the context text of every EllerenException here, so log lines name this class
        /// and the method in parentheses.
        /// </summary>
        private string i_className = "WzdCtrlCanFinish";
        /// <summary>
        /// Constractor.
        /// </summary>
        public WzdCtrlCanFinish()
            : base()
        {
            // The next page number equals this page's own number, 2, and postProcessing copies it
            // into propNextPanelPageNo.
            this.wzdPnlPangeNextNo = 2;
            this.wzdPnlPageNo = 2;

            this.isBackground = false;
            // As the last panel, only the Next button is enabled and visible; Back and Cancel are
            // both disabled and hidden.
            this.isLastPanel = true;
            this.isNextButton = true;
            this.isBackButton = false;
            this.isCancelButton = false;
            this.isNextBtnVisible = true;
            this.isBackBtnVisible = false;
            this.isCancelBtnVisible = false;
            // The Next button gets the "btnFinish" literal, so it acts as the finish button; the
            // back and cancel labels are still set even though those buttons stay hidden.
            this.nameNextButton = PropLocalize.propLiteral.getString("btnFinish");
            this.nameBackButton = PropLocalize.propLiteral.getString("btnBack");
            this.nameCancelButton = PropLocalize.propLiteral.getString("btnCancel");

            this.isDisplayBackCtrl = true;
        }
        /// <summary>
        /// And It manage class with process method for start and quit.
        /// It generates WzdPanelPageFinish instance.
        /// </summary>
        protected override bool createPanelPage()
        {
            bool ret = false;
            EllerenException oExc = new EllerenException(i_className + "(createPanelPage)");
            try
            {
                oExc.NtLogOut(1, "Start--->");

                // The panel is kept in objUserControl, which preProcessing later casts back to
                // WzdPanelPageFinish.
                this.objUserControl = new WzdPanelPageFinish(1);
                ret = true;
            }
            catch (EllerenException oEllerenExc)
            {
                // A known EllerenException is reported through its own output mode, while any
                // other exception is wrapped with its message and shown in a dialog; ret stays
                // false in both cases.
                oEllerenExc.NtOutwithMode();
            }
            catch (Exception ex)
            {
                oExc.SetParameter(ex.Message);
                oExc.NtErrOutWithDialog();
            }
            finally
            {
                oExc.NtLogOut(1, "End <---");
            }

            return ret;
        }
        /// <summary>
        /// This method is post process.
        /// </summary>
        public override bool postProcessing()
        {
            bool ret = false;

            EllerenException oExc = new EllerenException(i_className + "(postProcessing)");
            try
            {
                oExc.NtLogOut(1, "Start--->");

                PropResourceIO oPropRes = new PropResourceIO();

                // The copy setting is saved from ModeElleren, while print and cut both come from
                // RegRLP.
                oPropRes.SavePropCopyCat(InitData.Instance.ModeElleren);
                oPropRes.SavePropRipPrn(InitData.Instance.RegRLP);
                oPropRes.SavePropRipCut(InitData.Instance.RegRLP);

                // Points the wizard at page 2, this page's own number, as the page to go to after
                // finishing.
                this.propNextPanelPageNo = this.wzdPnlPangeNextNo;

                ret = true;
            }
            catch (EllerenException oEllerenExc)
            {
                oEllerenExc.NtOutwithMode();
            }
            catch (Exception ex)
            {
                oExc.SetParameter(ex.Message);
                oExc.NtErrOutWithDialog();
            }
            finally
            {
                oExc.NtLogOut(1, "End <---");
            }

            return ret;
        }

        public override bool preProcessing()
        {
            bool ret = false;

            WzdPanelPageFinish oWzdPanelPageFinish = null;


            EllerenException oExc = new EllerenException(i_className + "(preProcessing)");
            try
            {
                oExc.NtLogOut(1, "Start--->");

                oWzdPanelPageFinish = (WzdPanelPageFinish)this.objUserControl;
                // Any mode other than FINISH_MODE_ERROR shows the normal "CAN_Finish" message;
                // only the error mode shows "CAN_FinishErr1".
                if (ActionInfoLicense.Instance.FinishPanelPageMode != ActionInfoLicense.FINISH_MODE_ERROR)
                {
                    oWzdPanelPageFinish.localizeLbFinishMsg(PropLocalize.propLiteral.getString("CAN_Finish"));         
                }
                else
                {
                    oWzdPanelPageFinish.localizeLbFinishMsg(PropLocalize.propLiteral.getString("CAN_FinishErr1"));
                }

                ret = true;
            }
            catch (EllerenException oEllerenExc)
            {
                oEllerenExc.NtOutwithMode();
            }
            catch (Exception ex)
            {
                oExc.SetParameter(ex.Message);
                oExc.NtErrOutWithDialog();
            }
            finally
            {
                oExc.NtLogOut(1, "End <---");
            }

            return ret;
        }

    }
}
