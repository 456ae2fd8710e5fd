// Stand-in for Resto.Front.Api, the plug-in API of the iikoFront host: only what the plug-in calls.
// The host fills PluginContext before it creates the plug-in. It checks no licence and grants none.
using System;
using Resto.Front.Api.Data.Organization;

namespace Resto.Front.Api {
    public interface IFrontPlugin : IDisposable {
    }

    public interface ILog {
        void Error(string message, Exception exception);
        void Error(string message);
        void Info(string message);
        void Warn(string message);
    }

    public interface IOperationService {
        ITerminal GetHostTerminal();
        IRestaurant GetHostRestaurant();
    }

    public static class PluginContext {
        public static ILog              Log        { get; set; }
        public static IOperationService Operations { get; set; }
    }
}

namespace Resto.Front.Api.Attributes {
    public sealed class PluginLicenseModuleIdAttribute : Attribute {
        public PluginLicenseModuleIdAttribute(int moduleId) {
        }
    }
}

namespace Resto.Front.Api.Data.Organization {
    public interface ITerminal {
        Guid Id { get; }
        string Name { get; }
    }

    public interface IRestaurant {
        string Name { get; }
        string DepartmentCode { get; }
    }
}
