/*
 * Describes an HTTP API source: its title, description, version, logo and server address, plus its
 * display, paging and response-transformation settings.
 */
using System.Collections.Generic;

namespace ZALBEFEN.APISpec
{
    public interface IDZApi
    {
        string title { get; set; }
        string description { get; set; }
        string version { get; set; }
        string serviceUri { get; set; }
        string logo { get; set; }
        string server { get; set; }
        List<HTTPSourceDisplay> SpecDisplays { get; set; }
        HTTPPagingSettings PagingSettings { get; set; }
        HTTPTxSettings TransformationSettings { get; set; }
    }
}
