/*
 * Keeps the input drop-down of condition rows 5 to 8 in step with that row's type drop-down, and
 * starts background work for whichever of the eight condition buttons is clicked. When a row's
 * type changes, its input list is cleared and refilled according to the chosen type, and then the
 * first entry is selected. Each click handler starts Conditional_set on a new thread, passing the
 * row number 1 to 8 as its argument. It does so only while isThreadAlive is false and sets the
 * flag first, so further clicks do nothing until the flag is cleared again.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Resources;

namespace TALVEBEX
{
	public partial class LTE443 : NormalFromClass
	{

		#region 工厂函数
		/// <summary>
		/// Rebuilds row 5's inputs from the type index. Index 0, 1, 2 and 6 each give the four
		/// digital inputs DI-1 to DI-4. Index 3 and 4 give temperature plus voltages 1–4 and
		/// currents 1–4, and index 5 gives keys 1–4.
		/// </summary>
		private void Conditional_set5_input_change()
		{
			// The selection is dropped before the items are removed, so the box holds no selected
			// item that is no longer in its list.
			comboBox_Conditional_5_input.SelectedItem = null;
			comboBox_Conditional_5_input.Items.Clear();

			if (comboBox_Conditional_5.SelectedIndex == 1 || comboBox_Conditional_5.SelectedIndex == 2)
			{
				comboBox_Conditional_5_input.Items.AddRange(new object[] { "DI-1", "DI-2", "DI-3", "DI-4" });
			}
			else if (comboBox_Conditional_5.SelectedIndex == 3 || comboBox_Conditional_5.SelectedIndex == 4)
			{
				comboBox_Conditional_5_input.Items.AddRange(new object[] { "温度", "电压1", "电压2", "电压3", "电压4", "电流1", "电流2", "电流3", "电流4" });
			}
			else if (comboBox_Conditional_5.SelectedIndex == 5)
			{
				comboBox_Conditional_5_input.Items.AddRange(new object[] { "按键1", "按键2", "按键3", "按键4" });
			}
			else if (comboBox_Conditional_5.SelectedIndex == 6)
			{
				comboBox_Conditional_5_input.Items.AddRange(new object[] { "DI-1", "DI-2", "DI-3", "DI-4" });
			}
			else if (comboBox_Conditional_5.SelectedIndex == 0)
			{
				comboBox_Conditional_5_input.Items.AddRange(new object[] { "DI-1", "DI-2", "DI-3", "DI-4" });
			}
			// With any index outside 0–6, including -1 when no type is selected, no branch adds
			// items and setting index 0 on the empty list throws ArgumentOutOfRangeException.
			comboBox_Conditional_5_input.SelectedIndex = 0;
		}
		/// <summary>
		/// BeginInvoke runs the rebuild on the thread that created Conditional_set5. EndInvoke then
		/// blocks until it has finished, so the handler returns only after the new list is in
		/// place.
		/// </summary>
		private void Conditional_set5_SelectionChanged(object sender, EventArgs e)
		{
			//信息改变界面函数
			IAsyncResult state = Conditional_set5.BeginInvoke(new SpecialDelegate(Conditional_set5_input_change));
			Conditional_set5.EndInvoke(state);
		}
		/// <summary>
		/// Same index-to-list mapping as row 5, applied to the row 6 boxes. For example, index 4
		/// yields nine analogue entries with 温度 selected.
		/// </summary>
		private void Conditional_set6_input_change()
		{
			comboBox_Conditional_6_input.SelectedItem = null;
			comboBox_Conditional_6_input.Items.Clear();

			if (comboBox_Conditional_6.SelectedIndex == 1 || comboBox_Conditional_6.SelectedIndex == 2)
			{
				comboBox_Conditional_6_input.Items.AddRange(new object[] { "DI-1", "DI-2", "DI-3", "DI-4" });
			}
			else if (comboBox_Conditional_6.SelectedIndex == 3 || comboBox_Conditional_6.SelectedIndex == 4)
			{
				comboBox_Conditional_6_input.Items.AddRange(new object[] { "温度", "电压1", "电压2", "电压3", "电压4", "电流1", "电流2", "电流3", "电流4" });
			}
			else if (comboBox_Conditional_6.SelectedIndex == 5)
			{
				comboBox_Conditional_6_input.Items.AddRange(new object[] { "按键1", "按键2", "按键3", "按键4" });
			}
			else if (comboBox_Conditional_6.SelectedIndex == 6)
			{
				comboBox_Conditional_6_input.Items.AddRange(new object[] { "DI-1", "DI-2", "DI-3", "DI-4" });
			}
			else if (comboBox_Conditional_6.SelectedIndex == 0)
			{
				comboBox_Conditional_6_input.Items.AddRange(new object[] { "DI-1", "DI-2", "DI-3", "DI-4" });
			}
			comboBox_Conditional_6_input.SelectedIndex = 0;
		}
		/// <summary>
		/// Marshals row 6's rebuild onto Conditional_set6's thread and waits for it to finish.
		/// </summary>
		private void Conditional_set6_SelectionChanged(object sender, EventArgs e)
		{
			//信息改变界面函数
			IAsyncResult state = Conditional_set6.BeginInvoke(new SpecialDelegate(Conditional_set6_input_change));
			Conditional_set6.EndInvoke(state);
		}
		/// <summary>
		/// Same mapping for row 7. For example, index 5 yields the four key entries with 按键1
		/// selected.
		/// </summary>
		private void Conditional_set7_input_change()
		{
			comboBox_Conditional_7_input.SelectedItem = null;
			comboBox_Conditional_7_input.Items.Clear();

			if (comboBox_Conditional_7.SelectedIndex == 1 || comboBox_Conditional_7.SelectedIndex == 2)
			{
				comboBox_Conditional_7_input.Items.AddRange(new object[] { "DI-1", "DI-2", "DI-3", "DI-4" });
			}
			else if (comboBox_Conditional_7.SelectedIndex == 3 || comboBox_Conditional_7.SelectedIndex == 4)
			{
				comboBox_Conditional_7_input.Items.AddRange(new object[] { "温度", "电压1", "电压2", "电压3", "电压4", "电流1", "电流2", "电流3", "电流4" });
			}
			else if (comboBox_Conditional_7.SelectedIndex == 5)
			{
				comboBox_Conditional_7_input.Items.AddRange(new object[] { "按键1", "按键2", "按键3", "按键4" });
			}
			else if (comboBox_Conditional_7.SelectedIndex == 6)
			{
				comboBox_Conditional_7_input.Items.AddRange(new object[] { "DI-1", "DI-2", "DI-3", "DI-4" });
			}
			else if (comboBox_Conditional_7.SelectedIndex == 0)
			{
				comboBox_Conditional_7_input.Items.AddRange(new object[] { "DI-1", "DI-2", "DI-3", "DI-4" });
			}
			comboBox_Conditional_7_input.SelectedIndex = 0;
		}
		/// <summary>
		/// Marshals row 7's rebuild onto Conditional_set7's thread and waits for it to finish.
		/// </summary>
		private void Conditional_set7_SelectionChanged(object sender, EventArgs e)
		{
			//信息改变界面函数
			IAsyncResult state = Conditional_set7.BeginInvoke(new SpecialDelegate(Conditional_set7_input_change));
			Conditional_set7.EndInvoke(state);
		}
		/// <summary>
		/// Same mapping for row 8. For example, index 6 yields DI-1 to DI-4 with DI-1 selected.
		/// </summary>
		private void Conditional_set8_input_change()
		{
			comboBox_Conditional_8_input.SelectedItem = null;
			comboBox_Conditional_8_input.Items.Clear();

			if (comboBox_Conditional_8.SelectedIndex == 1 || comboBox_Conditional_8.SelectedIndex == 2)
			{
				comboBox_Conditional_8_input.Items.AddRange(new object[] { "DI-1", "DI-2", "DI-3", "DI-4" });
			}
			else if (comboBox_Conditional_8.SelectedIndex == 3 || comboBox_Conditional_8.SelectedIndex == 4)
			{
				comboBox_Conditional_8_input.Items.AddRange(new object[] { "温度", "电压1", "电压2", "电压3", "电压4", "电流1", "电流2", "电流3", "电流4" });
			}
			else if (comboBox_Conditional_8.SelectedIndex == 5)
			{
				comboBox_Conditional_8_input.Items.AddRange(new object[] { "按键1", "按键2", "按键3", "按键4" });
			}
			else if (comboBox_Conditional_8.SelectedIndex == 6)
			{
				comboBox_Conditional_8_input.Items.AddRange(new object[] { "DI-1", "DI-2", "DI-3", "DI-4" });
			}
			else if (comboBox_Conditional_8.SelectedIndex == 0)
			{
				comboBox_Conditional_8_input.Items.AddRange(new object[] { "DI-1", "DI-2", "DI-3", "DI-4" });
			}
			comboBox_Conditional_8_input.SelectedIndex = 0;
		}
		/// <summary>
		/// Marshals row 8's rebuild onto Conditional_set8's thread and waits for it to finish.
		/// </summary>
		private void Conditional_set8_SelectionChanged(object sender, EventArgs e)
		{
			//信息改变界面函数
			IAsyncResult state = Conditional_set8.BeginInvoke(new SpecialDelegate(Conditional_set8_input_change));
			Conditional_set8.EndInvoke(state);
		}
		#endregion

		#region 其他程序
		/// <summary>
		/// Row 1's button. The isThreadAlive check lets only one Conditional_set thread be started
		/// at a time, and MainThread is overwritten with the new thread.
		/// </summary>
		private void Conditional_set1_Click(object sender, EventArgs e)
		{
			try
			{
				if (isThreadAlive == false)
				{
					// The flag is set before the thread starts, so a second click arriving in
					// between is already refused.
					isThreadAlive = true;
					MainThread = new Thread(new ParameterizedThreadStart(Conditional_set));
					// The row number is boxed and reaches Conditional_set as its object parameter.
					MainThread.Start(1);
				}
			}
			catch { }
		}
		/// <summary>
		/// Row 2's button, guarded by the same shared flag as every other row.
		/// </summary>
		private void Conditional_set2_Click(object sender, EventArgs e)
		{
			try
			{
				if (isThreadAlive == false)
				{
					isThreadAlive = true;
					MainThread = new Thread(new ParameterizedThreadStart(Conditional_set));
					MainThread.Start(2);
				}
			}
			catch { }
		}
		/// <summary>
		/// Row 3's button. It passes 3 and is refused while any row's thread is flagged alive.
		/// </summary>
		private void Conditional_set3_Click(object sender, EventArgs e)
		{
			try
			{
				if (isThreadAlive == false)
				{
					isThreadAlive = true;
					MainThread = new Thread(new ParameterizedThreadStart(Conditional_set));
					MainThread.Start(3);
				}
			}
			catch { }
		}
		/// <summary>
		/// Row 4's button. It passes 4 under the same guard.
		/// </summary>
		private void Conditional_set4_Click(object sender, EventArgs e)
		{
			try
			{
				if (isThreadAlive == false)
				{
					isThreadAlive = true;
					MainThread = new Thread(new ParameterizedThreadStart(Conditional_set));
					MainThread.Start(4);
				}
			}
			catch { }
		}
		/// <summary>
		/// Row 5's button. It passes 5 and does not depend on the row 5 input list rebuilt above.
		/// </summary>
		private void Conditional_set5_Click(object sender, EventArgs e)
		{
			try
			{
				if (isThreadAlive == false)
				{
					isThreadAlive = true;
					MainThread = new Thread(new ParameterizedThreadStart(Conditional_set));
					MainThread.Start(5);
				}
			}
			catch { }
		}
		/// <summary>
		/// Row 6's button. It passes 6 under the same guard.
		/// </summary>
		private void Conditional_set6_Click(object sender, EventArgs e)
		{
			try
			{
				if (isThreadAlive == false)
				{
					isThreadAlive = true;
					MainThread = new Thread(new ParameterizedThreadStart(Conditional_set));
					MainThread.Start(6);
				}
			}
			catch { }
		}
		/// <summary>
		/// Row 7's button. It passes 7 under the same guard.
		/// </summary>
		private void Conditional_set7_Click(object sender, EventArgs e)
		{
			try
			{
				if (isThreadAlive == false)
				{
					isThreadAlive = true;
					MainThread = new Thread(new ParameterizedThreadStart(Conditional_set));
					MainThread.Start(7);
				}
			}
			catch { }
		}
		/// <summary>
		/// Row 8's button. It passes 8, the highest row number any handler here supplies to
		/// Conditional_set.
		/// </summary>
		private void Conditional_set8_Click(object sender, EventArgs e)
		{
			try
			{
				if (isThreadAlive == false)
				{
					isThreadAlive = true;
					MainThread = new Thread(new ParameterizedThreadStart(Conditional_set));
					MainThread.Start(8);
				}
			}
			catch { }
		}
		#endregion
	}
}
