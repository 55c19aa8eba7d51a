namespace SyreRa.Core.Entities.Responses.Authentication;

public class UpdateUserLastLoginDateTimeResponse
{
}
