/*
 * Writes configuration values from the form's controls to a device over the open serial port, one
 * parameter per method. Each setter returns early through NotOpenPort when the port is closed.
 * Otherwise it packs its value into a byte payload with the high byte of each 16-bit word first.
 * It frames the payload with function code 0x10 (the Modbus write-multiple-registers code) and a
 * register address through SendTrainCyclostyle or a CommandArrange variant, sends it with
 * SendDataToSerialPort, and waits for the reply with WaitRespondData. Parse and conversion errors
 * are caught and printed rather than thrown, and every setter clears the shared isThreadAlive flag
 * in its finally block, which also runs on the early returns.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using MyConvertSpace;

namespace TALVEBEX
{
    public partial class  LTE443 : NormalFromClass
    {
        //**
        ///<summary>
        ///等待读取指定数据的的响应数据
        /// </summary>
        /// <param name="headAddress">地址</param>
        /// <param name="FucntionNumber">功能码</param>
        /// <param name="DataLen">接收数据的长度</param>
        /// <param name="TimeNumber">超时等待次数</param>               
        private bool WaitSpecialData(int headAddress, int FucntionNumber, int DataLen, int TimeNumber)
        {
            try
            {
                // num is elapsed wait time, not a poll count: it grows by SerialPortWatiTime after
                // each Thread.Sleep, so TimeNumber is a total budget in the same milliseconds that
                // Sleep uses.
                int num = 0;                
                // nRecicve counts consecutive stalled polls once more than 1000 of wait time has
                // passed; lastReceiveLen holds the length recorded on the previous pass for that
                // comparison.
                int nRecicve = 0;
                int lastReceiveLen = 0;
                // The loop only reads response and ReceiveLen and never fills them, so it can
                // succeed only if they are updated elsewhere while this thread sleeps.
                while (num < TimeNumber)//超时计数器
                {
                    // The tests run in this order on every pass. A matching address and function
                    // code with a length still short of DataLen is not rejected by the two
                    // mismatch tests, which fire only once one or two bytes have arrived. It is
                    // also not rejected by the error-code test unless the function byte is one of
                    // those two codes, so it falls through to the stall logic and keeps waiting.
                    if ((response[0] == headAddress) && (response[1] == FucntionNumber) && (ReceiveLen == DataLen))//接收到数据
                    {

                        // Success needs all three at once: address byte, function byte and exactly
                        // DataLen received bytes.
                        return true;
                    }
                    else if ((response[0] != headAddress) && (ReceiveLen > 0))//返回错误地址
                    {
                        //接受数据有误
                        return false;
                    }
                    else if ((response[1] != FucntionNumber) && (ReceiveLen > 1))//返回错误功能码
                    {
                        //接受数据有误
                        return false;
                    }
                    else if ((response[1] == 0x83) || (response[1] == 0x90))//返回功能错误
                    {
                        //接受数据有误
                        return false;
                    }
                    else if (comport_opend == false)
                    {
                        // A port closed mid-wait ends the wait with failure at once instead of
                        // running out the budget.
                        return false;
                    }
                    else if (num > 1000)
                    {
                        // Stall handling starts only after 1000 of elapsed wait; before that an
                        // empty buffer just keeps polling.
                        if (ReceiveLen == 0)
                        {
                            //无接收数据
                            return false;
                        }
                        else if (ReceiveLen == lastReceiveLen)
                        {
                            //接收数据中断
                            if (nRecicve++ > 5)
                            {
                                // nRecicve is post-incremented, so values 0 through 5 let the loop
                                // continue and the seventh consecutive pass with ReceiveLen equal
                                // to lastReceiveLen gives up.
                                return false;
                            }
                        }
                        else
                        {
                            // Any change in ReceiveLen resets the stall count, so a stream that
                            // keeps growing is waited on until TimeNumber runs out.
                            nRecicve = 0;
                        }
                    }
                    System.Threading.Thread.Sleep(SerialPortWatiTime);
                    num += SerialPortWatiTime;
                    lastReceiveLen = ReceiveLen;
                }
                // Budget used up without a frame that matched address, function code and length.
                return false;
            }
            catch (Exception e)
            {
                // Any exception while polling is turned into a plain false with nothing printed.
                return false;
            }
        }
        /// <summary>
        /// Returns true after printing a notice when comport_opend is false, so each setter's early
        /// return skips building and sending; the setter's finally still runs on that return.
        /// </summary>
        private bool NotOpenPort()
        {
            if (comport_opend == false)
            {
                Printf("未打开串口\r\n");
                return true;
            }
            return false;
        }

        //**串口设置
        private void rs485_uart_set()
        {
            try
            {
                // The combo order must match this 13-entry table: rs485_baud.SelectedIndex indexes
                // it directly, and -1 or anything above 12 throws IndexOutOfRangeException, which
                // is caught and printed below.
                int[] baud = new int[13] { 300, 600, 1200, 2400, 4800, 9600, 14400, 19200, 38400, 56000, 57600, 115200, 230400 };
                if (NotOpenPort()) return;
                int FunctionNumber = 0x10;
                byte[] Pdata = new byte[4];
                // The rate goes out as a 24-bit big-endian value, each cast keeping the low 8
                // bits: 115200 = 0x01C200 gives 0x01, 0xC2 (450 truncated) and 0x00, and 9600
                // gives 0x00, 0x25, 0x80.
                Pdata[0] = (byte)(baud[rs485_baud.SelectedIndex] / 0x10000);
                Pdata[1] = (byte)(baud[rs485_baud.SelectedIndex] / 0x100);
                Pdata[2] = (byte)(baud[rs485_baud.SelectedIndex]);
                //校验
                if (rs485_parity.SelectedIndex == 2)      //偶校验
                {
                    // Pdata[3] starts at zero and collects the parity, stop and data settings by
                    // OR; parity index 0 adds nothing.
                    Pdata[3] |= 0x18;
                }
                else if (rs485_parity.SelectedIndex == 1) //奇校验
                {
                    Pdata[3] |= 0x08;
                }
                //停止位
                if (rs485_stop.SelectedIndex == 1)
                {
                    // Only stop index 1 sets 0x04; every other index leaves that bit clear.
                    Pdata[3] |= 0x04;
                }
                //数据位
                if (rs485_data.SelectedIndex == 1)
                {
                    // Data index 1 adds 0x03 and every other index adds 0x02. For example, even
                    // parity, stop index 1 and data index 1 give 0x18 | 0x04 | 0x03 = 0x1F.
                    Pdata[3] |= 0x03;
                }
                else
                {
                    Pdata[3] |= 0x02;
                }
                // Four payload bytes make two registers written from UART_CFG.
                byte[] sendtemp = LTE443.SendTrainCyclostyle(dev_addr, Pdata, UART_CFG, 0x02, (byte)FunctionNumber);
                SendDataToSerialPort(sendtemp);
                // The reply is matched on the current device address and 0x10; a failure is only
                // printed, with no retry.
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n  设置串口参数 错误：");
                    return;
                }
            }
            catch (Exception e)
            {
                Printf("\r\n 设置串口参数 异常：" + e.Message.ToString());
            }
            finally
            {
                // Runs on every exit, including the NotOpenPort return and caught exceptions, so
                // isThreadAlive is reset whatever happened.
                isThreadAlive = false;
            }
        }

        //**设置485模式
        private void rs485_mode_set()
        {
            try
            {
                if (NotOpenPort()) return;
                int FunctionNumber = 0x10;

                byte[] Pdata = new byte[2];
                // Pdata[0] is the high byte of the single register and stays zero.
                Pdata[0] = 0x00;

                // Mode index 0 is sent as 1 and index 1 as 2, so the device value is the index
                // plus one.
                if (rs485_mode.SelectedIndex == 0)
                {
                    Pdata[1] = 1;
                }
                else if (rs485_mode.SelectedIndex == 1)
                {
                    Pdata[1] = 2;
                }
                else
                {
                    // Any other index, including -1 for no selection, prints an illegal-mode
                    // message and sends nothing.
                    this.Printf("\r\n  485模式 非法");
                    return;
                }


                // One register at MASTER_SLAVE.
                byte[] sendtemp = LTE443.SendTrainCyclostyle(dev_addr, Pdata, MASTER_SLAVE, 1, (byte)FunctionNumber);
                SendDataToSerialPort(sendtemp);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n  设置 485模式 错误：");
                    return;
                }
            }
            catch (Exception e)
            {
                Printf("\r\n 设置 485模式 异常：" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }

        //**modbus上电输出保持状态
        private void rtu_output_status_set()
        {
            try
            {
                int FunctionNumber = 0x10;
                if (NotOpenPort()) return;
                // The parsed value is stored in rtu_output_status_pre before sending, so the field
                // holds it even if the device then answers with an error. Non-numeric text throws
                // FormatException, which is caught and printed.
                this.rtu_output_status_pre = Convert.ToInt32(this.output_status.Text);
                byte[] Pdata = new byte[2];
                // The value is split into the high and low byte of one register: 300 gives 0x01,
                // 0x2C. For values above 65535 only bits 0 to 15 survive the casts.
                Pdata[0] = (byte)(rtu_output_status_pre / 0x100);
                Pdata[1] = (byte)(rtu_output_status_pre);
                byte[] sendtemp = LTE443.SendTrainCyclostyle(dev_addr, Pdata, REBOOT_SETTING, 1, (byte)FunctionNumber);
                SendDataToSerialPort(sendtemp);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n  设置 输出保持状态 错误：");
                    return;
                }
            }
            catch (Exception e)
            {
                Printf("\r\n 设置 输出保持状态 异常：" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }

        //**modbus地址设置
        private void rtu_dev_addr_set()
        {
            try
            {
                int FunctionNumber = 0x10;
                if (NotOpenPort()) return;
                // The new address is parsed and kept in rtu_dev_addr_pre; 247 becomes 0x00, 0xF7
                // in the next two lines.
                this.rtu_dev_addr_pre = Convert.ToInt32(this.modbus_addr.Text);
                byte[] Pdata = new byte[2];
                Pdata[0] = (byte)(rtu_dev_addr_pre / 0x100);
                Pdata[1] = (byte)(rtu_dev_addr_pre);
                // The frame is still addressed to the current dev_addr, and the reply is awaited
                // from that same address; dev_addr itself is not changed here.
                byte[] sendtemp = LTE443.SendTrainCyclostyle(dev_addr, Pdata, MODBUS_ADDR, 1, (byte)FunctionNumber);
                SendDataToSerialPort(sendtemp);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n  设置 MODBUS地址 错误：");
                    return;
                }
            }
            catch (Exception e)
            {
                Printf("\r\n 设置 MODBUS地址 异常：" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }

        /// <summary>
        /// TcpModbus透传模式使能
        /// </summary>
        private void SetTCPModbus()
        {
            try
            {
                if (NotOpenPort()) return;
                int FunctionNumber = 0x10;
                byte[] DataBuff = new byte[2];
                // Index 0 sends 0; every other index, including -1, sends 1.
                if (this.comboBox50.SelectedIndex == 0)
                {
                    DataBuff[0] = 0x00;
                    DataBuff[1] = 0x00;
                }
                else
                {
                    DataBuff[0] = 0x00;
                    DataBuff[1] = 0x01;
                }
                // The register address 0x2200 is written as a literal and the frame is built by
                // CommandArrangeFunction; the count 1 matches the two-byte buffer.
                byte[] Pdata = CommandArrangeFunction(dev_addr, FunctionNumber, 0x2200, DataBuff, 1);
                SendDataToSerialPort(Pdata);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n 设置 设置TCPModbus使能 失败");
                }
            }
            catch (Exception e)
            {
                Printf("\r\n 设置TCPModbus使能 异常" + e.Message.ToString() + "\r\n");
            }
            finally
            {
                isThreadAlive = false;
            }
        }

        /// <summary>
        /// 设置透传模式
        /// </summary>
        private void SetTrasMode()
        {
            try
            {
                if (NotOpenPort()) return;
                int FunctionNumber = 0x10;
                byte[] DataBuff = new byte[2];
                DataBuff[0] = 0x00;
                // The combo index goes out unchanged in the low byte; with no selection the cast
                // turns -1 into 0xFF.
                DataBuff[1] = (byte)this.comboBox52.SelectedIndex;

                byte[] sendtemp = LTE443.SendTrainCyclostyle(dev_addr, DataBuff, TransMode, 1, (byte)FunctionNumber);
                SendDataToSerialPort(sendtemp);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n  设置 透传模式 错误：");
                    return;
                }
            }
            catch (Exception e)
            {
                Printf("\r\n 设置 透传模式 异常：" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }

        //**modbus设备名称
        private void rtu_dtu_Devname_set()
        {
            try
            {
                if (NotOpenPort()) return;
                int FunctionNumber = 0x10;
                // switch_byte is the fixed 60-byte field sent to the device; bytes not overwritten
                // by the name stay zero.
                byte[] switch_byte = new byte[60];
                byte[] input_Str_byte = new byte[60];
                // Encoding.Default sets the byte count, which can be larger than the character
                // count for non-ASCII text.
                input_Str_byte = System.Text.Encoding.Default.GetBytes(textBox_devname2.Text.Trim());
                // Names longer than 60 bytes are cut to their first 60 bytes; shorter ones are
                // copied to the front and zero-padded.
                if (input_Str_byte.Length > 60) System.Array.Copy(input_Str_byte, switch_byte, 60);
                else input_Str_byte.CopyTo(switch_byte, 0);
                // 60 bytes make 30 registers starting at the literal address 0x1200.
                byte[] sendtemp = LTE443.SendTrainCyclostyle(dev_addr, switch_byte, 0x1200, 30, (byte)FunctionNumber);
                SendDataToSerialPort(sendtemp);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n  设置 设备名称 错误：");
                    return;
                }
            }
            catch (Exception e)
            {
                Printf("\r\n 设置 设备名称 异常：" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }

        /// <summary>
        /// 设置远程控制DO延时
        /// </summary>
        private void SetDoDelay()
        {
            try
            {
                if (NotOpenPort()) return;
                int FunctionNumber = 0x10;
                byte[] DataBuff = new byte[6];
                // Convert.ToInt32 parses the trimmed text, and BitConverter returns the host's
                // byte order, which is low byte first on a little-endian machine. Reading temp[3]
                // down to temp[0] therefore writes the 32-bit value high byte first: 1000 =
                // 0x000003E8 gives 00 00 03 E8.
                byte[] temp = BitConverter.GetBytes(Convert.ToInt32(this.textBox123.Text.Trim()));
                DataBuff[0] = temp[3];
                DataBuff[1] = temp[2];
                DataBuff[2] = temp[1];
                DataBuff[3] = temp[0];
                // The third register holds the comboBox51 index in its low byte with a zero high
                // byte.
                DataBuff[4] = 0x00;                
                DataBuff[5] = (byte)this.comboBox51.SelectedIndex;

                // Six bytes make three registers starting at reomteDoControlDelay.
                byte[] Pdata = LTE443.SendTrainCyclostyle(dev_addr, DataBuff, reomteDoControlDelay, 3, (byte)FunctionNumber);
                SendDataToSerialPort(Pdata);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n  设置 远程控制DO延时 错误：");
                    return;
                }
            }
            catch (Exception e)
            {
                Printf("\r\n 设置 远程控制DO延时 异常：" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }

        //**modbus模式
        private void rtu_reg_mode_set()
        {
            try
            {
                if (NotOpenPort()) return;
                int FunctionNumber = 0x10;
                byte[] Pdata = new byte[2];
                Pdata[0] = 0x00;
                // The register-mode combo index is sent in the low byte of one register at
                // DTU_ID_MODE.
                Pdata[1] = (byte)this.comboBox_reg.SelectedIndex;
                byte[] sendtemp = LTE443.SendTrainCyclostyle(dev_addr, Pdata, DTU_ID_MODE, 1, (byte)FunctionNumber);
                SendDataToSerialPort(sendtemp);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n 设置 注册包模式 错误：");
                    return;
                }
            }
            catch (Exception e)
            {
                Printf("\r\n 注册包模式 异常：" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }

        //**modbus注册包长度
        private void rtu_reg_dataLEN_set()
        {
            try
            {
                if (NotOpenPort()) return;
                int FunctionNumber = 0x10;
                byte[] Pdata = new byte[2];
                // registerLen is read from the field, not from a control, so it must be set before
                // this runs; for example, 20 becomes 0x00, 0x14.
                Pdata[1] = (byte)registerLen;
                Pdata[0] = (byte)(registerLen / 256);
                // One register at DTU_ID_DATALENGTH, framed by CommandArrangeFunction.
                byte[] sendtemp = CommandArrangeFunction(dev_addr, FunctionNumber, DTU_ID_DATALENGTH, Pdata, 1);
                SendDataToSerialPort(sendtemp);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n 设置 设置注册包长度 错误：");
                    return;
                }
            }
            catch (Exception e)
            {
                Printf("\r\n 设置注册包长度 异常：" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }

        //**modbus注册包内容
        private void rtu_reg_data_set()
        {
            try
            {
                if (NotOpenPort()) return;
                int FunctionNumber = 0x10;
                // back_byte starts as 60 zero bytes, so short content is zero-padded.
                byte[] back_byte = new byte[60];
                byte[] input_Str_byte = new byte[60];
                // The content comes from the rtu_reg_data_pre field, which must be filled before
                // the call.
                input_Str_byte = System.Text.Encoding.Default.GetBytes(rtu_reg_data_pre);
                if (checkBox1.Checked == true)
                {
                    // With checkBox1 checked, the encoded bytes and the character count go to
                    // MyConvert.StringToHex, and its returned array replaces back_byte as a whole.
                    back_byte = MyConvert.StringToHex(input_Str_byte, rtu_reg_data_pre.Length);
                }
                else
                {
                    // Otherwise the raw encoded bytes go to the front of the 60-byte buffer. More
                    // than 60 bytes makes Array.Copy throw ArgumentException, which is caught and
                    // printed.
                    System.Array.Copy(input_Str_byte, 0, back_byte, 0, input_Str_byte.Length);
                }
                // 30 registers at DTU_ID_DATA through CommandArrangeFunctionLastAddZero.
                byte[] sendtemp = CommandArrangeFunctionLastAddZero(dev_addr, FunctionNumber, DTU_ID_DATA, back_byte, 30);
                SendDataToSerialPort(sendtemp);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n 设置 设置注册包内容 错误：");
                    return;
                }
            }
            catch (Exception e)
            {
                Printf("\r\n 设置注册包内容 异常：" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }

        //**udp或tcpsocket
        private void rtu_dtu_tcpOrudp_set()
        {
            try
            {
                if (NotOpenPort()) return;
                int index = this.GetComboBoxSelectedIndex(comboBox53);
                int FunctionNumber = 0x10;
                byte[] sendbuffer = new byte[2];
                sendbuffer[0] = 0;
                // The selected index is sent in the low byte of one register at UDP_en.
                sendbuffer[1] = (byte)index;
                byte[] sendtemp = LTE443.SendTrainCyclostyle(dev_addr, sendbuffer, UDP_en, 1, (byte)FunctionNumber);
                SendDataToSerialPort(sendtemp);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n 设置 SOCKET 工作模式 错误：");
                    return;
                }
            }
            catch (Exception e)
            {
                Printf("\r\n SOCKET 工作模式 异常：" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }

        //**modbus目标服务器地址
        private void rtu_dtu_ip_set()
        {
            try
            {
                if (NotOpenPort()) return;
                // The trimmed text is written back to the control, so the form shows exactly what
                // is sent.
                this.dtu_ip.Text = this.dtu_ip.Text.Trim();
                int FunctionNumber = 0x10;
                byte[] back_byte = new byte[60];
                // The encoded address is copied to the front of the 60-byte buffer; more than 60
                // bytes makes CopyTo throw ArgumentException, which is caught and printed.
                byte[] input_Str_byte = System.Text.Encoding.Default.GetBytes(this.dtu_ip.Text);
                input_Str_byte.CopyTo(back_byte, 0);

                // 30 registers at TCP_ADDRESS.
                byte[] sendtemp = LTE443.SendTrainCyclostyle(dev_addr, back_byte, TCP_ADDRESS, 30, (byte)FunctionNumber);
                SendDataToSerialPort(sendtemp);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n 设置 目标服务器地址 错误：");
                    return;
                }
            }
            catch (Exception e)
            {
                Printf("\r\n 目标服务器地址 异常：" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }

        //**modbus目标服务器端口
        private void rtu_dtu_port_set()
        {
            try
            {
                if (NotOpenPort()) return;
                this.dtu_port.Text = this.dtu_port.Text.Trim();
                // The port is parsed and kept in rtu_port_pre; 8080 becomes 0x1F, 0x90 in the next
                // two lines.
                this.rtu_port_pre = Convert.ToInt32(this.dtu_port.Text);
                int FunctionNumber = 0x10;
                byte[] Pdata = new byte[2];
                Pdata[0] = (byte)(rtu_port_pre / 256);
                Pdata[1] = (byte)(rtu_port_pre);
                // One register at TCP_PORT.
                byte[] sendtemp = LTE443.SendTrainCyclostyle(dev_addr, Pdata, TCP_PORT, 1, (byte)FunctionNumber);
                SendDataToSerialPort(sendtemp);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n 设置 目标服务器地址 错误：");
                    return;
                }
            }
            catch (Exception e)
            {
                Printf("\r\n 目标服务器地址 异常：" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }

        //**modbus心跳间隔时间
        private void rtu_dtu_HeartTime_set()
        {
            try
            {
                if (NotOpenPort()) return;
                this.HeartTime.Text = this.HeartTime.Text.Trim();
                // HeartTime_Text mirrors the trimmed control text and is the string that gets
                // parsed.
                this.HeartTime_Text = this.HeartTime.Text;

                int FunctionNumber = 0x10;
                byte[] Pdata = new byte[2];
                int value = Convert.ToInt32(this.HeartTime_Text);
                // Mask and shift give the same split as the divisions elsewhere: 60 becomes 0x00,
                // 0x3C.
                Pdata[1] = (byte)(value & 0xff);
                Pdata[0] = (byte)(value >> 8);
                // One register at DTU_HEARTTIME through CommandArrangeFunction.
                byte[] sendtemp = CommandArrangeFunction(dev_addr, FunctionNumber, DTU_HEARTTIME, Pdata, 1);
                SendDataToSerialPort(sendtemp);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n 设置 设置心跳时间 错误：");
                    return;
                }
            }
            catch (Exception e)
            {
                Printf("\r\n 设置心跳时间 异常：" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }

        //**modbus心跳数据长度
        private void rtu_dtu_HeartDataLen_set()
        {
            try
            {
                if (NotOpenPort()) return;
                int FunctionNumber = 0x10;
                byte[] Pdata = new byte[2];
                // HeartDataLen comes from the field, not a control, so it must be set first; for
                // example, 300 becomes 0x01, 0x2C.
                Pdata[1] = (byte)HeartDataLen;
                Pdata[0] = (byte)(HeartDataLen / 256);
                byte[] sendtemp = CommandArrangeFunction(dev_addr, FunctionNumber, DTU_HEARTDATALENGTH, Pdata, 1);
                SendDataToSerialPort(sendtemp);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n 设置 设置心跳包长度 错误：");
                    return;
                }
            }
            catch (Exception e)
            {
                Printf("\r\n 设置心跳包长度 异常：" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }

        //**modbus心跳数据
        private void rtu_dtu_HeartData_set()
        {
            try
            {
                if (NotOpenPort()) return;
                int FunctionNumber = 0x10;
                byte[] back_byte = new byte[60];
                byte[] input_Str_byte = new byte[60];
                // The heartbeat content is read from the HeartData_Text field rather than from a
                // control.
                input_Str_byte = System.Text.Encoding.Default.GetBytes(HeartData_Text);
                if (checkBox2.Checked == true)
                {
                    // With checkBox2 checked, StringToHex's result replaces the zero-filled
                    // 60-byte buffer, as in the registration-content setter.
                    back_byte = MyConvert.StringToHex(input_Str_byte, HeartData_Text.Length);
                }
                else
                {
                    // Raw bytes longer than 60 make Array.Copy throw, which is caught and printed.
                    System.Array.Copy(input_Str_byte, 0, back_byte, 0, input_Str_byte.Length);
                }
                // 30 registers at DTU_HEARTDATA.
                byte[] sendtemp = CommandArrangeFunctionLastAddZero(dev_addr, FunctionNumber, DTU_HEARTDATA, back_byte, 30);
                SendDataToSerialPort(sendtemp);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n 设置 设置心跳包 错误：");
                    return;
                }
            }
            catch (Exception e)
            {
                Printf("\r\n 设置心跳包 异常：" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }

        //**modbus云使能
        private void rtu_cloudmode_set()
        {
            try
            {
                if (NotOpenPort()) return;
                int FunctionNumber = 0x10;
                byte[] Pdata = new byte[2];
                Pdata[0] = 0x00;
                // The cloud-mode combo index is sent in the low byte; with no selection, -1 casts
                // to 0xFF.
                Pdata[1] = (byte)comboBox_cloud.SelectedIndex;
                byte[] sendtemp = LTE443.SendTrainCyclostyle(dev_addr, Pdata, DTU_CLOUD_MODE, 1, (byte)FunctionNumber);
                SendDataToSerialPort(sendtemp);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n 设置 设置心跳包 错误：");
                    return;
                }
            }
            catch (Exception e)
            {
                Printf("\r\n 设置心跳包 异常：" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }

        //**modbus云账号
        private void rtu_cloudid_set()
        {
            try
            {
                if (NotOpenPort()) return;
                // The trimmed account text is written back to the control before encoding.
                this.CloudID.Text = this.CloudID.Text.Trim();

                int FunctionNumber = 0x10;
                byte[] back_byte = new byte[60];
                byte[] input_Str_byte = System.Text.Encoding.Default.GetBytes(this.CloudID.Text);
                // An account longer than 60 encoded bytes makes CopyTo throw, which is caught and
                // printed.
                input_Str_byte.CopyTo(back_byte, 0);

                // 30 registers at DTU_CLOUD_ID.
                byte[] sendtemp = LTE443.SendTrainCyclostyle(dev_addr, back_byte, DTU_CLOUD_ID, 30, (byte)FunctionNumber);
                SendDataToSerialPort(sendtemp);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n 设置 云账号 错误：");
                    return;
                }
            }
            catch (Exception e)
            {
                Printf("\r\n 设置云账号 异常：" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }

        //**modbus云密码
        private void rtu_cloudpwd_set()
        {
            try
            {
                if (NotOpenPort()) return;
                this.CloudPassword.Text = this.CloudPassword.Text.Trim();
                int FunctionNumber = 0x10;
                byte[] back_byte = new byte[60];
                byte[] input_Str_byte = System.Text.Encoding.Default.GetBytes(this.CloudPassword.Text);
                // The password follows the same 60-byte, zero-padded layout as the account.
                input_Str_byte.CopyTo(back_byte, 0);
                // 30 registers at DTU_CLOUD_PASSWORD.
                byte[] sendtemp = LTE443.SendTrainCyclostyle(dev_addr, back_byte, DTU_CLOUD_PASSWORD, 30, (byte)FunctionNumber);
                SendDataToSerialPort(sendtemp);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n 设置 云密码 错误：");
                    return;
                }
            }
            catch (Exception e)
            {
                Printf("\r\n 设置 云密码 异常：" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }

        /// <summary>
        /// 是否使用安全链接
        /// </summary>
        private void SetSSLEMode()
        {
            try
            {
                if (NotOpenPort()) return;
                int FunctionNumber = 0x10;
                byte[] DataBuff = new byte[2];
                // Index 0 sends 0; every other index sends 1.
                if (this.comboBox41.SelectedIndex == 0)
                {
                    DataBuff[0] = 0x00;
                    DataBuff[1] = 0x00;
                }
                else
                {
                    DataBuff[0] = 0x00;
                    DataBuff[1] = 0x01;
                }
                // One register at MQTTSSL through CommandArrangeFunction.
                byte[] Pdata = CommandArrangeFunction(dev_addr, FunctionNumber, MQTTSSL, DataBuff, 1);
                SendDataToSerialPort(Pdata);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n 设置MQTTSSL状态 失败");
                }
            }
            catch (Exception e)
            {
                Printf("\r\n 设置MQTTSSL状态 异常" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }

        //**MQTT使能
        private void rtu_MQTTEnable_set()
        {
            try
            {
                if (NotOpenPort()) return;
                int value = this.MQTTEnable.SelectedIndex;
                int FunctionNumber = 0x10;
                byte[] DataBuff = new byte[2];
                // Convert.ToByte checks the range, unlike the plain casts elsewhere. With no
                // selection, -1 >> 8 is still -1 and throws OverflowException, which is caught and
                // printed, and nothing is sent.
                DataBuff[0] = Convert.ToByte(value >> 8);
                DataBuff[1] = Convert.ToByte(value & 0xff);
                // One register at MQTTADDRESSENABLE.
                byte[] sendtemp = LTE443.SendTrainCyclostyle(dev_addr, DataBuff, MQTTADDRESSENABLE, 1,(byte)FunctionNumber);
                SendDataToSerialPort(sendtemp);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n MQTT使能 失败");
                }
            }
            catch (Exception e)
            {
                Printf("\r\n MQTT使能 异常" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }
        
        //**MQTT推送
        private void rtu_Push_set()
        {
            try
            {
                if (NotOpenPort()) return;
                this.Push.Text = this.Push.Text.Trim();
                // rtu_Push_Text keeps the trimmed topic that was sent.
                this.rtu_Push_Text = this.Push.Text;
                int FunctionNumber = 0x10;
                int I_Length = 0;
                I_Length = 60;
                // Each character is converted by Convert.ToByte, which throws OverflowException
                // for any code point above 255. Only characters in that range can be sent, one
                // byte each.
                char[] input_Str_byte = rtu_Push_Text.ToCharArray();
                // I_Length is the register count: 60 registers make a 120-byte buffer, and the
                // bytes after the topic stay zero.
                byte[] switch_byte = new byte[I_Length * 2];
                for (int i = 0; i < this.rtu_Push_Text.Length; i++)
                {
                    switch_byte[i] = Convert.ToByte(input_Str_byte[i]);
                }
                // Two zero bytes follow the text, so a topic can be at most 118 characters; a
                // longer one indexes past the buffer and throws IndexOutOfRangeException, which is
                // caught and printed.
                switch_byte[rtu_Push_Text.Length] = 0;
                switch_byte[rtu_Push_Text.Length + 1] = 0;
                // CommandArrangeFunctionLastAddZero gets the whole 120-byte buffer and the count
                // 60.
                byte[] sendtemp = CommandArrangeFunctionLastAddZero(dev_addr, FunctionNumber, PUSHTOPIC, switch_byte, I_Length);
                SendDataToSerialPort(sendtemp);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n MQTT推送 失败");
                }
            }
            catch (Exception e)
            {
                Printf("\r\n MQTT推送 异常" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }
        
        //**MQTT订阅
        private void rtu_Subscribe_set()
        {
            try
            {
                if (NotOpenPort()) return;
                this.Subscribe.Text = this.Subscribe.Text.Trim();
                // Uses the same 120-byte, 60-register layout and the 118-character limit as the
                // push topic.
                this.rtu_Subscribe_Text = this.Subscribe.Text;
                int FunctionNumber = 0x10;
                int I_Length = 0;
                I_Length = 60;
                char[] input_Str_byte = rtu_Subscribe_Text.ToCharArray();
                byte[] switch_byte = new byte[I_Length * 2];
                for (int i = 0; i < rtu_Subscribe_Text.Length; i++)
                {
                    switch_byte[i] = Convert.ToByte(input_Str_byte[i]);
                }
                switch_byte[rtu_Subscribe_Text.Length] = 0;
                switch_byte[rtu_Subscribe_Text.Length + 1] = 0;
                // Written to SUBSCRIBETOPIC.
                byte[] sendtemp = CommandArrangeFunctionLastAddZero(dev_addr, FunctionNumber, SUBSCRIBETOPIC, switch_byte, I_Length);
                SendDataToSerialPort(sendtemp);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n MQTT订阅 失败");
                }
            }
            catch (Exception e)
            {
                Printf("\r\n MQTT订阅 异常" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }
        
        //**MQTTClientID
        private void rtu_ClientID_set()
        {
            try
            {
                if (NotOpenPort()) return;
                // Unlike the other MQTT text fields, the client ID is not trimmed, so leading and
                // trailing spaces are sent as typed.
                this.rtu_ClientID_Text = this.ClientIDText.Text;
                int FunctionNumber = 0x10;
                char[] input_Str_byte = rtu_ClientID_Text.ToCharArray();
                // A 60-byte buffer holds at most 58 characters plus the two zero bytes; longer
                // text throws and is caught.
                byte[] switch_byte = new byte[60];
                for (int i = 0; i < rtu_ClientID_Text.Length; i++)
                {
                    switch_byte[i] = Convert.ToByte(input_Str_byte[i]);
                }
                switch_byte[rtu_ClientID_Text.Length] = 0;
                switch_byte[rtu_ClientID_Text.Length + 1] = 0;
                // CommandArrangeFunction2 gets the character count of the text as its last
                // argument, not the buffer size.
                byte[] sendtemp = CommandArrangeFunction2(dev_addr, FunctionNumber, CLIENTID, switch_byte, rtu_ClientID_Text.Length);
                SendDataToSerialPort(sendtemp);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n MQTTClientID 失败");
                }
            }
            catch (Exception e)
            {
                Printf("\r\n MQTTClientID 异常" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }

        //**MQTT密码
        private void rtu_MQTTPassword_set()
        {
            try
            {
                if (NotOpenPort()) return;
                this.MQTTPassword.Text = this.MQTTPassword.Text.Trim();
                this.rtu_MQTTPassword_Text = this.MQTTPassword.Text;
                int FunctionNumber = 0x10;
                char[] input_Str_byte = rtu_MQTTPassword_Text.ToCharArray();
                // A 300-byte buffer, so the password can be up to 298 characters before the zero
                // bytes overflow it.
                byte[] switch_byte = new byte[300];
                for (int i = 0; i < rtu_MQTTPassword_Text.Length; i++)
                {
                    switch_byte[i] = Convert.ToByte(input_Str_byte[i]);
                }
                switch_byte[rtu_MQTTPassword_Text.Length] = 0;
                switch_byte[rtu_MQTTPassword_Text.Length + 1] = 0;
                byte[] sendtemp = CommandArrangeFunction2(dev_addr, FunctionNumber, MQTTPASSWORD, switch_byte, rtu_MQTTPassword_Text.Length);
                SendDataToSerialPort(sendtemp);
                // This write waits 2000 longer than the other setters.
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime + 2000) == false)
                {
                    Printf("\r\n MQTT密码 失败");
                }
            }
            catch (Exception e)
            {
                Printf("\r\n MQTT密码 异常" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }
        
        //**MQTT账户
        private void rtu_MQTTID_set()
        {
            try
            {
                if (NotOpenPort()) return;
                this.MQTTID.Text = this.MQTTID.Text.Trim();
                this.rtu_MQTTID_Text = this.MQTTID.Text;
                int FunctionNumber = 0x10;
                char[] input_Str_byte = rtu_MQTTID_Text.ToCharArray();
                // A 60-byte buffer, limiting the account to 58 characters.
                byte[] switch_byte = new byte[60];
                for (int i = 0; i < rtu_MQTTID_Text.Length; i++)
                {
                    switch_byte[i] = Convert.ToByte(input_Str_byte[i]);
                }
                switch_byte[rtu_MQTTID_Text.Length] = 0;
                switch_byte[rtu_MQTTID_Text.Length + 1] = 0;
                // Written to MQTTUSERID with the text length as the count.
                byte[] sendtemp = CommandArrangeFunction2(dev_addr, FunctionNumber, MQTTUSERID, switch_byte, rtu_MQTTID_Text.Length);
                SendDataToSerialPort(sendtemp);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n MQTT账户 失败");
                }
            }
            catch (Exception e)
            {
                Printf("\r\n MQTT账户 异常" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }

        //**MQTT端口
        private void rtu_MQTTPort_set()
        {
            try
            {
                if (NotOpenPort()) return;
                this.MQTTPort.Text = this.MQTTPort.Text.Trim();
                this.rtu_MQTTPort_Text = this.MQTTPort.Text;
                int FunctionNumber = 0x10;
                byte[] Pdata = new byte[2];
                // The same text is parsed twice, once per byte; 1883 gives 0x07, 0x5B.
                Pdata[0] = (byte)(Convert.ToInt32(rtu_MQTTPort_Text) / 256);
                Pdata[1] = (byte)(Convert.ToInt32(rtu_MQTTPort_Text));
                // One register at MQTTPORT.
                byte[] sendtemp = LTE443.SendTrainCyclostyle(dev_addr, Pdata, MQTTPORT, 1, (byte)FunctionNumber);
                SendDataToSerialPort(sendtemp);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n MQTT端口 失败");
                }
            }
            catch (Exception e)
            {
                Printf("\r\n MQTT端口 异常" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }
        
        //**MQTT地址
        private void rtu_MqttAddress_set()
        {
            try
            {
                if (NotOpenPort()) return;
                this.MqttAddress.Text = this.MqttAddress.Text.Trim();
                this.rtu_MqttAddress_Text = this.MqttAddress.Text;
                int FunctionNumber = 0x10;
                char[] input_Str_byte = rtu_MqttAddress_Text.ToCharArray();
                // A 60-byte buffer, limiting the server address to 58 one-byte characters.
                byte[] switch_byte = new byte[60];
                for (int i = 0; i < rtu_MqttAddress_Text.Length; i++)
                {
                    switch_byte[i] = Convert.ToByte(input_Str_byte[i]);
                }
                switch_byte[rtu_MqttAddress_Text.Length] = 0;
                switch_byte[rtu_MqttAddress_Text.Length + 1] = 0;
                // Written to MQTTADDRESS with the text length as the count.
                byte[] sendtemp = CommandArrangeFunction2(dev_addr, FunctionNumber, MQTTADDRESS, switch_byte, rtu_MqttAddress_Text.Length);
                SendDataToSerialPort(sendtemp);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n MQTT地址 失败");
                }
            }
            catch (Exception e)
            {
                Printf("\r\n MQTT地址 异常" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }

        //**设置APN地址
        private void rtu_dtu_apn_name_set()
        {
            try
            {
                if (NotOpenPort()) return;
                this.dtu_apn_name.Text = this.dtu_apn_name.Text.Trim();
                // rtu_APNADDRESS_Text keeps the trimmed APN name that is sent.
                this.rtu_APNADDRESS_Text = this.dtu_apn_name.Text;
                int FunctionNumber = 0x10;
                char[] input_Str_byte = rtu_APNADDRESS_Text.ToCharArray();
                // A 60-byte buffer: at most 58 characters, each with a code point no higher than
                // 255.
                byte[] switch_byte = new byte[60];
                for (int i = 0; i < rtu_APNADDRESS_Text.Length; i++)
                {
                    switch_byte[i] = Convert.ToByte(input_Str_byte[i]);
                }
                switch_byte[rtu_APNADDRESS_Text.Length] = 0;
                switch_byte[rtu_APNADDRESS_Text.Length + 1] = 0;
                // Written to APN_ADDRESS through CommandArrangeFunction2 with the text length as
                // the count.
                byte[] sendtemp = CommandArrangeFunction2(dev_addr, FunctionNumber, APN_ADDRESS, switch_byte, rtu_APNADDRESS_Text.Length);
                SendDataToSerialPort(sendtemp);
                if (WaitRespondData(dev_addr, FunctionNumber, WatiTime) == false)
                {
                    Printf("\r\n 设置APN名字地址 失败");
                }
            }
            catch (Exception e)
            {
                Printf("\r\n 设置APN名字地址 异常" + e.Message.ToString());
            }
            finally
            {
                isThreadAlive = false;
            }
        }
    }
}
