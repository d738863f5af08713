/*
 * Builds the messaging options object for a settings JSON string. The upsert section's SystemType
 * is matched against the names of loaded types implementing IMessagingTargetOptions, and the first
 * match deserializes either the delete or the upsert section, chosen by mode.
 */
using Newtonsoft.Json;
using System;
using System.Linq;

namespace ZALBEFEN.DataSync.Targets.Messaging
{
    public class MessagingOptionsManager
    {
        public static dynamic Get(string settings, MessagingOptionsMode mode)
        {
            dynamic StronglyTypedOptions = JsonConvert.DeserializeObject(settings);

            dynamic upsertOptions = JsonConvert.DeserializeObject(StronglyTypedOptions.MessagingUpsertSettings.ToString());
            dynamic deleteOptions = JsonConvert.DeserializeObject(StronglyTypedOptions.MessagingDeleteSettings.ToString());

            string inputString = string.Empty;
            // The system type is always read from the upsert section, even in delete mode, and is
            // lowercased to compare with the lowercased type names.
            inputString = upsertOptions.SystemType?.ToString().ToLower();

            Type interFace = typeof(IMessagingTargetOptions);

            var typesInAssembly = AppDomain.CurrentDomain.GetAssemblies().SelectMany(s => s.GetTypes()).Where(p => interFace.IsAssignableFrom(p));
            
            foreach (Type type in typesInAssembly)
            {
                // This is a substring match, so the first type whose name contains the value wins,
                // and enumeration order decides between several matches.
                if (type.Name.ToLower().Contains(inputString))
                {
                    string jsonString = mode == MessagingOptionsMode.DeleteOption ? StronglyTypedOptions.MessagingDeleteSettings.ToString() : StronglyTypedOptions.MessagingUpsertSettings.ToString();

                    dynamic messagingObject = JsonConvert.DeserializeObject(jsonString, type);

                    return messagingObject;
                }
            }

            throw new Exception("MessagingOptionsManager: Unknown system type '" + StronglyTypedOptions.SystemType?.ToString().ToLower() + "'");
        }
    }
}
