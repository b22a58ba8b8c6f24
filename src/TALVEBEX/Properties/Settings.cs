/*
 * Declares the saved parameters as user-scoped settings, where each property reads and writes the
 * ApplicationSettingsBase indexer under a key that must equal its property name exactly, or the
 * indexer throws SettingsPropertyNotFoundException. Until a stored value exists, a read converts
 * the DefaultSettingValue text to the property's type, so "8" becomes the int 8. Values persist
 * per user only once Save is called on the instance. The settings come in two parallel groups, the
 * second with a "1" suffix on each key, and the groups are stored independently.
 */
using System.Configuration;

namespace TALVEBEX.Properties
{
    /// <summary>WifiF1 保存的参数（用户设置）</summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// The static initializer builds a single instance the first time the class is used, and
        /// every caller shares it. Synchronized flags that instance so indexer reads and writes
        /// take a lock, which matters when worker threads read or save values.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Unlike BaudRate1SAVE, which keeps a rate as text, this is an int; in WifiF1's
        /// comboBox_combaud list, index 8 is "115200".
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("8")] public int ComBaudRate_WifiF1_Save { get { return (int)this["ComBaudRate_WifiF1_Save"]; } set { this["ComBaudRate_WifiF1_Save"] = value; } }
        /// <summary>
        /// The getter's (int) cast unboxes the stored object and throws InvalidCastException if it
        /// holds another type. The default is 0, and in WifiF1's port combos index 0 is "None" for
        /// parity, "8" for data bits and "1" for stop bits.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")] public int ComParity { get { return (int)this["ComParity"]; } set { this["ComParity"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")] public int ComData { get { return (int)this["ComData"]; } set { this["ComData"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")] public int ComStop { get { return (int)this["ComStop"]; } set { this["ComStop"] = value; } }
        /// <summary>
        /// A string setting keeps its default text as it is rather than converting it, and the
        /// setter accepts any text, not only a value from the baud list.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("115200")] public string BaudRate1SAVE { get { return (string)this["BaudRate1SAVE"]; } set { this["BaudRate1SAVE"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")] public int DataBit1SAVE { get { return (int)this["DataBit1SAVE"]; } set { this["DataBit1SAVE"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")] public int Parity1SAVE { get { return (int)this["Parity1SAVE"]; } set { this["Parity1SAVE"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")] public int StopBit1SAVE { get { return (int)this["StopBit1SAVE"]; } set { this["StopBit1SAVE"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")] public int comboBox1Save { get { return (int)this["comboBox1Save"]; } set { this["comboBox1Save"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")] public int wifimodeSave { get { return (int)this["wifimodeSave"]; } set { this["wifimodeSave"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")] public int wifimodeSave1 { get { return (int)this["wifimodeSave1"]; } set { this["wifimodeSave1"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string WIFISSIDSave { get { return (string)this["WIFISSIDSave"]; } set { this["WIFISSIDSave"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string WIFIPasswordSave { get { return (string)this["WIFIPasswordSave"]; } set { this["WIFIPasswordSave"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")] public int DHCPSave { get { return (int)this["DHCPSave"]; } set { this["DHCPSave"] = value; } }
        /// <summary>
        /// The local IP and gateway defaults in the unsuffixed group differ from each other, while
        /// in the suffixed group LocalIpSave1 and GatewaySave1 share a single default value.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("192.168.0.7")] public string LocalIpSave { get { return (string)this["LocalIpSave"]; } set { this["LocalIpSave"] = value; } }
        [UserScopedSetting, DefaultSettingValue("192.168.0.1")] public string GatewaySave { get { return (string)this["GatewaySave"]; } set { this["GatewaySave"] = value; } }
        [UserScopedSetting, DefaultSettingValue("255.255.255.0")] public string SubMaskSave { get { return (string)this["SubMaskSave"]; } set { this["SubMaskSave"] = value; } }
        [UserScopedSetting, DefaultSettingValue("114.114.114.114")] public string DNSSave { get { return (string)this["DNSSave"]; } set { this["DNSSave"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")] public int NetWorkModeSave { get { return (int)this["NetWorkModeSave"]; } set { this["NetWorkModeSave"] = value; } }
        [UserScopedSetting, DefaultSettingValue("192.168.0.193")] public string TargetIpSave { get { return (string)this["TargetIpSave"]; } set { this["TargetIpSave"] = value; } }
        [UserScopedSetting, DefaultSettingValue("10193")] public string TargetPortSave { get { return (string)this["TargetPortSave"]; } set { this["TargetPortSave"] = value; } }
        [UserScopedSetting, DefaultSettingValue("10123")] public string LocalPortSave { get { return (string)this["LocalPortSave"]; } set { this["LocalPortSave"] = value; } }
        /// <summary>
        /// Each suffixed key repeats an unsuffixed one, and writing one member of a pair never
        /// changes the other.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")] public string WIFISSIDSave1 { get { return (string)this["WIFISSIDSave1"]; } set { this["WIFISSIDSave1"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string WIFIPasswordSave1 { get { return (string)this["WIFIPasswordSave1"]; } set { this["WIFIPasswordSave1"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")] public int DHCPSave1 { get { return (int)this["DHCPSave1"]; } set { this["DHCPSave1"] = value; } }
        [UserScopedSetting, DefaultSettingValue("192.168.4.1")] public string LocalIpSave1 { get { return (string)this["LocalIpSave1"]; } set { this["LocalIpSave1"] = value; } }
        [UserScopedSetting, DefaultSettingValue("192.168.4.1")] public string GatewaySave1 { get { return (string)this["GatewaySave1"]; } set { this["GatewaySave1"] = value; } }
        [UserScopedSetting, DefaultSettingValue("255.255.255.0")] public string SubMaskSave1 { get { return (string)this["SubMaskSave1"]; } set { this["SubMaskSave1"] = value; } }
        [UserScopedSetting, DefaultSettingValue("114.114.114.114")] public string DNSSave1 { get { return (string)this["DNSSave1"]; } set { this["DNSSave1"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")] public int NetWorkModeSave1 { get { return (int)this["NetWorkModeSave1"]; } set { this["NetWorkModeSave1"] = value; } }
        [UserScopedSetting, DefaultSettingValue("192.168.0.193")] public string TargetIpSave1 { get { return (string)this["TargetIpSave1"]; } set { this["TargetIpSave1"] = value; } }
        [UserScopedSetting, DefaultSettingValue("10193")] public string TargetPortSave1 { get { return (string)this["TargetPortSave1"]; } set { this["TargetPortSave1"] = value; } }
        [UserScopedSetting, DefaultSettingValue("10123")] public string LocalPortSave1 { get { return (string)this["LocalPortSave1"]; } set { this["LocalPortSave1"] = value; } }
        /// <summary>
        /// The three timeout values are strings with default "0", unlike the int settings, so any
        /// assignment must pass text, such as a combo box's Text.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")] public string DscTimeSave { get { return (string)this["DscTimeSave"]; } set { this["DscTimeSave"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")] public string AckTimeSave { get { return (string)this["AckTimeSave"]; } set { this["AckTimeSave"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")] public string PortTimeSave { get { return (string)this["PortTimeSave"]; } set { this["PortTimeSave"] = value; } }
    }
}
