/*
 * Keeps the form's state flags and the enable and disable rules between its controls, where
 * choices in work mode, cloud platform, polling and subscription controls switch their dependent
 * inputs on or off. The constructor creates the controls before grouping Socket 1's inputs into
 * Socket_1_Table and filling the port list. Get_intot_AT uses the inherited serial helpers: it
 * writes "+++", then waits on the reply text the receive handler collects, blocking its thread for
 * up to 3 s.
 */
using System;
using System.Windows.Forms;

namespace TALVEBEX
{
	/// <summary>NB161：窗体状态字段、构造函数与控件联动</summary>
	public partial class NB161
	{
		public delegate void delegate_WorkMode_Linkage(Control[] table);

		private bool closing = false;
		private bool listening = false;
		private bool comport_opend = false;
		private bool isThreadAlive = false;
		private bool panel_comport_visible = false;
		private System.Threading.Thread threadGetParam;
		/// <summary>Socket 1（透传模式）的参数控件，随工作模式使能</summary>
		private Control[] Socket_1_Table;

		public NB161()
		{
			InitializeComponent();
			// This must follow InitializeComponent, because before it the control fields are null
			// and the table would hold nulls that make the linkage loop throw.
			Socket_1_Table = new Control[] { dtulinkmode1, targetip1, targetport1, registmode1, registcontent1, registformat1, registdata1, hearttime1, heartformat1, heart1 };
			RefreshPortList(comboBox_comport);
		}

		/// <summary>发送 +++ 进入配置状态</summary>
		private bool Get_intot_AT()
		{
			// Passing false sends "+++" without a trailing CR LF; the write also clears
			// strComRecv, so an OK left over from an earlier reply cannot end the wait.
			SerialPortWrite("+++", false);
			// Checks every 100 ms, at most 30 times, and gives up early if the port is closed.
			if (AtCmdIsOK("OK", 3000))
			{
				Printf("\r\n已经进入AT模式\r\n");
				return true;
			}
			Printf("\r\n 未能进入配置模式 \r\n");
			return false;
		}

		private void SerialSelecteEnabledChange(bool State)
		{
			comboBox_comport.Enabled = State;
			comboBox_combaud.Enabled = State;
			comboBox_comdata.Enabled = State;
			comboBox_comparity.Enabled = State;
			comboBox_comstop.Enabled = State;
		}

		private void ChangeCloudSelectedIndexChangeEventEnabled(bool State)
		{
			// Removing the handler first means repeated calls with true still leave exactly one
			// subscription, and false leaves none, since removing a handler that is not attached
			// does nothing. While it is off, setting SelectedIndex in code leaves the account and
			// password fields as they are.
			Dtucloud1.SelectedIndexChanged -= Dtucloud1_SelectedIndexChanged;
			if (State) Dtucloud1.SelectedIndexChanged += Dtucloud1_SelectedIndexChanged;
		}

		private void ChangeWorkModeIndexChangeEnvetEnabled(bool State)
		{
			workmode1.SelectedIndexChanged -= workmode1_SelectedIndexChanged;
			if (State) workmode1.SelectedIndexChanged += workmode1_SelectedIndexChanged;
		}

		/// <summary>云平台为“不使用”时账户、密码不可填</summary>
		private void Dtucloud1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Any index other than 0 enables both fields, including -1 when nothing is selected.
			DtuCloudaccount1.Enabled = Dtucloud1.SelectedIndex != 0;
			DtuCloudPassword1.Enabled = Dtucloud1.SelectedIndex != 0;
		}

		private void workmode1_SelectedIndexChanged(object sender, EventArgs e)
		{
			AsynChronous_Socket_LinkageFunction(Socket_1_Table);
		}

		/// <summary>工作模式为透传（0）时 Socket 参数可填</summary>
		private void AsynChronous_Socket_LinkageFunction(Control[] table)
		{
			foreach (Control c in table)
			{
				// Only index 0 enables; any other mode, or no selection (-1), disables every
				// control in the table.
				c.Enabled = workmode1.SelectedIndex == 0;
			}
		}

		/// <summary>轮询使能联动：轮询时间与各字串，字串另随其使能勾选</summary>
		private void pollEnabledLinkage()
		{
			bool en = comboBox1.SelectedIndex == 1;
			PollingTime.Enabled = en;
			CheckBox[] crcEn = { CrcEn1, CrcEn2, CrcEn3, CrcEn4, CrcEn5, CrcEn6, CrcEn7, CrcEn8, CrcEn9, CrcEn10 };
			TextBox[] str = { str1, str2, str3, str4, str5, str6, str7, str8, str9, str10 };
			for (int i = 0; i < 10; i++)
			{
				crcEn[i].Enabled = en;
				// A string is editable only if polling is on and its own box is checked; with
				// comboBox1 at index 1 and CrcEn3 unchecked, str3 stays disabled.
				str[i].Enabled = en && crcEn[i].Checked;
			}
		}

		private void comboBox1_SelectedIndexChanged(object sender, EventArgs e) { pollEnabledLinkage(); }

		/// <summary>
		/// These handlers look only at their own checkbox; comboBox1's state is applied only when
		/// pollEnabledLinkage runs.
		/// </summary>
		private void CrcEn1_CheckedChanged(object sender, EventArgs e) { str1.Enabled = CrcEn1.Checked; }
		private void CrcEn2_CheckedChanged(object sender, EventArgs e) { str2.Enabled = CrcEn2.Checked; }
		private void CrcEn3_CheckedChanged(object sender, EventArgs e) { str3.Enabled = CrcEn3.Checked; }
		private void CrcEn4_CheckedChanged(object sender, EventArgs e) { str4.Enabled = CrcEn4.Checked; }
		private void CrcEn5_CheckedChanged(object sender, EventArgs e) { str5.Enabled = CrcEn5.Checked; }
		private void CrcEn6_CheckedChanged(object sender, EventArgs e) { str6.Enabled = CrcEn6.Checked; }
		private void CrcEn7_CheckedChanged(object sender, EventArgs e) { str7.Enabled = CrcEn7.Checked; }
		private void CrcEn8_CheckedChanged(object sender, EventArgs e) { str8.Enabled = CrcEn8.Checked; }
		private void CrcEn9_CheckedChanged(object sender, EventArgs e) { str9.Enabled = CrcEn9.Checked; }
		private void CrcEn10_CheckedChanged(object sender, EventArgs e) { str10.Enabled = CrcEn10.Checked; }

		/// <summary>订阅主题 N 勾选时其主题与 QoS 可填</summary>
		private void checkBox1_CheckedChanged(object sender, EventArgs e) { Subtxt1.Enabled = SubQos1.Enabled = checkBox1.Checked; }
		/// <summary>
		/// The chained assignment gives the topic text and its QoS box the same Checked value.
		/// </summary>
		private void checkBox2_CheckedChanged(object sender, EventArgs e) { Subtxt2.Enabled = SubQos2.Enabled = checkBox2.Checked; }
		private void checkBox3_CheckedChanged(object sender, EventArgs e) { Subtxt3.Enabled = SubQos3.Enabled = checkBox3.Checked; }
		private void checkBox4_CheckedChanged(object sender, EventArgs e) { Subtxt4.Enabled = SubQos4.Enabled = checkBox4.Checked; }
	}
}
