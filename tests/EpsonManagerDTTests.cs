/*
 * Drives the main form inside a temporary working folder, with environment variables pointing it
 * at a driver subfolder. Each test starts the form and pumps the message loop until the timer or
 * window activation has acted. It then reads the command files the form leaves in the driver
 * folder, checking report, display, receipt and duplicate output. Dispose closes the form with the
 * right-click that shuts it down, then deletes the folder.
 */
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
			// Italian culture makes the comma the decimal separator, which every expected amount
			// such as "3,00" relies on.
			CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("it-IT");
			Thread.CurrentThread.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture;
			folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			driver = Path.Combine(folder, "driver");
			Directory.CreateDirectory(driver);
			// The form reads receipt files like SCONTR1x.txt and writes SHFPLog.txt in the current
			// directory, so both live in the temp folder.
			Environment.CurrentDirectory = folder;
			Environment.SetEnvironmentVariable("SHFPPATH", driver);
			// With this value a file for till 1 is processed, while SCONTR2x.txt is left alone.
			Environment.SetEnvironmentVariable("SHFPID", ",1,");
			// Cleared so only the test that sets "S" expects a duplicate receipt.
			Environment.SetEnvironmentVariable("SHFPDUP", null);
		}

		public void Dispose()
		{
			if (form != null && !form.IsDisposed)
			{
				// A right mouse-down on Button1 closes the form and its log before the folder is
				// deleted.
				Raise(form.Button1, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
			}
			Environment.CurrentDirectory = Path.GetTempPath();
			Directory.Delete(folder, true);
		}

		private static void Raise(object control, string method, EventArgs e)
		{
			// OnMouseDown is protected, so reflection is the only way to simulate a click with a
			// chosen button.
			control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
		}

		// Shows the window as the program starts it and waits for the window manager to activate it.
		private void Start()
		{
			form = new EpsonManagerDT();
			form.Show();
			// The combo box only shows "1" after the first activation resets the fields, so this
			// waits for that.
			Pump(10000, () => form.ComboBox1.Text == "1");
		}

		private void Pump(int milliseconds, Func<bool> done)
		{
			Stopwatch watch = Stopwatch.StartNew();
			// The loop ends on timeout or success without failing, so callers assert afterwards.
			// DoEvents lets the form's timer and activation handlers run on this thread.
			while (watch.ElapsedMilliseconds < milliseconds && !done())
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
		}

		private string[] Commands(string name)
		{
			// The .on file marks a finished command set; its lines are in the matching .txt file.
			Assert.True(File.Exists(Path.Combine(driver, name + ".on")));
			return File.ReadAllLines(Path.Combine(driver, name + ".txt"));
		}

		private string[] Receipt(params string[] lines)
		{
			File.WriteAllText(Path.Combine(folder, "SCONTR1x.txt"), string.Join("\r\n", lines) + "\r\n");
			// Waits for the timer to pick up the file and write the fiscal receipt commands.
			Pump(10000, () => File.Exists(Path.Combine(driver, "ScoFiscalReceipt.on")));
			// The source file must have been consumed.
			Assert.False(File.Exists(Path.Combine(folder, "SCONTR1x.txt")));
			return Commands("ScoFiscalReceipt");
		}

		[Fact]
		public void StartFillsPrinterNumbersOpensLogAndFirstActivationResetsFields()
		{
			Start();
			Assert.Equal(new object[] { 1, 2, 3, 4, 5 }, form.ComboBox1.Items.Cast<object>());
			Assert.True(File.Exists(Path.Combine(folder, "SHFPLog.txt")));
			Assert.Equal("1", form.ComboBox1.Text);
			Assert.Equal(DateTime.Today, form.DateTimePicker1.Value.Date);
			Assert.Equal(DateTime.Today, form.DateTimePicker2.Value.Date);
			form.ComboBox1.Text = "3";
			int activations = 0;
			form.Activated += (sender, e) => activations++;
			// Switching to another form and back fires Activated again; "3" surviving shows only
			// the first activation resets.
			using (Form other = new Form())
			{
				other.Show();
				Pump(10000, () => Form.ActiveForm == other);
			}
			form.Activate();
			Pump(10000, () => activations > 0);
			Assert.True(activations > 0);
			Assert.Equal("3", form.ComboBox1.Text);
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
			// The chosen date appears twice as day, month and year, and once in the output file
			// name.
			Assert.Equal(new[] { "printerCommand", "Printer|1", "queryEjContent|1|0|07|03|2026|07|03|2026|DGFEStored20260307.txt", "displayText|1|Stampa storico per data" }, Commands("ScoQueryEjContent"));
		}

		[Fact]
		public void TimerTurnsReceiptFileIntoFiscalReceipt()
		{
			Start();
			string[] lines = Receipt("T;SCONTRINO;", "S;2;3,00;PANE;1;20261215;", "P;3,00;CON;;;;;;;");
			// "S;2;3,00" is quantity 2 at total 3,00, printed as unit price 1,50. The date
			// 20261215 becomes the "15/12" prefix, and "CON" becomes "Contanti".
			Assert.Equal(new[] { "printerFiscalReceipt", "beginFiscalReceipt|1", "Printer|1", "printRecMessage|1|1|1|1|SCONTRINO", "printRecItem|1|15/12 PANE|2|1,50|1|1", "printRecSubtotal|1|1", "printRecTotal|1|Contanti|3,00|0|0|1", "closeFiscalReceipt|1" }, lines);
			Assert.Contains("S;2;3,00;PANE;1;20261215;", form.TextBox1.Text);
		}

		[Fact]
		public void SaleLinesAndPaymentKinds()
		{
			Start();
			string[] lines = Receipt("S;3;1,00;LATTE;2;20261215;", "S;1;0;OMAGGIO;1;20261215;", "S;1;-2,00;VUOTO;1;20261215;", "S;1;4.50;OLIO;3;20261215;", "N;GRAZIE;", "P;10,00;CON;20,00;CCR;5,00;ASS;1,00;CRE;");
			// A zero price becomes a message line and a negative price a refund. "4.50" is printed
			// as "4,50", and each payment code maps to its own description and flags.
			Assert.Equal(new[] { "printerFiscalReceipt", "beginFiscalReceipt|1", "Printer|1", "printRecItem|1|15/12 LATTE|1|1,00|2|1", "printRecMessage|1|4|1|1|15/12 OMAGGIO", "printRecRefund|1|VUOTO|1|2,00|1|1", "printRecItem|1|15/12 OLIO|1|4,50|3|1", "printRecMessage|1|3|1|1|GRAZIE", "printRecSubtotal|1|1", "printRecTotal|1|Contanti|10,00|0|0|1", "printRecTotal|1|Carta di credito|20,00|2|1|1", "printRecTotal|1|Assegno|5,00|1|0|1", "printRecTotal|1|Non pagato|1,00|2|0|1", "closeFiscalReceipt|1" }, lines);
		}

		[Fact]
		public void RefundDocumentRefundsSalesAndLeavesOutNotes()
		{
			Start();
			// A "T;-;number" header turns the document into a refund quoting that number, so sales
			// become refunds and notes are dropped.
			string[] lines = Receipt("T;-;0042;", "S;2;5,00;PANE;1;20261215;", "N;GRAZIE;", "P;5,00;CON;;;;;;;");
			Assert.Contains("printRecMessage|1|4|1|1|PRATICA DI RESO", lines);
			Assert.Contains("printRecMessage|1|1|1|1|SU DOCUMENTO N.0042", lines);
			Assert.Contains("printRecRefund|1|15/12 PANE|2|2,50|1|1", lines);
			Assert.DoesNotContain(lines, line => line.Contains("GRAZIE"));
		}

		[Fact]
		public void ReceiptOfAnotherTillIsLeftWhereItIs()
		{
			Start();
			File.WriteAllText(Path.Combine(folder, "SCONTR2x.txt"), "S;1;1,00;PANE;1;20261215;\r\nP;1,00;CON;;;;;;;\r\n");
			// The condition never succeeds, so this always waits the full four seconds, giving the
			// timer several chances to wrongly take the till 2 file.
			Pump(4000, () => false);
			Assert.True(File.Exists(Path.Combine(folder, "SCONTR2x.txt")));
			Assert.False(File.Exists(Path.Combine(driver, "ScoFiscalReceipt.txt")));
			string[] lines = Receipt("S;1;2,00;LATTE;1;20261215;", "P;2,00;CON;;;;;;;");
			Assert.Contains("printRecItem|1|15/12 LATTE|1|2,00|1|1", lines);
			Assert.DoesNotContain(lines, line => line.Contains("PANE"));
			Assert.True(File.Exists(Path.Combine(folder, "SCONTR2x.txt")));
		}

		[Fact]
		public void DuplicateSettingPrintsACopyAfterTheReceipt()
		{
			Environment.SetEnvironmentVariable("SHFPDUP", "S");
			Start();
			string[] lines = Receipt("S;1;1,00;PANE;1;20261215;", "P;1,00;CON;;;;;;;");
			// With duplicates on, a separate printerCommand for the copy follows the receipt's
			// close.
			Assert.Equal(new[] { "closeFiscalReceipt|1", "printerCommand", "printDuplicateReceipt|1" }, lines.Skip(lines.Length - 3));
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
			// Existing content must survive, showing the log is appended to, not overwritten.
			File.WriteAllText(Path.Combine(folder, "SHFPLog.txt"), "ieri\r\n");
			Start();
			form.Button1.PerformClick();
			// A left click alone must not close the window.
			Raise(form.Button1, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
			Assert.False(form.IsDisposed);
			Raise(form.Button1, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
			Assert.True(form.IsDisposed);
			string log = File.ReadAllText(Path.Combine(folder, "SHFPLog.txt"));
			Assert.StartsWith("ieri\r\n", log);
			Assert.Contains("Invio testo di prova al display", log);
		}

		/// <summary>
		/// Expected results per kind: 0 upper-cases text and swaps the apostrophe. 1 keeps only
		/// digits, separators and minus. 2 and 3 format two decimals, and "12.50" gives 12,50 under
		/// kind 2 but 1.250,00 under kind 3. 4 gives dot decimals without grouping. Text that isn't
		/// a number gives 0,00, and empty input gives a single space.
		/// </summary>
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
			// The form is never shown; Sistema is called directly with both arguments by
			// reference.
			using (EpsonManagerDT sistema = new EpsonManagerDT())
			{
				object testo = value;
				Assert.Equal(expected, sistema.Sistema(ref testo, ref kind));
			}
		}
	}
}
