/*
 * Picks a MAC address for this machine, lists all of its MAC addresses, and resolves a host name
 * or IP address, using System.Net.NetworkInformation, WMI and DNS. The constructor fills the
 * adapter-type priority array. getNetworkInterfaceList uses that array to return only adapters of
 * those types, grouped in that order, and both MAC methods start from its list. getMacAddress
 * walks the types in priority order and, when one type has several adapters, uses the WMI
 * descriptions to narrow them. getIpAddress uses isIpAddress to choose between a forward and a
 * reverse DNS lookup. Each private method catches the exceptions raised inside its try block,
 * reports them through a MiwsException logger, and returns its default or partial value instead of
 * throwing.
 */
using System;
using System.Collections.Generic;

using System.Net;
using System.Net.NetworkInformation;

using System.Management;

namespace NorreRa.Network.WinNetworkCtrl
{
    /// <summary>
    /// ネットワーク処理を行うクラス
    /// </summary>
    public class WinNetworkCtrl
    {
        /// <summary>
        /// Prefixes every logger name built below, in the form "assembly&gt;action".
        /// </summary>
        private string assemblyName = ActionInfo.ActionInformation.NAME_ASSEMBLY;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public WinNetworkCtrl()
        {
            // The order of this array is the priority: Ethernet variants first, then Wi-Fi, then
            // PPP. Adapters of any unlisted type, such as loopback or tunnel, are dropped by
            // getNetworkInterfaceList and so never yield a MAC address.
            networkInterfaceType = new NetworkInterfaceType[]
            {
                NetworkInterfaceType.Ethernet,
                NetworkInterfaceType.Ethernet3Megabit,
                NetworkInterfaceType.FastEthernetFx,
                NetworkInterfaceType.FastEthernetT,
                NetworkInterfaceType.GigabitEthernet,
                NetworkInterfaceType.Wireless80211,
                NetworkInterfaceType.Ppp
            };
        }



        #region PUBLIC STATIC FUNCTION
        /// <summary>
        /// ネットワーク使用可能判定
        /// </summary>
        /// <returns>使用可( true / 使用不可( false</returns>
        public static bool IsNetworkAvailable()
        {
            // Static and independent of the priority array, so it can be called without
            // constructing the class; it asks the framework whether any network connection is
            // available, not whether a listed adapter type is up.
            return NetworkInterface.GetIsNetworkAvailable();
        }
        #endregion



        #region PUBLIC FUNCTION
        /// <summary>
        /// IPアドレスの取得
        /// </summary>
        /// <param name="checkAddress">アドレスの取得に使用する Address(同一ネットワーク内のAddressを指定)</param>
        /// <returns>取得したIPアドレス</returns>
        public string GetIpAdress(string checkAddress)
        {
            // Returns null when a name does not resolve, or when an IP literal has no reverse DNS
            // entry.
            return getIpAddress(checkAddress);
        }

        /// <summary>
        /// MacAddressの取得
        /// </summary>
        /// <returns></returns>
        public string GetMacAddress()
        {
            // Returns null when no adapter of a listed type exists or when an exception is caught.
            return getMacAddress();
        }
        #endregion



        #region PUBLIC PROPATIES
        /// <summary>
        /// MacAddressの取得
        /// </summary>
        public List<string> MacAddressList
        {
            // Rebuilt on every read: each access enumerates the adapters again and returns a new
            // list, which is null if the enumeration failed before the list was created.
            get { return getMacAddressList(); }
        }
        #endregion



        #region PRIVATE FUNCTION

        /// <summary>
        /// MacAddressの取得
        /// </summary>
        /// <returns></returns>
        private string getMacAddress()
        {
            // Stays null when every listed type has zero adapters, because the loop then ends
            // without a break.
            string MacAddress = null;
            MiwsExcept.MiwsException miwsLog = new MiwsExcept.MiwsException(assemblyName + ">" + ActionInfo.ActionInformation.NAME_GET_MAC_ADDRESS_BY_PRIORITY);

            try
            {
                miwsLog.NtLogOut(1, ActionInfo.ActionInformation.PROC_BLOCK_START);

                // ネットワークインターフェースの一覧
                List<NetworkInterface> networkInterfaceList = getNetworkInterfaceList();

                List<NetworkInterface> targetNicList;
                List<string> wmiDescription;
                List<string> wmiDescriptionList;
                NetworkInterface tmpNicInfo;

                foreach (NetworkInterfaceType type in networkInterfaceType)
                {
                    // Adapters of this type only; a count of zero moves on to the next,
                    // lower-priority type.
                    targetNicList = networkInterfaceList.FindAll(x => x.NetworkInterfaceType == type);

                    if (targetNicList.Count == 1)
                    {
                        // A single adapter of the highest-priority type present wins outright,
                        // whatever its operational status; PhysicalAddress.ToString gives hex
                        // digits without separators, e.g. "001122334455".
                        MacAddress = targetNicList[0].GetPhysicalAddress().ToString();
                        break;
                    }
                    else if (targetNicList.Count >= 2)
                    {
                        // With several adapters of one type, the WMI descriptions are fetched only
                        // now to break the tie. An empty result, including the one returned after
                        // a ManagementException, skips the filter.
                        wmiDescription = getWmiDescription();

                        if (wmiDescription.Count > 0)
                        {
                            wmiDescriptionList = new List<string>();

                            foreach (NetworkInterface nicInfo in targetNicList)
                            {
                                // Keeps adapters whose Description is absent from the WMI list
                                // (FindIndex gives -1), using exact, case-sensitive equality.
                                // Example: Ethernet adapters A and B, WMI returns only A's
                                // description, so only B's MAC is collected and chosen below.
                                if (wmiDescription.FindIndex(ws => ws == nicInfo.Description) == -1)
                                {
                                    wmiDescriptionList.Add(nicInfo.GetPhysicalAddress().ToString());
                                }
                            }

                            // Zero survivors, or two or more, leave the tie unresolved and fall
                            // through to the status check.
                            if (wmiDescriptionList.Count == 1)
                            {
                                MacAddress = wmiDescriptionList[0];
                                break;
                            }
                        }

                        // Searches the whole priority-ordered list, not just this type; since
                        // every higher-priority type had no adapters, the first Up adapter found
                        // is of this type or of a lower-priority one.
                        tmpNicInfo = networkInterfaceList.Find(ls => ls.OperationalStatus == OperationalStatus.Up);
                        if (tmpNicInfo != null)
                        {
                            MacAddress = tmpNicInfo.GetPhysicalAddress().ToString();
                            break;
                        }

                        // No adapter is Up, so this takes the first entry of the list, which
                        // belongs to the current type because all earlier types were empty.
                        MacAddress = networkInterfaceList[0].GetPhysicalAddress().ToString();
                        // Every branch for two or more adapters breaks, so lower-priority types
                        // are never examined after a tie.
                        break;
                    }
                }
            }
            catch (MiwsExcept.MiwsException miwse)
            {
                miwse.NtOutwithMode();
            }
            catch (Exception ex)
            {
                // Any other exception is handed to the logger with its message; MacAddress keeps
                // whatever value it had, usually null.
                miwsLog.SetParameter(ex.Message);
                miwsLog.NtErrOutWithDialog();
            }
            finally
            {
                // Runs on every exit path, so each START log entry is paired with an END entry.
                miwsLog.NtLogOut(1, ActionInfo.ActionInformation.PROC_BLOCK_END);
            }

            return MacAddress;
        }

        /// <summary>
        /// WMIのDescriptionを一括取得する
        /// </summary>
        /// <returns></returns>
        private List<string> getWmiDescription()
        {
            MiwsExcept.MiwsException miwsLog = new MiwsExcept.MiwsException(assemblyName + ">" + ActionInfo.ActionInformation.NAME_GET_WMI_OBJECT);

            // 現在有効なアダプタのWMIオブジェクトの取得を試す
            List<string> wmiDescription = new List<string>();

            try
            {
                miwsLog.NtLogOut(1, ActionInfo.ActionInformation.PROC_BLOCK_START);

                // The query and its condition come from ActionInformation constants; each returned
                // object contributes the property named by WMI_DESCRIPTION, in the order WMI
                // returns them.
                ManagementObjectSearcher mos = new ManagementObjectSearcher(ActionInfo.ActionInformation.QUERY_NETWORK_ADAPTER_CONFIGURATION,
                                                                            ActionInfo.ActionInformation.QUERY_IP_ENABLED_TRUE);

                foreach (ManagementObject wmiObj in mos.Get())
                {
                    // Duplicates are kept; the caller only tests membership, so they do not change
                    // the result.
                    wmiDescription.Add(wmiObj[ActionInfo.ActionInformation.WMI_DESCRIPTION].ToString());
                }
            }
            catch (ManagementException)
            {
                // Discards partial results so that a WMI failure looks like no data and
                // getMacAddress skips the filter; other exceptions keep whatever was already
                // collected.
                wmiDescription.Clear();
            }
            catch (MiwsExcept.MiwsException miwse)
            {
                miwse.NtOutwithMode();
            }
            catch (Exception ex)
            {
                miwsLog.SetParameter(ex.Message);
                miwsLog.NtErrOutWithDialog();
            }
            finally
            {
                miwsLog.NtLogOut(1, ActionInfo.ActionInformation.PROC_BLOCK_END);
            }

            return wmiDescription;
        }

        /// <summary>
        /// MacAddressの一覧を取得する。
        /// </summary>
        /// <returns></returns>
        private List<string> getMacAddressList()
        {
            MiwsExcept.MiwsException miwsLog = new MiwsExcept.MiwsException(assemblyName + ">" + ActionInfo.ActionInformation.NAME_GET_MAC_ADDRESS_LIST);

            List<string> macAddressList = null;

            try
            {
                miwsLog.NtLogOut(1, ActionInfo.ActionInformation.PROC_BLOCK_START);

                // ネットワークインターフェースの一覧
                List<NetworkInterface> networkInterfaceList = getNetworkInterfaceList();

                // Created only after the adapter list is obtained, so a failure there leaves the
                // result null rather than empty.
                macAddressList = new List<string>();

                foreach (NetworkInterface nic in networkInterfaceList)
                {
                    string macAddress = nic.GetPhysicalAddress().ToString();

                    // Interfaces without a hardware address give an empty string and are skipped,
                    // so this list can be shorter than the adapter list; duplicates are not
                    // removed.
                    if (string.IsNullOrEmpty(macAddress))
                    {
                        // nop.
                    }
                    else
                    {
                        macAddressList.Add(macAddress);
                    }
                }
            }
            catch (MiwsExcept.MiwsException miwse)
            {
                miwse.NtOutwithMode();
            }
            catch (Exception ex)
            {
                miwsLog.SetParameter(ex.Message);
                miwsLog.NtErrOutWithDialog();
            }
            finally
            {
                miwsLog.NtLogOut(1, ActionInfo.ActionInformation.PROC_BLOCK_END);
            }

            return macAddressList;
        }

        /// <summary>
        /// NIC一覧を取得する。
        /// </summary>
        /// <returns></returns>
        private List<NetworkInterface> getNetworkInterfaceList()
        {
            // ローカルネットワークインターフェース一覧
            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
            // The adapter enumeration above runs outside the try block, so an exception from it
            // propagates to the calling method's handler instead of being logged here.
            MiwsExcept.MiwsException miwsLog = new MiwsExcept.MiwsException(assemblyName + ">" + ActionInfo.ActionInformation.NAME_GET_NW_INTERFACE_LIST);

            List<NetworkInterface> nwInterfaceList = null;

            try
            {
                miwsLog.NtLogOut(1, ActionInfo.ActionInformation.PROC_BLOCK_START);

                nwInterfaceList = new List<NetworkInterface>();

                // 優先順位に従って、NICをListに詰める
                foreach (NetworkInterfaceType type in networkInterfaceType)
                {
                    // The inner loop keeps the system's order within a type, and an adapter
                    // matches exactly one type, so none is added twice. Example: adapters [Wi-Fi
                    // W, Loopback L, Ethernet E] become [E, W].
                    foreach (NetworkInterface adapter in adapters)
                    {
                        if (adapter.NetworkInterfaceType == type)
                        {
                            nwInterfaceList.Add(adapter);
                        }
                    }
                }
            }
            catch (MiwsExcept.MiwsException miwse)
            {
                miwse.NtOutwithMode();
            }
            catch (Exception ex)
            {
                miwsLog.SetParameter(ex.Message);
                miwsLog.NtErrOutWithDialog();
            }
            finally
            {
                miwsLog.NtLogOut(1, ActionInfo.ActionInformation.PROC_BLOCK_END);
            }

            return nwInterfaceList;
        }

        /// <summary>
        /// IPアドレスを取得する
        /// </summary>
        /// <param name="address">アドレスの取得に使用する Address(同一ネットワーク内のAddressを指定)</param>
        /// <returns>取得したIPアドレス</returns>
        private string getIpAddress(string address)
        {
            string IpAddress = null;
            string domainName = null;
            MiwsExcept.MiwsException miwsLog = new MiwsExcept.MiwsException(assemblyName + ">" + ActionInfo.ActionInformation.NAME_GET_IP_ADDRESS);

            try
            {
                miwsLog.NtLogOut(1, ActionInfo.ActionInformation.PROC_BLOCK_START);

                // IPアドレスかドメイン名判定
                if (this.isIpAddress(address) == false)
                {
                    // IPアドレスでない場合
                    IpAddress = convert2Ip(address);
                }
                else
                {
                    // IPアドレスの場合
                    domainName = getDomainNameFromIpAddress(address);
                    if (domainName != null)
                    {
                        IpAddress = address;
                    }
                }

            }
            catch (MiwsExcept.MiwsException miwse)
            {
                miwse.NtOutwithMode();
            }
            catch (Exception ex)
            {
                miwsLog.SetParameter(ex.Message);
                miwsLog.NtErrOutWithDialog();
            }
            finally
            {
                miwsLog.NtLogOut(1, ActionInfo.ActionInformation.PROC_BLOCK_END);
            }

            return IpAddress;
        }

        /// <summary>
        /// 引数で単語がIPアドレス形式かどうかを判定する。
        /// IPアドレス形式の場合 ： true、IPアドレス形式でない場合 ： false
        /// </summary>
        /// <param name="word">判定対象の文字列</param>
        /// <returns>true（IPアドレス形式） or false（IPアドレス形式でない）</returns>
        private bool isIpAddress(string word)
        {
            bool IpSearch = false;
            MiwsExcept.MiwsException miwsLog = new MiwsExcept.MiwsException(assemblyName + ">" + ActionInfo.ActionInformation.NAME_CHECK_IP_ADDRESS);

            try
            {
                miwsLog.NtLogOut(1, ActionInfo.ActionInformation.PROC_BLOCK_START);

                // A string that does not parse, such as a host name, gives false without a dialog.
                IPAddress ipAddress;
                // Accepts IPv4 and IPv6 literals; shortened forms such as "10" also parse and are
                // treated as addresses.
                IpSearch = IPAddress.TryParse(word, out ipAddress);
            }
            catch (MiwsExcept.MiwsException miwse)
            {
                miwse.NtOutwithMode();
            }
            catch (Exception ex)
            {
                miwsLog.SetParameter(ex.Message);
                miwsLog.NtErrOutWithDialog();
            }
            finally
            {
                miwsLog.NtLogOut(1, ActionInfo.ActionInformation.PROC_BLOCK_END);
            }

            return IpSearch;
        }

        /// <summary>
        /// 引数で与えられた単語をIPアドレスに変換する。(ただし、単語が解釈できない場合は null を返す)
        /// </summary>
        /// <param name="str">変換する単語(ホスト名 or ドメイン名)</param>
        /// <returns>変換したIPアドレス</returns>
        private string convert2Ip(string str)
        {
            string IpAddr = null;
            MiwsExcept.MiwsException miwsLog = new MiwsExcept.MiwsException(assemblyName + ">" + ActionInfo.ActionInformation.NAME_CONVERT_IP_ADDRESS);

            try
            {
                miwsLog.NtLogOut(1, ActionInfo.ActionInformation.PROC_BLOCK_START);

                // Resolves the name through DNS; an unknown host throws, which is reported through
                // the logger, and null is returned.
                IPHostEntry hostInfo = Dns.GetHostEntry(str);
                // Takes the first address in resolver order, which may be IPv6 or IPv4; an empty
                // list throws here and also yields null.
                IPAddress hostIp = hostInfo.AddressList[0];
                IpAddr = hostIp.ToString();

            }
            catch (MiwsExcept.MiwsException miwse)
            {
                miwse.NtOutwithMode();
            }
            catch (Exception ex)
            {
                miwsLog.SetParameter(ex.Message);
                miwsLog.NtErrOutWithDialog();
            }
            finally
            {
                miwsLog.NtLogOut(1, ActionInfo.ActionInformation.PROC_BLOCK_END);
            }

            return IpAddr;
        }

        /// <summary>
        /// IPアドレスからドメイン名を導出する
        /// </summary>
        /// <param name="ipAddress">IPアドレス</param>
        /// <returns>ドメイン名</returns>
        private string getDomainNameFromIpAddress(string ipAddress)
        {
            string domainName = null;
            MiwsExcept.MiwsException miwsLog = new MiwsExcept.MiwsException(assemblyName + ">" + ActionInfo.ActionInformation.NAME_GET_DOMAIN_NAME);

            try
            {
                miwsLog.NtLogOut(1, ActionInfo.ActionInformation.PROC_BLOCK_START);

                // Given an IP literal, GetHostEntry performs a reverse lookup and HostName is the
                // resolved name. A failure leaves null, which getIpAddress treats as an unusable
                // address.
                IPHostEntry hostInfo = Dns.GetHostEntry(ipAddress);
                domainName = hostInfo.HostName;
            }
            catch (MiwsExcept.MiwsException miwse)
            {
                miwse.NtOutwithMode();
            }
            catch (Exception ex)
            {
                miwsLog.SetParameter(ex.Message);
                miwsLog.NtErrOutWithDialog();
            }
            finally
            {
                miwsLog.NtLogOut(1, ActionInfo.ActionInformation.PROC_BLOCK_END);
            }

            return domainName;
        }

        #endregion



        #region PRIVATE MEMBERS
        /// <summary>
        /// アダプタタイプの優先順位
        /// </summary>
        private NetworkInterfaceType[] networkInterfaceType;
        #endregion



    }
}
