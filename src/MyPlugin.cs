/*
 * Loads as an AutoCAD extension that prints a startup hint naming the ImpXYZ command, which opens
 * ImportForm as a modal dialog and disposes it afterwards.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;

namespace QuasaVia
{
    public class MyPlugin : IExtensionApplication
    {
        void IExtensionApplication.Initialize()
        {
            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\nKoordinat Aktarım yüklendi. \"ImpXYZ\" komutunu kullanarak çalıştırın.");
        }

        void IExtensionApplication.Terminate()
        {
        }
    }

    public class MyCommands
    {
        [CommandMethod("ImpXYZ")]
        public void ImportXYZ()
        {
            using (ImportForm form = new ImportForm())
            {
                // ShowModalDialog blocks until the user closes the form, so the using block
                // disposes it only after the dialog ends.
                Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(form);
            }
        }
    }
}
