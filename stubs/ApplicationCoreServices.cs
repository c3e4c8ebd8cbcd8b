// Stand-in for the ApplicationCoreServices component of the product: its port interface, the application
// environment (product version, temporary directory) and the cryptography accessor, written from the
// ModelController's callers, plus small working implementations the host (example program, tests)
// creates.
using System;
using System.IO;
using torneTec.Veos.Components.ApplicationCoreServices.Environment;
using torneTec.Veos.Libraries.VeosCore.FileSystem;

namespace torneTec.Veos.Components.ApplicationCoreServices.ET
{
    /// <summary>
    /// Port of the ApplicationCoreServices component.
    /// </summary>
    public interface IApplicationCoreServices
    {
        IApplicationEnvironment ApplicationEnvironment { get; }
    }
}

namespace torneTec.Veos.Components.ApplicationCoreServices.Environment
{
    /// <summary>
    /// Facts about the running application.
    /// </summary>
    public interface IApplicationEnvironment
    {
        /// <summary>
        /// Gets the product version (at least major and minor).
        /// </summary>
        Version ProductVersion { get; }

        /// <summary>
        /// Gets an existing, writable directory for temporary files.
        /// </summary>
        DirectoryAccess TemporaryDirectory { get; }
    }

    /// <summary>
    /// Application environment with a given product version and its own temporary directory: a
    /// unique folder created under <see cref="Path.GetTempPath"/>. Dispose deletes that folder.
    /// </summary>
    public sealed class ApplicationEnvironment : IApplicationEnvironment, IDisposable
    {
        public ApplicationEnvironment(Version productVersion)
        {
            this.ProductVersion = productVersion ?? throw new ArgumentNullException(nameof(productVersion));
            string path = Path.Combine(Path.GetTempPath(), "VeosModelController-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            this.TemporaryDirectory = new DirectoryAccess(path);
        }

        public Version ProductVersion { get; }

        public DirectoryAccess TemporaryDirectory { get; }

        /// <summary>
        /// Deletes the temporary directory with its content (best effort).
        /// </summary>
        public void Dispose()
        {
            try
            {
                this.TemporaryDirectory.Delete(true);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}

namespace torneTec.Veos.Components.ApplicationCoreServices.CryptographyService
{
    /// <summary>
    /// Access to the cryptography service; the ModelController only stores it.
    /// </summary>
    public interface ICryptographyServiceAccessor
    {
    }
}

namespace torneTec.Veos.Components.ApplicationCoreServices
{
    /// <summary>
    /// The ApplicationCoreServices component as the host hands it to the ModelController's
    /// RpApplicationCoreServices port.
    /// </summary>
    public sealed class ApplicationCoreServicesPart : ET.IApplicationCoreServices
    {
        public ApplicationCoreServicesPart(IApplicationEnvironment applicationEnvironment)
        {
            this.ApplicationEnvironment = applicationEnvironment ?? throw new ArgumentNullException(nameof(applicationEnvironment));
        }

        public IApplicationEnvironment ApplicationEnvironment { get; }
    }
}
