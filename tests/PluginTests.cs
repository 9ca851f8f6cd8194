using Autodesk.AutoCAD;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace QuasaVia.Tests
{
    // Runs the plug-in as the AutoCAD stand-in's host does; the host writes to standard output.
    public class PluginTests
    {
        static string RunHost(Action run)
        {
            TextWriter stdout = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try { run(); }
            finally { Console.SetOut(stdout); }
            return output.ToString();
        }

        [Fact]
        public void LoadingWritesTheCommandToTheCommandLine()
        {
            string output = RunHost(() => Host.Load(typeof(MyPlugin).Assembly));
            Assert.Contains("yüklendi", output);
            Assert.Contains("ImpXYZ", output);
        }

        [Fact]
        public void ImpXYZDrawsTheFileIntoModelSpace()
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "7 1.2346 2 3\n9 4 5 6\n");
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                ImportForm form = Application.OpenForms.OfType<ImportForm>().FirstOrDefault();
                if (form == null) return;
                timer.Stop();
                form.Controls.OfType<TextBox>().Single().Text = path;
                form.Controls.OfType<ComboBox>().Single().SelectedItem = "Id X Y Z";
                ((Button)form.AcceptButton).PerformClick();
            };
            timer.Start();

            string output = RunHost(() =>
            {
                Host.Load(typeof(MyPlugin).Assembly);
                Host.Run(typeof(MyPlugin).Assembly, "ImpXYZ");
            });

            Assert.Contains("DBPoint (1.235,2,3) ByLayer\nDBText (1.235,2,3) \"7\" ByLayer\n"
                + "DBPoint (4,5,6) ByLayer\nDBText (4,5,6) \"9\" ByLayer\n", output.Replace("\r", ""));
        }
    }
}
