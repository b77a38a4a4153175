/*
 * Maps each device type to the name of the assembly that holds its driver.
 * DeviceLoader.CreateDevice reads these fields directly, and SearchIEDComponents goes through
 * GetAssemblyNameByDeviceType.
 */
namespace Ralsalio.CyriRex
{
    public struct AssemblyName
    {
        /// <summary>
        /// begin asseblydefault
        /// </summary>
        public static string ASSEMBLY_ACTIVE_MACI = "Ralsalio.RalsalioAccess"; 
        /// <summary>
        /// These fields are static and not readonly, so reassigning one at runtime changes the
        /// assembly that both DeviceLoader methods load for that device type.
        /// </summary>
        public static string ASSEMBLY_MORPHOKIT = "Obbemex.RalsalioKit";
        public static string ASSEMBLY_BRINOTIA = "Ralsalio.BrinoTia";
        public static string ASSEMBLY_MORPHOKIT_FVP = "Ralsalio.RalsalioKit_FVP";
        public static string ASSEMBLY_DUMMYDEVICE = "DummyDevice";

        #region Default Device StaticGetter
           
        /// <summary>
        /// Any value without a case here, such as NO_DEVICE, falls to the default branch and
        /// returns the empty string. SearchIEDComponents treats that empty result as "no assembly"
        /// and skips the type without trying to load it.
        /// </summary>
        public static string GetAssemblyNameByDeviceType(DeviceType item)
        {
            var value = string.Empty;
            switch (item)
            {
                case DeviceType.ACTIVE_MACI:
                    value = ASSEMBLY_ACTIVE_MACI;
                    break;
                case DeviceType.MORPHOKIT:
                    value = ASSEMBLY_MORPHOKIT;
                    break;
                case DeviceType.BRINOTIA:
                    value = ASSEMBLY_BRINOTIA;
                    break;
                case DeviceType.MORPHOKIT_FVP:
                    value = ASSEMBLY_MORPHOKIT_FVP;
                    break;
                case DeviceType.DUMMYDEVICE:
                    value = ASSEMBLY_DUMMYDEVICE;
                    break;
                default:
                    break; 
            }
            return value;
        }
        
        #endregion Device StaticGetter
    }
}
