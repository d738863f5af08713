/*
 * Plain settings holder for one parameter; properties keep their type defaults until set, with no
 * validation.
 */
namespace ZALBEFEN.DataSync.Sources.Engines
{
    public class DynamicParameter
    {
        public string name { get; set; }
        public int type { get; set; }
        public string data { get; set; }
        public string connection { get; set; }
        public int maxDop { get; set; }
        public bool singleJobPerParam { get; set; }
        public bool addParamsToOutput { get; set; }


        /// <summary>
        /// Returns name unchanged, so the result is null if name was never set.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

    }
}
