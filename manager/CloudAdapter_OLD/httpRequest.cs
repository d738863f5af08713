using System.Collections.Generic;

namespace TelroVan.CloudAdapter_OLD
{
    public class httpRequest
    {
        public string method { get; set; }
        public string uri { get; set; }
        /// <summary>
        /// Pairs rather than a dictionary, so header order is kept and a name may repeat.
        /// </summary>
        public List<KeyValuePair<string, string>> headers { get; set; }
        public string httpContentType { get; set; }
        public string httpPayload { get; set; }
        /// <summary>
        /// paging and applyContentTx stay null until assigned.
        /// </summary>
        public pagingInfo paging { get; set; }
        public applyContentTx applyContentTx { get; set; }
    }
}
