/*
 * Reads machine facts through WMI. It gets the MAC address of an IP-enabled network adapter, the
 * OS caption joined with its architecture, and the object path of the computer system product. The
 * OS and product queries return a fixed placeholder if WMI throws, and the MAC query returns
 * "unknown mac". WMI class names come from WindowsAPIType members through ToString. A separate
 * extension turns a DataServicesPlatform value into text taken from its Description attribute.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Management;
using System.Net.NetworkInformation;
using System.Reflection;
namespace GoogleAnalysis.Shared
{

    internal static class AnalysisHelpers
    {
        /// <summary>
        /// Member names are used verbatim as WMI class names, so renaming a member changes which
        /// class is queried.
        /// </summary>
        public enum WindowsAPIType
        {
            Win32_PhysicalMemory,
            Win32_Processor,
            win32_DiskDrive,
            Win32_ComputerSystemProduct,
            Win32_DesktopMonitor,
            Win32_VideoController,
            Win32_OperatingSystem
        }

        public enum WindowsAPIKeys
        {
            Name,
            VideoProcessor,
            AdapterRAM,
            ScreenWidth,
            ScreenHeight,
            Version,
            Size,
            Capacity,
            NumberOfCores
        }

        /// <summary>
        /// Finds the enum field named after the value. It returns that field's first Description
        /// text, or the plain name when the field has no such attribute.
        /// </summary>
        public static string GetDescription(this DataServicesPlatform dsp)
        {
            string strName = dsp.ToString();
            object[] objs = typeof(DataServicesPlatform).GetField(strName).GetCustomAttributes(typeof(DescriptionAttribute), false);    //获取描述属性
            if (objs.Length == 0)    //当描述属性没有时，直接返回名称
                return strName;
            else
            {
                DescriptionAttribute da = (DescriptionAttribute)objs[0];
                return da.Description;    //返回当前描述
            }
        }

        /// <summary>
        /// Returns the MacAddress of the first adapter whose IPEnabled is true. With no such
        /// adapter it returns an empty string, and it returns "unknown mac" if any WMI call or cast
        /// throws.
        /// </summary>
        public static string MacAddress
        {
            get
            {
                try
                {
                    ManagementClass mc;
                    mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                    ManagementObjectCollection moc = mc.GetInstances();
                    // Adapters are visited in the order WMI reports them, so the first enabled one
                    // wins.
                    foreach (ManagementObject mo in moc)
                        if ((bool)mo["IPEnabled"])
                            return mo["MacAddress"].ToString();
                    return String.Empty;
                }
                catch
                {
                    return "unknown mac";
                }
            }
        }
        //获取操作系统名称与版本号
        public static string GetOperatingSystem()
        {
            // Caption and OSArchitecture are joined with no separator; for example, "Microsoft
            // Windows 10 Pro" and "64-bit" give "Microsoft Windows 10 Pro64-bit". With several
            // instances, only the last one's values remain.
            string Name = "未知";
            string str1 = "";
            string str2 = "";
            try
            {
                WindowsAPIType windowsAPIType = WindowsAPIType.Win32_OperatingSystem;
                ManagementClass mc = new ManagementClass(windowsAPIType.ToString());
                foreach (ManagementObject mn in mc.GetInstances())
                {
                    str1 = mn["Caption"].ToString();
                    str2 = mn["OSArchitecture"].ToString();
                }
                // With no instances, both parts stay empty, so the result is an empty string
                // rather than the placeholder.
                Name = str1 + str2;
            }
            catch (Exception)
            {
                Name = "未知";
            }
            return Name;
        }

        //获取计算机用户外壳的表示形式
        public static string GetComputerSystemProduct()
        {
            string str = "未知";
            try
            {
                Dictionary<string, string> osIndex = new Dictionary<string, string>();

                WindowsAPIType windowsAPIType = WindowsAPIType.Win32_ComputerSystemProduct;
                ManagementClass mc = new ManagementClass(windowsAPIType.ToString());

                foreach (ManagementObject mn in mc.GetInstances())
                {
                    str = mn.Path.ToString();

                    // Each comma-separated piece is split on '='. A piece without '=' or a
                    // repeated key throws, and the catch then replaces the path with the
                    // placeholder.
                    foreach (var item in str.Split(','))
                    {
                        osIndex.Add(item.Split('=')[0], item.Split('=')[1]);
                    }
                    // Only the first instance is read. With none, the placeholder is returned.
                    break;
                }
            }
            catch
            {
                str = "未知";
            }
            return str;
        }
    }
}
