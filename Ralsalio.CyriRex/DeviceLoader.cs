/*
 * Loads a device driver assembly by name through reflection and creates the first type in it that
 * implements IEnrollmentDevice. CreateDevice builds one device for a requested type and turns
 * every failure into an IEDException subclass. SearchIEDComponents tries every DeviceType value
 * and reports the ones whose assembly loads and contains such a type. No state is kept between
 * calls, and each call runs Assembly.Load again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Reflection;

namespace Ralsalio.CyriRex
{
    internal class DeviceLoader
    {
        public DeviceLoader()
        {
        }
      
        public IEnrollmentDevice CreateDevice(DeviceType DeviceType)
        {
            Assembly DeviceLoadingAssembly = null; //Assembly que l'on va charger
            Type TypeToCreate = null;
            IEnrollmentDevice InstanciedDeviceObject = null;
            bool HasBeenLoaded = false;

            // NO_DEVICE returns null before anything is loaded, so callers must handle a null
            // device as well as the exceptions thrown below.
            if (DeviceType == DeviceType.NO_DEVICE)
                return null;

            try
            {
                switch (DeviceType)
                {
                    case DeviceType.ACTIVE_MACI:
                        DeviceLoadingAssembly = Assembly.Load(AssemblyName.ASSEMBLY_ACTIVE_MACI);
                        break;
                    case DeviceType.MORPHOKIT:
                        DeviceLoadingAssembly = Assembly.Load(AssemblyName.ASSEMBLY_MORPHOKIT);
                        break;
                    case DeviceType.BRINOTIA:
                        DeviceLoadingAssembly = Assembly.Load(AssemblyName.ASSEMBLY_BRINOTIA);
                        break;
                    case DeviceType.MORPHOKIT_FVP:
                        DeviceLoadingAssembly = Assembly.Load(AssemblyName.ASSEMBLY_MORPHOKIT_FVP);
                        break;
                    case DeviceType.DUMMYDEVICE:
                        DeviceLoadingAssembly = Assembly.Load(AssemblyName.ASSEMBLY_DUMMYDEVICE);
                        break;
                }

                // Reached only when the enum value has no case in the switch. The catch below has
                // no inner exception to unwrap, so it throws a new DeviceTypeNotFound.
                if(DeviceLoadingAssembly == null)
                    throw new DeviceTypeNotFound();

                // Types are scanned in the order GetTypes returns them, and the scan stops at the
                // first one that lists IEnrollmentDevice among its interfaces. If nothing matches,
                // TypeToCreate stays null and Activator.CreateInstance throws, which the catch
                // reports as DeviceTypeNotFound.
                foreach (var TypeInDevice in DeviceLoadingAssembly.GetTypes())
                {
                    //Recherche si un objet de la dll fait partie de l'interface de composant d'acquisition (IEnrollmentDevice)
                    foreach (var InterfaceInDevice in TypeInDevice.GetInterfaces())
                    {
                        if (InterfaceInDevice == typeof(IEnrollmentDevice))
                        {
                            TypeToCreate = TypeInDevice;
                            HasBeenLoaded = true;
                            break;
                        }
                    }
                    if (HasBeenLoaded)
                        break;
                }
                //Creation de l'objet utilisé par la DLL
                InstanciedDeviceObject = (IEnrollmentDevice)Activator.CreateInstance(TypeToCreate);
            }
            catch (Exception e)
            {
                // An exception thrown by the driver's constructor arrives wrapped in a
                // TargetInvocationException. Only license and coder failures are unwrapped and
                // rethrown as themselves, so callers can tell them apart from a missing driver.
                if (e.InnerException is LicenseException)
                {
                    throw e.InnerException;
                }
                if (e.InnerException is CoderException)
                {
                    throw e.InnerException;
                }

                // Every other failure becomes DeviceTypeNotFound, and the original exception is
                // not attached. This includes a missing assembly file, a type-load error and a
                // constructor failure of any other kind.
                throw new DeviceTypeNotFound();
            }

            return InstanciedDeviceObject;//retourne l'objet créé
        }

        /// <summary>
        /// Returns the types in the order Enum.GetValues yields them. Nothing is instantiated here,
        /// so a listed type can still fail later in CreateDevice, for example with a
        /// LicenseException thrown by its constructor.
        /// </summary>
        public DeviceType[] SearchIEDComponents()
        {
            Assembly assembly=null;
            bool HasBeenLoaded = false;
            string AssemblyString = string.Empty;
            List<DeviceType> DeviceTypes = new List<DeviceType>();
            //search available DeviceType
            foreach (DeviceType t in Enum.GetValues(typeof(DeviceType)))
            {
                // The flag is reset for each enum value. If it stayed true after a match, the next
                // assembly's scan would break after its first type without adding that device.
                HasBeenLoaded = false;
                AssemblyString = AssemblyName.GetAssemblyNameByDeviceType(t);
                // NO_DEVICE and any value without a mapped assembly name give the empty string and
                // are skipped.
                if (!string.IsNullOrEmpty(AssemblyString))
                {
                    // Any load or reflection failure just leaves that type out of the result. When
                    // no driver is available, the method returns an empty array, not null.
                    try
                    {
                        assembly = Assembly.Load(AssemblyString);
                        foreach (var TypeInDevice in assembly.GetTypes())
                        {
                            //Recherche si un objet de la dll fait partie de l'interface de composant d'acquisition (IEnrollmentDevice)
                            foreach (var InterfaceInDevice in TypeInDevice.GetInterfaces())
                            {
                                if (InterfaceInDevice == typeof(IEnrollmentDevice))
                                {
                                    HasBeenLoaded = true;
                                    DeviceTypes.Add(t);
                                    break;
                                }
                            }
                            if (HasBeenLoaded)
                                break;
                        }
                    }
                    catch (Exception )
                    {
                        //il n'est pas disponible
                    }
                }
            }
            return DeviceTypes.ToArray();
        }
    }
}
