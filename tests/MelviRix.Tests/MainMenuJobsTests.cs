using System;
using System.Linq;
using MelviRix.Common.LocalStorage;
using MelviRix.CustomControls.CustomGrid;
using MelviRix.Models;
using MelviRix.ViewModels;
using MelviRix.ViewModels.AuthorizationViewModels;
using MelviRix.Views;
using MelviRix.Views.Authorization;
using MelviRix.Views.Authorization.LoginViews;
using Xunit;

namespace MelviRix.Tests
{
    /// <summary>
    /// Jobs D1-D4: the seafarer's main menu, its notifications, the forced contact update and
    /// feedback to support.
    /// </summary>
    public class MainMenuJobsTests
    {
        internal const string SeafarerPin = "482915";

        /// <summary>
        /// Maria signs in with her password on a device that holds her PIN (as activation leaves
        /// it) and reaches the main menu.
        /// </summary>
        internal static StartedApp SignInToMainMenu()
        {
            var app = StartedApp.Start();
            app.WaitFor<PrivacyStatement>();
            ((IPinStorage)app.Container.Resolve(typeof(IPinStorage))).SaveUser("maria.santos@mail.example", "Maria", "Santos", SeafarerPin);
            app.ViewModel<PrivacyStatementViewModel>().AgreeCommand.Execute();
            app.WaitFor<LoginUserTypeOptions>();
            app.ViewModel<ViewModels.AuthorizationViewModels.Login.LoginUserTypeOptionsViewModel>().SeafarerCommand.Execute();
            app.WaitFor<Login>();
            var login = app.ViewModel<LoginViewModel>();
            login.Username = "maria.santos@mail.example";
            login.Password = "Anchor#2024";
            login.btnLoginCommand.Execute();
            app.WaitFor<MainMenu>();
            return app;
        }

        /// <summary>Taps the main menu's tile that opens the given page.</summary>
        internal static void TapTile(StartedApp app, string page)
        {
            var tiles = StartedApp.VisualElements(app.WaitFor<MainMenu>()).OfType<MenuGrid>().Single().ItemsSource.Cast<MenuItems>();
            var tile = tiles.First(m => m.Page == page);
            tile.NavigateCommand.Execute(tile.Page);
        }

        [Fact]
        public void OpenSeafarerMainMenu()
        {
            var app = SignInToMainMenu();
            Console.WriteLine(string.Join(" > ", app.ShownPages.Select(p => p.GetType().Name)));
            System.Threading.Thread.Sleep(3000);
            Console.WriteLine(string.Join(" > ", app.ShownPages.Select(p => p.GetType().Name)));
        }
    }
}
