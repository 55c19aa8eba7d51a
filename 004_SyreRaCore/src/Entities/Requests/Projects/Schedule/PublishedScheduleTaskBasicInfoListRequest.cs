/*
 * Adds no fields, so it carries only what ProjectBaseRequest holds and works as its own request
 * type for the published task list.
 */
using SyreRa.Core.Entities.Requests.Projects;

namespace SyreRa.Core.Entities.Requests.Projects.Schedule;

public class PublishedScheduleTaskBasicInfoListRequest : ProjectBaseRequest
{
}
