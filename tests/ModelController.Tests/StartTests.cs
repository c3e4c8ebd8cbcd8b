/*
 * Checks that adding an application process in a committed transaction puts it into the executable
 * application and stamps its Version as 5.2, a value the test never sets.
 */
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartedComponentAddsProcessStampedWithProductVersion()
        {
            using var host = new Host();
            var ea = host.ModelController.EntityFactory.CreateExecutableApplication();
            IApplicationProcess process = host.ModelController.EntityFactory.CreateApplicationProcess();

            // The process is given no Version before or inside this transaction.
            using (var transaction = host.ModelController.ServiceFactory.GetTransaction(ea, true, "add"))
            {
                transaction.ServiceProvider.GetExecutableApplicationServices().AddApplicationProcess(process);
                transaction.Commit();
            }

            Assert.Same(process, Assert.Single(ea.ApplicationProcesses));
            Assert.Equal("5.2", process.Version);
        }
    }
}
