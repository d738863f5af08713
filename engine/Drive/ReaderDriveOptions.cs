using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZALBEFEN.Utilities.Data;
using System;

namespace ZALBEFEN.DataSync.Drive
{
    /// <summary>
    /// Classe com os parametros do Reader Drive
    /// </summary>
    public class ReaderDriveOptions
    {
        public string DriveFileFormat;
        public string DriveFileContainer;
        public string DriveFilePattern;
        public string DriveSchemaFile;
        public string DriveSelectedColumns;
        public bool DriveUpdatedFilesOnly;
        public bool DriveIncludeSubfolders;
        public bool DriveAddFolderColumn;
        public string DriveFolderColumnName;
        public bool DriveUseRootPath;
        public string DriveRootPath;
        //Qualquer arquivo que chegue no container é o arquivo desejado. Deve ser processado, mesmo que tenham padrões e extensões diferentes no nome do arquivo
        public bool SingleFileProcessing;
        public dynamic ExtendedOptions;//Opção para armazenar propriedades estendida não previstas nas propriedades acima
        public bool ArchiveOnSuccess;//Arquiva arquivos de origem com processamento finalizado
        public string ArchiveFolder;//Pasta de arquivamento de origem


        /// <summary>
        /// Obtém o JSON em IObject para uso de propriedades
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static ReaderDriveOptions Get(dynamic data)
        {
            ReaderDriveOptions fileOptions = null;
            if (data.JsonData == null)
                return fileOptions;

            dynamic objectDeserialize = data.JsonData;
            // Anonymous types are internal to the assembly that declared them, so dynamic member
            // access from here can fail. Round-tripping through JSON into a JObject makes absent
            // properties read as null.
            if (DynamicExtensions.IsAnonymousType((Type)data.JsonData.GetType()))
            {
                string serialized = JsonConvert.SerializeObject(data.JsonData);
                objectDeserialize = JsonConvert.DeserializeObject<JObject>(serialized);
            }

            //Old Notation - Trecho não deve ser mais utilizado com o tempo, porque será eliminado downstream
            if (objectDeserialize.DriveFilePattern?.ToString().Length > 0)  //Old Implementation
            {
                fileOptions = ConvertFromOldNotation(objectDeserialize);
            }

            //O novo notação é uma option dentro da DriveSourceSettings
            else
            {
                if (objectDeserialize.DriveSourceSettings != null)
                {
                    dynamic jsonProperty = objectDeserialize.DriveSourceSettings;
                    // DriveSourceSettings must be a JSON object for this cast to succeed.
                    fileOptions = ((JObject)jsonProperty).ToObject<ReaderDriveOptions>();
                }

            }
            // Null when JsonData is null or neither layout is found.
            return fileOptions;

        }

        /// <summary>
        /// Obtém o JSON com os dados sobre o Request do DIEngine a partir do Nuget
        /// </summary>
        /// <param name="jsonDataText">Parâmetro como System.Object representando um json financiado pelo DIEngine</param>
        /// <returns>Um objeto com as propriedades do DriveOptions</returns>
        public static ReaderDriveOptions GetFromJsonData(object jsonDataText)
        {
            // Text is parsed with Json.NET, so object text becomes a JObject. Any other value is
            // passed on unchanged.
            var deserialized = (jsonDataText is string
                ? JsonConvert.DeserializeObject<object>((string)jsonDataText)
                : jsonDataText);

            // Get expects its input under a JsonData member.
            dynamic data = new { JsonData = deserialized };
            return ReaderDriveOptions.Get(data);

        }

        /// <summary>
        /// Converte um JSON em estrutura do notation antigo para o novo
        /// </summary>
        /// <param name="jsonData"></param>
        /// <returns></returns>
        public static ReaderDriveOptions ConvertFromOldNotation(dynamic jsonData)
        {
            // Options that are already typed are returned as they are.
            if (jsonData is ReaderDriveOptions)
                return jsonData;

            ReaderDriveOptions options = new ReaderDriveOptions();
            // Without a pattern, an options object with default values is returned, not null.
            if (jsonData.DriveFilePattern?.ToString().Length > 0)
            {
                options = new ReaderDriveOptions();
                // Format defaults to Parquet when the key is absent.
                options.DriveFileFormat = (jsonData.DriveFileFormat ?? "Parquet").ToString();
                options.DriveFilePattern = jsonData.DriveFilePattern?.ToString();
                options.DriveSchemaFile = jsonData.DriveSchemaFile?.ToString();
                options.DriveSelectedColumns = jsonData.DriveSelectedColumns?.ToString();
                // Absent flags stay false. A value that cannot be cast to bool throws.
                if (jsonData.DriveUpdatedFilesOnly != null)
                    options.DriveUpdatedFilesOnly = (bool)jsonData.DriveUpdatedFilesOnly;
                if (jsonData.DriveIncludeSubfolders != null)
                    options.DriveIncludeSubfolders = (bool)jsonData.DriveIncludeSubfolders;
                if (jsonData.DriveAddFolderColumn != null)
                    options.DriveAddFolderColumn = (bool)jsonData.DriveAddFolderColumn;
                options.DriveFolderColumnName = jsonData.DriveFolderColumnName?.ToString();
                if (jsonData.DriveUseRootPath != null)
                    options.DriveUseRootPath = (bool)jsonData.DriveUseRootPath;
                // Container, single-file, extended and archive settings are not read from the flat
                // layout and keep their defaults.
                options.DriveRootPath = jsonData.DriveRootPath?.ToString();

            }



            return options;

        }


    }
}
