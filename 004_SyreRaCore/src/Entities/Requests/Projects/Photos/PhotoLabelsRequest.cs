/*
 * Request for photo labels; it derives from BaseRequest rather than ProjectBaseRequest, so it
 * carries its own ProjectOid.
 */
using SyreRa.Core.Entities.Requests;

namespace SyreRa.Core.Entities.Requests.Projects.Photos;

public class PhotoLabelsRequest : BaseRequest
{
    public int ProjectOid { get; set; }
}
