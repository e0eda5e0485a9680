/*
 * Maps each connected USB device to the chain of ports leading to it. FindDevLocationInfo runs
 * first: it walks every present device through SetupAPI and records a port number read from the
 * bus-reported description. SearchDevicePort then takes that list and walks the controllers found
 * through WMI, their root hubs and any external hubs with hub IOCTLs, building chains such as
 * "3_2_4". For each hub whose devices pass the VID filter, it walks the Configuration Manager
 * device tree. The results go into the static m_DeviceBinding_List, which each search clears
 * first.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Management;
using System.Text.RegularExpressions;

using CommonExt;

namespace CyveNex
{
    /// <summary>
    /// Flag values for SetupDiGetClassDevs, combined with a bitwise OR; FindDevLocationInfo passes
    /// DIGCF_PRESENT | DIGCF_ALLCLASSES, which asks for every present device of any class.
    /// </summary>
    public enum DIGCF
    {
        DIGCF_DEFAULT = 0x00000001,  // only valid with DIGCF_DEVICEINTERFACE
        DIGCF_PRESENT = 0x00000002,
        DIGCF_ALLCLASSES = 0x00000004,
        DIGCF_PROFILE = 0x00000008,
        DIGCF_DEVICEINTERFACE = 0x00000010,
    }

    class USB_Port
    {
        /// <summary>
        /// Serves as both the StringBuilder capacity in characters and the property buffer size in
        /// bytes in FindDevLocationInfo.
        /// </summary>
        public const int MAX_DEV_LEN = 1000;
        /// <summary>
        /// Appended in braces to a host controller's PnP ID with '#' separators to form the device
        /// path that IOCTL_USB_GET opens.
        /// </summary>
        internal const string GUID_DEVINTERFACE_USB_HOST_CONTROLLER = "3ABF6F2D-71C4-462A-8A92-1E6861E6AF27";//GUID USB HOST Controller Device
        internal const uint OPEN_EXISTING = 3;
        /// <summary>
        /// Every CreateFile result in this class is compared against this value before any
        /// DeviceIoControl call.
        /// </summary>
        internal static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        private const int IOCTL_USB_GET_NODE_INFORMATION = 0x220408;
        private const int IOCTL_USB_GET_NODE_CONNECTION_NAME = 0x220414;
        private const int IOCTL_USB_GET_NODE_CONNECTION_INFORMATION_EX = 0x220448;

        /// <summary>
        /// Shared result of SearchDevicePort. It is cleared at the start of each search and
        /// appended to only by DeviceBinding_ListAdd, so it holds just the latest search's matches.
        /// </summary>
        public static List<Device_Port_Binding> m_DeviceBinding_List = new List<Device_Port_Binding>();
        /// <summary>
        /// Used only by DeviceBinding_ListAdd to turn the four characters after "vid_" into a
        /// number.
        /// </summary>
        private static ThirdPartyTools.DynamicTool MyTool = new ThirdPartyTools.DynamicTool();
        
       //Compile USB HOST Controller Infromation
        private static HostControllerInfo[] AllHostControllers()
        {
            // Lists USB host controllers from WMI with their PnP ID, name and HCD driver key name;
            // returns null when the query throws or finds nothing, so callers must test for null
            // rather than for an empty array.
            ManagementObjectSearcher searcher;
            List<HostControllerInfo> infoList = new List<HostControllerInfo>();
            HostControllerInfo hostControllerInfo = new HostControllerInfo();

            try
            {
                searcher = new ManagementObjectSearcher("SELECT * FROM Win32_USBController");

                ManagementObjectCollection USBControllers = searcher.Get();

                if (USBControllers != null)
                {
                    foreach (ManagementObject usbController in USBControllers)
                    {
                        hostControllerInfo.PNPDeviceID = usbController["PNPDeviceID"] as string;
                        hostControllerInfo.Name = usbController["Name"] as string;
                        // This opens the controller a first time, only to read its driver key
                        // name; SearchDevicePort later splits that name to get the start of every
                        // port chain.
                        hostControllerInfo.HcdDriverKeyName = IOCTL_USB_GET(hostControllerInfo.PNPDeviceID, DefineFunc.IOCTL_NUMBER.IOCTL_GET_HCD_DRIVERKEY_NAME);
                        
                        infoList.Add(hostControllerInfo);
                    }
                }
            }
            catch
            {
               // Any WMI failure, including one after some controllers were read, discards the
               // partial list.
               return null;
            }

            if (infoList.Count > 0)
            {
                return infoList.ToArray();
            }
            return null;
        }

        private static string IOCTL_USB_GET(string PNPDeviceID, DefineFunc.IOCTL_NUMBER _IOCTL_NUMBER)
        {
            if (string.IsNullOrEmpty(PNPDeviceID))
            {
                return null;
            }
            //Format File name => ￭USB#VID_0000&PID_0011#AA000108840E#￭
            string HCDName = "\\\\.\\" + PNPDeviceID.Replace('\\', '#') + string.Format("#{{{0}}}", GUID_DEVINTERFACE_USB_HOST_CONTROLLER);

            // Opens the device interface of a host controller. For a PnP ID of "PCI\A&B\C", the
            // path becomes "\\.\PCI#A&B#C#{" followed by the GUID constant and "}".
            IntPtr handle = Static_HID.CreateFile(HCDName,
                                                  enFILE.FILE_FLAG_OVERLAPPED,
                                                  enFILE.FILE_SHARE_WRITE,
                                                  IntPtr.Zero,
                                                  enFILE.OPEN_EXISTING,
                                                  enFILE.FILE_ATTRIBUTE_NORMAL,
                                                  IntPtr.Zero);
            // Returns null when the controller cannot be opened, so the caller skips that
            // controller.
            if (handle == INVALID_HANDLE_VALUE)
            {
                return null;
            }

            int nBytes;
            USB_HCD_DRIVERKEY_NAME driverKey = new USB_HCD_DRIVERKEY_NAME();
            // The same USB_HCD_DRIVERKEY_NAME buffer is used for both IOCTL numbers this method is
            // called with, and only its Name field is returned.
            bool bSuceess = DefineFunc.DeviceIoControl(handle,
                                                       (int)_IOCTL_NUMBER,
                                                       IntPtr.Zero,
                                                       0,
                                                       ref driverKey,
                                                       Marshal.SizeOf(driverKey),
                                                       out nBytes,
                                                       IntPtr.Zero);
            // The handle is closed before the result is checked, so it is released on success and
            // on failure alike.
            DefineFunc.CloseHandle(handle);//close

            if (!bSuceess)
            {
                return null;
            }
            return driverKey.Name;
        }

        /// <summary>
        /// Entry point of the port search. LocationInfo should come from FindDevLocationInfo,
        /// because GetPnpDevice_ChildSibling binds a device only when its instance ID appears in
        /// that list. An empty VID_Filter matches nothing. A non-empty AssignedPort_Chain limits
        /// the matches to that exact chain.
        /// </summary>
        public static void SearchDevicePort(List<DevLocationInfo> LocationInfo, ushort[] VID_Filter, StaticVar._AssignedPortInfo AssignedPort)
        {
            m_DeviceBinding_List.Clear();
            // When no controller is found, the method returns with the list already emptied.
            HostControllerInfo[] AllHostControllerList = AllHostControllers();

            if (AllHostControllerList != null)
            {               
                foreach (HostControllerInfo hcInfo in AllHostControllerList)
                {
                    string m_strRootPath;
                    
                    //Get the Root Hub name from the host controller
                    m_strRootPath = IOCTL_USB_GET(hcInfo.PNPDeviceID, DefineFunc.IOCTL_NUMBER.IOCTL_USB_GET_NODE_INFORMATION);

                    // Controllers whose root hub name cannot be read are skipped.
                    if (!string.IsNullOrEmpty(m_strRootPath))
                    {
                        // The text after the first backslash of the driver key name becomes the
                        // root of the chain. A key ending in "\0003" gives "0003", and int.Parse
                        // turns it into 3, so the chain starts with "3" and has no leading zeros.
                        var strInst = hcInfo.HcdDriverKeyName.Split('\\')[1];
                        int NumInstance = int.Parse(strInst);
                        GetRootHubNodes(LocationInfo, m_strRootPath, NumInstance.ToString(),VID_Filter,AssignedPort);                        
                    }
                }               
            }
        }

        /// <summary>
        /// 手動用 子系統
        /// </summary>
        /// <param name="LocationInfo"></param>
        /// <param name="strRoot_DevicePath"></param>
        /// <param name="strRootPortChain"></param>
        /// <param name="VID_Filter"></param>
        /// <param name="AssignedPort"></param>
        private static void GetRootHubNodes(List<DevLocationInfo> LocationInfo, string strRoot_DevicePath, string strRootPortChain, ushort[] VID_Filter, StaticVar._AssignedPortInfo AssignedPort)
        {
            // Reads the root hub's node information and starts the port walk with the hub's port
            // count; a failed query ends the walk for this controller.
            UsbNodeInformation[] nodesInformation = GetUsbNodeInformation(strRoot_DevicePath);
            if (nodesInformation == null)
            {
                return;
            }

            foreach (UsbNodeInformation nodeInformation in nodesInformation)
            {
                // Only hub-type nodes have a port count; GetUsbNodeInformation fills NumberOfPorts
                // only for them.
                if (nodeInformation.NodeType == USB_HUB_NODE.UsbHub)//0
                {
                    GetPortNodes(LocationInfo,strRoot_DevicePath, nodeInformation.NumberOfPorts, strRootPortChain, VID_Filter, AssignedPort);
                }
            }
        }
        /// <summary>
        /// 手動用 子系統
        /// </summary>
        /// <param name="UpLayer_DevPath"></param>
        /// <param name="_NumberOfPorts"></param>
        /// <param name="strUpLayerPortChain"></param>
        private static void GetPortNodes(List<DevLocationInfo> LocationInfo, string UpLayer_DevPath, int _NumberOfPorts, string strUpLayerPortChain, ushort[] VID_Filter, StaticVar._AssignedPortInfo AssignedPort)
        {
            // Walks the ports of one hub depth-first. Hub ports recurse with the chain extended,
            // and device ports that pass the filters hand the hub's own instance ID to
            // GetPnpDeviceID_Controller.
            UsbNodeConnectionInformation[] nodesConnectionsInfo = GetUsbNodeConnectionInformation(UpLayer_DevPath, _NumberOfPorts);
            if (nodesConnectionsInfo == null)
            {
                return;
            }
            foreach (UsbNodeConnectionInformation nodeConnectionInfo in nodesConnectionsInfo)
            {
                var temp_UsbNodeConnectionInfo = nodeConnectionInfo;
                // Empty ports and ports in any other status add nothing, even though
                // GetUsbNodeConnectionInformation returns them too.
                if (temp_UsbNodeConnectionInfo.ConnectionStatus != USB_CONNECTION_STATUS.DeviceConnected)
                {
                    continue;
                }

                //Replce PortChain information
                string strPortChain = strUpLayerPortChain + "_" + temp_UsbNodeConnectionInfo.ConnectionIndex;
                // A device on port 4 of a hub whose chain is "3_2" gets the chain "3_2_4". Hubs
                // pass their extended chain down, so the depth of the recursion matches the number
                // of hub levels.
                if (temp_UsbNodeConnectionInfo.DeviceIsHub == true)
                {
                    //device is a hub
                    string NodeDevPath = GetExternalHubPath(temp_UsbNodeConnectionInfo.DevicePath, temp_UsbNodeConnectionInfo.ConnectionIndex);
                    // The name from GetExternalHubPath is opened again as a hub here; if either
                    // step fails, nothing below that hub is visited.
                    UsbNodeInformation[] nodesInformation = GetUsbNodeInformation(NodeDevPath);

                    if (nodesInformation != null)
                    {
                        foreach (UsbNodeInformation nodeInformation in nodesInformation)
                        {
                            if (nodeInformation.NodeType == USB_HUB_NODE.UsbHub)//0
                            {
                                GetPortNodes(LocationInfo, NodeDevPath,
                                             nodeInformation.NumberOfPorts,
                                             strPortChain, VID_Filter, AssignedPort);
                            }
                        }
                    }
                }
                else
                {
                    // The VID comes from the port's device descriptor. When an assigned chain is
                    // set, the device must also sit on exactly that chain.
                    bool IS_MATCH = VID_Filter.Contains(temp_UsbNodeConnectionInfo.DeviceDescriptor.idVendor);
                    if (!string.IsNullOrEmpty(AssignedPort.AssignedPort_Chain))
                    {
                        IS_MATCH &= (strPortChain == AssignedPort.AssignedPort_Chain);
                    }

                    if (IS_MATCH == true)
                    {
                        //find portchain                       
                        string Dev_Path = temp_UsbNodeConnectionInfo.DevicePath.Split('{')[0];
                        // DevicePath here is the parent hub's path, not the device's. For
                        // "USB#X#Y#{guid}", cutting at '{' gives "USB#X#Y#", dropping the trailing
                        // '#' gives "USB#X#Y", and swapping '#' for '\' gives the instance ID
                        // "USB\X\Y".
                        if (Dev_Path.EndsWith("#"))
                        {
                            Dev_Path = Dev_Path.Substring(0, Dev_Path.Length - 1);
                        }
                        Dev_Path = Dev_Path.Replace("#", "\\");

                        // The hub's children are then enumerated in the device tree. More than one
                        // matching device on the same hub triggers this walk again, and the
                        // duplicate checks further down drop the repeats.
                        GetPnpDeviceID_Controller(LocationInfo,Dev_Path, strPortChain, VID_Filter, AssignedPort);
                    }
                }
            }
        }
        /// <summary>
        /// Opens a hub and queries ports 1 through NumberOfPorts one by one. Ports whose query
        /// fails are left out, so the array can be shorter than the port count. The method returns
        /// null when the hub cannot be opened or no query succeeds.
        /// </summary>
        private static UsbNodeConnectionInformation[] GetUsbNodeConnectionInformation(string DevicePath, int NumberOfPorts)
        {
            if (string.IsNullOrEmpty(DevicePath))
            {
                return null;
            }
            // DevicePath is a hub name without the "\\.\" prefix, as returned by the hub IOCTLs.
            string RootHubName = "\\\\.\\" + DevicePath;

            IntPtr handle = Static_HID.CreateFile(RootHubName,
                                                  enFILE.FILE_FLAG_OVERLAPPED,
                                                  enFILE.FILE_SHARE_WRITE,
                                                  IntPtr.Zero,
                                                  enFILE.OPEN_EXISTING,
                                                  enFILE.FILE_ATTRIBUTE_NORMAL,
                                                  IntPtr.Zero);
            if (handle == INVALID_HANDLE_VALUE)
            {
                return null;
            }

            List<UsbNodeConnectionInformation> nodesConnectionInfo = new List<UsbNodeConnectionInformation>();
            USB_NODE_CONNECTION_INFORMATION_EX nodeConnection = new USB_NODE_CONNECTION_INFORMATION_EX();

            for (int i = 1; i <= NumberOfPorts; ++i)
            {
                // ConnectionIndex is the input to the IOCTL; the driver fills the rest of the same
                // struct, which is why it is passed as both input and output buffer.
                nodeConnection.ConnectionIndex = i;

                int nBytes;
                bool bSuccess = DefineFunc.DeviceIoControl(handle,
                                                           IOCTL_USB_GET_NODE_CONNECTION_INFORMATION_EX,
                                                           ref nodeConnection,
                                                           Marshal.SizeOf(nodeConnection),
                                                           ref nodeConnection,
                                                           Marshal.SizeOf(nodeConnection),
                                                           out nBytes,
                                                           IntPtr.Zero);

                if (bSuccess == true)
                {
                    UsbNodeConnectionInformation nodeConnectionInfo = new UsbNodeConnectionInformation();
                    nodeConnectionInfo.ConnectionIndex = nodeConnection.ConnectionIndex;
                    nodeConnectionInfo.ConnectionStatus = nodeConnection.ConnectionStatus;
                    nodeConnectionInfo.DeviceAddress = nodeConnection.DeviceAddress;

                    // GetPortNodes also turns this hub path into the hub's instance ID when a
                    // device on the port matches.
                    nodeConnectionInfo.DevicePath = DevicePath; //For Getting External Hub Info.

                    nodeConnectionInfo.CurrentConfigurationValue = nodeConnection.CurrentConfigurationValue;
                    nodeConnectionInfo.DeviceIsHub = Convert.ToBoolean(nodeConnection.DeviceIsHub);
                    nodeConnectionInfo.NumberOfOpenPipes = nodeConnection.NumberOfOpenPipes;
                    nodeConnectionInfo.PipeList = nodeConnection.PipeList;
                    nodeConnectionInfo.Speed = nodeConnection.Speed;

                    // Ports that are not connected keep a default descriptor, so their idVendor
                    // must not be used.
                    if (nodeConnection.ConnectionStatus != USB_CONNECTION_STATUS.DeviceConnected)
                    {
                        nodesConnectionInfo.Add(nodeConnectionInfo);
                        continue;
                    }

                    nodeConnectionInfo.DeviceDescriptor.idVendor = nodeConnection.DeviceDescriptor.idVendor;
                    nodeConnectionInfo.DeviceDescriptor.idProduct = nodeConnection.DeviceDescriptor.idProduct;
                    // These are the string descriptor indexes, not the strings: an iSerialNumber
                    // of 3 becomes "3" and one of 26 becomes "1A".
                    nodeConnectionInfo.DeviceDescriptor.SerialNumber = nodeConnection.DeviceDescriptor.iSerialNumber.ToString("X");
                    nodeConnectionInfo.DeviceDescriptor.Product = nodeConnection.DeviceDescriptor.iProduct.ToString("X");
                    nodesConnectionInfo.Add(nodeConnectionInfo);
                }
            }
            // The handle stays open for the whole loop and is closed once after it.
            DefineFunc.CloseHandle(handle);
            if (nodesConnectionInfo.Count > 0)
            {
                return nodesConnectionInfo.ToArray();
            }
            return null;
        }
        /// <summary>
        /// Issues one node-information IOCTL and wraps the result in a one-element array. It
        /// returns null when the path is empty, the open fails or the IOCTL fails.
        /// </summary>
        private static UsbNodeInformation[] GetUsbNodeInformation(string DevicePath)
        {
            if (string.IsNullOrEmpty(DevicePath))
            {
                return null;
            }
            string RootHubName = "\\\\.\\" + DevicePath;

            IntPtr handle = Static_HID.CreateFile(RootHubName,
                                                  enFILE.FILE_FLAG_OVERLAPPED,
                                                  enFILE.FILE_SHARE_WRITE,
                                                  IntPtr.Zero,
                                                  enFILE.OPEN_EXISTING,
                                                  enFILE.FILE_ATTRIBUTE_NORMAL,
                                                  IntPtr.Zero);
            if (handle == INVALID_HANDLE_VALUE)
            {
                return null;
            }

            int nBytes;
            USB_NODE_INFORMATION hubInfo = new USB_NODE_INFORMATION();
            bool bSuccess = DefineFunc.DeviceIoControl(handle,
                                                       IOCTL_USB_GET_NODE_INFORMATION,
                                                       ref hubInfo,
                                                       Marshal.SizeOf(hubInfo),
                                                       ref hubInfo,
                                                       Marshal.SizeOf(hubInfo),
                                                       out nBytes,
                                                       IntPtr.Zero);
            DefineFunc.CloseHandle(handle);

            if (!bSuccess)
            {
                return null;
            }
            UsbNodeInformation m_UsbNodeInfo = new UsbNodeInformation();
            // For a hub, the port count comes from its hub descriptor; for any other node type
            // only NumberOfInterfaces is filled, and NumberOfPorts keeps its default.
            if (hubInfo.NodeType == USB_HUB_NODE.UsbHub)
            {
                m_UsbNodeInfo.NumberOfPorts = hubInfo.NodeUnion.HubInformation.HubDescriptor.bNumberOfPorts;
            }
            else
            {
                m_UsbNodeInfo.NumberOfInterfaces = hubInfo.NodeUnion.MiParentInformation.NumberOfInterfaces;
            }
            // The array on success always has exactly one element, so the callers' loops over it
            // run once.
            UsbNodeInformation[] usbNodeInformation = { m_UsbNodeInfo };

            return usbNodeInformation;
        }

        //---------------------------------------------------------------------------------

        private static int GetPnpDeviceID_Controller(List<DevLocationInfo> LocationInfo, string strUpLayer_DeviceID, string strPortChain, ushort[] VID_Filter, StaticVar._AssignedPortInfo AssignedPort)
        {
            // Visits every child of the given hub instance: first the first child, then each
            // following sibling in turn, handing each one to GetPnpDevice_ChildSibling with the
            // same port chain.
            int RetInt = 0;
            string strDeviceID = "";

            // If the hub instance cannot be located or has no children, the method returns 0 and
            // adds nothing.
            if (TryGetDriverId(strUpLayer_DeviceID, 0, DefineFunc.PORT_Hierarchical.Child, out strDeviceID) == false)
            {
                return RetInt;
            }
            string strLastPath = strDeviceID;
            GetPnpDevice_ChildSibling(LocationInfo, strDeviceID, strPortChain, VID_Filter, AssignedPort);

            // Each sibling lookup starts from the previous sibling's ID, and the loop ends when
            // Configuration Manager reports no further sibling.
            while (TryGetDriverId(strLastPath, 0, DefineFunc.PORT_Hierarchical.Sibling, out strDeviceID) == true)
            {
                strLastPath = strDeviceID;
                GetPnpDevice_ChildSibling(LocationInfo, strDeviceID, strPortChain, VID_Filter, AssignedPort);
            }
            // The count covers the whole shared list, not just this hub's additions, and the
            // caller in GetPortNodes discards it.
            RetInt = m_DeviceBinding_List.Count;
            return RetInt;
        }
        private static void GetPnpDevice_ChildSibling(List<DevLocationInfo> LocationInfo, string _DeviceID, string strPortChain, ushort[] VID_Filter, StaticVar._AssignedPortInfo AssignedPort)
        {
            // Builds one binding for a child of a hub. The device must appear in LocationInfo, and
            // its port chain must not be in use yet. The method then gathers IDs below the device
            // into lsDevice_Path and passes the binding to DeviceBinding_ListAdd.
            Device_Port_Binding HIDDevice_Port = new Device_Port_Binding();
            HIDDevice_Port.Device_ID = _DeviceID;
            HIDDevice_Port.lsDevice_Path = new List<string>();

            foreach (var LocInfo in LocationInfo)
            {
                // If several entries share the ID, the last one sets Port_Chain; if none matches,
                // Port_Chain stays unset and the method returns below.
                if (LocInfo.PNPDeviceID == HIDDevice_Port.Device_ID)
                {
                    // The last element of the hub-walk chain is replaced by the port number from
                    // FindDevLocationInfo. With "3_2_4" and PortID "5", the loop writes "3_", then
                    // "2_", then "5", giving "3_2_5". An empty PortID gives "3_2_", which still
                    // passes the empty check.
                    string[] ArrayPortChain = strPortChain.Split('_');
                    string Port_Chain = "";
                    for (int i = 0; i < ArrayPortChain.Length; i++)
                    {
                        if (i == ArrayPortChain.Length - 1)
                        {
                            Port_Chain += LocInfo.PortID;
                        }
                        else
                        {
                            Port_Chain += string.Format("{0}_", ArrayPortChain[i]);
                        }
                    }
                    HIDDevice_Port.Port_Chain = Port_Chain;
                }
            }

            string _NodeId = _DeviceID;
            {
                string _NodeId2 = "";
                {
                    // A device absent from LocationInfo ends here, which is why the hub walk binds
                    // nothing without FindDevLocationInfo's list.
                    if (string.IsNullOrEmpty(HIDDevice_Port.Port_Chain))
                    {
                        return;
                    }

                    //確認點位不重複
                    int inTmp = m_DeviceBinding_List.FindIndex(x => x.Port_Chain == HIDDevice_Port.Port_Chain);
                    // Only an identical chain counts as a duplicate. Every list entry has a
                    // non-empty Port_Chain, because the check above runs before the only add.
                    if (inTmp != -1)
                    {
                        return;
                    }

                    string _NodeId3;
                    // If the device has no child, lsDevice_Path stays empty, but the binding is
                    // still offered to DeviceBinding_ListAdd.
                    if (TryGetDriverId(_NodeId, 0, DefineFunc.PORT_Hierarchical.Child, out _DeviceID) == true)
                    {
                        //Findchild
                        HIDDevice_Port.lsDevice_Path.Add(_DeviceID);

                        _NodeId = _DeviceID;
                        // _NodeId keeps the first child so that its own subtree can be walked
                        // after the sibling loop; _NodeId3 then moves along the siblings.
                        _NodeId3 = _DeviceID;

                        // Each sibling of the first child is recorded. For each one, its chain of
                        // first children is followed downward, and then the siblings of the
                        // deepest child reached are added.
                        while (TryGetDriverId(_NodeId3, 0, DefineFunc.PORT_Hierarchical.Sibling, out _NodeId3) == true)
                        {
                            //Findsibling
                            HIDDevice_Port.lsDevice_Path.Add(_NodeId3);

                            if (TryGetDriverId(_NodeId3, 0, DefineFunc.PORT_Hierarchical.Child, out _DeviceID) == true)
                            {
                                //Findsibling child
                                HIDDevice_Port.lsDevice_Path.Add(_DeviceID);

                                _NodeId2 = _DeviceID;

                                // Only the first child at each level is followed downward, and
                                // _NodeId2 ends at the deepest one reached.
                                while (TryGetDriverId(_DeviceID, 0, DefineFunc.PORT_Hierarchical.Child, out _DeviceID) == true)
                                {
                                    _NodeId2 = _DeviceID;

                                    HIDDevice_Port.lsDevice_Path.Add(_DeviceID);
                                }
                                // Only the siblings of that deepest node are added; the subtrees
                                // of those siblings are not walked.
                                while (TryGetDriverId(_NodeId2, 0, DefineFunc.PORT_Hierarchical.Sibling, out _NodeId2) == true)
                                {
                                    //Findsibling child sibling
                                    HIDDevice_Port.lsDevice_Path.Add(_NodeId2);
                                }
                            }
                        }
                        //Finally!!!
                        if (TryGetDriverId(_NodeId, 0, DefineFunc.PORT_Hierarchical.Child, out _DeviceID) == true)
                        {
                            //Findsibling child = Final
                            HIDDevice_Port.lsDevice_Path.Add(_DeviceID);

                            // Same descent as for the siblings, now applied to the first child
                            // itself, so its descendants are listed after all its siblings.
                            _NodeId2 = _DeviceID;

                            while (TryGetDriverId(_DeviceID, 0, DefineFunc.PORT_Hierarchical.Child, out _DeviceID) == true)
                            {
                                _NodeId2 = _DeviceID;

                                HIDDevice_Port.lsDevice_Path.Add(_DeviceID);
                            }
                            while (TryGetDriverId(_NodeId2, 0, DefineFunc.PORT_Hierarchical.Sibling, out _NodeId2) == true)
                            {
                                //Findsibling child sibling
                                HIDDevice_Port.lsDevice_Path.Add(_NodeId2);
                            }
                        }
                    }
                    // Reached whether or not any child was found; the VID, duplicate-ID and
                    // assigned-chain checks are made in the add.
                    DeviceBinding_ListAdd(HIDDevice_Port, VID_Filter, AssignedPort);
                }
            }
        }
        
        //----------------------------------------------- 
        private static void DeviceBinding_ListAdd(Device_Port_Binding HIDDevice_Port,
                                                  ushort[] VID_Filter,
                                                  StaticVar._AssignedPortInfo AssignedPort)
        {
            // Adds a binding only if its instance ID contains "vid_" and four word characters,
            // that VID is in the filter, no entry has the same Device_ID, and, when an assigned
            // chain is set, the chain matches. Port_ID is filled before these checks.
            const string Rule1 = "vid_\\w{4}";
            // The match is made on a lower-cased copy, so "VID_" in the instance ID is found as
            // well.
            string strDeviceID = HIDDevice_Port.Device_ID.Replace("\\", "#").ToLower();

            if (!string.IsNullOrEmpty(HIDDevice_Port.Device_ID))
            {
                var Array_DevID = HIDDevice_Port.Device_ID.Split('\\');
                int i_Length = Array_DevID.Length;
                // Port_ID is the last backslash-separated part: "USB\X\Y" gives "Y".
                HIDDevice_Port.Port_ID = string.Format("{0}", Array_DevID[i_Length - 1]);
            }

            Match m = Regex.Match(strDeviceID, Rule1);
            if (m.Success)
            {
                string returnString = "";
                // Only the first "vid_" match counts, and the four characters after it are handed
                // to MyTool's converter.
                int m_Result = MyTool.HexStringToInt(m.ToString().Replace("vid_", ""), ThirdPartyTools.HEX_TYPE.HEX_16, out returnString);
                bool IS_MATCH = VID_Filter.Contains((ushort)m_Result);
                // This second duplicate check is on the instance ID, separate from the Port_Chain
                // check made before the add.
                IS_MATCH &= m_DeviceBinding_List.FindIndex(x => x.Device_ID == HIDDevice_Port.Device_ID) < 0;

                if (!string.IsNullOrEmpty(AssignedPort.AssignedPort_Chain))
                {
                    IS_MATCH &= (AssignedPort.AssignedPort_Chain == HIDDevice_Port.Port_Chain);
                }

                if (IS_MATCH == true)
                {
                    m_DeviceBinding_List.Add(HIDDevice_Port);
                }
            }
        }

        private static string GetExternalHubPath(string ParentDevicePath,int ConnectionIndex)
        {
            // Asks a hub for the name of the hub connected at ConnectionIndex. The caller opens
            // that name with "\\.\" prepended. Returns null when the parent path is empty, the
            // open fails or the IOCTL fails.
            if (string.IsNullOrEmpty(ParentDevicePath))
            {
                return null;
            }
            string ParentHubName = "\\\\.\\" + ParentDevicePath;

            IntPtr handle = Static_HID.CreateFile(ParentHubName,
                                                  enFILE.FILE_FLAG_OVERLAPPED,
                                                  enFILE.FILE_SHARE_WRITE,
                                                  IntPtr.Zero,
                                                  enFILE.OPEN_EXISTING,
                                                  enFILE.FILE_ATTRIBUTE_NORMAL,
                                                  IntPtr.Zero);
            if (handle == INVALID_HANDLE_VALUE)
            {
                return null;
            }

            USB_NODE_CONNECTION_DRIVERKEY_NAME driverKeyName = new USB_NODE_CONNECTION_DRIVERKEY_NAME();
            // The connection index is the only input field; the driver writes the name back into
            // the same struct.
            driverKeyName.ConnectionIndex = ConnectionIndex;

            int nBytes;
            bool bSuccess = DefineFunc.DeviceIoControl(handle,
                                                       IOCTL_USB_GET_NODE_CONNECTION_NAME,
                                                       ref driverKeyName,
                                                       Marshal.SizeOf(driverKeyName),
                                                       ref driverKeyName,
                                                       Marshal.SizeOf(driverKeyName),
                                                       out nBytes,
                                                       IntPtr.Zero);
            DefineFunc.CloseHandle(handle);//close
            if (!bSuccess)
            {
                return null;
            }
            // Only the DriverKeyName field is returned; this name identifies the child hub to
            // GetUsbNodeInformation.
            return driverKeyName.DriverKeyName;
        }

        //----------------------------USED TO FIND DEVICE'S USB PORT-------------------------
        private static bool TryGetDriverId(string driver, int curInst, DefineFunc.PORT_Hierarchical Hierarchical, out string strDeviceID)
        {
            // Locates the devnode for an instance ID and returns the instance ID of its first
            // child or its next sibling. It returns false with an empty string when any
            // Configuration Manager call fails, for example when there is no further sibling.
            strDeviceID = "";
            try
            {
                int iRet;
                int zero = 0;
                int success = 0;
                // curInst is used only as the output of the locate call; every caller passes 0,
                // and the caller's value is overwritten.
                iRet = DefineFunc.CM_Locate_DevNodeA(ref curInst, driver, zero);
                if (iRet != success)
                {
                    return false;
                }
                UInt32 siblingInst;
                // The name siblingInst is used for both branches; it holds the child handle when
                // Child is requested.
                if (Hierarchical == DefineFunc.PORT_Hierarchical.Sibling)
                {
                    iRet = DefineFunc.CM_Get_Sibling(out siblingInst, (UInt32)curInst, zero);
                    if (iRet != success)
                    {
                        return false;
                    }
                }
                else
                {
                    iRet = DefineFunc.CM_Get_Child(out siblingInst, (UInt32)curInst, zero);
                    if (iRet != success)
                    {
                        return false;
                    }
                }
                int prevSize = 0;
                iRet = DefineFunc.CM_Get_Device_ID_Size(out prevSize, siblingInst, zero);
                if (iRet != success)
                {
                    return false;
                }
                // The buffer length is the size reported by CM_Get_Device_ID_Size, and the string
                // is built from the whole buffer.
                char[] chars = new char[prevSize];
                iRet = DefineFunc.CM_Get_Device_ID(siblingInst, chars, prevSize, 0);
                if (iRet != success)
                {
                    return false;
                }
                strDeviceID = new string(chars);
                return true;

            }
            catch (Exception e)
            {
                // Configuration Manager failures show up as return codes; only exceptions from the
                // interop calls reach this point, and they are rethrown wrapped with a "CM Error:"
                // prefix.
                throw new Exception("CM Error:" + e);
            }
        }

        public static List<DevLocationInfo> FindDevLocationInfo()
        {
            // Lists every present device whose bus-reported description can be read, together with
            // a port number parsed from that description. The list is empty when the device set
            // cannot be obtained. SearchDevicePort needs this list to bind any device.
            List<DevLocationInfo> myDev_LocationInfo = new List<DevLocationInfo>();

            IntPtr hDeviceInfoSet = Static_HID.INVALID_HANDLE_VALUE;
            IntPtr DeviceInfoSet = Static_HID.INVALID_HANDLE_VALUE;
            IntPtr pBuff = IntPtr.Zero;

            string My_DeviceID = "";
            string My_PortID = "";

            DEV_PROP_KEY DEVPKEY_Device_Address = new DEV_PROP_KEY();
            DEVPKEY_Device_Address.fmtid = new Guid(0x540B947E, 0x8B40, 0x45BC, 0xA8, 0xA2, 0x6A, 0x0B, 0x89, 0x4C, 0xBD, 0xA2);
            // Property keys are a format GUID plus a property ID; both keys are passed by
            // reference to SetupDiGetDevicePropertyW.
            DEVPKEY_Device_Address.pid = 4;

            DEV_PROP_KEY DEVPKEY_Device_BusReportedDeviceDesc = new DEV_PROP_KEY();
            DEVPKEY_Device_BusReportedDeviceDesc.fmtid = new Guid(0xA45C254E, 0xDF1C, 0x4EFD, 0x80, 0x20, 0x67, 0xD1, 0x46, 0xA8, 0x50, 0xE0);
            DEVPKEY_Device_BusReportedDeviceDesc.pid = 15;

            //---------------------
            DevLocationInfo My_DevLocationInfo = new DevLocationInfo();

            //---------------------
            Guid GUID = new Guid();
            // An empty class GUID together with DIGCF_ALLCLASSES asks for devices of every class.
            hDeviceInfoSet = DefineFunc.SetupDiGetClassDevs(ref GUID,
                                                            0, IntPtr.Zero, DIGCF.DIGCF_PRESENT | DIGCF.DIGCF_ALLCLASSES);
            if (hDeviceInfoSet == Static_HID.INVALID_HANDLE_VALUE)
            {
                return myDev_LocationInfo;
            }

            StringBuilder DeviceID = new StringBuilder(MAX_DEV_LEN);
            int dwIndex = 0;
            SP_DEVINFO_DATA deviceInfoData = SP_DEVINFO_DATA.Empty;

            // dwIndex goes up by one per call, and the loop ends when SetupDiEnumDeviceInfo
            // reports no device at that index.
            while (
                DefineFunc.SetupDiEnumDeviceInfo(hDeviceInfoSet, dwIndex++, ref deviceInfoData))
            {
                //Get Path                
                if (DefineFunc.SetupDiGetDeviceInstanceId(hDeviceInfoSet, ref deviceInfoData, DeviceID, MAX_DEV_LEN, IntPtr.Zero))
                {
                    My_DeviceID = DeviceID.ToString();
                    //---------------------------------------USE TO DECIdr PORT CHAIN ID----------------------------------------------------------
                    pBuff = Marshal.AllocHGlobal(MAX_DEV_LEN);
                    {
                        uint PropRegDataType;
                        uint RequiredSize;
                        // The address property is read into pBuff, but its result is not used; the
                        // next call overwrites the same buffer.
                        DefineFunc.SetupDiGetDevicePropertyW(hDeviceInfoSet,
                                                 ref deviceInfoData,
                                                 ref DEVPKEY_Device_Address,
                                                 out PropRegDataType,
                                                 pBuff,
                                                 MAX_DEV_LEN,
                                                 out RequiredSize,
                                                 0);
                        // Devices without a bus-reported description are not added to the list.
                        if (DefineFunc.SetupDiGetDevicePropertyW(hDeviceInfoSet,
                                                                 ref deviceInfoData,
                                                                 ref DEVPKEY_Device_BusReportedDeviceDesc,
                                                                 out PropRegDataType,
                                                                 pBuff,
                                                                 MAX_DEV_LEN,
                                                                 out RequiredSize,
                                                                 0))
                        {
                            // RequiredSize is the property size in bytes, and those bytes are
                            // decoded as UTF-16 text.
                            byte[] By_Buf = new byte[RequiredSize];
                            Marshal.Copy(pBuff, By_Buf, 0, (int)RequiredSize);
                            string Str_Buf = Encoding.Unicode.GetString(By_Buf);//switch to string
                            //Str_Buf＝PCI#VEN_8086&DEV_A2AF&SUBSYS_380317AA&REV_F1#3&11583659&1&D5#&PORT_#0005.0002#{a5dcbf10-6530-11d2-901f-00c04fb951ed}
                            Str_Buf = Str_Buf.Replace("\0", "");
                            // Reset for each device, so a description matching neither pattern
                            // gets an empty PortID.
                            My_PortID = "";
                            if (Str_Buf.ToUpper().Contains("PORT_#") == true)
                            {
                                //INTEL 7 port
                                string strPortNumber = Str_Buf.Substring(6, 4);
                                int iPortNumber = Int32.Parse(strPortNumber);
                                My_PortID = iPortNumber.ToString();
                            }
                            else if (Str_Buf.Contains("0000.0014") == true)
                            {
                                //DELL E7470
                                string[] Str_SplitArray = Str_Buf.Split('.');
                                // Every dot-separated part must parse as an integer, or
                                // Int32.Parse throws. The last non-zero part wins, so "0000.0014"
                                // gives 14.
                                for (int i = 0; i < Str_SplitArray.Count(); i++)
                                {
                                    int a = Int32.Parse(Str_SplitArray[i]);
                                    if (a != 0)
                                        My_PortID = Int32.Parse(Str_SplitArray[i]).ToString();
                                }
                            }

                            // The entry is added even when PortID is empty;
                            // GetPnpDevice_ChildSibling then gets a chain ending in '_'.
                            My_DevLocationInfo.PNPDeviceID = My_DeviceID;
                            My_DevLocationInfo.PortID = My_PortID;
                            myDev_LocationInfo.Add(My_DevLocationInfo);
                        }
                    }
                    // The buffer is allocated and freed once per device whose instance ID was
                    // read.
                    Marshal.FreeHGlobal(pBuff);
                }
            }
            // Each entry pairs a device instance ID with its port number, and
            // GetPnpDevice_ChildSibling matches entries against Configuration Manager IDs.
            return myDev_LocationInfo;
        }
    }
}
