/*
 * Reads a device's full configuration over a serial port with AT query commands and loads each
 * parsed value into the form's controls; it also opens and closes the port and sends a restart
 * command. A button click starts a worker thread that sends three queries in a fixed order: DTU
 * settings, then MQTT settings, then polling settings. Each reply is matched against one regular
 * expression per setting. Every read section appends its message to the shared strError text,
 * which is printed once at the end. The shared isThreadAlive flag keeps a read, a panel toggle and
 * a restart from overlapping.
 */
using System;
using MyConvertSpace;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Windows;
using System.Diagnostics;

namespace TALVEBEX
{
	public partial class NB161 : NormalFromClass
	{
		/// <summary>
		/// Runs on the thread started by Read_All_Click. Each query is sent with one retry through
		/// Get_intot_AT, and the reply is read back from strComRecv. Messages for each section go
		/// into strError. A query that fails twice returns early, but the finally block still
		/// restores the event handlers, the flag and the button.
		/// </summary>
		private void startGetParam()
		{
			try 
			{
				// Stays -1 unless a +DTUMODE line is parsed, and is only applied to workmode1 at
				// the very end, after every other field is loaded.
				int returnIndexWorkModle = -1;
				string[] strModbusTable=new string[10];
				// Cleared so the finally block can tell success (still empty) from a read that
				// collected messages.
				strError = "";
				// Handlers are detached so loading device values into these controls does not run
				// the same code as a user edit; the finally block attaches them again.
				this.checkBox1.CheckedChanged -= new System.EventHandler(this.checkBox1_CheckedChanged);
				this.checkBox2.CheckedChanged -= new System.EventHandler(this.checkBox2_CheckedChanged);
				this.checkBox3.CheckedChanged -= new System.EventHandler(this.checkBox3_CheckedChanged);
				this.checkBox4.CheckedChanged -= new System.EventHandler(this.checkBox4_CheckedChanged);
				this.comboBox1.SelectedIndexChanged -= new System.EventHandler(this.comboBox1_SelectedIndexChanged);
				this.CrcEn1.CheckedChanged -= new System.EventHandler(this.CrcEn1_CheckedChanged);
				this.CrcEn2.CheckedChanged -= new System.EventHandler(this.CrcEn2_CheckedChanged);
				this.CrcEn3.CheckedChanged -= new System.EventHandler(this.CrcEn3_CheckedChanged);
				this.CrcEn4.CheckedChanged -= new System.EventHandler(this.CrcEn4_CheckedChanged);
				this.CrcEn5.CheckedChanged -= new System.EventHandler(this.CrcEn5_CheckedChanged);
				this.CrcEn6.CheckedChanged -= new System.EventHandler(this.CrcEn6_CheckedChanged);
				this.CrcEn7.CheckedChanged -= new System.EventHandler(this.CrcEn7_CheckedChanged);
				this.CrcEn8.CheckedChanged -= new System.EventHandler(this.CrcEn8_CheckedChanged);
				this.CrcEn9.CheckedChanged -= new System.EventHandler(this.CrcEn9_CheckedChanged);
				this.CrcEn10.CheckedChanged -= new System.EventHandler(this.CrcEn10_CheckedChanged);
				Printf("\r\n【获取当前参数】\r\n");
				// When the first attempt does not return OK, Get_intot_AT is tried and the query
				// is sent once more; if either step fails, the read stops with a message.
				SerialPortWrite("AT+DTUALL?", true);
				if(!AtCmdIsOK("OK", 3000))
				{
					if(!Get_intot_AT())
					{
						this.strError += "\r\n【未进入配置状态】\r\n";
						return;
					}
					else
					{
						SerialPortWrite("AT+DTUALL?", true);
						if(!AtCmdIsOK("OK", 3000))
						{
							this.strError += "\r\n【AT+DTUALL 读取错误】\r\n";
							return;
						}
					}
				}
				// Spaces are stripped before any matching so that replies written as "+UARTCFG:
				// 9600" still fit the patterns; spaces inside quoted values are removed as well.
				strComRecv = strComRecv.Replace(" ", "");
				/*切换云账户触发索引改变事件暴库*/
				ChangeCloudSelectedIndexChangeEventEnabled(false);
				/*切换工作模式串码表ComboBoxIndexChange*/
				ChangeWorkModeIndexChangeEnvetEnabled(false);
				// For a reply such as +UARTCFG:9600,3,0,1, group 1 ("9600") becomes the baud text
				// and the next three digits go to their combo boxes as indexes, each with its own
				// extra argument.
				Regex regexCom = new Regex("\\+UARTCFG:(\\d+),(\\d),(\\d),(\\d)");
				Match mCom = regexCom.Match(strComRecv.Replace(" ", ""));
				if(mCom.Groups.Count ==5)
				{
					LoadComboBoxText(comboBox_baud,mCom.Groups[1].Value);
					LoadComboBoxSelectedIndex(comboBox_data_len,Convert.ToInt32(mCom.Groups[2].Value),1);
					LoadComboBoxSelectedIndex(comboBox_parity,Convert.ToInt32(mCom.Groups[3].Value),2);
					LoadComboBoxSelectedIndex(comboBox_stop_bit,Convert.ToInt32(mCom.Groups[4].Value),1);
				}
				else
				{
					this.strError += "\r\n【 串口信息 读取错误】";
				}
				Regex regexwordmode = new Regex("\\+DTUMODE:(\\d)");
				Match mworkmode = regexwordmode.Match(strComRecv.Replace(" ", ""));
				if(mworkmode.Groups.Count ==2)
				{
					returnIndexWorkModle = Convert.ToInt32(mworkmode.Groups[1].Value);
				}
				else
				{
					this.strError += "\r\n【 工作模式 读取错误】";
				}
				// From +DTUCLOUD:1,"acc","pwd" the digit selects Dtucloud1 and the two quoted
				// strings fill the account and password boxes.
				Regex regexCloudData = new Regex("\\+DTUCLOUD:(\\d),\\\"(.*)\\\",\\\"(.*)\\\"");
				Match mCloudData = regexCloudData.Match(strComRecv.Replace(" ", ""));
				if(mCloudData.Groups.Count ==4)
				{
					LoadComboBoxSelectedIndex(Dtucloud1,Convert.ToInt32(mCloudData.Groups[1].Value),2);
					LoadTextBoxText(DtuCloudaccount1,mCloudData.Groups[2].Value);
					LoadTextBoxText(DtuCloudPassword1,mCloudData.Groups[3].Value);
				}
				else
				{
					this.strError += "\r\n【 云参数 读取错误】";
				}
				Regex regexTearget = new Regex("\\+DSCADDR:(\\d),\\\"(.*)\\\",\\\"(.*)\\\",(\\d+)");
				Match mTearget = regexTearget.Match(strComRecv.Replace(" ", ""));
				if(mTearget.Groups.Count ==5)
				{
					LoadComboBoxSelectedIndex(dtulinkmode1,mTearget.Groups[2].Value=="UDP"?1:0,1);
					LoadTextBoxText(targetip1,mTearget.Groups[3].Value);
					LoadTextBoxText(targetport1,mTearget.Groups[4].Value);
				}
				else
				{
					this.strError += "\r\n【 目标服务器参数 读取错误】";
				}
				// Three single digits and one quoted string: register mode, content index, format
				// flag and register data.
				Regex regexregist = new Regex("\\+DTUID:(\\d),(\\d),(\\d),\\\"(.*)\\\"");
				Match mregist = regexregist.Match(strComRecv.Replace(" ", ""));
				if(mregist.Groups.Count ==5)
				{
					LoadComboBoxSelectedIndex(registmode1,Convert.ToInt32(mregist.Groups[1].Value),3);
					LoadComboBoxSelectedIndex(registcontent1,Convert.ToInt32(mregist.Groups[2].Value));
					LoadCheckBoxChecked(registformat1,mregist.Groups[3].Value.StringToBool());
					LoadTextBoxText(registdata1,mregist.Groups[4].Value);
				}
				else
				{
					this.strError += "\r\n【 注册包 读取错误】";
				}
				// From +KEEPALIVE:60,1,"ping" the interval "60" goes to hearttime1, the digit sets
				// heartformat1 through StringToBool, and "ping" fills heart1.
				Regex regexHeart = new Regex("\\+KEEPALIVE:(\\d+),(\\d),\\\"(.*)\\\"");
				Match mHeart = regexHeart.Match(strComRecv.Replace(" ", ""));
				if(mHeart.Groups.Count ==4)
				{
					LoadTextBoxText(hearttime1,mHeart.Groups[1].Value);
					LoadCheckBoxChecked(heartformat1,mHeart.Groups[2].Value.StringToBool());
					LoadTextBoxText(heart1,mHeart.Groups[3].Value);
				}
				else
				{
					this.strError += "\r\n【 心跳包 读取错误】";
				}

				// The single-number settings from here to AUTOATO each copy one captured digit run
				// straight into a text box or a combo box's text, with no conversion.
				Regex regexDscti = new Regex("\\+DSCTIME:(\\d+)");
				Match mDscti = regexDscti.Match(strComRecv.Replace(" ", ""));
				if(mDscti.Groups.Count == 2)
				{
					LoadTextBoxText(textBox_Dsctime,mDscti.Groups[1].Value);
				}
				else
				{
					this.strError += "\r\n【 超时重启 读取错误】";
				}

				Regex rexackTime = new Regex("\\+ACKTIME:(\\d+)");
				Match macktime = rexackTime.Match(strComRecv.Replace(" ", ""));
				if(macktime.Groups.Count ==2)
				{
					LoadTextBoxText(AckTime,macktime.Groups[1].Value);
				}
				else
				{
					this.strError += "\r\n【 下行无数据超时 读取错误】";
				}

				Regex rexporttime = new Regex("\\+PORTTIME:(\\d+)");
				Match mporttime = rexporttime.Match(strComRecv.Replace(" ", ""));
				if(mporttime.Groups.Count==2)
				{
					LoadTextBoxText(PortTime,mporttime.Groups[1].Value);
				}
				else
				{
					this.strError += "\r\n【 上行无数据超时 读取错误】";
				}

				Regex rexresttime = new Regex("\\+RESTTIME:(\\d+)");
				Match mresttime = rexresttime.Match(strComRecv.Replace(" ", ""));
				if(mresttime.Groups.Count==2)
				{
					LoadComboBoxText(RestarTime,mresttime.Groups[1].Value);
				}
				else
				{
					this.strError += "\r\n【 上行无数据超时 读取错误】";
				}

				Regex rexrelinke = new Regex("\\+RELINKTIME:(\\d+)");
				Match mrelinke = rexrelinke.Match(strComRecv.Replace(" ", ""));
				if(mrelinke.Groups.Count==2)
				{
					LoadTextBoxText(RelinkTime,mrelinke.Groups[1].Value);
				}
				else
				{
					this.strError += "\r\n【 重连间隔 读取错误】";
				}

				Regex rexagreement = new Regex("\\+AGREEMENTTIME:(\\d+)");
				Match magreement = rexagreement.Match(strComRecv.Replace(" ", ""));
				if(magreement.Groups.Count==2)
				{
					LoadTextBoxText(AgreementHeart,magreement.Groups[1].Value);
				}
				else
				{
					this.strError += "\r\n【 重连间隔 读取错误】";
				}

				Regex rlexatoselec = new Regex("\\+AUTOATO:(\\d+)");
				Match matoselec = rlexatoselec.Match(strComRecv.Replace(" ", ""));
				if(matoselec.Groups.Count==2)
				{
					LoadComboBoxText(AUTOATO,matoselec.Groups[1].Value);
				}
				else
				{
					this.strError += "\r\n【 自动退出配置状态 读取错误】";
				}

				// The captured digits go through StringToBool to set the TCPModbus1 check box.
				Regex rextcpmodbus = new Regex("\\+TCPMODBUS:(\\d+)");
				Match mtcpmodbus = rextcpmodbus.Match(strComRecv.Replace(" ", ""));
				if(mtcpmodbus.Groups.Count==2)
				{
					LoadCheckBoxChecked(TCPModbus1,mtcpmodbus.Groups[1].Value.StringToBool());
				}
				else
				{
					this.strError += "\r\n【 自动退出配置状态 读取错误】";
				}

				// Two single digits: the first drives ConnectReport and the second ATReadyReport.
				Regex restatus = new Regex("\\+AUTOSTATUS:(\\d),(\\d)");
				Match mstatus = restatus.Match(strComRecv.Replace(" ", ""));
				if(mstatus.Groups.Count ==3)
				{
					LoadComboBoxSelectedIndex(ConnectReport,Convert.ToInt32(mstatus.Groups[1].Value),1);
					LoadComboBoxSelectedIndex(ATReadyReport,Convert.ToInt32(mstatus.Groups[2].Value),1);
				}
				else
				{
					this.strError += "\r\n【 网络状态与开机状态 读取错误】";
				}
				
				// Only the quoted URL is used; the leading digit is ignored.
				Regex rehttpurl = new Regex("\\+HTTPURL:(\\d),\\\"(.*)\\\"");
				Match mhttpurl = rehttpurl.Match(strComRecv.Replace(" ", ""));
				if(mhttpurl.Groups.Count==3)
				{
					LoadTextBoxText(HTTPURL1,mhttpurl.Groups[2].Value);
				}
				else
				{
					this.strError += "\r\n【 URL参数 读取错误】";
				}

				// Only the second digit is used, as the HTTPMode1 index.
				Regex rehttpmode = new Regex("\\+HTTPEN:(\\d),(\\d)");
				Match mhttpmode = rehttpmode.Match(strComRecv.Replace(" ", ""));
				if(mhttpmode.Groups.Count==3)
				{
					LoadComboBoxSelectedIndex(HTTPMode1,Convert.ToInt32(mhttpmode.Groups[2].Value),1);
				}
				else
				{
					this.strError += "\r\n【 网络状态与开机状态 读取错误】";
				}

				
				// Matched on the already stripped reply. Because "." never crosses "\n", the
				// greedy group stops at the line end and gives back the "\r", so
				// "+Revision:ABC123\r\n" yields "ABC123".
				Regex revers = new Regex("\\+Revision:(.*)\\r\\n");
				Match mver = revers.Match(strComRecv);
				if(mver.Groups.Count ==2)
				{
					LoadComboBoxText(Version,mver.Groups[1].Value);
				}
				else
				{
					this.strError += "\r\n【 设备版本 读取错误】";
				}

				// Second query, with the same retry pattern as the first; strComRecv now holds the
				// MQTT reply instead of the DTU one.
				SerialPortWrite("AT+MQTTALL?", true);
				if(!AtCmdIsOK("OK", 3000))
				{
					if(!Get_intot_AT())
					{
						this.strError += "\r\n【AT+MQTTALL 未进入配置状态】\r\n";
						return;
					}
					else
					{
						SerialPortWrite("AT+MQTTALL?", true);
						if(!AtCmdIsOK("OK", 3000))
						{
							this.strError += "\r\n【AT+MQTTALL 读取错误】\r\n";
							return;
						}
					}
				}
				// Local space-stripped copy that the MQTT and polling sections match against.
				string strRecv = strComRecv.Replace(" ", "");

				// From +IPPORT:"host",1883 the quoted host and the port fill MqttIP1 and
				// MqttPort1.
				Regex remqttip = new Regex("\\+IPPORT:\\\"(.*)\\\",(\\d+)");
				Match mmqttip = remqttip.Match(strRecv);
				if(mmqttip.Groups.Count ==3)
				{
					LoadTextBoxText(MqttIP1,mmqttip.Groups[1].Value);
					LoadTextBoxText(MqttPort1,mmqttip.Groups[2].Value);
				}
				else
				{
					this.strError += "\r\n【 MQTT服务器参数 读取错误】";
				}
				// The trailing ",1" picks the subscription line whose last field is 1. From
				// +AUTOSUB:1,"a/b",0,1 the first digit both checks checkBox1 and enables its topic
				// and QoS boxes, "a/b" goes to Subtxt1 and "0" to SubQos1.
				Regex reAUTOSUB1 =new Regex("\\+AUTOSUB:(\\d),\\\"(.*)\\\",(\\d),1");
				Match auotSUB1 =reAUTOSUB1.Match(strRecv);
				if(auotSUB1.Groups.Count ==4)
				{
					LoadCheckBoxChecked(checkBox1,auotSUB1.Groups[1].Value.StringToBool());
					LoadTextBoxText(Subtxt1,auotSUB1.Groups[2].Value);
					LoadTextBoxText(SubQos1,auotSUB1.Groups[3].Value);
					LoadTextBoxEnabled(Subtxt1,auotSUB1.Groups[1].Value.StringToBool());
					LoadTextBoxEnabled(SubQos1,auotSUB1.Groups[1].Value.StringToBool());
				}
				else
				{
					this.strError += "\r\n【 订阅主题1 读取错误】";
				}

				// Same layout as subscription 1; only the trailing index 2 differs, so each slot
				// reads its own line.
				Regex reAUTOSUB2 =new Regex("\\+AUTOSUB:(\\d),\\\"(.*)\\\",(\\d),2");
				Match auotSUB2 =reAUTOSUB2.Match(strRecv);
				if(auotSUB2.Groups.Count ==4)
				{
					LoadCheckBoxChecked(checkBox2,auotSUB2.Groups[1].Value.StringToBool());
					LoadTextBoxText(Subtxt2,auotSUB2.Groups[2].Value);
					LoadTextBoxText(SubQos2,auotSUB2.Groups[3].Value);
					LoadTextBoxEnabled(Subtxt2,auotSUB2.Groups[1].Value.StringToBool());
					LoadTextBoxEnabled(SubQos2,auotSUB2.Groups[1].Value.StringToBool());
				}
				else
				{
					this.strError += "\r\n【 订阅主题2 读取错误】";
				}

				// Third subscription slot, matched by trailing index 3.
				Regex reAUTOSUB3 =new Regex("\\+AUTOSUB:(\\d),\\\"(.*)\\\",(\\d),3");
				Match auotSUB3 =reAUTOSUB3.Match(strRecv);
				if(auotSUB3.Groups.Count ==4)
				{
					LoadCheckBoxChecked(checkBox3,auotSUB3.Groups[1].Value.StringToBool());
					LoadTextBoxText(Subtxt3,auotSUB3.Groups[2].Value);
					LoadTextBoxText(SubQos3,auotSUB3.Groups[3].Value);
					LoadTextBoxEnabled(Subtxt3,auotSUB3.Groups[1].Value.StringToBool());
					LoadTextBoxEnabled(SubQos3,auotSUB3.Groups[1].Value.StringToBool());
				}
				else
				{
					this.strError += "\r\n【 订阅主题3 读取错误】";
				}

				// Fourth subscription slot, matched by trailing index 4.
				Regex reAUTOSUB4 =new Regex("\\+AUTOSUB:(\\d),\\\"(.*)\\\",(\\d),4");
				Match auotSUB4 =reAUTOSUB4.Match(strRecv);
				if(auotSUB4.Groups.Count ==4)
				{
					LoadCheckBoxChecked(checkBox4,auotSUB4.Groups[1].Value.StringToBool());
					LoadTextBoxText(Subtxt4,auotSUB4.Groups[2].Value);
					LoadTextBoxText(SubQos4,auotSUB4.Groups[3].Value);
					LoadTextBoxEnabled(Subtxt4,auotSUB4.Groups[1].Value.StringToBool());
					LoadTextBoxEnabled(SubQos4,auotSUB4.Groups[1].Value.StringToBool());
				}
				else
				{
					this.strError += "\r\n【 订阅主题4 读取错误】";
				}

				// No index suffix, so the first +AUTOPUB line in the reply is used: enable flag,
				// topic and QoS.
				Regex reAUTOPUB =new Regex("\\+AUTOPUB:(\\d),\\\"(.*)\\\",(\\d)");
				Match autoPUB =reAUTOPUB.Match(strRecv);
				if(autoPUB.Groups.Count ==4)
				{
					LoadCheckBoxChecked(Keepdialog1,autoPUB.Groups[1].Value.StringToBool());
					LoadTextBoxText(pub1,autoPUB.Groups[2].Value);
					LoadTextBoxText(pubqos1,autoPUB.Groups[3].Value);
				}
				else
				{
					this.strError += "\r\n【 推送主题1 读取错误】";
				}


				Regex reClientID =new Regex("\\+CLIENTID:\\\"(.*)\\\"");
				Match clientID =reClientID.Match(strRecv);
				if(clientID.Groups.Count ==2)
				{
					LoadTextBoxText(ClientID1,clientID.Groups[1].Value);
				}
				else
				{
					this.strError += "\r\n【 Client ID 读取错误】";
				}

				// Two quoted strings in order: user name, then password.
				Regex reUSERPWD =new Regex("\\+USERPWD:\\\"(.*)\\\",\\\"(.*)\\\"");
				Match USERPWD =reUSERPWD.Match(strRecv);
				if(USERPWD.Groups.Count ==3)
				{
					LoadTextBoxText(mqttuserid1,USERPWD.Groups[1].Value);
					LoadTextBoxText(mqttpassword1,USERPWD.Groups[2].Value);
				}
				else
				{
					this.strError += "\r\n【 用户名和密码 读取错误】";
				}

				// From +WILL:"t","m",1,0 the topic and message fill their boxes, "1" becomes the
				// QoS text and the last digit sets KeepwillEn1.
				Regex reWILL =new Regex("\\+WILL:\\\"(.*)\\\",\\\"(.*)\\\",(\\d),(\\d)");
				Match WILL =reWILL.Match(strRecv);
				if(WILL.Groups.Count ==5)
				{
					LoadTextBoxText(willtopic1,WILL.Groups[1].Value);
					LoadTextBoxText(willmessage1,WILL.Groups[2].Value);
					LoadTextBoxText(willqos1,WILL.Groups[3].Value);
					LoadCheckBoxChecked(KeepwillEn1,WILL.Groups[4].Value.StringToBool());
				}
				else
				{
					this.strError += "\r\n【 遗嘱 读取错误】";
				}

				Regex reHearttime =new Regex("\\+MQTTKEEP:(\\d+)");
				Match Hearttime =reHearttime.Match(strRecv);
				if(Hearttime.Groups.Count == 2)
				{
					LoadTextBoxText(Mqttheart1,Hearttime.Groups[1].Value);
				}
				else
				{
					this.strError += "\r\n【 MQTT协议心跳 读取错误】";
				}

				// The captured number is passed directly as the BlockInfoChoose index, with no
				// extra argument.
				Regex reBlockInfo =new Regex("\\+BLOCKINFO:(\\d+)");
				Match BlockInfo =reBlockInfo.Match(strRecv);
				if(BlockInfo.Groups.Count ==2)
				{
					LoadComboBoxSelectedIndex(BlockInfoChoose,Convert.ToInt32(BlockInfo.Groups[1].Value));
				}
				else
				{
					this.strError += "\r\n【 屏蔽非订阅主题 读取错误】";
				}
				
				Regex reClean =new Regex("\\+CLEANSSION:(\\d+)");
				Match ClearDialog =reClean.Match(strRecv);
				if(ClearDialog.Groups.Count ==2)
				{
					LoadCheckBoxChecked(cleardialog1,ClearDialog.Groups[1].Value.StringToBool());
				}
				else
				{
					this.strError += "\r\n【 清除回话标志 读取错误】";
				}

				// Third query for the polling table, with the same retry pattern; strRecv is
				// refreshed from the new reply below.
				SerialPortWrite("AT+POLLALL?", true);
				if(!AtCmdIsOK("OK", 3000))
				{
					if(!Get_intot_AT())
					{
						this.strError += "\r\n【AT+POLLALL 未进入配置状态】\r\n";
						return;
					}
					else
					{
						SerialPortWrite("AT+POLLALL?", true);
						if(!AtCmdIsOK("OK", 3000))
						{
							this.strError += "\r\n【AT+POLLALL 读取错误】\r\n";
							return;
						}
					}
				}
				strRecv = strComRecv.Replace(" ", "");

				// From +POLL:1,30 the digit selects comboBox1 and "30" fills PollingTime.
				Regex reAUTOPOLL =new Regex("\\+POLL:(\\d),(\\d+)");
				Match AUTOPOLL =reAUTOPOLL.Match(strRecv);
				if(AUTOPOLL.Groups.Count ==3)
				{
					LoadComboBoxSelectedIndex(comboBox1,Convert.ToInt32(AUTOPOLL.Groups[1].Value),1);
					LoadTextBoxText(PollingTime,AUTOPOLL.Groups[2].Value);
				}
				else
				{
					this.strError += "\r\n【轮询使能与轮询时间 读取错误】";
				}

				// Each literal index is followed by a comma, so "POLLSTR:1," cannot match a
				// "+POLLSTR:10," line; the digit sets the CRC check box and the quoted string
				// fills the matching str box.
				Regex reStr1 =new Regex("\\+POLLSTR:1,(\\d),\\\"(.*)\\\"");
				Match str_1 =reStr1.Match(strRecv);
				if(str_1.Groups.Count ==3)
				{
					LoadCheckBoxChecked(CrcEn1,str_1.Groups[1].Value.StringToBool());
					LoadTextBoxText(str1,str_1.Groups[2].Value);
				}
				else
				{
					this.strError += "\r\n【 轮询字串1 读取错误】";
				}

				// Polling string 2: CRC flag and quoted text, in the same layout as string 1.
				Regex reStr2 =new Regex("\\+POLLSTR:2,(\\d),\\\"(.*)\\\"");
				Match str_2 =reStr2.Match(strRecv);
				if(str_2.Groups.Count ==3)
				{
					LoadCheckBoxChecked(CrcEn2,str_2.Groups[1].Value.StringToBool());
					LoadTextBoxText(str2,str_2.Groups[2].Value);
				}
				else
				{
					this.strError += "\r\n【 轮询字串2 读取错误】";
				}

				// Polling string 3, in the same layout.
				Regex reStr3 =new Regex("\\+POLLSTR:3,(\\d),\\\"(.*)\\\"");
				Match str_3 =reStr3.Match(strRecv);
				if(str_3.Groups.Count ==3)
				{
					LoadCheckBoxChecked(CrcEn3,str_3.Groups[1].Value.StringToBool());
					LoadTextBoxText(str3,str_3.Groups[2].Value);
				}
				else
				{
					this.strError += "\r\n【 轮询字串3 读取错误】";
				}

				// Polling string 4, in the same layout.
				Regex reStr4 =new Regex("\\+POLLSTR:4,(\\d),\\\"(.*)\\\"");
				Match str_4 =reStr4.Match(strRecv);
				if(str_4.Groups.Count ==3)
				{
					LoadCheckBoxChecked(CrcEn4,str_4.Groups[1].Value.StringToBool());
					LoadTextBoxText(str4,str_4.Groups[2].Value);
				}
				else
				{
					this.strError += "\r\n【 轮询字串4 读取错误】";
				}

				// Polling string 5, in the same layout.
				Regex reStr5 =new Regex("\\+POLLSTR:5,(\\d),\\\"(.*)\\\"");
				Match str_5 =reStr5.Match(strRecv);
				if(str_5.Groups.Count ==3)
				{
					LoadCheckBoxChecked(CrcEn5,str_5.Groups[1].Value.StringToBool());
					LoadTextBoxText(str5,str_5.Groups[2].Value);
				}
				else
				{
					this.strError += "\r\n【 轮询字串5 读取错误】";
				}

				// Polling string 6, in the same layout.
				Regex reStr6 =new Regex("\\+POLLSTR:6,(\\d),\\\"(.*)\\\"");
				Match str_6 =reStr6.Match(strRecv);
				if(str_6.Groups.Count ==3)
				{
					LoadCheckBoxChecked(CrcEn6,str_6.Groups[1].Value.StringToBool());
					LoadTextBoxText(str6,str_6.Groups[2].Value);
				}
				else
				{
					this.strError += "\r\n【 轮询字串6 读取错误】";
				}

				// Polling string 7, in the same layout.
				Regex reStr7 =new Regex("\\+POLLSTR:7,(\\d),\\\"(.*)\\\"");
				Match str_7 =reStr7.Match(strRecv);
				if(str_7.Groups.Count ==3)
				{
					LoadCheckBoxChecked(CrcEn7,str_7.Groups[1].Value.StringToBool());
					LoadTextBoxText(str7,str_7.Groups[2].Value);
				}
				else
				{
					this.strError += "\r\n【 轮询字串7 读取错误】";
				}

				// Polling string 8, in the same layout.
				Regex reStr8 =new Regex("\\+POLLSTR:8,(\\d),\\\"(.*)\\\"");
				Match str_8 =reStr8.Match(strRecv);
				if(str_8.Groups.Count ==3)
				{
					LoadCheckBoxChecked(CrcEn8,str_8.Groups[1].Value.StringToBool());
					LoadTextBoxText(str8,str_8.Groups[2].Value);
				}
				else
				{
					this.strError += "\r\n【 轮询字串8 读取错误】";
				}

				// Polling string 9, in the same layout.
				Regex reStr9 =new Regex("\\+POLLSTR:9,(\\d),\\\"(.*)\\\"");
				Match str_9 =reStr9.Match(strRecv);
				if(str_9.Groups.Count ==3)
				{
					LoadCheckBoxChecked(CrcEn9,str_9.Groups[1].Value.StringToBool());
					LoadTextBoxText(str9,str_9.Groups[2].Value);
				}
				else
				{
					this.strError += "\r\n【 轮询字串9 读取错误】";
				}

				// Polling string 10; the literal "10," is needed here, and matching "1," would
				// never reach this line.
				Regex reStr10 =new Regex("\\+POLLSTR:10,(\\d),\\\"(.*)\\\"");
				Match str_10 =reStr10.Match(strRecv);
				if(str_10.Groups.Count ==3)
				{
					LoadCheckBoxChecked(CrcEn10,str_10.Groups[1].Value.StringToBool());
					LoadTextBoxText(str10,str_10.Groups[2].Value);
				}
				else
				{
					this.strError += "\r\n【 轮询字串10 读取错误】";
				}
				// This method runs off the UI thread, so pollEnabledLinkage is marshalled onto
				// comboBox1's thread, and EndInvoke blocks until it has finished. It runs after
				// every polling field is loaded.
				IAsyncResult ia = comboBox1.BeginInvoke(new SpecialDelegate(pollEnabledLinkage));
				comboBox1.EndInvoke(ia);
				

				// Work mode is applied last, while its index-change event is still disabled. If no
				// mode was parsed, -1 is passed.
				BlockingLoadComboBoxSelectedIndex(workmode1,returnIndexWorkModle);
				
				// Runs the socket linkage on the UI thread with Socket_1_Table and waits for it
				// before the finally block restores the handlers.
				IAsyncResult ia_1 = this.WorkModeToolTip.BeginInvoke(new delegate_WorkMode_Linkage(AsynChronous_Socket_LinkageFunction),new object[]{Socket_1_Table});
				WorkModeToolTip.EndInvoke(ia_1);
			} 
			catch (Exception exp) 
			{
				// The exception text joins the collected messages, so the finally block prints it
				// with them.
				strError += "操作异常："+exp.ToString();
			}
			finally
			{
				// Cleared first so Read_All_Click and Restart_Click can act again, even after an
				// early return or an exception.
				isThreadAlive = false;
				// Empty means every section parsed; otherwise all collected messages are printed
				// in one call and then cleared for the next read.
				if (strError == "")
				{
					Printf("\r\n【获取当前参数成功】\r\n");
				}
				else
				{
					Printf(this.strError+"\r\n");
					this.strError = "";
				}
				// Handlers are attached again in the finally block, so they come back on every
				// exit path.
				this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
				this.CrcEn1.CheckedChanged += new System.EventHandler(this.CrcEn1_CheckedChanged);
				this.CrcEn2.CheckedChanged += new System.EventHandler(this.CrcEn2_CheckedChanged);
				this.CrcEn3.CheckedChanged += new System.EventHandler(this.CrcEn3_CheckedChanged);
				this.CrcEn4.CheckedChanged += new System.EventHandler(this.CrcEn4_CheckedChanged);
				this.CrcEn5.CheckedChanged += new System.EventHandler(this.CrcEn5_CheckedChanged);
				this.CrcEn6.CheckedChanged += new System.EventHandler(this.CrcEn6_CheckedChanged);
				this.CrcEn7.CheckedChanged += new System.EventHandler(this.CrcEn7_CheckedChanged);
				this.CrcEn8.CheckedChanged += new System.EventHandler(this.CrcEn8_CheckedChanged);
				this.CrcEn9.CheckedChanged += new System.EventHandler(this.CrcEn9_CheckedChanged);
				this.CrcEn10.CheckedChanged += new System.EventHandler(this.CrcEn10_CheckedChanged);
				this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
				this.checkBox2.CheckedChanged += new System.EventHandler(this.checkBox2_CheckedChanged);
				this.checkBox3.CheckedChanged += new System.EventHandler(this.checkBox3_CheckedChanged);
				this.checkBox4.CheckedChanged += new System.EventHandler(this.checkBox4_CheckedChanged);
				/*数据读取完毕后暴露combBoxCloud's SelectedIndexChange event*/
				ChangeCloudSelectedIndexChangeEventEnabled(true);
				/*数据读取完毕后暴露切换工作模式索引改变事件*/
				ChangeWorkModeIndexChangeEnvetEnabled(true);
				// Re-enables the button that Read_All_Click disabled before starting the thread.
				LoadButtonEnabled(button1, true);
			}
		}
		/// <summary>
		/// Starts a full read on a new thread so the form stays responsive while it waits for
		/// replies.
		/// </summary>
		private void Read_All_Click(object sender, System.EventArgs e)
		{
			try
			{
				// A read, panel toggle or restart already in progress makes this click do nothing.
				if (isThreadAlive == true)
				{
					return;
				}
				if(this.serialPort1.IsOpen == false)
				{
					Printf("未打开串口\r\n");
					return;
				}
				// The flag is set here on the UI thread before the thread starts, and is cleared
				// only in startGetParam's finally block.
				isThreadAlive = true;
				LoadButtonEnabled(button1, false);
				threadGetParam = new System.Threading.Thread(new ThreadStart(startGetParam));
				threadGetParam.Start();
			}
			catch(Exception exp)
			{
				Printf("\r\n Read_All_Click" + exp.ToString()+ "\r\n");
				isThreadAlive= false;
				LoadButtonEnabled(button1, true);
			}
			
		}
		#region 关于开发者信息
		/// <summary>
		/// Opens a web page through the system's default handler; any failure is only printed.
		/// </summary>
		private void Taobao_Click(object sender, EventArgs e)
		{
			try
			{
				System.Diagnostics.Process.Start("https://vendor-shop.example");
			}
			catch(Exception exp)
			{
				Printf("\r\n TaoBao Click"+exp.Message.ToString());
			}
		}
		/// <summary>
		/// Shows a fixed support-contact message box.
		/// </summary>
		private void FAE_Click(object sender, EventArgs e)
		{
			try
			{
				MessageBox.Show("请添加微信号：demo_support \r\n关注微信公众号：物联网 \r\n提供一对一技术支持！","提示信息",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
			}
			catch(Exception exp)
			{
				Printf("\r\n FAE Click"+exp.Message.ToString());
			}
		}
		#endregion
		#region 串口
		/// <summary>
		/// Toggles the port settings panel, keeping panel_comport_visible in step with the panel's
		/// real Visible state.
		/// </summary>
		private void ChangePannel_comportVisible()
		{
			try
			{
				if(!panel_comport_visible)   
				{
					panel_comport.Visible = true;
					panel_comport_visible = true;
				}   
				else if(panel_comport_visible)
				{
					panel_comport.Visible = false;
					panel_comport_visible = false;
				}
			}
			catch(Exception exp)
			{
				Printf("\r\n ChangePannel_comportVisible"+exp.Message.ToString());
			}
		}
		/// <summary>
		/// Toggles the panel only when no read or restart holds isThreadAlive, and waits for the
		/// toggle to finish before clearing the flag.
		/// </summary>
		private void button_comselect_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (isThreadAlive)return;
				isThreadAlive = true;
				IAsyncResult ia = panel_comport.BeginInvoke(new SpecialDelegate(ChangePannel_comportVisible));
				panel_comport.EndInvoke(ia);
				isThreadAlive = false;
			}
			catch(Exception exp)
			{
				Printf("\r\n button_comselect_Click"+exp.Message.ToString());
				isThreadAlive = false;
			}

		}

		/// <summary>
		/// Acts as a toggle on comport_opend: when the port is marked closed it applies the chosen
		/// settings and opens it, otherwise it closes it. Each path also updates the button image
		/// and whether the settings controls can be edited.
		/// </summary>
		private void OpenPortHandle()
		{
			try
			{
				// Hides the settings panel when opening, so the settings can no longer be changed
				// while the port is in use.
				if(panel_comport_visible && !comport_opend)
				{
					panel_comport.Visible = false;
					panel_comport_visible = false;
				}
				if(!comport_opend)
				{
					if (serialPort1.IsOpen)
					{
                        // closing is raised first, then the UI keeps pumping messages through
                        // DoEvents until the shared listening flag drops. Only then is the port
                        // closed, so a port left open under a closed flag is reset before its
                        // settings change.
                        closing = true;
						while (listening) Application.DoEvents();
						serialPort1.Close();
                        closing = false;
                    }
					// A missing selection throws here; the catch then restores the closed state.
					serialPort1.PortName = comboBox_comport.SelectedItem.ToString();
					// The selected baud text is converted as is, so an item "115200" gives 115200.
					serialPort1.BaudRate = Convert.ToInt32(comboBox_combaud.SelectedItem);
					// Indexes 0, 1 and 2 map to None, Odd and Even; any other index keeps the
					// port's previous parity.
					if (comboBox_comparity.SelectedIndex == 0)
					{
						serialPort1.Parity = System.IO.Ports.Parity.None;
					}
					else if (comboBox_comparity.SelectedIndex == 1)
					{
						serialPort1.Parity = System.IO.Ports.Parity.Odd;
					}
					else if (comboBox_comparity.SelectedIndex == 2)
					{
						serialPort1.Parity = System.IO.Ports.Parity.Even;
					}
					serialPort1.DataBits = Convert.ToInt32(comboBox_comdata.SelectedItem);
					// Index 0 gives one stop bit and index 1 gives two; any other index keeps the
					// previous value.
					if (comboBox_comstop.SelectedIndex == 0)
					{
						serialPort1.StopBits = System.IO.Ports.StopBits.One;
					}
					else if (comboBox_comstop.SelectedIndex == 1)
					{
						serialPort1.StopBits = System.IO.Ports.StopBits.Two;
					}
					// If Open throws, the catch resets the state and none of the lines below run.
					serialPort1.Open();
					SerialSelecteEnabledChange(false);
					comport_opend = true;
					LoadButtonImage(OPenPort,Properties.Resources.图标_39);
				}
				else
				{
					// Closes with the same closing and listening handshake used before reopening.
					if (serialPort1.IsOpen)
					{
                        closing = true;
                        while (listening) Application.DoEvents();
						serialPort1.Close();
						closing = false;
                        comport_opend = false;
						SerialSelecteEnabledChange(true);
						LoadButtonImage(OPenPort,Properties.Resources.软件图标01_16);
					}
					else
					{
						// The port is already closed, so only the flag and the button image are
						// reset.
						comport_opend = false;
						LoadButtonImage(OPenPort,Properties.Resources.软件图标01_16);
					}					
				}
			}
			catch(Exception exp)
			{
				// Any failure while opening leaves the form in its closed state with the settings
				// editable, and the error is shown in a message box.
				SerialSelecteEnabledChange(true);
				comport_opend = false;
				LoadButtonImage(OPenPort,Properties.Resources.软件图标01_16);
				MessageBox.Show(exp.Message,"error: 打开串口失败",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

		}
		/// <summary>
		/// Queues OpenPortHandle on the button's thread without waiting for it, so its errors are
		/// handled inside OpenPortHandle; this catch covers only the queuing.
		/// </summary>
		private void OPenPort_Click(object sender, System.EventArgs e)
		{
			try
			{
				OPenPort.BeginInvoke(new SpecialDelegate(OpenPortHandle));
			}
			catch(Exception exp)
			{
				comport_opend = false;
				LoadButtonImage(OPenPort,Properties.Resources.软件图标01_16);
				Printf("\r\n OPenPort_Click"+exp.Message.ToString());
				SerialSelecteEnabledChange(true);
			}
		}

		#endregion
		#region TabPage 1
		/// <summary>
		/// Sends the restart command. It is skipped while a read thread is running and refused when
		/// the port is not open.
		/// </summary>
		private void Restart_Click(object sender, EventArgs e)
		{
			try
			{
				if (isThreadAlive == true)
				{
					return;
				}
				if(this.serialPort1.IsOpen == false)
				{
					Printf("未打开串口\r\n");
					return;
				}
				isThreadAlive = true;
				// The flag is held only around the write, so a read started from another click
				// cannot interleave with it.
				SerialPortWrite("AT+CFUN=1,1", true);//AT+CFUN=1,1重启
				isThreadAlive = false;
			}
			catch(Exception exp)
			{
				Printf("\r\n Restart Click "+exp.Message.ToString());
				isThreadAlive = false;
			}
		}
		#endregion

	}
}
