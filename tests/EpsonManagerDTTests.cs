using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace EpsonManager.Tests
{
	public class EpsonManagerDTTests : IDisposable
	{
		private readonly string folder;

		private readonly string driver;

		private EpsonManagerDT form;

		public EpsonManagerDTTests()
		{
			CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("it-IT");
			Thread.CurrentThread.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture;
			folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			driver = Path.Combine(folder, "driver");
			Directory.CreateDirectory(driver);
			Environment.CurrentDirectory = folder;
			Environment.SetEnvironmentVariable("SHFPPATH", driver);
			Environment.SetEnvironmentVariable("SHFPID", ",1,");
			Environment.SetEnvironmentVariable("SHFPDUP", null);
		}

		public void Dispose()
		{
			if (form != null && !form.IsDisposed)
			{
				Raise(form.Button1, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
			}
			Environment.CurrentDirectory = Path.GetTempPath();
			Directory.Delete(folder, true);
		}

		private static void Raise(object control, string method, EventArgs e)
		{
			control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
		}

		// Shows the window as the program starts it and waits for the window manager to activate it.
		private void Start()
		{
			form = new EpsonManagerDT();
			form.Show();
			Pump(10000, () => form.ComboBox1.Text == "1");
		}

		private void Pump(int milliseconds, Func<bool> done)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (watch.ElapsedMilliseconds < milliseconds && !done())
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
		}

		private string[] Commands(string name)
		{
			Assert.True(File.Exists(Path.Combine(driver, name + ".on")));
			return File.ReadAllLines(Path.Combine(driver, name + ".txt"));
		}

		private string[] Receipt(string file, params string[] lines)
		{
			File.WriteAllText(Path.Combine(folder, file), string.Join("\r\n", lines) + "\r\n");
			Pump(10000, () => File.Exists(Path.Combine(driver, "ScoFiscalReceipt.on")));
			Assert.False(File.Exists(Path.Combine(folder, file)));
			return Commands("ScoFiscalReceipt");
		}

		[Fact]
		public void StartFillsPrinterNumbersOpensLogAndActivatedResetsFields()
		{
			Start();
			Assert.Equal(new object[] { 1, 2, 3, 4, 5 }, form.ComboBox1.Items.Cast<object>());
			Assert.True(File.Exists(Path.Combine(folder, "SHFPLog.txt")));
			Assert.Equal("1", form.ComboBox1.Text);
			Assert.Equal("0000", form.TextBox2.Text);
			Assert.Equal("0000", form.TextBox3.Text);
			Assert.Equal(DateTime.Today, form.DateTimePicker1.Value.Date);
			Assert.Equal(DateTime.Today, form.DateTimePicker2.Value.Date);
		}

		[Fact]
		public void TestDisplayWritesDisplayText()
		{
			Start();
			form.Button1.PerformClick();
			Assert.Equal(new[] { "printerCommand", "displayText|1|Test comunicazione" }, Commands("ScoDisplay"));
		}

		[Fact]
		public void XReportWritesFiscalReport()
		{
			Start();
			form.Button2.PerformClick();
			Assert.Equal(new[] { "printerFiscalReport", "Printer|1", "printXReport|1", "displayText|1|Lettura giornale finanziario" }, Commands("ScoXReport"));
		}

		[Fact]
		public void ZReportWritesFiscalReport()
		{
			Start();
			form.Button3.PerformClick();
			Assert.Equal(new[] { "printerFiscalReport", "Printer|1", "printZTotReport|1", "displayText|1|Chiusura giornaliera" }, Commands("ScoZReport"));
		}

		[Fact]
		public void DgfeExportAsksForTheReferenceDate()
		{
			Start();
			form.DateTimePicker2.Value = new DateTime(2026, 3, 7);
			form.Button6.PerformClick();
			Assert.Equal(new[] { "printerCommand", "Printer|1", "queryEjContent|1|0|07|03|2026|07|03|2026|DGFEStored2026|03|07.txt", "displayText|1|Stampa storico per data" }, Commands("ScoQueryEjContent"));
		}

		[Fact]
		public void TimerTurnsReceiptFileIntoFiscalReceipt()
		{
			Start();
			string[] lines = Receipt("SCONTR1x.txt", "T;SCONTRINO;", "S;2;3,00;PANE;1;20261215;", "P;3,00;CON;;;;;;;");
			Assert.Equal(new[] { "printerFiscalReceipt", "beginFiscalReceipt|1", "Printer|1", "printRecMessage|1|1|1|1|SCONTRINO", "printRecItem|1|15/12 PANE|2|1,50|1|1", "printRecSubtotal|1|1", "printRecTotal|1|Contanti|3,00|0|0|1", "closeFiscalReceipt|1" }, lines);
			Assert.Contains("S;2;3,00;PANE;1;20261215;", form.TextBox1.Text);
		}

		[Fact]
		public void NascondiMinimisesTheWindow()
		{
			Start();
			form.Button4.PerformClick();
			Pump(10000, () => form.WindowState == FormWindowState.Minimized);
			Assert.Equal(FormWindowState.Minimized, form.WindowState);
		}

		[Fact]
		public void RightClickOnTestDisplayClosesAppendedLogAndWindow()
		{
			File.WriteAllText(Path.Combine(folder, "SHFPLog.txt"), "ieri\r\n");
			Start();
			form.Button1.PerformClick();
			Raise(form.Button1, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
			Assert.False(form.IsDisposed);
			Raise(form.Button1, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
			Assert.True(form.IsDisposed);
			string log = File.ReadAllText(Path.Combine(folder, "SHFPLog.txt"));
			Assert.StartsWith("ieri\r\n", log);
			Assert.Contains("Invio testo di prova al display", log);
		}

		[Theory]
		[InlineData("l'olio 1,5", 0, "L´OLIO 1,5")]
		[InlineData("a1.234,5-x", 1, "1.234,5-")]
		[InlineData("1.234,5", 2, "1.234,50")]
		[InlineData("12.50", 2, "12,50")]
		[InlineData("12.50", 3, "1.250,00")]
		[InlineData("1.234,50", 4, "1234.50")]
		[InlineData("abc", 2, "0,00")]
		[InlineData("", 0, " ")]
		public void SistemaCleansEachKindOfField(string value, short kind, string expected)
		{
			using (EpsonManagerDT sistema = new EpsonManagerDT())
			{
				object testo = value;
				Assert.Equal(expected, sistema.Sistema(ref testo, ref kind));
			}
		}
	}
}
