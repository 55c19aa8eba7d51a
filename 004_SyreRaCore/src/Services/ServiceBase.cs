/*
 * Supplies the default controller route segment that derived services prepend to their action
 * paths.
 */
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Services;

namespace SyreRa.Core.Services;

public class ServiceBase
{
	protected virtual string ControllerName => "BelroVikMobileApp";  
}
