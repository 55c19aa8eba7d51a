// The project-wide imports that the service files (file-scoped, without their own usings) read
// their types through.
global using SyreRa.Core.Entities.Constants;
global using SyreRa.Core.Entities.Enums;
global using SyreRa.Core.Entities.Extensions;
global using SyreRa.Core.Entities.Interfaces.Data;
global using SyreRa.Core.Entities.Interfaces.Http;
global using SyreRa.Core.Entities.Interfaces.Platform;
global using SyreRa.Core.Entities.Interfaces.Proxies;
global using SyreRa.Core.Entities.Interfaces.Repositories;
global using SyreRa.Core.Entities.Interfaces.Services;
global using SyreRa.Core.Entities.Repository;
global using SyreRa.Core.Entities.Requests;
global using SyreRa.Core.Entities.Shared;
// The app's own connectivity interface, not MAUI's of the same name.
global using IConnectivity = SyreRa.Core.Entities.Interfaces.Http.IConnectivity;
