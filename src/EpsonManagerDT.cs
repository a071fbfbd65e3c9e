/*
 * Turns receipt text files into fiscal-printer command files, and on button clicks sends report,
 * display-test and journal-export requests. A timer polls the working folder for SCONTR*.txt
 * files. Each record is translated into pipe-separated commands in ScoFiscalReceipt.txt, in the
 * folder named by the SHFPPATH environment variable. The source file is then deleted and a
 * matching .on file is written. Every command is also appended, with a timestamp, to SHFPLog.txt,
 * whose handle is opened in Load and stays open until the right-click close on Button1.
 * TagliaTesto splits semicolon-separated records, and Sistema cleans numeric and text fields
 * before they are written.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace EpsonManager
{
	[DesignerGenerated]
	public class EpsonManagerDT : Form
	{
		/// <summary>
		/// Created in the constructor before InitializeComponent runs, so it exists for the form's
		/// whole lifetime.
		/// </summary>
		internal DAO.DBEngine DAODBEngine_definst;

		/// <summary>
		/// Handle number of whichever command or receipt file is open at the moment. It is taken
		/// from FileSystem.FreeFile right before each open and closed before the next one, so only
		/// one such file is open at a time.
		/// </summary>
		private int nf;

		/// <summary>
		/// Handle of the SHFPLog.txt log. It is opened in Load and closed only by a right-click on
		/// Button1. Every handler prints to it, so Load must have run before any button or timer
		/// tick.
		/// </summary>
		private int nflog;

		public DAO.Database DaoDatabase;

		public DAO.Recordset DaoRecordset;

		private IContainer components;

		[AccessedThroughProperty("DateTimePicker2")]
		private System.Windows.Forms.DateTimePicker _DateTimePicker2;

		[AccessedThroughProperty("Label5")]
		private System.Windows.Forms.Label _Label5;

		[AccessedThroughProperty("Button6")]
		private System.Windows.Forms.Button _Button6;

		[AccessedThroughProperty("Label4")]
		private System.Windows.Forms.Label _Label4;

		[AccessedThroughProperty("ComboBox1")]
		private System.Windows.Forms.ComboBox _ComboBox1;

		[AccessedThroughProperty("Button4")]
		private System.Windows.Forms.Button _Button4;

		[AccessedThroughProperty("Button3")]
		private System.Windows.Forms.Button _Button3;

		[AccessedThroughProperty("TextBox1")]
		private System.Windows.Forms.TextBox _TextBox1;

		[AccessedThroughProperty("Button2")]
		private System.Windows.Forms.Button _Button2;

		[AccessedThroughProperty("Button1")]
		private System.Windows.Forms.Button _Button1;

		[AccessedThroughProperty("Timer1")]
		private System.Windows.Forms.Timer _Timer1;

		[AccessedThroughProperty("Button8")]
		private System.Windows.Forms.Button _Button8;

		[AccessedThroughProperty("DateTimePicker1")]
		private System.Windows.Forms.DateTimePicker _DateTimePicker1;

		[AccessedThroughProperty("TextBox3")]
		private System.Windows.Forms.TextBox _TextBox3;

		[AccessedThroughProperty("TextBox2")]
		private System.Windows.Forms.TextBox _TextBox2;

		[AccessedThroughProperty("Label3")]
		private System.Windows.Forms.Label _Label3;

		[AccessedThroughProperty("Label2")]
		private System.Windows.Forms.Label _Label2;

		[DebuggerNonUserCode]
		internal virtual System.Windows.Forms.DateTimePicker DateTimePicker2
		{
			get { return _DateTimePicker2; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _DateTimePicker2 = value; }
		}

		[DebuggerNonUserCode]
		internal virtual System.Windows.Forms.Label Label5
		{
			get { return _Label5; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Label5 = value; }
		}

		/// <summary>
		/// Event-wired property: the setter detaches Button6_Click from the previous button and
		/// attaches it to the new one. Assigning the control in InitializeComponent is therefore
		/// what connects the click. Assigning null just detaches it. The same pattern is used for
		/// Button4, Button3 and Button2.
		/// </summary>
		[DebuggerNonUserCode]
		internal virtual System.Windows.Forms.Button Button6
		{
			get { return _Button6; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = Button6_Click;
				System.Windows.Forms.Button button = _Button6;
				if (button != null)
				{
					button.Click -= value2;
				}
				_Button6 = value;
				button = _Button6;
				if (button != null)
				{
					button.Click += value2;
				}
			}
		}

		[DebuggerNonUserCode]
		internal virtual System.Windows.Forms.Label Label4
		{
			get { return _Label4; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Label4 = value; }
		}

		[DebuggerNonUserCode]
		internal virtual System.Windows.Forms.ComboBox ComboBox1
		{
			get { return _ComboBox1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _ComboBox1 = value; }
		}

		[DebuggerNonUserCode]
		internal virtual System.Windows.Forms.Button Button4
		{
			get { return _Button4; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = Button4_Click;
				System.Windows.Forms.Button button = _Button4;
				if (button != null)
				{
					button.Click -= value2;
				}
				_Button4 = value;
				button = _Button4;
				if (button != null)
				{
					button.Click += value2;
				}
			}
		}

		[DebuggerNonUserCode]
		internal virtual System.Windows.Forms.Button Button3
		{
			get { return _Button3; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = Button3_Click;
				System.Windows.Forms.Button button = _Button3;
				if (button != null)
				{
					button.Click -= value2;
				}
				_Button3 = value;
				button = _Button3;
				if (button != null)
				{
					button.Click += value2;
				}
			}
		}

		[DebuggerNonUserCode]
		internal virtual System.Windows.Forms.TextBox TextBox1
		{
			get { return _TextBox1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _TextBox1 = value; }
		}

		[DebuggerNonUserCode]
		internal virtual System.Windows.Forms.Button Button2
		{
			get { return _Button2; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = Button2_Click;
				System.Windows.Forms.Button button = _Button2;
				if (button != null)
				{
					button.Click -= value2;
				}
				_Button2 = value;
				button = _Button2;
				if (button != null)
				{
					button.Click += value2;
				}
			}
		}

		/// <summary>
		/// Button1 carries two handlers. Click sends the display test, and MouseDown with the right
		/// button closes the log and the form. Both are moved together whenever the control is
		/// replaced.
		/// </summary>
		[DebuggerNonUserCode]
		internal virtual System.Windows.Forms.Button Button1
		{
			get { return _Button1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = Button1_Click;
				MouseEventHandler value2 = Button1_MouseDown;
				System.Windows.Forms.Button button = _Button1;
				if (button != null)
				{
					button.Click -= eventHandler;
					button.MouseDown -= value2;
				}
				_Button1 = value;
				button = _Button1;
				if (button != null)
				{
					button.Click += eventHandler;
					button.MouseDown += value2;
				}
			}
		}

		/// <summary>
		/// Assigning the timer attaches Timer1_Tick. Because InitializeComponent creates it enabled
		/// with a 3000 ms interval, polling for receipt files starts as soon as the form is built,
		/// without any explicit start call.
		/// </summary>
		[DebuggerNonUserCode]
		internal virtual System.Windows.Forms.Timer Timer1
		{
			get { return _Timer1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = Timer1_Tick;
				System.Windows.Forms.Timer timer = _Timer1;
				if (timer != null)
				{
					timer.Tick -= value2;
				}
				_Timer1 = value;
				timer = _Timer1;
				if (timer != null)
				{
					timer.Tick += value2;
				}
			}
		}

		[DebuggerNonUserCode]
		internal virtual System.Windows.Forms.Button Button8
		{
			get { return _Button8; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Button8 = value; }
		}

		[DebuggerNonUserCode]
		internal virtual System.Windows.Forms.DateTimePicker DateTimePicker1
		{
			get { return _DateTimePicker1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _DateTimePicker1 = value; }
		}

		[DebuggerNonUserCode]
		internal virtual System.Windows.Forms.TextBox TextBox3
		{
			get { return _TextBox3; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _TextBox3 = value; }
		}

		[DebuggerNonUserCode]
		internal virtual System.Windows.Forms.TextBox TextBox2
		{
			get { return _TextBox2; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _TextBox2 = value; }
		}

		[DebuggerNonUserCode]
		internal virtual System.Windows.Forms.Label Label3
		{
			get { return _Label3; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Label3 = value; }
		}

		[DebuggerNonUserCode]
		internal virtual System.Windows.Forms.Label Label2
		{
			get { return _Label2; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Label2 = value; }
		}

		/// <summary>
		/// The Activated and Load handlers are attached before InitializeComponent, and the
		/// controls' own events are attached by the property setters during it. Both counters start
		/// at zero until Load and the handlers assign real file numbers.
		/// </summary>
		public EpsonManagerDT()
		{
			Activated += EpsonManagerDT_Activated;
			Load += EpsonManagerDT_Load;
			DAODBEngine_definst = new DAO.DBEngine();
			nf = 0;
			nflog = 0;
			InitializeComponent();
		}

		/// <summary>
		/// Cleans one field for output according to Tipo. Testo is passed by reference and is
		/// overwritten with its trimmed string form (a single space for DBNull), so the caller sees
		/// the change. Each character is upper-cased and then kept, replaced or dropped. An empty
		/// result becomes " " for Tipo 0 and "0" otherwise. Tipo 2 and 3 are finally parsed as a
		/// decimal and re-formatted with two decimals by the current culture.
		/// </summary>
		public string Sistema(ref object Testo, ref short Tipo)
		{
			object result = "";
			if (Information.IsDBNull(Testo))
			{
				Testo = " ";
			}
			else
			{
				Testo = Strings.Trim(Conversions.ToString(Testo));
			}
			// The length is held in a checked short, so text longer than 32767 characters throws
			// OverflowException instead of looping.
			short length = checked((short)Strings.Len(Testo));
			for (short position = 1; position <= length; position = checked((short)(position + 1)))
			{
				string character = Strings.UCase(Strings.Mid(Conversions.ToString(Testo), position, 1));
				// Ordinal comparison against "0" and "9" on a single character, so only the ASCII
				// digits count as digits.
				bool isDigit = Operators.CompareString(character, "0", TextCompare: false) >= 0 && Operators.CompareString(character, "9", TextCompare: false) <= 0;
				switch (Tipo)
				{
				// Text mode: the apostrophe is swapped for an acute accent and every other
				// character is kept, upper-cased.
				case 0:
					if (Operators.CompareString(character, "'", TextCompare: false) != 0)
					{
						result = Operators.AddObject(result, character);
					}
					else
					{
						result = Operators.AddObject(result, "´");
					}
					break;
				// Tipo 1 and 3 keep digits, comma, minus and dot and drop everything else. Tipo 1
				// returns the filtered text unformatted, which is how the payment amounts are
				// read.
				case 1:
				case 3:
					if (isDigit || Operators.CompareString(character, ",", TextCompare: false) == 0 || Operators.CompareString(character, "-", TextCompare: false) == 0 || Operators.CompareString(character, ".", TextCompare: false) == 0)
					{
						result = Operators.AddObject(result, character);
					}
					else
					{
						result = Operators.AddObject(result, "");
					}
					break;
				// Amount mode. A dot exactly two places before the end is treated as a decimal
				// point and turned into a comma; any other dot stays. Example: "12.50" has length
				// 5 and its dot at position 3 = 5 - 2, so it becomes "12,50". In "1.250" the dot
				// is at position 2, not 3, so it is kept.
				case 2:
					if (isDigit || Operators.CompareString(character, "-", TextCompare: false) == 0)
					{
						result = Operators.AddObject(result, character);
					}
					else if (Operators.CompareString(character, ",", TextCompare: false) == 0)
					{
						result = Operators.AddObject(result, ",");
					}
					else if (Operators.CompareString(character, ".", TextCompare: false) == 0)
					{
						if (position == checked(Strings.Len(Testo) - 2))
						{
							result = Operators.AddObject(result, ",");
						}
						else
						{
							result = Operators.AddObject(result, ".");
						}
					}
					else
					{
						result = Operators.AddObject(result, "");
					}
					break;
				// A comma becomes a dot, digits and minus are kept, and everything else is
				// dropped, including any existing dot.
				case 4:
					if (isDigit || Operators.CompareString(character, "-", TextCompare: false) == 0)
					{
						result = Operators.AddObject(result, character);
					}
					else if (Operators.CompareString(character, ",", TextCompare: false) == 0)
					{
						result = Operators.AddObject(result, ".");
					}
					break;
				}
			}
			if (Operators.ConditionalCompareObjectEqual(result, "", TextCompare: false))
			{
				result = ((Tipo != 0) ? "0" : " ");
			}
			// Only Tipo 2 and 3 are reparsed. Conversions.ToDecimal reads the separators with the
			// current culture, and FormatNumber writes two decimals back the same way.
			if (Tipo == 2 || Tipo == 3)
			{
				result = Strings.Trim(Strings.FormatNumber(Conversions.ToDecimal(result), 2));
			}
			return Conversions.ToString(result);
		}

		/// <summary>
		/// Returns the Pos-th field of a semicolon-separated line. Only fields that are followed by
		/// a semicolon can be returned. Example: for "S;2;10,00;PANE;1;" with Pos 3, the loop finds
		/// separators at 2, 4 and 10 and returns Mid(Testo, 5, 5) = "10,00". If there are fewer
		/// separators than Pos, the last field found is returned, or "" when there is none.
		/// </summary>
		private string TagliaTesto(string Testo, int Pos)
		{
			string result = "";
			int start = 1;
			for (int field = 1; field <= Pos; field = checked(field + 1))
			{
				int separator = Strings.InStr(start, Testo, ";", CompareMethod.Binary);
				if (separator > 0)
				{
					result = Strings.Mid(Testo, start, checked(separator - start));
					start = checked(separator + 1);
				}
			}
			return result;
		}

		/// <summary>
		/// Runs on every activation, but resets the fields only while nothing is selected in
		/// ComboBox1. Setting Text to "1" on a DropDownList selects the matching item that Load
		/// added. That makes SelectedIndex 0, so later activations return at once and keep the
		/// user's choices.
		/// </summary>
		private void EpsonManagerDT_Activated(object sender, EventArgs e)
		{
			if (ComboBox1.SelectedIndex >= 0)
			{
				return;
			}
			TextBox2.Text = "0000";
			TextBox3.Text = "0000";
			ComboBox1.Text = "1";
			DateTimePicker1.Value = DateAndTime.Now;
			DateTimePicker2.Value = DateAndTime.Now;
		}

		/// <summary>
		/// Fills the printer-number list with 1 to 5. It then opens the log in the current
		/// directory: appending if Dir finds the file, or creating it otherwise. The handle is kept
		/// in nflog for the life of the form.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
		private void EpsonManagerDT_Load(object sender, EventArgs e)
		{
			ComboBox1.Items.Clear();
			ComboBox1.Items.Add(1);
			ComboBox1.Items.Add(2);
			ComboBox1.Items.Add(3);
			ComboBox1.Items.Add(4);
			ComboBox1.Items.Add(5);
			nflog = FileSystem.FreeFile();
			if (Operators.CompareString(FileSystem.Dir("SHFPLog.txt"), "", TextCompare: false) > 0)
			{
				FileSystem.FileOpen(nflog, "SHFPLog.txt", OpenMode.Append, OpenAccess.Default, OpenShare.Default, -1);
			}
			else
			{
				FileSystem.FileOpen(nflog, "SHFPLog.txt", OpenMode.Output, OpenAccess.Default, OpenShare.Default, -1);
			}
		}

		/// <summary>
		/// Sends a test text to the display of the printer chosen in ComboBox1. Conversion.Val
		/// reads the selected number, and gives 0 for empty text.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
		private void Button1_Click(object sender, EventArgs e)
		{
			// Every action needs SHFPPATH. When it is empty, nothing is written and a critical
			// message is shown instead.
			if (Operators.CompareString(Interaction.Environ("SHFPPATH"), "", TextCompare: false) > 0)
			{
				TextBox1.Text = TextBox1.Text + "Invio testo di prova\r\n";
				FileSystem.Print(nflog, "Invio testo di prova al display\r\n");
				nf = FileSystem.FreeFile();
				// The command file is overwritten on each request. Its first line names the
				// command group and the following lines carry "command|printer|arguments".
				FileSystem.FileOpen(nf, Interaction.Environ("SHFPPATH") + "\\ScoDisplay.txt", OpenMode.Output, OpenAccess.Default, OpenShare.Default, -1);
				FileSystem.Print(nf, "printerCommand\r\n");
				FileSystem.Print(nf, "displayText|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|Test comunicazione\r\n");
				FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + " printerCommand\r\n");
				FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + " displayText|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|Test comunicazione\r\n");
				FileSystem.FileClose(nf);
				// The .on file is created only after the command file has been closed, so the
				// commands are complete on disk before it appears.
				nf = FileSystem.FreeFile();
				FileSystem.FileOpen(nf, Interaction.Environ("SHFPPATH") + "\\ScoDisplay.on", OpenMode.Output, OpenAccess.Default, OpenShare.Default, -1);
				FileSystem.Print(nf, "DRIVER_TOKEN_PLACEHOLDER\r\n");
				FileSystem.FileClose(nf);
			}
			else
			{
				Interaction.MsgBox("La variabile d'ambiente SHFPPATH non è stata impostata!", MsgBoxStyle.Critical, "Errore configurazione");
			}
		}

		/// <summary>
		/// With no control box on the form, this right-click is the only shown way to close it. The
		/// log is closed first so the appended lines are flushed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
		private void Button1_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				FileSystem.FileClose(nflog);
				Close();
			}
		}

		/// <summary>
		/// Requests the daily closing (Z report) through ScoZReport.txt and the ScoZReport.on
		/// trigger, mirroring every command line in the log.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
		private void Button3_Click(object sender, EventArgs e)
		{
			if (Operators.CompareString(Interaction.Environ("SHFPPATH"), "", TextCompare: false) > 0)
			{
				TextBox1.Text = TextBox1.Text + "Richiesta chiusura giornaliera\r\n";
				FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + " Richiesta chiusura giornaliera\r\n");
				nf = FileSystem.FreeFile();
				FileSystem.FileOpen(nf, Interaction.Environ("SHFPPATH") + "\\ScoZReport.txt", OpenMode.Output, OpenAccess.Default, OpenShare.Default, -1);
				FileSystem.Print(nf, "printerFiscalReport\r\n");
				FileSystem.Print(nf, "Printer|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "\r\n");
				FileSystem.Print(nf, "printZTotReport|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "\r\n");
				FileSystem.Print(nf, "displayText|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|Chiusura giornaliera\r\n");
				FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + " printerFiscalReport\r\n");
				FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + " Printer|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "\r\n");
				FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + " printZTotReport|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "\r\n");
				FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + " displayText|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|Chiusura giornaliera\r\n");
				FileSystem.FileClose(nf);
				nf = FileSystem.FreeFile();
				FileSystem.FileOpen(nf, Interaction.Environ("SHFPPATH") + "\\ScoZReport.on", OpenMode.Output, OpenAccess.Default, OpenShare.Default, -1);
				FileSystem.Print(nf, "DRIVER_TOKEN_PLACEHOLDER\r\n");
				FileSystem.FileClose(nf);
			}
			else
			{
				Interaction.MsgBox("La variabile d'ambiente SHFPPATH non è stata impostata!", MsgBoxStyle.Critical, "Errore configurazione");
			}
		}

		/// <summary>
		/// Requests the daily reading (X report) through ScoXReport.txt and the ScoXReport.on
		/// trigger. It uses the same layout as the Z report, with printXReport in place of
		/// printZTotReport.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
		private void Button2_Click(object sender, EventArgs e)
		{
			if (Operators.CompareString(Interaction.Environ("SHFPPATH"), "", TextCompare: false) > 0)
			{
				TextBox1.Text = TextBox1.Text + "Richiesta lettura giornale finanziario\r\n";
				FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + " Richiesta lettura giornale finanziario\r\n");
				nf = FileSystem.FreeFile();
				FileSystem.FileOpen(nf, Interaction.Environ("SHFPPATH") + "\\ScoXReport.txt", OpenMode.Output, OpenAccess.Default, OpenShare.Default, -1);
				FileSystem.Print(nf, "printerFiscalReport\r\n");
				FileSystem.Print(nf, "Printer|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "\r\n");
				FileSystem.Print(nf, "printXReport|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "\r\n");
				FileSystem.Print(nf, "displayText|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|Lettura giornale finanziario\r\n");
				FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + " printerFiscalReport\r\n");
				FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + " Printer|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "\r\n");
				FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + " printXReport|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "\r\n");
				FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + " displayText|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|Lettura giornale finanziario\r\n");
				FileSystem.FileClose(nf);
				nf = FileSystem.FreeFile();
				FileSystem.FileOpen(nf, Interaction.Environ("SHFPPATH") + "\\ScoXReport.on", OpenMode.Output, OpenAccess.Default, OpenShare.Default, -1);
				FileSystem.Print(nf, "DRIVER_TOKEN_PLACEHOLDER\r\n");
				FileSystem.FileClose(nf);
			}
			else
			{
				Interaction.MsgBox("La variabile d'ambiente SHFPPATH non è stata impostata!", MsgBoxStyle.Critical, "Errore configurazione");
			}
		}

		/// <summary>
		/// Asks the printer to export the stored journal for the single day chosen in
		/// DateTimePicker2. That day is used as both the start and the end of the range.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
		private void Button6_Click(object sender, EventArgs e)
		{
			if (Operators.CompareString(Interaction.Environ("SHFPPATH"), "", TextCompare: false) > 0)
			{
				// The date parts are cut from the culture-formatted value at characters 1–2, 4–5
				// and 7–10, which under a dd/MM/yyyy short format are day, month and year. The
				// output file name puts them in year, month, day order after "DGFEStored". A short
				// format with a different layout would shift these cuts.
				string queryArguments = "|0|" + Strings.Mid(DateTimePicker2.Value.ToString(), 1, 2) + "|" + Strings.Mid(DateTimePicker2.Value.ToString(), 4, 2) + "|" + Strings.Mid(DateTimePicker2.Value.ToString(), 7, 4) + "|" + Strings.Mid(DateTimePicker2.Value.ToString(), 1, 2) + "|" + Strings.Mid(DateTimePicker2.Value.ToString(), 4, 2) + "|" + Strings.Mid(DateTimePicker2.Value.ToString(), 7, 4) + "|DGFEStored" + Strings.Mid(DateTimePicker2.Value.ToString(), 7, 4) + Strings.Mid(DateTimePicker2.Value.ToString(), 4, 2) + Strings.Mid(DateTimePicker2.Value.ToString(), 1, 2) + ".txt";
				TextBox1.Text = TextBox1.Text + "Stampa storico per data\r\n";
				FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + " Stampa storico per data\r\n");
				nf = FileSystem.FreeFile();
				FileSystem.FileOpen(nf, Interaction.Environ("SHFPPATH") + "\\ScoQueryEjContent.txt", OpenMode.Output, OpenAccess.Default, OpenShare.Default, -1);
				FileSystem.Print(nf, "printerCommand\r\n");
				FileSystem.Print(nf, "Printer|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "\r\n");
				FileSystem.Print(nf, "queryEjContent|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + queryArguments + "\r\n");
				FileSystem.Print(nf, "displayText|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|Stampa storico per data\r\n");
				FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + " printerCommand\r\n");
				FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + " Printer|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "\r\n");
				FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + " queryEjContent|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + queryArguments + "\r\n");
				FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + " displayText|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|Stampa storico per data\r\n");
				FileSystem.FileClose(nf);
				nf = FileSystem.FreeFile();
				FileSystem.FileOpen(nf, Interaction.Environ("SHFPPATH") + "\\ScoQueryEjContent.on", OpenMode.Output, OpenAccess.Default, OpenShare.Default, -1);
				FileSystem.Print(nf, "DRIVER_TOKEN_PLACEHOLDER\r\n");
				FileSystem.FileClose(nf);
			}
			else
			{
				Interaction.MsgBox("La variabile d'ambiente SHFPPATH non è stata impostata!", MsgBoxStyle.Critical, "Errore configurazione");
			}
		}

		/// <summary>
		/// Polls the current directory for receipt files and converts each into a fiscal-receipt
		/// command file. The first SCONTR*.txt whose seventh character is listed in SHFPID picks
		/// the station character. Then every file for that same character is processed in turn: its
		/// lines are read, translated, written to ScoFiscalReceipt.txt, the source is deleted and
		/// the .on trigger is written.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
		private void Timer1_Tick(object sender, EventArgs e)
		{
			string receiptFile = "";
			string line = "";
			string[] paymentKinds = new string[4];
			decimal[] paymentAmounts = new decimal[4];
			string recordType = "";
			string totalCommand = "";
			int payment = 0;
			int lineIndex = 0;
			int messageIndex = 0;
			int refundDocument = 0;
			int quantity = 0;
			decimal amount = default(decimal);
			string description = "";
			string itemDate = " ";
			int department = 0;
			string documentNumber;
			object Testo;
			short Tipo;
			// Holds up to 1001 lines of one receipt (indexes 0 to 1000). It is blanked before each
			// file, because translation stops at the first empty entry.
			string[] lines = new string[1001];
			receiptFile = FileSystem.Dir("SCONTR*.txt");
			if (Operators.CompareString(receiptFile, "", TextCompare: false) <= 0)
			{
				return;
			}
			// SHFPID is searched for the character wrapped in commas. Example: "SCONTR2_A.txt" is
			// accepted when SHFPID is ",1,2,". The Dir() calls walk the remaining matches until
			// one is accepted, or return when the list runs out.
			while (Strings.InStr(Interaction.Environ("SHFPID"), "," + Strings.Mid(receiptFile, 7, 1) + ",", CompareMethod.Binary) == 0)
			{
				receiptFile = FileSystem.Dir();
				if (Operators.CompareString(receiptFile, "", TextCompare: false) <= 0)
				{
					return;
				}
			}
			// The timer is disabled while the modal message box is up. Otherwise ticks would keep
			// firing under it and stack up further boxes; it is re-enabled once the box is
			// dismissed.
			if (Operators.CompareString(Interaction.Environ("SHFPPATH"), "", TextCompare: false) <= 0)
			{
				Timer1.Enabled = false;
				Interaction.MsgBox("La variabile d'ambiente SHFPPATH non è stata impostata!", MsgBoxStyle.Critical, "Errore configurazione");
				Timer1.Enabled = true;
				return;
			}
			// Dir is restarted with a pattern narrowed to the chosen character, so only that
			// station's files are handled in this tick.
			receiptFile = FileSystem.Dir("SCONTR" + Strings.Mid(receiptFile, 7, 1) + "*.txt");
			while (Operators.CompareString(receiptFile, "", TextCompare: false) > 0)
			{
				lineIndex = 0;
				do
				{
					lines[lineIndex] = "";
					lineIndex = checked(lineIndex + 1);
				}
				while (lineIndex <= 1000);
				nf = FileSystem.FreeFile();
				FileSystem.FileOpen(nf, receiptFile, OpenMode.Input, OpenAccess.Default, OpenShare.Default, -1);
				lineIndex = 0;
				// Lines are read until end of file. An empty line inside the file therefore ends
				// translation early, because the loop below stops at the first empty entry.
				while (!FileSystem.EOF(nf))
				{
					lines[lineIndex] = FileSystem.LineInput(nf);
					lineIndex = checked(lineIndex + 1);
				}
				FileSystem.FileClose(nf);
				nf = FileSystem.FreeFile();
				// Each receipt overwrites the same command file. It opens with the receipt header
				// and the printer number taken from ComboBox1.
				FileSystem.FileOpen(nf, Interaction.Environ("SHFPPATH") + "\\ScoFiscalReceipt.txt", OpenMode.Output, OpenAccess.Default, OpenShare.Default, -1);
				FileSystem.Print(nf, "printerFiscalReceipt\r\n");
				FileSystem.Print(nf, "beginFiscalReceipt|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "\r\n");
				FileSystem.Print(nf, "Printer|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "\r\n");
				FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + " printerFiscalReceipt\r\n");
				FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + " beginFiscalReceipt|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "\r\n");
				FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + " Printer|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "\r\n");
				lineIndex = 0;
				// messageIndex numbers the header message lines from 1 upward. refundDocument
				// becomes 1 once a "-" marker line is met and changes how later S and N lines are
				// translated.
				messageIndex = 1;
				refundDocument = 0;
				while (Operators.CompareString(lines[lineIndex], "", TextCompare: false) > 0)
				{
					line = lines[lineIndex];
					recordType = Strings.Left(line, 1);
					// The record type is the line's first character. Fields after it are read with
					// TagliaTesto, where field 1 is the type itself.
					switch (recordType)
					{
					case "T":
					case "I":
					case "I1":
						// A "-" in field 2 marks the receipt as a refund. A fixed refund heading
						// is printed, then a numbered message with the document number from field
						// 3, and the refund flag is set. Otherwise, a non-blank field 2 becomes
						// one numbered message line.
						if (Operators.CompareString(TagliaTesto(line, 2), "-", TextCompare: false) == 0)
						{
							documentNumber = TagliaTesto(line, 3);
							FileSystem.Print(nf, "printRecMessage|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|4|1|1|PRATICA DI RESO\r\n");
							FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + "printRecMessage|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|4|1|1|PRATICA DI RESO\r\n");
							TextBox1.Text = TextBox1.Text + "\"" + TagliaTesto(line, 2) + "\"\r\n";
							FileSystem.Print(nf, "printRecMessage|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|1|" + Conversions.ToString(messageIndex) + "|1|SU DOCUMENTO N." + documentNumber + "\r\n");
							FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + "printRecMessage|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|1|" + Conversions.ToString(messageIndex) + "|1|SU DOCUMENTO N." + documentNumber + "\r\n");
							messageIndex = checked(messageIndex + 1);
							refundDocument = 1;
						}
						else if (Operators.CompareString(TagliaTesto(line, 2).Trim(), "", TextCompare: false) > 0)
						{
							TextBox1.Text = TextBox1.Text + "\"" + TagliaTesto(line, 2) + "\"\r\n";
							FileSystem.Print(nf, "printRecMessage|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|1|" + Conversions.ToString(messageIndex) + "|1|" + TagliaTesto(line, 2) + "\r\n");
							FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + "printRecMessage|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|1|" + Conversions.ToString(messageIndex) + "|1|" + TagliaTesto(line, 2) + "\r\n");
							messageIndex = checked(messageIndex + 1);
						}
						break;
					// Field 2 is printed as a numbered message with a tax-code prefix. The counter
					// advances as for the other header lines.
					case "C":
						TextBox1.Text = TextBox1.Text + "\"" + TagliaTesto(line, 2) + "\"\r\n";
						FileSystem.Print(nf, "printRecMessage|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|1|" + Conversions.ToString(messageIndex) + "|1|P.I./C.F " + TagliaTesto(line, 2) + "\r\n");
						FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + "printRecMessage|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|1|" + Conversions.ToString(messageIndex) + "|1|P.I./C.F. " + TagliaTesto(line, 2) + "\r\n");
						messageIndex = checked(messageIndex + 1);
						break;
					// Field 2 is printed as a message of kind 3, but only on ordinary receipts; it
					// is skipped once the receipt is a refund.
					case "N":
						if (refundDocument == 0)
						{
							TextBox1.Text = TextBox1.Text + "\"" + TagliaTesto(line, 2) + "\"\r\n";
							FileSystem.Print(nf, "printRecMessage|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|3|1|1|" + TagliaTesto(line, 2) + "\r\n");
							FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + "printRecMessage|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|3|1|1|" + TagliaTesto(line, 2) + "\r\n");
						}
						break;
					// Item line: field 2 quantity, 3 amount (cleaned by Sistema in mode 2), 4
					// description, 5 department, 6 optional date. Quantity and department are
					// rounded from Val.
					case "S":
						quantity = checked((int)Math.Round(Conversion.Val(TagliaTesto(line, 2))));
						Testo = TagliaTesto(line, 3);
						Tipo = 2;
						amount = Conversions.ToDecimal(Sistema(ref Testo, ref Tipo));
						description = TagliaTesto(line, 4);
						department = checked((int)Math.Round(Conversion.Val(TagliaTesto(line, 5))));
						itemDate = TagliaTesto(line, 6);
						if (Operators.CompareString(Strings.Trim(itemDate), "", TextCompare: false) == 0)
						{
							itemDate = "";
						}
						else
						{
							// Characters 7–8, a slash and characters 5–6 are put before the
							// description. Example: "ABCD1234" gives "34/12 ". A blank field gives
							// no prefix.
							itemDate = Strings.Mid(itemDate, 7, 2) + "/" + Strings.Mid(itemDate, 5, 2) + " ";
						}
						// In a refund, the signs swap meaning. A negative amount is printed as a
						// normal item for its absolute value, and a positive one becomes a refund
						// line.
						if (refundDocument == 1)
						{
							if (amount < 0m)
							{
								FileSystem.Print(nf, "printRecItem|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|" + description + "|1|" + Conversions.ToString(-amount) + "|" + Conversions.ToString(department) + "|1\r\n");
								FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + " printRecItem|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|" + description + "|1|" + Conversions.ToString(-amount) + "|" + Conversions.ToString(department) + "|1\r\n");
							}
							else if (quantity != 0 && Conversion.Int(amount * 100m / quantity) == amount * 100m / quantity)
							{
								FileSystem.Print(nf, "printRecRefund|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|" + itemDate + description + "|" + Conversions.ToString(quantity) + "|" + Strings.FormatNumber(amount / quantity, 2) + "|" + Conversions.ToString(department) + "|1\r\n");
								FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + " printRecRefund|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|" + itemDate + description + "|" + Conversions.ToString(quantity) + "|" + Strings.FormatNumber(amount / quantity, 2) + "|" + Conversions.ToString(department) + "|1\r\n");
							}
							else
							{
								FileSystem.Print(nf, "printRecRefund|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|" + itemDate + description + "|1|" + Conversions.ToString(amount) + "|" + Conversions.ToString(department) + "|1\r\n");
								FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + " printRecRefund|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|" + itemDate + description + "|1|" + Conversions.ToString(amount) + "|" + Conversions.ToString(department) + "|1\r\n");
							}
						}
						else if (amount < 0m)
						{
							FileSystem.Print(nf, "printRecRefund|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|" + description + "|1|" + Conversions.ToString(-amount) + "|" + Conversions.ToString(department) + "|1\r\n");
							FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + " printRecRefund|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|" + description + "|1|" + Conversions.ToString(-amount) + "|" + Conversions.ToString(department) + "|1\r\n");
						}
						else if (amount == 0m)
						{
							FileSystem.Print(nf, "printRecMessage|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|4|1|1|" + itemDate + description + "\r\n");
							FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + "printRecMessage|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|4|1|1|" + itemDate + description + "\r\n");
						}
						else if (quantity != 0 && Conversion.Int(amount * 100m / quantity) == amount * 100m / quantity)
						{
							FileSystem.Print(nf, "printRecItem|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|" + itemDate + description + "|" + Conversions.ToString(quantity) + "|" + Strings.FormatNumber(amount / quantity, 2) + "|" + Conversions.ToString(department) + "|1\r\n");
							FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + " printRecItem|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|" + itemDate + description + "|" + Conversions.ToString(quantity) + "|" + Strings.FormatNumber(amount / quantity, 2) + "|" + Conversions.ToString(department) + "|1\r\n");
						}
						else
						{
							FileSystem.Print(nf, "printRecItem|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|" + itemDate + description + "|1|" + Conversions.ToString(amount) + "|" + Conversions.ToString(department) + "|1\r\n");
							FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + " printRecItem|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|" + itemDate + description + "|1|" + Conversions.ToString(amount) + "|" + Conversions.ToString(department) + "|1\r\n");
						}
						TextBox1.Text = TextBox1.Text + line + "\r\n";
						break;
					// Payment line: a subtotal is issued first. Then up to four amount/kind pairs
					// are read from fields 2–3, 4–5, 6–7 and 8–9. Amounts go through Sistema mode
					// 1 and are converted with the current culture.
					case "P":
						FileSystem.Print(nf, "printRecSubtotal|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|1\r\n");
						FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + "printRecSubtotal|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|1\r\n");
						Testo = TagliaTesto(line, 2);
						Tipo = 1;
						paymentAmounts[0] = Conversions.ToDecimal(Sistema(ref Testo, ref Tipo));
						paymentKinds[0] = TagliaTesto(line, 3);
						Testo = TagliaTesto(line, 4);
						Tipo = 1;
						paymentAmounts[1] = Conversions.ToDecimal(Sistema(ref Testo, ref Tipo));
						paymentKinds[1] = TagliaTesto(line, 5);
						Testo = TagliaTesto(line, 6);
						Tipo = 1;
						paymentAmounts[2] = Conversions.ToDecimal(Sistema(ref Testo, ref Tipo));
						paymentKinds[2] = TagliaTesto(line, 7);
						Testo = TagliaTesto(line, 8);
						Tipo = 1;
						paymentAmounts[3] = Conversions.ToDecimal(Sistema(ref Testo, ref Tipo));
						paymentKinds[3] = TagliaTesto(line, 9);
						totalCommand = "printRecTotal|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|";
						// When the second kind is blank, only the first pair is used. CON, CCR,
						// ASS and CRE map to fixed labels and codes. Any other code leaves just
						// the "printRecTotal|n|" prefix, which is still written.
						if (Operators.CompareString(Strings.Trim(paymentKinds[1]), "", TextCompare: false) == 0)
						{
							if (Operators.CompareString(paymentKinds[0], "CON", TextCompare: false) == 0)
							{
								totalCommand = totalCommand + "Contanti|" + Conversions.ToString(paymentAmounts[0]) + "|0|0|1";
							}
							else if (Operators.CompareString(paymentKinds[0], "CCR", TextCompare: false) == 0)
							{
								totalCommand = totalCommand + "Carta di credito|" + Conversions.ToString(paymentAmounts[0]) + "|2|1|1";
							}
							else if (Operators.CompareString(paymentKinds[0], "ASS", TextCompare: false) == 0)
							{
								totalCommand = totalCommand + "Assegno|" + Conversions.ToString(paymentAmounts[0]) + "|1|0|1";
							}
							else if (Operators.CompareString(paymentKinds[0], "CRE", TextCompare: false) == 0)
							{
								totalCommand = totalCommand + "Non pagato|" + Conversions.ToString(paymentAmounts[0]) + "|2|0|1";
							}
							TextBox1.Text = TextBox1.Text + totalCommand + "\r\n";
							FileSystem.Print(nf, totalCommand + "\r\n");
							FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + totalCommand + "\r\n");
						}
						else
						{
							// With several payments, one total line is written for each of the
							// four slots whose kind is non-empty. The same code table is used, and
							// the slots are written in field order.
							payment = 0;
							do
							{
								if (Operators.CompareString(paymentKinds[payment], "", TextCompare: false) > 0)
								{
									totalCommand = "printRecTotal|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "|";
									if (Operators.CompareString(paymentKinds[payment], "CON", TextCompare: false) == 0)
									{
										totalCommand = totalCommand + "Contanti|" + Conversions.ToString(paymentAmounts[payment]) + "|0|0|1";
									}
									else if (Operators.CompareString(paymentKinds[payment], "CCR", TextCompare: false) == 0)
									{
										totalCommand = totalCommand + "Carta di credito|" + Conversions.ToString(paymentAmounts[payment]) + "|2|1|1";
									}
									else if (Operators.CompareString(paymentKinds[payment], "ASS", TextCompare: false) == 0)
									{
										totalCommand = totalCommand + "Assegno|" + Conversions.ToString(paymentAmounts[payment]) + "|1|0|1";
									}
									else if (Operators.CompareString(paymentKinds[payment], "CRE", TextCompare: false) == 0)
									{
										totalCommand = totalCommand + "Non pagato|" + Conversions.ToString(paymentAmounts[payment]) + "|2|0|1";
									}
									TextBox1.Text = TextBox1.Text + totalCommand + "\r\n";
									FileSystem.Print(nf, totalCommand + "\r\n");
									FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + totalCommand + "\r\n");
								}
								payment = checked(payment + 1);
							}
							while (payment <= 3);
						}
						break;
					}
					lineIndex = checked(lineIndex + 1);
				}
				// The receipt is closed after all lines. When SHFPDUP is exactly "S", a
				// duplicate-receipt command is added to the same file.
				FileSystem.Print(nf, "closeFiscalReceipt|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "\r\n");
				FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + "closeFiscalReceipt|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "\r\n");
				if (Operators.CompareString(Interaction.Environ("SHFPDUP"), "S", TextCompare: false) == 0)
				{
					TextBox1.Text = TextBox1.Text + "Stampa copia scontrino\r\n";
					FileSystem.Print(nflog, "Stampa copia scontrino\r\n");
					FileSystem.Print(nf, "printerCommand\r\n");
					FileSystem.Print(nf, "printDuplicateReceipt|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "\r\n");
					FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + " printerCommand\r\n");
					FileSystem.Print(nflog, Conversions.ToString(DateAndTime.Now) + " printDuplicateReceipt|" + Conversions.ToString(Conversion.Val(ComboBox1.Text)) + "\r\n");
				}
				FileSystem.FileClose(nf);
				// The source is deleted only after the command file has been closed, and before
				// the .on trigger is written. If a step throws, the source file stays in place to
				// be found again on a later tick.
				FileSystem.Kill(receiptFile);
				nf = FileSystem.FreeFile();
				FileSystem.FileOpen(nf, Interaction.Environ("SHFPPATH") + "\\ScoFiscalReceipt.on", OpenMode.Output, OpenAccess.Default, OpenShare.Default, -1);
				FileSystem.Print(nf, "DRIVER_TOKEN_PLACEHOLDER\r\n");
				FileSystem.FileClose(nf);
				// Dir is started again with the station pattern rather than continued, because the
				// list changed when the processed file was deleted.
				receiptFile = FileSystem.Dir("SCONTR" + Strings.Mid(receiptFile, 7, 1) + "*.txt");
			}
			// Puts the polling interval back to 3000 ms after the queue has been drained.
			Timer1.Interval = 3000;
		}

		/// <summary>
		/// Only minimizes the window. The timer keeps polling while the form is hidden.
		/// </summary>
		private void Button4_Click(object sender, EventArgs e)
		{
			WindowState = FormWindowState.Minimized;
		}

		/// <summary>
		/// Disposes the designer container (which owns Timer1) before the base form.
		/// </summary>
		[DebuggerNonUserCode]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && components != null)
				{
					components.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Designer layout: builds and places the controls, starts Timer1 enabled at 3000 ms, and
		/// hides the control box. Because the controls are assigned through the event-wired
		/// properties, their handlers are attached here as a side effect.
		/// </summary>
		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(EpsonManagerDT));
			DateTimePicker2 = new System.Windows.Forms.DateTimePicker();
			Label5 = new System.Windows.Forms.Label();
			Button6 = new System.Windows.Forms.Button();
			Label4 = new System.Windows.Forms.Label();
			ComboBox1 = new System.Windows.Forms.ComboBox();
			Button4 = new System.Windows.Forms.Button();
			Button3 = new System.Windows.Forms.Button();
			TextBox1 = new System.Windows.Forms.TextBox();
			Button2 = new System.Windows.Forms.Button();
			Button1 = new System.Windows.Forms.Button();
			Timer1 = new System.Windows.Forms.Timer(components);
			Button8 = new System.Windows.Forms.Button();
			DateTimePicker1 = new System.Windows.Forms.DateTimePicker();
			TextBox3 = new System.Windows.Forms.TextBox();
			TextBox2 = new System.Windows.Forms.TextBox();
			Label3 = new System.Windows.Forms.Label();
			Label2 = new System.Windows.Forms.Label();
			SuspendLayout();
			DateTimePicker2.CalendarFont = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			DateTimePicker2.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			DateTimePicker2.Format = DateTimePickerFormat.Short;
			DateTimePicker2.Location = new Point(616, 39);
			DateTimePicker2.Name = "DateTimePicker2";
			DateTimePicker2.Size = new Size(120, 26);
			DateTimePicker2.TabIndex = 27;
			DateTimePicker2.Value = new DateTime(2019, 5, 1, 0, 0, 0, 0);
			Label5.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			Label5.ForeColor = Color.White;
			Label5.Location = new Point(612, 13);
			Label5.Name = "Label5";
			Label5.Size = new Size(140, 23);
			Label5.TabIndex = 26;
			Label5.Text = "Data riferimento";
			Button6.Font = new Font("AR JULIAN", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			Button6.Location = new Point(773, 13);
			Button6.Name = "Button6";
			Button6.Size = new Size(136, 90);
			Button6.TabIndex = 25;
			Button6.Text = "Esporta memoria giornaliera (DGFE)";
			Button6.UseVisualStyleBackColor = true;
			Label4.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			Label4.ForeColor = Color.White;
			Label4.Location = new Point(769, 285);
			Label4.Name = "Label4";
			Label4.Size = new Size(85, 23);
			Label4.TabIndex = 24;
			Label4.Text = "Nr. stamp.";
			ComboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
			ComboBox1.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			ComboBox1.FormattingEnabled = true;
			ComboBox1.Location = new Point(860, 280);
			ComboBox1.Name = "ComboBox1";
			ComboBox1.Size = new Size(49, 28);
			ComboBox1.TabIndex = 23;
			Button4.Font = new Font("AR JULIAN", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			Button4.Location = new Point(773, 320);
			Button4.Name = "Button4";
			Button4.Size = new Size(136, 65);
			Button4.TabIndex = 22;
			Button4.Text = "Nascondi";
			Button4.UseVisualStyleBackColor = true;
			Button3.Font = new Font("AR JULIAN", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			Button3.Location = new Point(313, 13);
			Button3.Name = "Button3";
			Button3.Size = new Size(272, 65);
			Button3.TabIndex = 21;
			Button3.Text = "Chiusura (Z Report)";
			Button3.UseVisualStyleBackColor = true;
			TextBox1.AcceptsReturn = true;
			TextBox1.Font = new Font("Palatino Linotype", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			TextBox1.Location = new Point(23, 84);
			TextBox1.Multiline = true;
			TextBox1.Name = "TextBox1";
			TextBox1.ScrollBars = ScrollBars.Vertical;
			TextBox1.Size = new Size(562, 301);
			TextBox1.TabIndex = 20;
			Button2.Font = new Font("AR JULIAN", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			Button2.Location = new Point(23, 13);
			Button2.Name = "Button2";
			Button2.Size = new Size(272, 65);
			Button2.TabIndex = 19;
			Button2.Text = "Lettura giornaliera (X Report)";
			Button2.UseVisualStyleBackColor = true;
			Button1.Font = new Font("AR JULIAN", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			Button1.Location = new Point(616, 320);
			Button1.Name = "Button1";
			Button1.Size = new Size(120, 65);
			Button1.TabIndex = 18;
			Button1.Text = "Test display";
			Button1.UseVisualStyleBackColor = true;
			Timer1.Enabled = true;
			Timer1.Interval = 3000;
			Button8.Font = new Font("AR JULIAN", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			Button8.Location = new Point(773, 126);
			Button8.Name = "Button8";
			Button8.Size = new Size(136, 107);
			Button8.TabIndex = 33;
			Button8.Text = "Duplicato scontrino";
			Button8.UseVisualStyleBackColor = true;
			DateTimePicker1.CalendarFont = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			DateTimePicker1.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			DateTimePicker1.Format = DateTimePickerFormat.Short;
			DateTimePicker1.Location = new Point(616, 207);
			DateTimePicker1.Name = "DateTimePicker1";
			DateTimePicker1.Size = new Size(120, 26);
			DateTimePicker1.TabIndex = 32;
			DateTimePicker1.Value = new DateTime(2019, 5, 1, 0, 0, 0, 0);
			TextBox3.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			TextBox3.Location = new Point(682, 152);
			TextBox3.MaxLength = 4;
			TextBox3.Name = "TextBox3";
			TextBox3.Size = new Size(85, 26);
			TextBox3.TabIndex = 31;
			TextBox3.Text = "0000";
			TextBox3.TextAlign = HorizontalAlignment.Center;
			TextBox2.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			TextBox2.Location = new Point(591, 152);
			TextBox2.MaxLength = 4;
			TextBox2.Name = "TextBox2";
			TextBox2.Size = new Size(85, 26);
			TextBox2.TabIndex = 30;
			TextBox2.Text = "0000";
			TextBox2.TextAlign = HorizontalAlignment.Center;
			Label3.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			Label3.ForeColor = Color.White;
			Label3.Location = new Point(612, 181);
			Label3.Name = "Label3";
			Label3.Size = new Size(140, 23);
			Label3.TabIndex = 29;
			Label3.Text = "Data documento";
			Label2.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			Label2.ForeColor = Color.White;
			Label2.Location = new Point(612, 126);
			Label2.Name = "Label2";
			Label2.Size = new Size(119, 23);
			Label2.TabIndex = 28;
			Label2.Text = "Nr. documento";
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.FromArgb(64, 64, 64);
			ClientSize = new Size(933, 398);
			ControlBox = false;
			Controls.Add(Button8);
			Controls.Add(DateTimePicker1);
			Controls.Add(TextBox3);
			Controls.Add(TextBox2);
			Controls.Add(Label3);
			Controls.Add(Label2);
			Controls.Add(DateTimePicker2);
			Controls.Add(Label5);
			Controls.Add(Button6);
			Controls.Add(Label4);
			Controls.Add(ComboBox1);
			Controls.Add(Button4);
			Controls.Add(Button3);
			Controls.Add(TextBox1);
			Controls.Add(Button2);
			Controls.Add(Button1);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
			Name = "EpsonManagerDT";
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Epson Manager ";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
