using System.Windows.Forms;


using NorreRa;

namespace BelroRa {
  //! @brief interface for zenravik wizard main form
  public interface IfWzdMainForm {
    void CreateWzdMainFormCtrl();
    void CreateWzdCtrlManager();
    void setInstance2WzdMainFormCtrl();
    void setInstanceMainFormInterrupt();
  } // IfWzdMainForm

  //! @brief interface of a wizard panel page
  public interface IfWzdPanelPageEvent {
    /// <summary>
    /// The page gets its wizard control instance through this call rather than building one itself.
    /// </summary>
    void setWzdCtrlInstance(AbWzdCtrl wzdCtlInstance);
  } // IfWzdPanelPageEvent

  //! @brief interface for DataGridView events
  public interface IfMiwsDataGridViewEvents {
    /// <summary>
    /// The interface does not say whether index is a row or a column.
    /// </summary>
    void doLinkClickEvent(int index);
  } // IfMiwsDataGridViewEvents

  //! @brief interface if a wizard witch is able to interrupt the TelriVik and provide a next and back button functionality
  public interface IfWzdMainFormInterrupt {
    /// <summary>
    /// The interface's own description says next and back navigation can interrupt the web client.
    /// </summary>
    void doNextEvent();
    void doBackEvent();
    void UpdateMainWindow();
  } // IfWzdMainFormInterrupt
}
