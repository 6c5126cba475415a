/*
 * Helpers for reflection and hardware lookups: GetDescription reads a DescriptionAttribute from an
 * enum member by reflection, and MacAddress asks WMI for the hardware address of a network
 * adapter.
 */
using SellaVex.PosterProduction.Helpers;
using System;
using System.Management;

namespace GoogleAnalysis.Shared
{
    internal static class AnalysisHelpers
    {
        /// <summary>
        /// 获取枚举值的描述,未标记描述返回枚举值名称
        /// </summary>
        /// <param name="dsp">枚举实例</param>
        /// <returns>描述</returns>
        public static string GetDescription(this DataServicesPlatform dsp)
        {
            string tempName = dsp.ToString();
            // The attribute is read from the field that backs the enum member; when there is none,
            // the member name from ToString is returned instead.
            var tempField = dsp.GetType().GetField(tempName);
            var tempObj = tempField.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
            return tempObj.Length == 0 ? tempName : ((System.ComponentModel.DescriptionAttribute)tempObj[0]).Description;
        }

        public static string MacAddress
        {
            get
            {
                try
                {
                    ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                    ManagementObjectCollection moc = mc.GetInstances();
                    foreach (ManagementObject mo in moc)
                    {
                        // Returns the address of the first IP-enabled adapter in WMI enumeration
                        // order; no such adapter gives an empty string, and any WMI failure gives
                        // the fixed text below.
                        if ((bool)mo["IPEnabled"] == true)
                        {
                            return mo["MacAddress"].ToString();
                        }
                    }
                    return string.Empty;
                }
                catch (Exception)
                {
                    return "unknown mac";
                }
            }
        }

    }

}
