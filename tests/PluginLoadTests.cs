/*
 * The test starts the plugin's App, raises idle events before and after a drawing becomes active,
 * and then inspects the ribbon. It expects exactly one tab holding one Modify panel whose only
 * item is the PSED button wired to PSEDCommandHandler.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Windows;
using PSED_Civil3D_Plugin;
using Xunit;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace PSED.Tests
{
    public class PluginLoadTests
    {
        [Fact]
        public void LoadingAddsOnePanelWithOnePSEDButtonOnceADrawingIsOpen()
        {
            new App().Initialize();
            // While no document is active, RaiseIdle is expected to return true on each call.
            Assert.True(Application.RaiseIdle());
            Assert.True(Application.RaiseIdle());
            Application.DocumentManager.MdiActiveDocument = new Document(new Database());

            // Once a drawing is active, RaiseIdle returns false, even on repeated calls.
            Assert.False(Application.RaiseIdle());
            Assert.False(Application.RaiseIdle());

            RibbonPanel panel = Assert.Single(Assert.Single(ComponentManager.Ribbon.Tabs).Panels);
            Assert.Equal("Modify", panel.Source.Title);
            // This also pins the localised panel title to "Modify" in the culture the test runs
            // under.
            Assert.Equal(Brimeto.Ribbon.Resources.LocalisedTexts.ModifyPanelTitle, panel.Source.Title);
            var button = Assert.IsType<RibbonButton>(Assert.Single(panel.Source.Items));
            Assert.IsType<PSEDCommandHandler>(button.CommandHandler);
            Assert.Equal("PSED", button.Text);
        }
    }
}
