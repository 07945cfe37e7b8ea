/*
 * Bootstraps the Prism application: RegisterTypes configures log4net from a config file and
 * registers the resulting root logger in the container, CreateShell resolves the main window from
 * that container, and modules are discovered from assemblies in a directory. OnExit resolves the
 * same logger again to record shutdown, so it depends on the registration made during
 * RegisterTypes.
 */
using log4net;
using System.IO;
using System.Reflection;
using System.Windows;
using Bundesliga.Windows.App.Views;
using Prism.Ioc;
using log4net.Repository;
using log4net.Config;
using Prism.Modularity;
using Prism.Unity;

namespace Bundesliga.Windows.App
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : PrismApplication
    {
        #region Variables

        private ILog? _logger;

        #endregion

        #region Bootstrapper

        protected override Window CreateShell()
        {
            return Container.Resolve<MainWindow>();
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            #region Logging

            var logRepository = LogManager.GetRepository(Assembly.GetEntryAssembly());
            // The relative file name resolves against the process's current directory, which need
            // not be the executable's folder.
            XmlConfigurator.Configure(logRepository, new FileInfo("log4net.config"));

            _logger = LogManager.GetLogger(logRepository.Name, "Root");
            _logger.Info("Bundesliga Wpf App gestartet");

            containerRegistry.RegisterInstance(_logger);

            #endregion
        }
        #endregion

        protected override IModuleCatalog CreateModuleCatalog()
        {
            return new DirectoryModuleCatalog { ModulePath = @".\." };
        }

        protected override void OnExit(ExitEventArgs e)
        {
            Container.Resolve<ILog>().Info("Sauspiel Monitor App beendet");
            base.OnExit(e);
        }
    }
}
