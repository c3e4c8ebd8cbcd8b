using torneTec.Veos.Components.ModelController.Services.BaseServices;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Services.PortCommunicationServices
{
    /// <summary>
    /// Services to add or remove the ports and port groups of a port container.
    /// </summary>
    public interface IPortContainerServices : INamedEntityServices
    {
        void AddPortGroup(IPortGroup portGroup);

        void AddPort(IPort port);

        void RemovePortGroup(IPortGroup portGroup);

        void RemovePort(IPort port);
    }
}
