using Newtonsoft.Json;
using System;
using System.Linq;

namespace ZALBEFEN.DataSync.Targets.BigData
{
    public class BigDataOptionsManager
    {
        /// <summary>
        /// Builds options of the class matched by the upsert section's SystemType, deserialized
        /// from the section chosen by mode (BigDataUpsertSettings or BigDataDeleteSettings).
        /// </summary>
        public static IBigDataTargetOptions Get(string settings, BigDataOptionsMode mode)
        {
            dynamic StronglyTypedOptions = JsonConvert.DeserializeObject(settings);

            dynamic upsertOptions = JsonConvert.DeserializeObject(StronglyTypedOptions.BigDataUpsertSettings.ToString());
            string inputString = upsertOptions.SystemType?.ToString().ToLower();

            Type type = FindOptionsType(inputString);
            if (type == null)
                throw new Exception("BigDataOptionsManager: Unknown system type '" + inputString + "'");

            string jsonString = mode == BigDataOptionsMode.DeleteOption ? StronglyTypedOptions.BigDataDeleteSettings.ToString() : StronglyTypedOptions.BigDataUpsertSettings.ToString();
            return (IBigDataTargetOptions)JsonConvert.DeserializeObject(jsonString, type);
        }

        /// <summary>
        /// New default options for a big-data service (the connection's service key).
        /// </summary>
        public static dynamic GetEmpty(string service)
        {
            Type type = FindOptionsType(service?.ToLower());
            if (type == null)
                throw new Exception("BigDataOptionsManager: Unknown system type '" + service + "'");
            return Activator.CreateInstance(type);
        }

        /// <summary>
        /// The first loaded options type whose name contains the system type, ignoring case.
        /// </summary>
        private static Type FindOptionsType(string systemType)
        {
            if (string.IsNullOrEmpty(systemType))
                return null;
            Type interFace = typeof(IBigDataTargetOptions);
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(s => s.GetTypes())
                .Where(p => interFace.IsAssignableFrom(p) && !p.IsInterface && !p.IsAbstract)
                .FirstOrDefault(p => p.Name.ToLower().Contains(systemType));
        }
    }
}
